/*
 * Runs stage 03 on top of GameManager: item pickups, item combinations, tap handlers for the
 * close-up screens and the timed sequences after them. Progress lives in private counters and
 * flags. startcnt hands out the key on the first back press, keycnt and islock gate the cabin
 * door, watercnt steps through the pot tweens and isinput gates the box. clearcnt carries the
 * ending through OnItemDenki, LocationEvent, BackBtnAction and IBookAfter. Public On* methods are
 * the tap entry points, and several of them block close-up input with UpEventStop(true) for the
 * length of a delay or animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class Manager03 : GameManager
{
    #region 変数
    [Header("St03変数")]
    [SerializeField]
    St03Obj st03;
    [SerializeField]
    St03UpObj st03up;
    [SerializeField]
    St03ColObj st03col;
    [SerializeField]
    St03TweenObj st03tween;
    /// <summary>
    /// These are the objects in the main view; the same three items also appear in St03UpObj, so a
    /// pickup hides both copies.
    /// </summary>
    [Serializable]
    public class St03Obj
    {
        public GameObject itemhouki;
        public GameObject itemladle;
        public GameObject itemivr;
    }
    [Serializable]
    public class St03UpObj
    {
        public GameObject itemhouki;
        public GameObject itemladle;
        public GameObject itemivr;
        public GameObject cabindoor;
        public GameObject curtainopen;
        public GameObject curtaincol;
        public GameObject cabindust;
        public GameObject itemscissors;
        public GameObject cabinbox;
        public GameObject cabinfrontcol;
        public GameObject itemdenki;
        public GameObject denkicol;
        /// <summary>
        /// Each tween stands for one pour; OnUpPotSt03 indexes this list with watercnt, so the
        /// first pour needs at least one entry.
        /// </summary>
        public List<TweenAlpha> potwaters;
        public SpriteController keyobj;
        public TweenAlpha page1;
        public TweenAlpha page2;
        public TweenAlpha pageart;
        public Animator bookanima;
        public Animator rainbook;
    }
    [Serializable]
    public class St03ColObj
    {
    }
    [Serializable]
    public class St03TweenObj
    {
    }

    public GameObject tapeffect;

    private int watercnt = 0;
    /// <summary>
    /// clearcnt tracks the ending: OnItemDenki raises it to 1 and arriving at screen 2 makes it 2.
    /// Back presses take it to 3 and 4, IBookAfter sets 5, and the next back press makes it 6 and
    /// clears the stage.
    /// </summary>
    private int clearcnt = 0;
    private int dustcnt = 0;
    private int keycnt = 0;
    /// <summary>
    /// Start sets this to 1, so the first BackBtnAction hands out the four-key item and moves it to
    /// 2.
    /// </summary>
    private int startcnt = 0;
    private bool isinput = false;
    private bool iscabindoor = false;
    /// <summary>
    /// This becomes true once the key is used on the cabin door; the door handler and OnPapaSt03
    /// both read it.
    /// </summary>
    private bool islock = false;
    private bool iskeyget = false;
    private bool isdustout = false;

    #endregion
    protected override IEnumerator Start()
    {
        // Waits for GameManager's own Start to finish before touching ui, the music and the first
        // close-up.
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        AudioController.PlayMusic("bgm");
        startcnt++;
        UpscreenShow("Up_Scr02_Bed", "upscreen", false);
        TextShow("ステージ03セリフ", 0, true);
    }
    protected override void StageUpdate()
    {

    }

    /// <summary>
    /// Beyond the base handling, this only logs the 2D object's name; a null transform leaves its
    /// name empty.
    /// </summary>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string name3d = string.Empty;
        string name2d = string.Empty;
        if(obj3d != null)
        {
            name3d = obj3d.name;
        }
        if(obj2d != null)
        {
            name2d = obj2d.name;
            Debug.Log(name2d);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 2:
                // Only the first arrival at screen 2 while clearcnt is 1 advances it to 2; later
                // visits do nothing here.
                if (clearcnt == 1)
                {
                    clearcnt++;
                    UpscreenShow("Up_Scr02_Bed", "upscreen", false);
                    TextShow("ステージ03セリフ", 35, true);
                }
                break;
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // This runs before the clearcnt chain, so one back press can both give the key and act on
        // clearcnt.
        if(startcnt == 1)
        {
            startcnt++;
            ItemGet("item_FourKey", false, true);
            iskeyget = true;
            UpscreenShow("item_FourKey", "upscreen", false);
        }
        if (clearcnt == 1)
        {
            UpscreenClose();
            LocationMove("Screen_02");

        }
        else if(clearcnt == 2)
        {
            clearcnt++;
            UpscreenShow("item_Denki_01", "upscreen", false);
            UpEventStop(true);
            StartCoroutine(IItemDenkiAfter());
        }
        else if (clearcnt == 3)
        {
            clearcnt++;
            ui.tool.action.obj.SetActive(false);
            StartCoroutine(IAnimaStart());
        }
        else if (clearcnt == 4)
        {
            // clearcnt is not raised here, so each back press at 4 releases close-up input and
            // shows denkicol again until IBookAfter sets 5.
            UpEventStop(false);
            st03up.denkicol.SetActive(true);
        }
        else if (clearcnt == 5)
        {
            clearcnt++;
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
    }
 
    IEnumerator IAnimaStart()
    {
        // Waits 0.8 s before the book animation and 0.5 s more before its sound; BackBtnAction has
        // already hidden the action tool.
        yield return new WaitForSeconds(0.8f);
        st03up.bookanima.Play("move");
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("teardrop1");
    }

    public void OnPapaSt03()
    {
        if (!islock) TextShow("ステージ03セリフ", 29, true);
        else TextShow("ステージ03セリフ", 27, true);
    }
    public void OnItemHouki()
    {
        ItemGet("item_Houki", false, true);
        st03.itemhouki.SetActive(false);
        st03up.itemhouki.SetActive(false);
        UpscreenShow("item_Houki", "upscreen", false);
        TextShow("アイテムゲット時St03", 2, true);
    }
    public void OnItemLadle()
    {
        ItemGet("item_Ladle_01", false, true);
        st03.itemladle.SetActive(false);
        st03up.itemladle.SetActive(false);
        UpscreenShow("item_Ladle_01", "upscreen", false);
        TextShow("アイテムゲット時St03", 0, true);
    }
    public void OnItemIvr()
    {
        // Works only when item_Scissors_u is in item_state: the ivy objects in both views are
        // shown, input is blocked, and IItemIvr grants the ivy 0.8 s later.
        if (item.item_state.Contains("item_Scissors_u"))
        {
            UpEventStop(true);
            AudioController.Play("scissors01");
            ItemUse("item_Scissors");
            st03.itemivr.SetActive(true);
            st03up.itemivr.SetActive(true);
            StartCoroutine(IItemIvr());
        }
    }
    IEnumerator IItemIvr()
    {
        yield return new WaitForSeconds(0.8f);
        UpEventStop(false);
        ItemGet("item_Ivy", false, true);
        UpscreenShow("item_Ivy", "upscreen", false);
        TextShow("アイテムゲット時St03", 6, true);
    }

    public void OnUpItemIvr()
    {
        // OnUpItemIvr and OnUpitemLadle mirror each other: tapping either part while the other is
        // in item_state uses up both and yields item_Ladle_02.
        if (item.item_state.Contains("item_Ladle_01_u"))
        {
            ItemUse("item_Ladle_01");
            ItemUse("item_Ivy");
            ItemGet("item_Ladle_02", false, true);
            UpscreenClose(true);
            UpscreenShow("item_Ladle_02", "upscreen", false);
            TextShow("ステージ03セリフ", 23, true);
        }
    }
    public void OnUpitemLadle()
    {
        if (item.item_state.Contains("item_Ivy_u"))
        {
            ItemUse("item_Ladle_01");
            ItemUse("item_Ivy");
            ItemGet("item_Ladle_02", false, true);
            UpscreenClose(true);
            UpscreenShow("item_Ladle_02", "upscreen", false);
            TextShow("ステージ03セリフ", 23, true);
        }
    }


    public void OnUpPotSt03()
    {
        if (item.item_state.Contains("item_Ladle_02_u"))
        {
            AudioController.Play("water-dopon1");
            // Each pour reverses the current tween and starts the next. With three tweens, pours
            // one and two advance, and the third makes watercnt 3 and uses up item_Ladle_02
            // without starting another.
            st03up.potwaters[watercnt].PlayReverse();
            watercnt++;
            if (watercnt == st03up.potwaters.Count)
            {
                ItemUse("item_Ladle_02");
            }
            if (watercnt < st03up.potwaters.Count)
            {
                st03up.potwaters[watercnt].PlayForward();
            }
        }
        else if (watercnt == st03up.potwaters.Count)
        {
            // Once every tween has run, a tap without the ladle opens the pot close-up instead of
            // the hint text.
            UpscreenShow("Up_pot_in", "upscreen",true);
        }
        else
        {
            TextShow("ステージ03セリフ", 31, true);
        }
    }


    public void OnUpCabinDoor()
    {
        if (!islock)
        {
            // The key opens the door only while keycnt is 2; otherwise the hint text depends on
            // whether the key is in item_state.
            if (item.item_state.Contains("item_FourKey_u") && keycnt == 2)
            {
                ItemUse("item_FourKey");
                islock = true;
                AudioController.Play("key_open");
                TextShow("共通セリフ", 6, true);
            }
            else if (item.item_state.Contains("item_FourKey_u"))
            {
                TextShow("共通セリフ", 0, true);
            }
            else
            {
                TextShow("共通セリフ", 8, true);

            }
        }
        else if (!iscabindoor)
        {
            AudioController.Play("cabin_door");
            iscabindoor = true;
            // Swapping the front collider for the open door object, with iscabindoor staying true,
            // makes this branch run only once.
            st03up.cabinfrontcol.SetActive(false);
            st03up.cabindoor.SetActive(true);
            TextShow("ステージ03セリフ", 21, true);
        }
    }

    public void OnCabinDust()
    {
        if (item.item_state.Contains("item_Houki_u"))
        {
            AudioController.Play("houki1");
            isdustout = true;
            ItemUse("item_Houki");
            // The fade plays for 1 s under UpEventStop, and then ICabinDust hides the dust object.
            st03up.cabindust.GetComponent<TweenAlpha>().PlayForward();
            UpEventStop(true);
            StartCoroutine(ICabinDust());
        }
         
    }
    IEnumerator ICabinDust()
    {
        yield return new WaitForSeconds(1.0f);
        st03up.cabindust.SetActive(false);
        UpEventStop(false);
    }

    public void OnCabinCurtain()
    {
        AudioController.Play("curtain");
        // Both objects flip together on every tap, so they keep their relative state.
        st03up.curtainopen.SetActive(!st03up.curtainopen.activeSelf);
        st03up.curtaincol.SetActive(!st03up.curtaincol.activeSelf);
    }

    public void OnItemScissors()
    {
        ItemGet("item_Scissors", false, true);
        st03up.itemscissors.SetActive(false);
        UpscreenShow("item_Scissors", "upscreen", false);
        TextShow("アイテムゲット時St03", 4, true);
    }
    public void OnCabinBox()
    {
        // Before BoxInputAfter has run, tapping the box opens the input close-up; after it, a tap
        // toggles the box open and shut.
        if (!isinput) 
            UpscreenShow("Up_BoxInput_St03", "upscreen", true);
        else
        {
            AudioController.Play("woodcase_openclose");
            st03up.cabinbox.SetActive(!st03up.cabinbox.activeSelf);
        }
    }
    public void BoxInputAfter()
    {
        isinput = true;
        UpEventStop(true);
        StartCoroutine(IBoxAfter());
    }
    IEnumerator IBoxAfter()
    {
        // Waits 0.8 s, returns from the input close-up, then 0.5 s later opens the box and
        // releases input.
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("woodcase_openclose");
        st03up.cabinbox.SetActive(true);
        UpEventStop(false);
    }
    public void OnItemDenki()
    {
        ItemGet("item_Denki_01", false, true);
        st03up.itemdenki.SetActive(false);
        // Raising clearcnt to 1 starts the ending chain: the next back press moves to Screen_02.
        clearcnt++;
        UpscreenShow("item_Denki_01", "upscreen", false);
        TextShow("アイテムゲット時St03", 8, true);
    }

    IEnumerator IItemDenkiAfter()
    {
        // The steps are spaced by fixed waits: two item close-ups 1.5 s apart, then after another
        // 1.5 s two page tweens shown 0.3 s each, then text and the action tool return. This
        // coroutine does not release the close-up input that BackBtnAction blocked.
        yield return new WaitForSeconds(1.5f);
        AudioController.Play("woodcase_openclose");
        UpscreenShow("item_Denki_02", "upscreen", false);
        ui.tool.action.obj.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        UpscreenClose(true);
        UpscreenShow("Up_Denki_Open", "upscreen", false);
        ui.tool.action.obj.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        AudioController.Play("book_pera");
        st03up.page1.PlayForward();
        yield return new WaitForSeconds(0.3f);
        st03up.page1.PlayReverse();
        st03up.page2.PlayForward();
        yield return new WaitForSeconds(0.3f);
        st03up.page2.PlayReverse();
        yield return new WaitForSeconds(0.5f);
        TextShow("ステージ03セリフ", 15, true);
        ui.tool.action.obj.SetActive(true);
    }

    public void BookAnimaEnd()
    {
        // Releases close-up input and shows the next line; BackBtnAction at clearcnt 4 releases
        // input the same way.
        UpEventStop(false);
        TextShow("ステージ03セリフ", 18, true);
    }
    public void OnUpDenki()
    {
        UpscreenShow("Up_Denki_Open", "upscreen",true);
        // The rain-book animation runs only when now_screen is neither 1 nor 2; on those screens
        // only the close-up opens.
        if(screen.now_screen != 1 && screen.now_screen != 2)
        {
            st03up.rainbook.gameObject.SetActive(true);
            UpEventStop(true);
            st03up.rainbook.Play("move");
            StartCoroutine(IBookAfter());
        }
    }
    IEnumerator IBookAfter()
    {
        yield return new WaitForSeconds(1.5f);
        st03up.pageart.PlayForward();
        // clearcnt reaches 5 only after the page art has had time to fade in, so the following back
        // press ends the stage; a second tap on the book leaves it at 5.
        yield return new WaitForSeconds(4f);
        clearcnt = 5;
        TextShow("ステージ03セリフ", 33, true);
        ui.tool.action.obj.SetActive(true);
    }
    public void OnUpItemKey()
    {
        AudioController.Play("key_change");
        keycnt++;
        // keycnt cycles from 0 to sprite.Count - 1; with four sprites, taps give 1, 2, 3, 0, and
        // the door accepts the key only at 2.
        if (keycnt == st03up.keyobj.sprite.Count) keycnt = 0;
        st03up.keyobj.ChangeNum(keycnt);
        
    }


}
