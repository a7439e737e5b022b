/*
 * Drives stage 2 on top of GameManager: the player gathers a towel, two hydrangeas and two
 * clovers, wipes the wet ones with the towel, puts dry ones into the mortar and grinds them with
 * the pestle. SuribouAnimaFinished picks a maze object from the leafs codes, and IMazeAfter turns
 * that into success or failure after timed steps. Success makes the next back press award
 * item_medicine, and a failure makes it return the ingredients. Using the medicine in OnPapa arms
 * the back press that starts StageClear, and the shared flags, counters and leafs gate which steps
 * can run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager02 : GameManager
{
    /// <summary>
    /// Serializable groups so the scene objects are assigned in the Inspector under one field each.
    /// </summary>
    [System.Serializable]
    public class St02Obj
    {
        //St02
        public GameObject itemtowel;
        public GameObject backbowl;
    }
    [Header("St02変数")]
    [SerializeField]
    private St02Obj st02;

    [System.Serializable]
    public class St02UpObj
    {
        public GameObject itemclover;
        public GameObject suribachired;
        public GameObject suribachiblue;
        public GameObject suribachithree;
        public GameObject suribachifour;
        public GameObject suriboubefore;
        public GameObject suribouafter;
        public GameObject bottlebefore;
        public GameObject bottleafter;
        public GameObject suribachiwater;
        public GameObject kusurimaze;
        public GameObject kusuriok;
        public GameObject kusurierror;
        public GameObject suribachiobj;
        public GameObject kusurimazeblue;
        public GameObject kusurimazered;
        public GameObject kusurimazemany;
    }
    [SerializeField]
    private St02UpObj st02up;

    [System.Serializable]
    public class St02ColObj
    {

    }
    [SerializeField]
    private St02ColObj st02col;

    [System.Serializable]
    public class St02TweenObj
    {

    }
    [SerializeField]
    private St02TweenObj st02tween;

    /// <summary>
    /// kusuricnt and clearcnt go from 0 to 1 when their event happens and from 1 to 2 when the back
    /// button acts on it, so each step runs once. misscnt counts the failed brews and goes back to 0
    /// on the back button.
    /// </summary>
    private int clearcnt;
    /// <summary>
    /// Number of ingredients put in the mortar since the last failed brew; the pestle only runs
    /// while it is above 0.
    /// </summary>
    private int leafcnt;
    private int misscnt;
    private int kusuricnt;
    /// <summary>
    /// Ingredient codes in insertion order: 1 blue hydrangea, 2 red hydrangea, 3 four-leaf clover,
    /// 4 three-leaf clover. Both the maze choice and the back-button refund read it.
    /// </summary>
    private List<int> leafs = new List<int>();
    /// <summary>
    /// Set when a hydrangea or the three-leaf clover is picked up so each pickup happens once; a
    /// failed brew's back press clears it again if that ingredient was in leafs.
    /// </summary>
    private bool isredflower;
    private bool isblueflower;
    private bool ismitsuba;
    /// <summary>
    /// Set once IMazeAfter reaches the bottle step; it stays true after a successful brew, which
    /// keeps the pestle locked.
    /// </summary>
    private bool isbottle;
    private bool isleaf;
    private bool isnonwaterblue;
    private bool isnonwaterfour;
    /// <summary>
    /// Set on a successful brew and stops the mortar from taking any further ingredients.
    /// </summary>
    private bool iskusuriok;

    protected override IEnumerator Start()
    {
        // The base setup finishes before ui is touched below.
        yield return StartCoroutine(base.Start());

        //UITool(テスト用)
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);




        yield return new WaitForSeconds(0.01f);

        //開始
        AudioController.PlayMusic("bgm");
        UpscreenShow("Up_Scr02_Bed", "upscreen");
        TextShow("ステージ02セリフ", 0);
    }

    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        // After the base handling, this override only logs the 2D object's name.
        base.Gimmic(obj3d, obj2d);

        string name3d = string.Empty;
        string name2d = string.Empty;
        if (obj3d != null) name3d = obj3d.name;
        if (obj2d != null)
        {
            name2d = obj2d.name;
            Debug.Log(name2d);
        }

    }

    //マップの切り替わり
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        switch (screen_num)
        {
            
        }
    }

    //戻るボタン
    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // A failed brew leaves misscnt above 0, and this undoes it. Three flags are reset so their
        // pickup handlers accept another click. The four-leaf clover has no flag, so it is shown
        // again instead.
        if (misscnt > 0)
        {
            st02up.kusurierror.SetActive(false);
            if(leafs.Contains(1)){
                isblueflower = false;
            }
            if(leafs.Contains(2)){
                isredflower = false;
            }
            if(leafs.Contains(4)){
                ismitsuba = false;
            }
            if(leafs.Contains(3)){
                st02up.itemclover.SetActive(true);
            }
            leafs.Clear();
            // All four maze objects are hidden because any one of them may have been shown.
            st02up.kusurimaze.SetActive(false);
            st02up.kusurimazeblue.SetActive(false);
            st02up.kusurimazered.SetActive(false);
            st02up.kusurimazemany.SetActive(false);
            misscnt = 0;

        }
        // A success in IMazeAfter left kusuricnt at 1; here the medicine is given and the mortar
        // hidden.
        if(kusuricnt == 1){
            kusuricnt++;

            ItemGet("item_medicine");
            st02.backbowl.SetActive(false);
            st02up.suribachiobj.SetActive(false);
            UpscreenShow("item_medicine", "upscreen");
        }
        // Reaches 1 after OnPapa uses the medicine.
        if(clearcnt == 1){
            clearcnt++;
            StartCoroutine(StageClear());
        }
    }

    //タオルの取得
    public void OnItemTowel()
    {
        // The towel has no flag; hiding itemtowel is what keeps it from being taken again.
        ItemGet("item_Towel");
        st02.itemtowel.SetActive(false);
        UpscreenShow("item_Towel", "upscreen");
        TextShow("アイテムゲット時St02", 8);
    }

    //花（赤）取得
    public void OnUpRedFlower(){
        if (!isredflower)
        {
            isredflower = true;
            ItemGet("item_Hydrangea_P_W");
            UpscreenShow("item_Hydrangea_P_W", "upscreen");
            TextShow("アイテムゲット時St02", 2);
        }
    }
    //花（青）取得
    public void OnUpBlueFlower(){
        if (!isblueflower)
        {
            isblueflower = true;
            ItemGet("item_Hydrangea_B_W");
            UpscreenShow("item_Hydrangea_B_W", "upscreen");
            TextShow("アイテムゲット時St02", 0);
        }
    }
    //三ツ葉取得
    public void OnCloverThree(){
        if (!ismitsuba)
        {
            ismitsuba = true;
            ItemGet("item_3Clover_W");
            UpscreenShow("item_3Clover_W", "upscreen");
            TextShow("アイテムゲット時St02", 4);
        }
    }
    //四つ葉取得
    public void OnCloverFour(){
        // No flag guards this pickup; hiding the clover object is what keeps it from being picked
        // twice.
        st02up.itemclover.SetActive(false);
        ItemGet("item_4Clover_W");
        UpscreenShow("item_4Clover_W", "upscreen");
        TextShow("アイテムゲット時St02", 6);
    }


    //タオルで花（赤）を選択
    public void OnUpItemRed()
    {
        // Runs only while the towel is the item in use (the "_u" state); the wet "_W" item is
        // consumed and its dry version given.
        if (item.item_state.Contains("item_Towel_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_Hydrangea_P_W");
            ItemGet("item_Hydrangea_P", false, false);
            UpscreenClose(true);
            UpscreenShow("item_Hydrangea_P", "upscreen");
        }
    }
    //タオルで花（青）を選択
    public void OnUpItemBlue()
    {
        if (item.item_state.Contains("item_Towel_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_Hydrangea_B_W");
            ItemGet("item_Hydrangea_B", false, false);
            UpscreenClose(true);
            UpscreenShow("item_Hydrangea_B", "upscreen");
        }
    }
    //タオルで三ツ葉を選択
    public void OnUpItemMitsuba()
    {
        if (item.item_state.Contains("item_Towel_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_3Clover_W");
            ItemGet("item_3Clover", false, false);
            UpscreenClose(true);
            UpscreenShow("item_3Clover", "upscreen");
        }
    }
    //タオルで四つ葉を選択
    public void OnUpItemFour()
    {
        if (item.item_state.Contains("item_Towel_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_4Clover_W");
            ItemGet("item_4Clover", false, false);
            UpscreenClose(true);
            UpscreenShow("item_4Clover", "upscreen");
        }
    }

    //タオルで葉を選択（拭かないとすりつぶせない）
    public void OnUpItemTowel()
    {
        // Reverse of the handlers above: here the wet item is in use and the towel is clicked.
        // Only the first match in this order is handled.
        if (item.item_state.Contains("item_3Clover_W_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_3Clover_W");
            ItemGet("item_3Clover", false, false);
            UpscreenClose(true);
            UpscreenShow("item_3Clover", "upscreen");
        }
        else if (item.item_state.Contains("item_4Clover_W_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_4Clover_W");
            ItemGet("item_4Clover", false, false);
            UpscreenClose(true);
            UpscreenShow("item_4Clover", "upscreen");
        }
        else if (item.item_state.Contains("item_Hydrangea_P_W_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_Hydrangea_P_W");
            ItemGet("item_Hydrangea_P", false, false);
            UpscreenClose(true);
            UpscreenShow("item_Hydrangea_P", "upscreen");
        }
        else if (item.item_state.Contains("item_Hydrangea_B_W_u"))
        {
            AudioController.Play("leaf_flower_wipe");
            ItemUse("item_Hydrangea_B_W");
            ItemGet("item_Hydrangea_B", false, false);
            UpscreenClose(true);
            UpscreenShow("item_Hydrangea_B", "upscreen");
        }
    }

    //テーブルの乳鉢を選択
    public void OnUpTableSuribachi()
    {
        // Once a brew succeeds, clicks on the mortar do nothing.
        if (iskusuriok == false)
        {
            if (isleaf == false)
            {
                //濡れた「3000」
                if (item.item_state.Contains("item_3Clover_W_u"))
                {
                    TextShow("ステージ02セリフ", 8);

                }
                //乾いた「3000」
                else if (item.item_state.Contains("item_3Clover_u"))
                {
                    ItemUse("item_3Clover");

                    st02up.suribachithree.SetActive(true);
                    // The three-leaf clover is recorded as 4 and the four-leaf as 3;
                    // SuribouAnimaFinished and BackBtnAction rely on these codes.
                    leafs.Add(4);
                    leafcnt++;
                }
                //濡れた「4000」
                else if (item.item_state.Contains("item_4Clover_W_u"))
                {
                    TextShow("ステージ02セリフ", 8);
                }
                //乾いた「4000」
                else if (item.item_state.Contains("item_4Clover_u"))
                {
                    ItemUse("item_4Clover");

                    st02up.suribachifour.SetActive(true);
                    isnonwaterfour = true;
                    leafs.Add(3);
                    leafcnt++;
                }
                //濡れた「青1」
                else if (item.item_state.Contains("item_Hydrangea_B_W_u"))
                {
                    TextShow("ステージ02セリフ", 8);
                }
                //乾いた「青1」
                else if (item.item_state.Contains("item_Hydrangea_B_u"))
                {
                    ItemUse("item_Hydrangea_B");

                    st02up.suribachiblue.SetActive(true);

                    isnonwaterblue = true;
                    leafs.Add(1);
                    leafcnt++;
                }
                //濡れた「赤1」
                else if (item.item_state.Contains("item_Hydrangea_P_W_u"))
                {
                    TextShow("ステージ02セリフ", 8);
                }
                //乾いた「赤1」
                else if (item.item_state.Contains("item_Hydrangea_P_u"))
                {
                    ItemUse("item_Hydrangea_P");
                    st02up.suribachired.SetActive(true);
                    leafs.Add(2);
                    leafcnt++;
                }
            }

        }
        else
        {

        }



    }

    //テーブルの薬研を選択
    public void OnUpTableSuribou()
    {
        // Needs at least one ingredient and no bottle step in progress. UpEventStop(true) here is
        // paired with UpEventStop(false) in IMazeAfter.
        if(isbottle == false)
        {
            if(leafcnt > 0)
            {
                AudioController.Play("suribou");
                UpEventStop(true);

                st02up.suriboubefore.SetActive(false);
                st02up.suribouafter.SetActive(true);
                // The pestle swap is undone at the start of SuribouAnimaFinished.
                st02up.suribouafter.GetComponent<Animator>().Play("move");
            }
        }
    }

    //テーブルの薬研移動アニメが終わったとき
    public void SuribouAnimaFinished()
    {
        st02up.suriboubefore.SetActive(true);
        st02up.suribouafter.SetActive(false);

        //迷路選定
        if (leafs.Count == 2)
        {
            // Only blue plus four-leaf (codes 1 and 3, in either order) activates kusurimaze,
            // which IMazeAfter treats as success. Other pairs follow the same precedence as below;
            // for example, {2, 4} shows the red maze.
            if ((leafs[0] == 1) && (leafs[1] == 3) || (leafs[0] == 3) && (leafs[1] == 1))
            {
                st02up.kusurimaze.SetActive(true);
            }
            else
            {
                if (leafs.Contains(1))
                {
                    st02up.kusurimazeblue.SetActive(true);
                }
                else if (leafs.Contains(2))
                {
                    st02up.kusurimazered.SetActive(true);
                }
                else
                {
                    st02up.kusurimazemany.SetActive(true);
                }
            }
        }
        else
        {
            // With one ingredient, or three or more, blue wins over red, and otherwise the "many"
            // maze is shown. For example, {1, 3, 4} shows the blue maze and later fails.
            if (leafs.Contains(1))
            {
                st02up.kusurimazeblue.SetActive(true);
            }
            else if (leafs.Contains(2))
            {
                st02up.kusurimazered.SetActive(true);
            }
            else
            {
                st02up.kusurimazemany.SetActive(true);
            }
        }
        StartCoroutine(IMazeAfter());


    }

    private IEnumerator IMazeAfter(){

        yield return new WaitForSeconds(0.8f);

        // The mortar contents are hidden here, but leafs keeps its codes until a back press after
        // a failure clears it.
        st02up.suribachired.SetActive(false);
        st02up.suribachiblue.SetActive(false);
        st02up.suribachifour.SetActive(false);
        st02up.suribachithree.SetActive(false);
        AudioController.Play("red_bottle");
        isbottle = true;
        st02up.bottlebefore.SetActive(false);
        st02up.bottleafter.SetActive(true);



        yield return new WaitForSeconds(0.8f);

        if (leafs.Count == 2){
            // Success is read from which maze object was activated, not by checking leafs again.
            if (st02up.kusurimaze.activeSelf == true)
            {
                //薬OK表示
                st02up.kusuriok.SetActive(true);
                // Resetting before PlayForward replays the fade from its start each time the OK
                // mark appears.
                st02up.kusuriok.GetComponent<TweenAlpha>().ResetToBeginning();
                st02up.kusuriok.GetComponent<TweenAlpha>().PlayForward();
                iskusuriok = true;
                yield return new WaitForSeconds(0.5f);
                st02up.bottlebefore.SetActive(true);
                st02up.bottleafter.SetActive(false);
                kusuricnt++;
                UpEventStop(false);
                TextShow("ステージ02セリフ", 14);
            }
            else{

            //薬入った入れ物を空っぽにする
            leafcnt = 0;
            // With isbottle false and leafcnt zero the pestle is idle again. misscnt above 0 lets the
            // back button return the ingredients and empty leafs.
            isbottle = false;

            //薬NG表示
            st02up.kusurierror.SetActive(true);
            st02up.kusurierror.GetComponent<TweenAlpha>().ResetToBeginning();
            st02up.kusurierror.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(0.5f);
            st02up.bottlebefore.SetActive(true);
            st02up.bottleafter.SetActive(false);
            
            UpEventStop(false);

                TextShow("ステージ02セリフ", 11);
                misscnt += 1;
            
            }

       }
        else{

            //薬入った入れ物を空っぽにする
            leafcnt = 0;
            // The same failure path as above, taken when leafs does not hold exactly two codes.
            isbottle = false;

            //薬NG表示
            st02up.kusurierror.SetActive(true);
            st02up.kusurierror.GetComponent<TweenAlpha>().ResetToBeginning();
            st02up.kusurierror.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(0.5f);
            st02up.bottlebefore.SetActive(true);
            st02up.bottleafter.SetActive(false);
            
            UpEventStop(false);

                TextShow("ステージ02セリフ", 11);
                misscnt += 1;

        }
    }

    public void OnPapa(){
        if (item.item_state.Contains("item_medicine_u"))
        {
            ItemUse("item_medicine");
            TextShow("ステージ02セリフ", 16);
            clearcnt += 1;
        }
        else{
            TextShow("ステージ02セリフ", 25);
        }
    }
}
