/*
 * Runs stage 06: Gimmic sends each examined 3D object, by its exact name, to a handler that hands
 * out items, uses them when item_state holds the needed entry, or shows a fallback line. Timed
 * sequences run as coroutines inside UpEventStop(true)/UpEventStop(false). Story progress is kept
 * in talk_event, sunstonecnt and clearcnt, which BackBtnAction advances one step per back press.
 * Two number locks take button presses, and each press restarts a 0.5 s delayed check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine.Events;

public class Manager06 : GameManager
{
    #region "変数とか"


#pragma warning disable 0414, 0219
    [Header("St06変数")]
    [SerializeField] private St06Obj st06;
    [SerializeField] private St06UpObj st06up;
    [SerializeField] private St06ColObj st06col;
    [SerializeField] private St06TweenObj st06tween;
    /// <summary>
    /// Moves from 0 to 5: GetStone sets it to 1, and each later back press in BackBtnAction raises
    /// it by one step.
    /// </summary>
    private int talk_event = 0;
    /// <summary>
    /// ClearEvent raises this to 1, and the next back press raises it to 2 and starts StageClear,
    /// so the clear runs once.
    /// </summary>
    private int clearcnt = 0;
    /// <summary>
    /// GetSun sets 1, a back press sets 2, the next sets 3 and starts IPapaAfter, and LocationEvent
    /// on screen 0 sets 4.
    /// </summary>
    private int sunstonecnt = 0;
    /// <summary>
    /// Set by GetStone; after that, OnLightStoneBack stops showing its line.
    /// </summary>
    private bool islightstoneget = false;

    [System.Serializable]
    public class St06Obj
    {
        public GameObject st06_knife;//St6ナイフ置物
        public GameObject st06_stone;//光の結晶の原石置物
        public GameObject st06_fragment;//石版1片
        public GameObject sc07_dark;//暗くなる背景
        public GameObject sc07_light;//明るくなる背景
        public GameObject sc06_robot_ivy;//ロボのツタ
        public GameObject[] st06_robot_stand;//置かれたロボット
        public GameObject st06_unset_fragment;//はめ込み前の石版

        //ライトON
        public TweenAlpha st06_bluelight;
        //錠１
        public St06_Input_01 st06_input_01;//ナンバー１
        public GameObject[] st06_input_btns_01;
        /// <summary>
        /// Holds the pending check coroutine so a new press on lock 1 can stop it and start
        /// another.
        /// </summary>
        public IEnumerator invoke_check;
        //錠２
        public St06_Input_02 st06_input_02;//ナンバー２
        public GameObject[] st06_input_btns_02;
        /// <summary>
        /// Same role as invoke_check, for lock 2.
        /// </summary>
        public IEnumerator invoke_check_02;

        public GameObject robotafter_sekiban;//ステージ開始時の石版
        public GameObject robotafter_stand;//ステージ開始時のロボット立
    }
    [System.Serializable]
    public class St06UpObj
    {
        //アイテム取得時
        public GameObject st06_stone;//光の結晶の原石置物

        //アイテム使用時    
        public GameObject st06_getted;//ひっくり返して割れた光の結晶原石
        public GameObject st06_use_stone;//ひっくり返して割れた光の結晶原石
        public GameObject[] st06_slate_light;//照らされた石版(灰色、月、心臓、太陽、ステージ開始時)
        public GameObject[] st06_use_fragment;//ひび割れた1片

        public GameObject sc06_use_knife;//ナイフ使用時背景
        public GameObject sc06_robot_ivy;//ナイフ使用時ロボ背景

        //新しいナンバー錠に差し替え
        public GameObject sc06_robot;//新ロボ
        public GameObject[] st06_slide_anime;//スライドアニメで出現

        public GameObject st06_broken_stone;//壊れた原石(太陽石版)
        public GameObject st06_use_sun;//太陽光グラフィック

        public TweenAlpha st06_power_on;//電源オン
        public TweenAlpha st06_robot_eye;//ロボット目の色変化
        public TweenAlpha[] st06_robot_stand;//完成形ロボット立ち

        //ステージ開始時
        public GameObject bedstone;//太陽の結晶の原石置物
        public GameObject smartglassopen;//スマートグラス
        public GameObject sekibankira;
    }
    [System.Serializable]
    public class St06ColObj
    {

    }
    [System.Serializable]
    public class St06TweenObj
    {

    }
#pragma warning restore 0414, 0219
    #endregion

    // Use this for initialization
    override protected IEnumerator Start()
    {
        //自動所得アイテム
        ItemGet("item_Smartglass", false, false);
        ItemGet("item_Denki_02", false, false);

        // Waits for the base start-up to finish before the tool buttons are shown and music
        // starts.
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        AudioController.PlayMusic("bgm");

        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ06開始時のセリフ", 0);
    }

    // Update is called once per frame
    override protected void StageUpdate()
    {
    }
    /*********************************************************************************************************/
    /**
     * @fn
     * 強制的に呼び出されるギミック関数のオーバーライト
     * @brief 
     * ギミック発動時はここに処理を書く
     * @param[in] Transform型 obj3d, obj2d 調べたオブジェクト
     */
    override protected void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        // The base handling runs first, then the stage-specific cases below.
        base.Gimmic(obj3d, obj2d);

        string obj3dname = string.Empty;
        string obj2dname = string.Empty;

        if (obj3d != null)
        {
            obj3dname = obj3d.name;
            // The cases match scene object names exactly; any other name gets only the base
            // handling.
            switch (obj3dname)
            {
                //真っ暗な背景を調べたとき
                case "St06_Dark":
                    UpscreenShow("Up_Text", "upscreen", true);
                    TextShow("ステージ06セリフ", 20, true);
                    break;
                //ナイフを調べたとき
                case "St06_Knife":
                    GetKnife();
                    break;
                //光の結晶(未割)を調べた時
                case "St06_LightStone":
                    GetStone();
                    break;
                //ステージ06の石版を調べたとき
                case "St06_UseStone":
                    UseStone();
                    break;
                //ロボにツタナイフを使用した時
                case "St06_Use_Knife":
                    UseKnife();
                    break;
                //太陽の結晶アイテムを使用した時
                case "St06_Use_Sun":
                    UseSun();
                    break;
                //石版片アイテム取得時
                case "Up_Robot_paperObj":
                    GetFragment();
                    break;
                //石版のくぼみに石版のかけらを使用した時
                case "St06_UseFragment":
                    UseFragment();
                    break;
            }
        }
        // The 2D switch has no cases, so 2D objects get only the base handling.
        if (obj2d != null)
        {
            obj2dname = obj2d.name;
            switch (obj2dname)
            {
            }
        }
    }

    /*********************************************************************************************************/
    /**
     * @fn 
     * マップ移動時に呼び出される関数のオーバーライト。
     * @param[in] int型 screen_num 移動先の画面番号
     */
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        //父親セリフ
        switch (screen_num)
        {
            case 0:
                // Fires only once sunstonecnt reaches 3 through the back-press chain; raising it
                // to 4 means this dialogue shows one time.
                if(sunstonecnt == 3)
                {
                    sunstonecnt++;

                    UpscreenShow("Up_Text", "upscreen");
                    TextShow("父親とのセリフ", 7);
                }

                break;
        }
    }

    /***************************************************************************************************************/
    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        //光の結晶の原石を手に取るイベント
        if (talk_event == 1)
        {
            talk_event = 2;
            UpscreenClose(true);
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ06セリフ", 22);
        }
        else if (talk_event == 2)
        {
            talk_event = 3;
            UpscreenClose(true);

            LocationMove("Screen_02");
            UpscreenShow("Up_Scr02_Bed", "upscreen");
            TextShow("ステージ06セリフ", 0);
        }
        else if(talk_event == 3)
        {
            talk_event = 4;
            GetSun();
        }
        else if(sunstonecnt == 1 && talk_event == 4)
        {
            talk_event = 5;
            sunstonecnt++;

            UpscreenShow("Up_Scr02_Bed", "upscreen");
            TextShow("父親とのセリフ", 0);
        }
        else if (sunstonecnt == 2)
        {
            sunstonecnt++;

            UpscreenClose(true);
            StartCoroutine("IPapaAfter");
        }

        //ステージクリアのイベント
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenClose(true);
            ui.tool.move.obj.SetActive(false);
            StartCoroutine("StageClear");
        }
    }

    /// <summary>
    /// Blocks input and the move button during a fade, moves to Screen_00, refreshes the location
    /// label and move buttons, then fades in and calls the location events for the new screen,
    /// which lets LocationEvent see sunstonecnt 3 there.
    /// </summary>
    IEnumerator IPapaAfter()
    {
        //マップ移動
        AudioController.Play("move");
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);

        //フェードアウト
        yield return StartCoroutine(ui.fade.FadeOut(0.3f));
        //画面移動（普通の移動）
        screen.ScreenMove("Screen_00");

        //マップ移動
        int now_location = screen.now_screen;
        ui.tool.ChangeLocationLabel(screen.screen_name[screen.now_screen]);
        ui.tool.ChangeBtnMove(screen.now_screen, GameEngine.stage_num);
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(ui.fade.FadeIn(0.3f));
        ui.tool.move.obj.SetActive(true);
        screen.blocker.SetActive(false);

        LocationEventBefore(now_location);
        LocationEvent(now_location);
    }

    /***************************************************************************************************************/
    public void OnLightStoneBack()
    {
        if (!islightstoneget)
        {
            TextShow("ステージ06セリフ", 30, true);
        }
    }

    public void GetKnife()
    {
        //ギミックオブジェクトのオフ
        st06.st06_knife.SetActive(false);
        ItemGet("item_Knife", false, true);
        UpscreenClose(true);
        UpscreenShow("item_Knife", "item");
        TextShow("アイテムゲット時St06", 0);
    }

    /// <summary>
    /// Runs after lock 1 is solved: it stops up-screen events for 2.5 s, showing the stone 1 s in.
    /// </summary>
    IEnumerator OpenLockStone()
    {
        UpEventStop(true);
        yield return new WaitForSeconds(1f);
        st06up.st06_stone.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        UpEventStop(false);
    }

    /// <summary>
    /// Hides both stone views, shows the broken one and sets talk_event to 1, which starts the
    /// back-press chain.
    /// </summary>
    public void GetStone()
    {
        st06.st06_stone.SetActive(false);
        st06up.st06_stone.SetActive(false);
        st06up.st06_getted.SetActive(true);
        talk_event = 1;
        islightstoneget = true;
        ItemGet("item_LightStone", false, true);
        UpscreenClose(true);
        UpscreenShow("item_LightStone", "item");
        TextShow("アイテムゲット時St06", 2);
    }

    public void GetSun()
    {
        // Called from that chain; raising sunstonecnt from 0 to 1 opens the next branch.
        ItemGet("item_Sun_stone", false, true);
        st06up.bedstone.SetActive(false);
        UpscreenShow("item_Sun_stone", "item");
        TextShow("アイテムゲット時St06", 4);
        sunstonecnt++;
    }
    /*********************************************************************************************************/
    public void UseStone()
    {
        if (item.item_state.Contains("item_LightStone_u"))
        {
            ItemUse("item_LightStone");
            AudioController.Play("st05_box_open");

            //スレート用アルファ回復
            st06up.st06_use_stone.GetComponent<SpriteRenderer>().enabled = true;
            // The collider goes off so the slate cannot be used twice.
            st06up.st06_use_stone.GetComponent<Collider>().enabled = false;
            st06up.st06_slate_light[0].SetActive(true);
            st06up.st06_slate_light[1].SetActive(true);
            st06.sc07_dark.SetActive(false);
            st06.sc07_light.SetActive(true);

            TextShow("ステージ06セリフ", 26, true);
        }
        else
        {
            TextShow("ステージ06セリフ", 6, true);
        }
    }

    public void UseKnife()
    {
        if(item.item_state.Contains("item_Knife_u"))
        {
            StartCoroutine(CuttingIvy());
        }
        else
        {
            TextShow("ステージ06セリフ", 10 ,true);
        }
    }

    /// <summary>
    /// Stops events while the ivy fades out over 2 s, then turns on the robot collider, which the
    /// sun stone step needs next.
    /// </summary>
    IEnumerator CuttingIvy()
    {
        UpEventStop(true);
        TextClose();
        AudioController.Play("scissors01");
        st06up.sc06_use_knife.GetComponent<Collider>().enabled = false;
        st06up.sc06_robot_ivy.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(2f);
        st06up.sc06_robot.GetComponent<Collider>().enabled = true;
        st06.sc06_robot_ivy.SetActive(false);
        UpEventStop(false);
        TextShow("ステージ06セリフ", 8, true);
    }

    /// <summary>
    /// Runs after lock 2 is solved: it steps the slide frames 0→1→2 over 1.5 s with events stopped.
    /// </summary>
    IEnumerator OpenLockRobot()
    {
        UpEventStop(true);
        yield return new WaitForSeconds(1f);
        st06up.st06_slide_anime[0].SetActive(false);
        st06up.st06_slide_anime[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        st06up.st06_slide_anime[1].SetActive(false);
        st06up.st06_slide_anime[2].SetActive(true);
        UpEventStop(false);
    }

    /// <summary>
    /// Hides the broken stone and turns on the sun target's collider.
    /// </summary>
    public void RemoveStone()
    {
        TextClose();
        st06up.st06_broken_stone.SetActive(false);
        st06up.st06_use_sun.GetComponent<Collider>().enabled = true;
    }

    public void UseSun()
    {
        if (item.item_state.Contains("item_Sun_stone_u"))
        {
            TextClose();
            TextShow("ステージ06セリフ", 28, true);
            st06up.st06_broken_stone.SetActive(false);
            // The robot collider goes off so it can't be examined again while PowerOnRobot plays.
            st06up.sc06_robot.GetComponent<Collider>().enabled = false;
            AudioController.Play("obj_set");
            StartCoroutine("PowerOnRobot");
        }
        else
        {
            TextShow("ステージ06セリフ", 16, true);
        }
    }

    /// <summary>
    /// A timeline of about 8.5 s (0.5+2+0.5+1+2+0.5+2) with events stopped: the sun shines, power
    /// and eye tweens play, and the up-screen robot is swapped for the standing scene robot. At the
    /// end the fragment collider goes on, so GetFragment can only happen after this.
    /// </summary>
    IEnumerator PowerOnRobot()
    {
        UpEventStop(true);

        st06up.st06_use_sun.GetComponent<Collider>().enabled = false;
        st06up.st06_use_sun.GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        st06up.st06_power_on.PlayForward();
        yield return new WaitForSeconds(2f);
        TextClose();
        UpscreenChange("Up_Scr06_Robot");
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("yumekichi_wake");
        st06up.st06_robot_eye.PlayForward();
        yield return new WaitForSeconds(1f);
        st06up.st06_robot_stand[0].PlayForward();
        st06up.st06_robot_stand[1].PlayForward();
        yield return new WaitForSeconds(2f);
        //ロボット立ち開始
        st06.st06_robot_stand[0].SetActive(false);
        st06.st06_robot_stand[1].SetActive(true);
        UpscreenClose(true);
        ui.tool.move.obj.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("yumekichi_stand");
        st06.st06_robot_stand[1].GetComponent<TweenAlpha>().PlayForward();
        st06up.st06_robot_stand[1].gameObject.SetActive(false);
        st06up.st06_robot_eye.gameObject.SetActive(false);
        st06.robotafter_stand.SetActive(true);
        yield return new WaitForSeconds(2f);
        st06.st06_fragment.GetComponent<Collider>().enabled = true;
        st06.robotafter_sekiban.SetActive(true);
        st06up.sekibankira.SetActive(true);

        UpEventStop(false);
        UpscreenShow("Up_Text", "upscreen", true);
        TextShow("ステージ06セリフ", 14, true);
    }

    public void GetFragment()
    {
        // Hides both the fragment and the slate shown after the robot stands, so the pickup can't
        // repeat.
        st06.st06_fragment.SetActive(false);
        st06.robotafter_sekiban.SetActive(false);
        ItemGet("item_Sekiban", false, true);
        UpscreenClose(true);
        UpscreenShow("item_Sekiban", "item");
        TextShow("アイテムゲット時St06", 6);
    }

    public void UseFragment()
    {
        if(item.item_state.Contains("item_Sekiban_u"))
        {
            ItemUse("item_Sekiban");
            AudioController.Play("box_open");
            TextClose();
            StartCoroutine("ClearEvent");
        }
        else
        {
            TextShow("ステージ06セリフ", 18, true); 
        }
    }

    /// <summary>
    /// Fills the slate, hides the unset piece, hides the move button and plays the blue light over
    /// 3.5 s, then sets clearcnt to 1 so the next back press starts StageClear.
    /// </summary>
    IEnumerator ClearEvent()
    {
        UpEventStop(true);

        st06up.st06_use_fragment[0].GetComponent<SpriteRenderer>().enabled = true;
        st06up.st06_use_fragment[1].GetComponent<SpriteRenderer>().enabled = true;
        st06.st06_unset_fragment.SetActive(false);
        yield return new WaitForSeconds(1f);
        UpscreenClose(true);

        ui.tool.move.obj.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("resonance");
        st06.st06_bluelight.PlayForward();
        yield return new WaitForSeconds(2f);
        clearcnt++;
        UpEventStop(false);
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ06クリアセリフ", 0);
    }

    /**********************************************************************************************************************/
    //数字錠テスト
    public void InputAction01(int num)
    {
        // Lock 1 answers only when item_state holds the knife entry. Each press is passed to the
        // lock, and the check is delayed: presses at 0 s and 0.3 s give one ToggleCheck at 0.8 s.
        if (item.item_state.Contains("item_Knife"))
        {
            AudioController.Play("screw");
            //テキスト閉じる
            TextClose();

            //上下スクロールロックをON
            btn.top_limiter = true;
            btn.bottom_limiter = true;

            st06.st06_input_01.ToggleInput(num);

            // Stopping the old check keeps only one delayed ToggleCheck pending.
            if (st06.invoke_check != null)
                StopCoroutine(st06.invoke_check);

            st06.invoke_check = CheckInvoke();
            StartCoroutine(st06.invoke_check);
        }
        else
        {
            TextShow("ステージ06セリフ", 24, true);
        }
    }

    //数字錠クリア
    public void InputClear01()
    {
        //ボタン閉じる
        for (int i = 0; i < st06.st06_input_btns_01.Length; i++)
        {
            st06.st06_input_btns_01[i].GetComponent<Collider>().enabled = false;
        }

        //上下スクロールロックをOFF
        btn.top_limiter = false;
        btn.bottom_limiter = false;

        //原石を出す
        StartCoroutine(OpenLockStone());
    }

    //数字錠エラー
    public void InputFaild01()
    {
        //上下スクロールロックをOFF
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    /// <summary>
    /// Waits 0.5 s, then asks lock 1 to check its digits.
    /// </summary>
    IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);

        st06.st06_input_01.ToggleCheck();
    }

    /**********************************************************************************************************************/
    //数字錠テスト2
    public void InputAction02(int num)
    {
        // Unlike lock 1, lock 2 has no item condition.
        AudioController.Play("input_btn");
        //上下スクロールロックをON
        btn.top_limiter = true;
        btn.bottom_limiter = true;

        st06.st06_input_02.ToggleInput(num);

        // The same restart as in lock 1, so only the last press's check runs.
        if (st06.invoke_check_02 != null)
            StopCoroutine(st06.invoke_check_02);

        st06.invoke_check_02 = CheckInvoke02();
        StartCoroutine(st06.invoke_check_02);
    }

    //数字錠2クリア
    public void InputClear02()
    {
        //上下スクロールロックをOFF
        btn.top_limiter = false;
        btn.bottom_limiter = false;

        //後続処理
        StartCoroutine("OpenLockRobot");
    }

    //数字錠2エラー
    public void InputFaild02()
    {
        //上下スクロールロックをOFF
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    /// <summary>
    /// Waits 0.5 s, then asks lock 2 to check its digits.
    /// </summary>
    IEnumerator CheckInvoke02()
    {
        yield return new WaitForSeconds(0.5f);

        st06.st06_input_02.ToggleCheck();
    }
    
    public void OnUpItemSmartGlass()
    {
        AudioController.Play("obj_set");
        // Flips the smart-glass view each call: open if it is closed, closed if it is open.
        st06up.smartglassopen.SetActive(!st06up.smartglassopen.activeSelf);
    }
}
