/*
 * Drives stage 01 on top of GameManager, reacting to taps wired to its public methods and to the
 * back button. Counters and flags carry progress between calls. startcnt makes the first back
 * press after Start hand over item_FourKey, and keycnt picks the key that opens the shelf. isinput
 * switches the box from its code screen to opening and closing. clearcnt, raised when OnDad uses
 * the stone, makes the next back press play the clear effect and the one after that start
 * StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Manager01 : GameManager
{
    [Header("St01変数")]
    [SerializeField]
    St01Obj st01;

    [SerializeField]
    St01UpObj st01up;

    [SerializeField]
    St01ColObj st01col;

    [SerializeField]
    St01TweenObj st01tween;

    /// <summary>
    /// Stage-clear step: 1 after OnDad uses the stone, 2 while the clear effect runs, 3 once
    /// StageClear has started.
    /// </summary>
    int clearcnt;
    int startcnt;
    /// <summary>
    /// Index of the key shown by st01up.keyobj; 5 marks the shelf as unlocked.
    /// </summary>
    int keycnt;
    bool iskeyopen;
    bool isinput;

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        startcnt++;
        AudioController.PlayMusic("bgm");
        UpscreenShow("Up_Scr02_Bed", "upscreen", false);
        TextShow("ステージ01セリフ", 0, true);
    }

    protected override void StageUpdate()
    {
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string tag3d = string.Empty;
        string tag2d = string.Empty;
        if (obj3d != null)
        {
            tag3d = obj3d.name;
        }

        if (obj2d != null)
        {
            tag2d = obj2d.name;
        }
    }


    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // startcnt is 1 only after Start, so just the first back press gives the key and then
        // moves it to 2.
        if (startcnt == 1)
        {
            startcnt++;
            ItemGet("item_FourKey", false, true);
            UpscreenClose(true);
            UpscreenShow("item_FourKey", "upscreen", false);
            TextShow("アイテムゲット時St01", 0, true);
        }

        // The else-if lets one back press advance clearcnt by one step at most, from 1 to 2 and
        // then from 2 to 3.
        if (clearcnt == 1)
        {
            clearcnt++;

            UpEventStop(true);
            StartCoroutine(IClearBeforeFade());
        }
        else if (clearcnt == 2)
        {
            clearcnt++;
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
    }


    //ステージクリア演出（前）
    IEnumerator IClearBeforeFade()
    {
        AudioController.Play("resonance");
        st01up.stonelight.SetActive(true);
        // The duration is set before each play, since the same TweenAlpha runs at 0.5 and then 1
        // second.
        st01up.stonelight.GetComponent<TweenAlpha>().duration = 0.5f;

        yield return new WaitForSeconds(0.5f);

        st01up.stonelight.GetComponent<TweenAlpha>().PlayReverse();

        yield return new WaitForSeconds(1f);

        st01up.stonelight.GetComponent<TweenAlpha>().duration = 1f;
        st01up.stonelight.GetComponent<TweenAlpha>().PlayForward();

        yield return new WaitForSeconds(0.6f);

        // Fade colors switch to white for this transition only and go back to black at the end, so
        // later fades stay black.
        ui.fade.i_fade.start_color = Color.white;
        ui.fade.i_fade.end_color = new Color(1, 1, 1, 0);
        yield return StartCoroutine(ui.fade.FadeOut(1f));

        // Reversed between FadeOut and FadeIn, while the screen is covered.
        st01up.stonelight.GetComponent<TweenAlpha>().PlayReverse();
        
        yield return StartCoroutine(ui.fade.FadeIn(1f));

        TextShow("ステージ01セリフ", 23, true);
        ui.tool.action.obj.SetActive(true);
        ui.fade.i_fade.start_color = Color.black;
        ui.fade.i_fade.end_color = new Color(0, 0, 0, 0);
    }

    #region 操作関係

    /// <summary>
    /// Branch order matters: holding the stone takes priority, so clearcnt rises only there;
    /// otherwise the text depends on whether the shelf key was used.
    /// </summary>
    public void OnDad()
    {
        //アイテムのお父さんの石を使う
        if (item.item_state.Contains("item_Sun_stone_u"))
        {
            ItemUse("item_Sun_stone");
            st01up.bedstone.SetActive(true);
            ui.tool.top.obj.SetActive(false);
            TextShow("ステージ01セリフ", 19, true);
            clearcnt++;
        }
        else if (!iskeyopen)
        {
            TextShow("ステージ01セリフ", 31, true);
        }
        else
        {
            TextShow("ステージ01セリフ", 10, true);
        }
    }

    public void OnItemEnikki()
    {
        UpscreenShow("item_Enikki", "upscreen", false);
        TextShow("アイテムゲット時St01", 4, true);
    }

    public void OnBagoniaFlower()
    {
        TextShow("ステージ01セリフ", 13, true);
    }

    public void OnUpItemKey()
    {
        AudioController.Play("key_change");
        keycnt++;
        // Wraps the index; with four sprites the taps go 1, 2, 3, then 0.
        if (keycnt == st01up.keyobj.sprite.Count)
        {
            keycnt = 0;
        }

        st01up.keyobj.ChangeNum(keycnt);
    }

    public void OnUpScr02ShelfBtmSt01()
    {
        //4種の鍵をもっていて、鍵１を選択時
        if (item.item_state.Contains("item_FourKey_u") && keycnt == 1)
        {
            iskeyopen = true;
            AudioController.Play("key_open");
            ItemUse("item_FourKey");
            keycnt = 5;
            TextShow("共通セリフ", 6, true);
        }   
        else if (keycnt == 5)
        {
            OnCommonScr02ShelfBtm();
        }
        //鍵だけ持っていて、鍵をまだ開けていないとき
        else if (item.item_state.Contains("item_FourKey_u"))
        {
            TextShow("共通セリフ", 0, true);
        }
        else
        {
            TextShow("共通セリフ", 8, true);
        }

    }

    public void OnItemBox()
    {
        ItemGet("item_MamBox", false, true);
        st01up.itembox.SetActive(false);
        UpscreenShow("item_MamBox", "upscreen", false);
        TextShow("アイテムゲット時St01", 2, true);
    }

    public void OnUpItemBox()
    {
        // isinput is false until InputAfter runs, so the box shows its code screen first and
        // afterwards toggles between its open and closed objects.
        if (!isinput)
        {
            UpscreenShow("Up_Box_Input", "upscreen", true);
        }
        else
        {
            AudioController.Play("box_open");
            st01up.boxclose.SetActive(!st01up.boxclose.activeSelf);
            st01up.boxopen.SetActive(!st01up.boxopen.activeSelf);
        }
    }

    //正解後
    public void InputAfter()
    {
        isinput = true;
        // Paired with UpEventStop(false) at the end of IBoxOpen, once the box has been toggled
        // open.
        UpEventStop(true);
        StartCoroutine(IBoxOpen());
    }

    IEnumerator IBoxOpen()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();

        yield return new WaitForSeconds(0.5f);
        AudioController.Play("box_open");
        st01up.boxclose.SetActive(!st01up.boxclose.activeSelf);
        st01up.boxopen.SetActive(!st01up.boxopen.activeSelf);

        UpEventStop(false);
    }

    public void OnUpItemBoxIn()
    {
        // The first tap, while boxinmama is active, moves that object onto both shelf views; a
        // later tap takes item_Kinchaku from the box.
        if (st01up.boxinmama.activeSelf)
        {
            st01.shelfmamaobj.SetActive(true);
            st01up.shelfmamaobj.SetActive(true);
            st01up.boxinmama.SetActive(false);
            UpscreenShow("Up_Mama_Obj", "upscreen", true);
            TextShow("ステージ01セリフ", 26, true);
        }
        else
        {
            ItemUse("item_MamBox");
            ItemGet("item_Kinchaku", false, true);
            st01up.itemkinchaku.SetActive(false);
            UpscreenClose(true);
            UpscreenShow("item_Kinchaku", "upscreen", false);
            TextShow("アイテムゲット時St01", 8, true);
        }
    }

    public void OnUpItemKinchaku()
    {
        // Replaces item_Kinchaku with item_Sun_stone, which OnDad later uses.
        ItemUse("item_Kinchaku");
        ItemGet("item_Sun_stone", false, true);
        UpscreenClose(true);
        UpscreenShow("item_Sun_stone", "upscreen", false);
        TextShow("ステージ01セリフ", 35, true);
    }




    #endregion


    #region 構造体

    /// <summary>
    /// Inspector groups of scene references; St01ColObj and St01TweenObj declare no fields.
    /// </summary>
    [System.Serializable]
    public class St01Obj
    {
        public GameObject shelfmamaobj;
    }

    [System.Serializable]
    public class St01UpObj
    {
        public SpriteController keyobj;
        public GameObject itembox;
        public GameObject boxopen;
        public GameObject boxclose;
        public GameObject itemkinchaku;
        public GameObject boxinmama;
        public GameObject bedstone;
        public GameObject itemenikki;
        public GameObject shelfmamaobj;
        public GameObject stonelight;
    }

    [System.Serializable]
    public class St01ColObj
    {
    }

    [System.Serializable]
    public class St01TweenObj
    {

    }

    #endregion
}
