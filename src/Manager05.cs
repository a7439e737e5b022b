/*
 * Runs stage 5 on top of GameManager. Item pickups are shown in the up-screen, and a projector
 * cycles through positions. While the blue stone is inserted in the projector, the matching beam
 * lights up at each position. The same blue stone can instead be set into the statue area, where
 * it plays a statue sequence. Taking the stone out of either slot puts it back in the inventory.
 * InputAfter opens the cave door and sets clearcnt to 1, and the next back-button press closes the
 * up-screen and starts StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager05 : GameManager
{
    [Header("St05変数")]
    [SerializeField] private St05Obj st05;
    [SerializeField] private St05UpObj st05up;
    [SerializeField] private St05ColObj st05col;
    [SerializeField] private St05TweenObj st05tween;

    /// <summary>
    /// 0 until the cave door opens, 1 while waiting for a back press, 2 once StageClear has
    /// started.
    /// </summary>
    private int clearcnt;
    /// <summary>
    /// Index shared by both projector lists and both bluelight lists, so the entries at the same
    /// index are shown together; it wraps to 0 at st05up.projector.Count.
    /// </summary>
    private int projectorcnt;

    /// <summary>
    /// One-shot flag so the screen 6 text is shown only on the first visit.
    /// </summary>
    private bool isfirst6;

    // Start is called before the first frame update
    protected override IEnumerator Start()
    {
        ItemGet("item_Denki_02", false,false);

        // Waits for the whole base coroutine before enabling tools, so the UI it prepares exists
        // first.
        yield return StartCoroutine(base.Start());
        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);
        AudioController.PlayMusic("bgm");
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ05開始時のセリフ", 0, true);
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
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        if (screen_num == 6)
        {
            if (!isfirst6)
            {
                isfirst6 = true;
                UpscreenShow("Up_Text", "upscreen", false);
                TextShow("ステージ05セリフ", 9, true);
            }
        }
    }

    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // Incrementing before starting the coroutine makes later back presses fall through this
        // check.
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
    }

    public void OnItemBranch()
    {
        ItemGet("item_Branch",false,true);
        st05.itembranch.SetActive(false);
        
        UpscreenShow("item_Branch", "upscreen", false);
        TextShow("アイテムゲット時St05", 0, true);
    }

    //スマートグラス
    public void OnItemSmartGlass()
    {
        ItemGet("item_Smartglass",false,true);
        st05.itemsmartglass.SetActive(false);
        // Picking up the smart glass is what makes the blue stone pickup appear.
        st05.itembluestone.SetActive(true);
        
        UpscreenShow("item_Smartglass", "upscreen", false);
        TextShow("アイテムゲット時St05", 2, true);
    }

    public void OnUpItemSmartGlass()
    {
        AudioController.Play("obj_set");
        // Each tap flips the open view, so repeated taps alternate open and closed.
        st05up.smartglassopen.SetActive(!st05up.smartglassopen.activeSelf);
    }

    //青い宝石
    public void OnItemBlueStone()
    {
        ItemGet("item_BlueStone",false,true);
        st05.itembluestone.SetActive(false);
        
        UpscreenShow("item_BlueStone", "upscreen", false);
        TextShow("アイテムゲット時St05", 5, true);
    }

    //投影機オブジェクト
    public void OnUpProjectorObj()
    {
        AudioController.Play("rock_move");
        // The current position is hidden in both views before the index moves, so only one
        // projector position is ever visible.
        st05.projector[projectorcnt].SetActive(false);
        st05up.projector[projectorcnt].SetActive(false);

        if (st05up.projectorstone.activeSelf)
        {
            st05up.bluelight[projectorcnt].SetActive(false);
            st05.bluelight[projectorcnt].SetActive(false);
        }

        projectorcnt++;
        // With four projector entries, index 3 goes to 4, equals Count and resets to 0;
        // st05.projector and both bluelight lists need at least as many entries.
        if (projectorcnt == st05up.projector.Count)
        {
            projectorcnt = 0;
        }

        st05.projector[projectorcnt].SetActive(true);
        st05up.projector[projectorcnt].SetActive(true);

        // The stone-light and wood-light rules are the same as in OnUpProjectorStoneIn, so
        // inserting the stone and rotating the projector give matching results: index 2 shows
        // stonelight, index 3 shows woodlight, and any other index hides both.
        if (st05up.projectorstone.activeSelf)
        {
            st05up.bluelight[projectorcnt].SetActive(true);
            st05.bluelight[projectorcnt].SetActive(true);

            if (projectorcnt == 2)
            {
                st05up.stonelight.SetActive(true);
            }
            else if (projectorcnt == 3)
            {
                st05up.stonelight.SetActive(false);
                st05up.woodlight.SetActive(true);
            }
            else
            {
                st05up.stonelight.SetActive(false);
                st05up.woodlight.SetActive(false);
            }
        }
    }

    //投影機石入れ
    public void OnUpProjectorStoneIn()
    {
        // Whether projectorstone is active decides between inserting and removing, so each tap
        // toggles the stone.
        if (!st05up.projectorstone.activeSelf)
        {
            // Insertion only happens when item_state contains "item_BlueStone_u"; otherwise the
            // tap does nothing.
            if (item.item_state.Contains("item_BlueStone_u"))
            {
                AudioController.Play("obj_set");
                AudioController.Play("beam");
                ItemUse("item_BlueStone");
                TextClose();
                UpscreenBack();
                st05up.probluein.SetActive(true);
                st05up.projectorstone.SetActive(true);

                st05up.bluelight[projectorcnt].SetActive(true);
                st05.bluelight[projectorcnt].SetActive(true);

                if (projectorcnt == 2)
                {
                    st05up.stonelight.SetActive(true);
                }
                else if (projectorcnt == 3)
                {
                    st05up.stonelight.SetActive(false);
                    st05up.woodlight.SetActive(true);
                }
                else
                {
                    st05up.stonelight.SetActive(false);
                    st05up.woodlight.SetActive(false);
                }
            }
        }
        else
        {
            // Removing the stone returns it to the inventory and turns off the beams at the
            // current index plus both lights, so no light stays on without the stone.
            ItemGet("item_BlueStone",false,true);
            st05.bluelight[projectorcnt].SetActive(false);
            st05up.probluein.SetActive(false);
            st05up.projectorstone.SetActive(false);
            st05up.bluelight[projectorcnt].SetActive(false);
            st05up.stonelight.SetActive(false);
            st05up.woodlight.SetActive(false);

            UpscreenShow("item_BlueStone", "upscreen", false);
            TextShow("アイテムゲット時St05", 5, true);
        }
    }

    //木の葉っぱの川
    public void OnUpRiverObj(int num)
    {
        // The leaf tween plays forward once, and its collider is turned off so the same leaf
        // cannot be started again.
        st05up.riverleaf[num].PlayForward();
        st05up.riverleaf[num].GetComponent<Collider>().enabled = false;
    }

    //チェスト
    public void OnItemBox()
    {
        // The branch is used up to obtain the chest; without it a hint line is shown instead.
        if (item.item_state.Contains("item_Branch_u"))
        {
            ItemUse("item_Branch");
            ItemGet("item_Chest",false,true);
            st05up.itembox.SetActive(false);
            UpscreenShow("item_Chest", "upscreen", false);
            TextShow("アイテムゲット時St05", 7, true);
        }
        else
        {
            TextShow("ステージ05セリフ",13, true);
        }
    }

    public void OnUpItemChest()
    {
        AudioController.Play("st05_box_open");
        // Both views are flipped together, so they stay opposite only if they start in opposite
        // states.
        st05up.itemchestclose.SetActive(!st05up.itemchestclose.activeSelf);
        st05up.itemchestopen.SetActive(!st05up.itemchestopen.activeSelf);
    }

    //銅メダル
    public void OnItemCoin()
    {
        // Consumes the chest item and grants the coin hint, then swaps the up-screen over to the
        // new item.
        ItemUse("item_Chest");
        ItemGet("item_CoinHint", false, true);
        UpscreenClose(true);
        UpscreenShow("item_CoinHint", "upscreen", false);
        TextShow("アイテムゲット時St05", 9, true);
    }

    public void OnUpStatueStoneArea()
    {
        // Same toggle pattern as the projector slot: the stabluein state decides whether the stone
        // goes in or comes back out.
        if (!st05up.stabluein.activeSelf)
        {
            if (item.item_state.Contains("item_BlueStone_u"))
            {
                AudioController.Play("obj_set");
                ItemUse("item_BlueStone");
                st05up.stabluein.SetActive(true);
                st05up.statueblue.SetActive(true);
                st05up.statuebtncol.SetActive(true);
                // Up-screen events stay stopped until IStatueEvent has shown every statue.
                UpEventStop(true);
                StartCoroutine(IStatueEvent());
            }
        }
        else
        {
            ItemGet("item_BlueStone",false,true);
            st05up.stabluein.SetActive(false);
            st05up.statueblue.SetActive(false);
            st05up.statuebtncol.SetActive(false);

            UpscreenShow("item_BlueStone", "upscreen", false);
            TextShow("アイテムゲット時St05", 5, true);
        }    
    }

    /// <summary>
    /// Each statue is shown for 0.4 seconds with a 0.2-second gap, after a 1.3-second lead-in and
    /// before a final 1-second pause. With three statues this is 0.8 + 0.5 + 3 × 0.6 + 1 = 4.1
    /// seconds.
    /// </summary>
    IEnumerator IStatueEvent()
    {
        yield return new WaitForSeconds(0.8f);
        TextClose();
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < st05up.statues.Count; i++)
        {
            AudioController.Play("statue_move");
            st05up.statues[i].SetActive(true);
            yield return new WaitForSeconds(0.4f);
            st05up.statues[i].SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1f);
        UpEventStop(false);
    }
    
    public void InputAfter()
    {
        UpEventStop(true);
        StartCoroutine(IInputAfter());
    }

    
    /// <summary>
    /// Closes the up-screen and hides the move tool, then opens the cave-door screen. The action
    /// tool is hidden while the two door tweens start 0.8 seconds apart. After that the door object
    /// is revealed, clearcnt becomes 1 and the action tool comes back.
    /// </summary>
    IEnumerator IInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenClose(true);
        ui.tool.move.obj.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        UpscreenShow("Up_Scr05_CaveDoor", "upscreen", true );
        ui.tool.action.obj.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        AudioController.Play("templedoor_open");
        st05tween.door1.PlayForward();

        yield return new WaitForSeconds(0.8f);
        st05tween.door2.PlayForward();

        yield return new WaitForSeconds(0.8f);
        st05.doorobj.SetActive(true);

        // clearcnt is raised only after the door object is shown, so a back press cannot start
        // StageClear mid-animation.
        clearcnt++;

        TextShow("ステージ05セリフ", 4, true);

        ui.tool.action.obj.SetActive(true);
    }

    public void OnWoodUp()
    {
        // The hint appears only while the wood light is lit, which happens at projector index 3
        // with the stone in.
        if (st05up.woodlight.activeSelf)
        {
            TextShow("ステージ05セリフ",0, true);
        }
    }

    public void OnScreenUo()
    {
        // The hint appears only while the stone light is lit, which happens at projector index 2
        // with the stone in.
        if (st05up.stonelight.activeSelf)
        {
            TextShow("ステージ05セリフ", 11, true);
        }
    }

    public void OnProjectorUp()
    {
        // The same hint line is shown for an empty projector slot and an empty statue slot.
        if (!st05up.projectorstone.activeSelf)
        {
            TextShow("ステージ05セリフ", 15, true);
        }
    }

    public void OnStatueUp()
    {
        if (!st05up.statueblue.activeSelf)
        {
            TextShow("ステージ05セリフ", 15, true);
        }
    }

    /// <summary>
    /// Inspector-filled references; the projector and bluelight lists here and in St05UpObj are
    /// indexed by the same projectorcnt, so their orders must match.
    /// </summary>
    [System.Serializable]
    public class St05Obj
    {
        public GameObject itembranch;
        public GameObject itemsmartglass;
        public GameObject itembluestone;
        public GameObject doorobj;
        public List<GameObject> projector;
        public List<GameObject> bluelight;
    }

    [System.Serializable]
    public class St05UpObj
    {
        public GameObject projectorstone;
        public GameObject itembox;
        public GameObject itemchestopen;
        public GameObject itemchestclose;
        public GameObject statueblue;
        public GameObject statuebtncol;
        public GameObject woodlight;
        public GameObject stonelight;
        public GameObject probluein;
        public GameObject stabluein;
        public GameObject smartglassopen;
        public List<TweenPosition> riverleaf;
        public List<GameObject> projector;
        public List<GameObject> bluelight;
        public List<GameObject> statues;
    }

    [System.Serializable]
    public class St05ColObj
    {
        public GameObject statuebluecol;
    }

    [System.Serializable]
    public class St05TweenObj
    {
        public TweenAlpha door1;
        public TweenAlpha door2;
    }
}
