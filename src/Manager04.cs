/*
 * Runs stage 4 on top of GameManager. Start grants an item, waits for the base setup, turns on the
 * tools, starts the music and shows the opening text. Once InputFrogBtnAfter sets istenkey, the
 * frog box can be toggled open. FrogHighInputAfter sets ishighbtn and plays a long sequence that
 * opens the pot and reveals the foot panels. That sequence ends by raising clearcnt to 1, and the
 * next back-button press raises it to 2 and starts StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager04 : GameManager
{
    [Header("St04変数")]
    [SerializeField] private St04Obj st04;
    [SerializeField] private St04UpObj st04up;
    [SerializeField] private St04ColObj st04col;
    [SerializeField] private St04TweenObj st04tween;
    
    /// <summary>
    /// 0 before the pot sequence ends, 1 once it has, 2 after StageClear has started so
    /// BackBtnAction cannot start it twice.
    /// </summary>
    private int clearcnt;
    private int inputcnt;

    /// <summary>
    /// Once set, tapping the frog box toggles it open and closed instead of showing the input
    /// screen.
    /// </summary>
    private bool istenkey;
    /// <summary>
    /// Once set, tapping the left frog toggles the pot instead of showing the button lock.
    /// </summary>
    private bool ishighbtn;

    private bool isshelflock;

    /// <summary>
    /// One-shot flag so the screen 4 text is shown only on the first visit.
    /// </summary>
    private bool isfirst4;

    // Start is called before the first frame update
    protected override IEnumerator Start()
    {
        // Granted before base.Start runs, so the item is already held when the base setup
        // finishes.
        ItemGet("item_Denki_02", false, false);

        // Waits for the whole base coroutine before enabling tools, so the UI it prepares exists
        // first.
        yield return StartCoroutine(base.Start());

        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        AudioController.PlayMusic("bgm");
        UpscreenShow("Up_Scr02_Bed", "upscreen", false);
        TextShow("ステージ04セリフ", 0, true);
    }

    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string objname3d = string.Empty;
        string objname2d = string.Empty;

        if (obj3d != null)
        {
            objname3d = obj3d.name;
        }
        if (obj2d != null)
        {
            objname2d = obj2d.name;
            Debug.Log(objname2d);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        // Only screen 4 has an arrival event, and it fires once.
        if (screen_num == 4)
        {
            if (!isfirst4)
            {
                isfirst4 = true;
                UpscreenShow("Up_Text", "upscreen", false);
                TextShow("ステージ04セリフ", 8, true);
            }
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // Incrementing before starting the coroutine makes later back presses fall through this
        // check.
        if (clearcnt == 1)
        {
            clearcnt++;
            StartCoroutine(StageClear());
        }
    }


    //アイテムゲットオブジェクト

    //カエルパーツ
    public void OnItemFrogParts()
    {
        ItemGet("item_FrogParts",false,true);
        // The pickup is hidden in both the main view and the up-screen view so neither can be
        // taken again.
        st04.itemfrogparts.SetActive(false);
        st04up.itemfrogparts.SetActive(false);

        UpscreenShow("item_FrogParts", "upscreen", false);
        TextShow("アイテムゲット時St04", 0, true);
    }

    //カエル宝箱 ボックスカエル
    public void OnUpScr00Frog()
    {
        if (!istenkey)
        {
            UpscreenShow("Up_Scr01_FrogInput", "upscreen", true);
        }
        else
        {
            AudioController.Play("drawer_open");

            st04up.frogboxopen.SetActive(!st04up.frogboxopen.activeSelf);
        }
    }

    public void OnScr00FrogInput()
    {
        // Placement only proceeds when item_state contains "item_FrogParts_u"; otherwise a common
        // text line is shown.
        if (item.item_state.Contains("item_FrogParts_u"))
        {
            AudioController.Play("parts_set");
            ItemUse("item_FrogParts");

            st04up.froginputobj.GetComponent<SpriteRenderer>().enabled = true;
            // The placed sprite becomes visible and its collider is turned off so it cannot be
            // tapped again, then the input buttons appear.
            st04up.froginputobj.GetComponent<Collider>().enabled = false;

            st04up.froginputbtns.SetActive(true);

            st04up.frogobjin.SetActive(true);
        }
        else
        {
            TextShow("共通セリフ", 16, true);
        }
    }

    public void InputFrogBtnAfter()
    {
        istenkey = true;
        // Up-screen events stay stopped until IFrogBtnAfter releases them after the box opens.
        UpEventStop(true);
        AudioController.Play("key_open");
        StartCoroutine(IFrogBtnAfter());
    }

    /// <summary>
    /// After 0.8 seconds it backs out of the input screen, and 0.5 seconds later it opens the box
    /// and restores up-screen events.
    /// </summary>
    IEnumerator IFrogBtnAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("drawer_open");
        st04up.frogboxopen.SetActive(true);
        UpEventStop(false);
    }

    //フロッグ本棚・入力パネル
    public void OnItemBook()
    {
        ItemGet("item_TransBook",false,true);
        st04up.itembook.SetActive(false);
        UpscreenShow("item_TransBook", "upscreen", false);
        TextShow("アイテムゲット時St04", 2, true);
    }


    public void OnUpFrogRight()
    {
        // The hint line depends on whether the book is held.
        if (item.item_state.Contains("item_TransBook_u"))
        {
            TextShow("ステージ04セリフ", 14, true);
        }
        else
        {
            TextShow("ステージ04セリフ", 11, true);
        }
    }

    //カエルたわし置き場  タワシガエル
    public void OnUpFrogLeft()
    {
        if (!ishighbtn)
        {
            UpscreenShow("Up_Frog_Input", "upscreen", true);
        }
        else
        {
            AudioController.Play("pot_open");
            st04up.frogpotopen.SetActive(!st04up.frogpotopen.activeSelf);
        }
    }

    /// <summary>
    /// Called from the button lock's okevent; ishighbtn is set so the left frog toggles the pot.
    /// </summary>
    public void FrogHighInputAfter()
    {
        ishighbtn = true;
        UpEventStop(true);
        StartCoroutine(IFrogHighAfter());
    }

    /// <summary>
    /// The sequence runs about 7.9 seconds: 0.8, 0.5, 0.3, 2, 1, 1.5 and 1.8 seconds of waits.
    /// clearcnt rises only after the final text, so BackBtnAction cannot start StageClear while the
    /// panels are still appearing.
    /// </summary>
    IEnumerator IFrogHighAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("pot_open");
        st04up.frogpotopen.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        st04up.frogpotwater.SetActive(true);
        AudioController.Play("water_land");
        yield return new WaitForSeconds(2f);
        UpscreenClose(true);
        // The move tool is hidden once the up-screen closes, so the player stays on the current
        // view for the rest of the sequence.
        ui.tool.move.obj.SetActive(false);

        yield return new WaitForSeconds(1f);
        AudioController.Play("bridge_move");
        st04.footpanel1.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        st04.footpanel2.SetActive(true);
        yield return new WaitForSeconds(1.8f);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ04セリフ", 18, true);
        clearcnt++;
    }
    
    /// <summary>
    /// Groups of scene references filled in the inspector; the main-view and up-screen copies of
    /// the frog parts are kept in separate groups.
    /// </summary>
    [System.Serializable]
    public class St04Obj
    {
        public GameObject itemfrogparts;
        public GameObject footpanel1;
        public GameObject footpanel2;
    }

    [System.Serializable]
    public class St04UpObj
    {
        public GameObject itemfrogparts;
        public GameObject frogpotopen;
        public GameObject frogpotwater;
        public GameObject froginputobj;
        public GameObject froginputbtns;
        public GameObject frogboxopen;
        public GameObject itembook;
        public GameObject frogobjin;
        
    }

    [System.Serializable]
    public class St04ColObj
    {
    }

    [System.Serializable]
    public class St04TweenObj
    {
    }
}
