/*
 * Runs stage 8 as a subclass of GameManager: tap handlers on the upper screen grant or use items,
 * start short coroutines and show dialogue, while BackBtnAction acts as the follow-up step after
 * each dialogue or screen closes. The follow-up is chosen by step counters (startcnt, opencnt,
 * cardcnt, clearcnt, crosscnt): a handler or coroutine sets one to 1, and the next back-button
 * press runs that stage's next beat and advances it. Timed sequences lock upper-screen input with
 * UpEventStop(true) and release it with UpEventStop(false) when they finish. Item checks look for
 * the item name with a "_u" suffix in item.item_state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

//=====================================
//
//ステージ８管理クラス
//
//=====================================
public class Manager08 : GameManager
{
    /// <summary>
    /// Groups the scene objects this stage toggles outside the upper-screen close-ups, so they show
    /// as one block in the Inspector.
    /// </summary>
    [System.Serializable]
    public class St08Obj
    {
        public GameObject itemcard;     //鍵を持っているスクリーン
        public GameObject shutter;      //シャッターのブロッカー
        public GameObject doorstone;    //中央の扉
        public GameObject endfade;      //エンド画面のフェードアウトオブジェ
        public GameObject endmama;      //エンド画面の親オブジェ
    }

    /// <summary>
    /// Objects inside upper-screen close-ups: item pickups, the card reader and shutter, the
    /// cross-arrow puzzle, the hammer machine and the sun-stone ending.
    /// </summary>
    [System.Serializable]
    public class St08UpObj
    {
        public GameObject bagopen;          //バッグを開けた状態
        public GameObject itemscoop;        //木の道具
        public GameObject itempaper;        //厚い紙生成する

        public GameObject carduse;          //鍵を使用による演出
        public GameObject cardlock;         //鍵閉じてる状態
        public GameObject cardok;           //鍵を使用して開いた時のオブジェ

        public GameObject shuttercol;       //シャッターのブロッカー

        public GameObject card02;           //カード02
        public GameObject waterdummy;       //水を使ってるふり

        public GameObject pillerdoor;       //通路右側の柱のドア

        public GameObject itemhammer;       //玄関前に落ちてるハンマー
        public GameObject shutteropen;      //シャッター開いた状態
        public GameObject crossleft;        //左側の十字
        public GameObject crossright;       //右側の十字
        public GameObject machinehammer;    //中央の機械を開けるハンマー
        public GameObject machineeff;       //中央の機械を開けるハンマーの衝撃
        public GameObject stoneobj;         //石の状態
        public GameObject stonebreak;       //石を砕いた時
        public GameObject hammeruse;        //演出の為のハンマー
        public GameObject sunlight;         //太陽光線
        public GameObject pillercol;        //右の柱のブロッカー
        public GameObject itemkeykira;      //アイテム演出枠外
        public GameObject doorstone;        //中央の扉
        public GameObject syukicard;        //システムカードの演出

        public TweenPosition crystal;       //右の水晶を出す
        public Animator crystallight;       //右の水晶生成による演出
        /// <summary>
        /// Indexed by how many arrows have been entered, so it needs at least as many entries as
        /// answers (five) for ICrossAfter and the reset in BackBtnAction.
        /// </summary>
        public List<GameObject> crosscrystals;  //右の扉にある十字のオブジェ
    }

    [System.Serializable]
    public class St08ColObj
    {
    }

    [System.Serializable]
    public class St08TweenObj
    {

    }

    [Header("St08変数")]

    //使うオブジェクト
    [SerializeField] St08Obj st08;
    //上側スクリーンで使う
    [SerializeField] St08UpObj st08up;
    //画面タッチで使う
    [SerializeField] St08ColObj st08col;
    //演出で使う
    [SerializeField] St08TweenObj st08tween;

    public GameObject memoui;
    public GameObject memotext1;
    public GameObject memotext2;

    /// <summary>
    /// crosses records each arrow number entered in the puzzle; answers is the five-step solution
    /// it is compared against once it reaches the same length.
    /// </summary>
    List<int> crosses, answers;

    /// <summary>
    /// Step counters read by BackBtnAction; memocnt instead tracks which memo page is showing (0,
    /// 1, then 2 briefly before resetting).
    /// </summary>
    int clearcnt, startcnt, memocnt, memolookcnt, opencnt, crosscnt, cardcnt;
    /// <summary>
    /// False until a card has been swiped; switches which screen the card reader opens.
    /// </summary>
    bool isinput;

    bool isboxopen;

    bool ismemolook;

    public Manager08()
    {
        crosses = new List<int>();
        // Solution order for OnCrossArrow: the first entry must be 1, the second 0, and so on.
        answers = new List<int>() { 1, 0, 0, 1, 0 };
    }

    //最初の処理
    protected override IEnumerator Start()
    {
        //手持ちアイテムの処理
        ItemGet("item_Sun_stone", false, false);
        ItemGet("item_Denki_02", false, false);
        // The two starting items are granted before base.Start runs; the base setup is awaited
        // before the tools are shown.
        yield return StartCoroutine(base.Start());
        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        AudioController.PlayMusic("bgm");
        // startcnt becomes 1 here, so the first back-button press after the opening line runs the
        // sun-stone scene.
        startcnt++;

        //開始演出
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 0, true);
    }

    protected override void StageUpdate()
    {
        // Runs every update: whenever the crystal close-up is not shown, the light animation is
        // forced back to "wait", so "move" only plays while that screen is open.
        if (up_screen.now_up != "Up_Scr08_Right_Crystal")
        {
            st08up.crystallight.Play("wait");
        }
    }

    //上画面でのギミック
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        //ギミック内容をかくのう
        string code_3d = string.Empty;
        string code_2d = string.Empty;

        if (obj3d != null) code_3d = obj3d.name;
        if (obj2d != null) code_2d = obj2d.name;
    }

    //ロケーション移動判定
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    //下画面の吹き出しタップ時の判定
    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    //バックボタンが押された時の判定
    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // Opening beat: shows the sun stone with its light and locks input; SunLightEnd releases
        // the lock and shows the next line.
        if (startcnt == 1)
        {
            AudioController.Play("resonance");
            startcnt++;
            UpscreenShow("item_Sun_stone", "upscreen", false);
            st08up.sunlight.SetActive(true);
            UpEventStop(true);
        }

        // opencnt is 1 once the shutter has opened; this press pans the camera, hides the move
        // tool and raises the crystal, and CrystalRTweenEnd releases the lock. The else-if keeps
        // the ==2 branch from also running in the same call.
        if (opencnt == 1)
        {
            UpscreenClose(true);
            UpEventStop(true);
            main_camera.GetComponent<Animator>().Play("move");
            ui.tool.move.obj.SetActive(false);
            opencnt++;
            AudioController.Play("bridge_move");
            st08up.crystal.PlayForward();
        }
        else if (opencnt == 2)
        {
            if (up_screen.now_up == "Up_Scr08_Right_Crystal")
            {
                st08up.crystallight.Play("move");
            }
            else
            {
                st08up.crystallight.Play("wait");
            }
        }

        // Set by OnUpItemMemo on card pickup; calling it again here finds syukicard already
        // hidden, so the memo opens right after the pickup dialogue.
        if (cardcnt == 1)
        {
            cardcnt++;
            OnUpItemMemo();
        }

        // Ending chain started by OnUpSunStone: 1 breaks the stone and runs IHammerAfter, 2 fades
        // the end image out, 3 saves, sends the result and loads "Ending"; values above 3 do
        // nothing.
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenShow("item_Sun_stone", "upscreen", false);
            UpEventStop(true);
            st08up.stoneobj.SetActive(false);
            st08up.stonebreak.SetActive(true);
            st08up.hammeruse.SetActive(true);
            AudioController.Play("stone-break");
            StartCoroutine(IHammerAfter());
        }
        else if (clearcnt == 2)
        {
            clearcnt++;
            UpscreenClose(true);
            ui.tool.move.obj.SetActive(false);
            st08.endmama.GetComponent<TweenAlpha>().PlayReverse();
            StartCoroutine(IMamaAfter());
        }
        else if (clearcnt == 3)
        {
            clearcnt++;
            UpscreenClose(true);
            ui.tool.move.obj.SetActive(false);
            // Sets the fade to run from white to transparent white before the scene change.
            ui.fade.i_fade.start_color = Color.white;
            ui.fade.i_fade.end_color = new Color(1, 1, 1, 0);
            StartCoroutine(clear.ServerSend());
            clear.StageSave();
            StartCoroutine(SceneMove("Ending"));
        }

        // Wrong-answer reset after ICrossAfter: with five entries stored, Count-1 is 4, so the
        // last crystal is hidden, the list is cleared and crystal 0 is shown again, then the
        // arrows return and the crystal close-up reopens.
        if (crosscnt == 1)
        {
            crosscnt = 0;
            st08up.crossleft.SetActive(true);
            st08up.crossright.SetActive(true);
            st08up.crosscrystals[crosses.Count - 1].SetActive(false);
            crosses.Clear();
            st08up.crosscrystals[crosses.Count].SetActive(true);
            UpscreenClose(true);
            UpscreenShow("Up_Scr08_Right_Crystal", "upscreen", true);
        }
    }

    //日光を出す処理後
    public void SunLightEnd()
    {
        // Releases the lock set in the opening beat of BackBtnAction.
        UpEventStop(false);
        TextShow("ステージ08セリフ", 4, true);
    }

    /// <summary>
    /// Timed ending sequence: the close-up shuts one second after the stone breaks, then the fade
    /// and end image appear 1.5 s apart before the next line.
    /// </summary>
    IEnumerator IHammerAfter()
    {
        yield return new WaitForSeconds(1);
        UpscreenClose(true);
        ui.tool.move.obj.SetActive(false);
        AudioController.Play("resonance");
        st08.endfade.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        st08.endmama.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 27, true);
    }

    /// <summary>
    /// Waits two seconds, giving the reversed TweenAlpha started by BackBtnAction time to play
    /// before the next line.
    /// </summary>
    IEnumerator IMamaAfter()
    {
        yield return new WaitForSeconds(2);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 30, true);
    }

    //水晶を出す演出処理後
    public void CrystalRTweenEnd()
    {
        st08.doorstone.SetActive(true);
        st08up.doorstone.SetActive(true);
        UpEventStop(false);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 25, true);
    }

    //右の水晶をタップ
    public void OnRightCrystal()
    {
        // Only after the crystal has been raised (opencnt 2) does tapping play the light
        // animation.
        if (opencnt == 2)
        {
            st08up.crystallight.Play("move");
        }
    }

    //鍵を持っているやつ
    public void OnItemCardkey()
    {
        ItemGet("item_Syuki_02", false, true);
        st08.itemcard.SetActive(false);
        UpscreenShow("item_Syuki_02", "upscreen", false);
        TextShow("アイテムゲット時St08", 0, true);
    }

    //カードリーダーをタップ
    public void OnUpItemSyuki()
    {
        // Before a card is swiped, the reader opens the swipe close-up; afterwards it goes
        // straight to the opened screen.
        if (!isinput)
        {
            UpscreenShow("Up_itemCardKey", "upscreen", true);
        }else
        {
            UpscreenShow("Up_Syuki_Open", "upscreen", true);
        }
    }

    //鍵を通した後
    public void CardInputAfter()
    {
        isinput = true;
        UpEventStop(true);
        StartCoroutine(ICardInputAfter());
    }

    IEnumerator ICardInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.8f);
        UpEventStop(false);
        CardItemGet();
    }

    //鍵のアイテムを取得できるなら
    void CardItemGet()
    {
        UpscreenClose(true);
        UpscreenShow("Up_Syuki_Open", "upscreen", false);
    }

    //バッグ開いた時
    public void OnUpBagSt08()
    {
        AudioController.Play("box_open");
        // Each tap flips the bag between open and closed.
        st08up.bagopen.SetActive(!st08up.bagopen.activeSelf);
    }

    //スコップを取る
    public void OnItemScoop()
    {
        ItemGet("item_Coop", false, true);
        st08up.itemscoop.SetActive(false);
        UpscreenShow("item_Coop", "upscreen", false);
        TextShow("アイテムゲット時St08", 4, true);
    }

    //紙を取る
    public void OnItemPaper()
    {
        ItemGet("item_Oldpaper_01", false, true);
        st08up.itempaper.SetActive(false);
        UpscreenShow("item_Oldpaper_01", "upscreen", false);
        TextShow("アイテムゲット時St08", 2, true);
    }

    //ステージ６の名前を取る
    //ヒントにしようと思ってププッシュ耐久
    public void OnScr06St08Hint()
    {
        if (item.item_state.Contains("item_Coop_u"))
        {
            UpscreenShow("Up_Scr06_St08HintUp", "upscreen", true);
        }
        else
        {
            //めっちゃプッシュする
            TextShow("共通セリフ", 2, true);
        }
    }

    //中央にある機械
    public void OnUpMachineDoorKey()
    {
        // The card key is consumed, and the door sequence in IMachineDoorOpen runs with input
        // locked.
        if (item.item_state.Contains("item_CardKey_02_u"))
        {
            ItemUse("item_CardKey_02");
            st08up.carduse.SetActive(true);
            UpEventStop(true);
            StartCoroutine(IMachineDoorOpen());
        }
    }

    /// <summary>
    /// Plays unlock, steps back from the close-up, opens the shutter and removes its blocker;
    /// opencnt then becomes 1 so the next back press raises the crystal.
    /// </summary>
    IEnumerator IMachineDoorOpen()
    {
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("unlock");
        st08up.cardlock.SetActive(false);
        st08up.cardok.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("machine_open");
        st08up.shuttercol.SetActive(false);
        st08.shutter.SetActive(false);
        st08up.shutteropen.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("alert");
        opencnt++;
        UpEventStop(false);
        TextShow("ステージ08セリフ", 13, true);
    }

    //十字の数を開く謎解き
    public void OnCrossArrow(int num)
    {
        AudioController.Play("move");
        // Appends the arrow number before the fade so ICrossAfter sees the updated count.
        crosses.Add(num);
        UpEventStop(true);
        StartCoroutine(ICrossAfter());
    }

    IEnumerator ICrossAfter()
    {
        // The crystal swap happens under the fade-out so it is not seen. With Count below five,
        // Count-1 is hidden and Count shown (first entry: hide 0, show 1); on the fifth the arrows
        // disappear.
        yield return StartCoroutine(ui.fade.FadeOut(0.5f));
        if (crosses.Count < answers.Count)
        {
            st08up.crosscrystals[crosses.Count - 1].SetActive(false);
            st08up.crosscrystals[crosses.Count].SetActive(true);
        }
        else
        {
            st08up.crossleft.SetActive(false);
            st08up.crossright.SetActive(false);
        }
        yield return new WaitForSeconds(0.2f);
        UpEventStop(false);
        if (crosses.Count<answers.Count)
        {
            ui.tool.action.obj.SetActive(false);
            yield return StartCoroutine(ui.fade.FadeIn(0.5f));
        }
        else if (crosses.Count==answers.Count)
        {
            if (MyExtention.ListEqual(crosses,answers)){
                st08up.itemkeykira.SetActive(true);
                yield return StartCoroutine(ui.fade.FadeIn(0.5f));
            }else
            {
                yield return StartCoroutine(ui.fade.FadeIn(0.5f));
                crosscnt++;
                ui.tool.action.obj.SetActive(true);
                TextShow("ステージ08セリフ", 23, true);
            }
        }
    }

    //取得できる処理
    public void OnItemPillerKeyGet()
    {
        // Picks up the pillar key revealed by a solved puzzle and hides the highlight.
        ItemGet("item_PillarKey", false, true);
        st08up.itemkeykira.SetActive(false);
        UpscreenClose(true);
        UpscreenShow("item_PillarKey", "upscreen", false);
        TextShow("アイテムゲット時St08", 8, true);
    }

    //右側にあるドアを使用
    public void OnUpPiller()
    {
        if (item.item_state.Contains("item_PillarKey_u"))
        {
            ItemUse("item_PillarKey");
            st08up.pillerdoor.SetActive(true);
            st08up.pillercol.SetActive(false);
            AudioController.Play("key_open");
            TextShow("共通セリフ", 6, true);
        }
        else
        {
            TextShow("ステージ08セリフ", 11, true);
        }
    }

    //ハンマーを取る
    public void OnItemHammer()
    {
        ItemGet("item_Hammer", false, true);
        st08up.itemhammer.SetActive(false);
        UpscreenShow("item_Hammer", "upscreen", false);
        TextShow("アイテムゲット時St08", 6, true);
    }

    //中央で機械を開ける
    public void OnCenterMachineOpen()
    {
        // The hammer is not consumed here, so this can be repeated; it is only used up on the sun
        // stone.
        if (item.item_state.Contains("item_Hammer_u"))
        {
            AudioController.Play("hammer_play");
            UpEventStop(true);
            st08up.machinehammer.SetActive(true);
            StartCoroutine(IMachineHammerUse());
        }
    }

    IEnumerator IMachineHammerUse()
    {
        yield return new WaitForSeconds(0.1f);
        // Both tweens are rewound before playing so the impact effect replays on every strike.
        st08up.machineeff.GetComponent<TweenAlpha>().ResetToBeginning();
        st08up.machineeff.GetComponent<TweenScale>().ResetToBeginning();
        st08up.machineeff.GetComponent<TweenAlpha>().PlayForward();
        st08up.machineeff.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        st08up.machinehammer.SetActive(false);
        UpEventStop(false);
        TextShow("ステージ08セリフ", 15, true);
    }

    //太陽石を取る
    public void OnUpSunStone()
    {
        // Fades out the music and the rain sound over two seconds, consumes the hammer and sets
        // clearcnt to 1 to start the ending chain in BackBtnAction.
        if (item.item_state.Contains("item_Hammer_u"))
        {
            AudioController.StopMusic(2f);
            AudioController.Stop("OP_Rain", 2f);
            ItemUse("item_Hammer");
            clearcnt++;
            TextShow("ステージ08クリアセリフ", 0, true);
        }
    }

    //右側にあるメモ用紙
    public void OnUpItemMemo()
    {
        // While the card is still shown, the first tap collects it; later taps open the memo
        // overlay.
        if (st08up.syukicard.activeSelf)
        {
            cardcnt++;
            ItemGet("item_CardKey_02", false, true);
            st08up.syukicard.SetActive(false);
            UpscreenShow("item_CardKey_02", "upscreen", false);
            TextShow("アイテムゲット時St08", 10, true);
        }
        else
        {
            UpEventStop(true);
            memoui.SetActive(true);
            // The collider stays off until IMemoMove has shown page one, so taps during the
            // fade-in are ignored.
            memoui.GetComponent<Collider2D>().enabled = false;
            memoui.GetComponent<TweenAlpha>().PlayForward();
            StartCoroutine(IMemoMove());
        }
    }

    IEnumerator IMemoMove()
    {
        yield return new WaitForSeconds(1);
        memotext1.SetActive(true);
        memoui.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Each page tap disables the collider and hides the current page; IMemoChange then shows page
    /// two or closes the memo. Taps while memocnt is 2 fall through.
    /// </summary>
    public void OnMemoText()
    {
        if (memocnt == 0)
        {
            memoui.GetComponent<Collider2D>().enabled = false;
            memotext1.SetActive(false);
            memocnt++;
            StartCoroutine(IMemoChange());
        }
        else if (memocnt == 1)
        {
            memoui.GetComponent<Collider2D>().enabled = false;
            memotext2.SetActive(false);
            memocnt++;
            StartCoroutine(IMemoChange());
        }
    }

    IEnumerator IMemoChange()
    {
        yield return new WaitForSeconds(0.5f);
        if (memocnt == 1)
        {
            memotext2.SetActive(true);
            memoui.GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            memocnt = 0;
            memoui.GetComponent<TweenAlpha>().PlayReverse();
            yield return new WaitForSeconds(1.2f);
            memoui.SetActive(false);
            UpEventStop(false);
            TextShow("ステージ08セリフ", 7, true);
        }
    }
}
