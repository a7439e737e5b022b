using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the stage managers: the toolbars, the items held, the screens and their close-up views,
/// the dialogue, the taps on objects and the stage clear.
/// </summary>
public abstract class GameManager : MonoBehaviour
{
    [Header("共通変数")]
    public UIObj ui;
    public ItemObj item;
    public ScreenObj screen;
    public UpScreenObj up_screen;
    public BtnObj btn;
    public ClearObj clear;
    public Camera main_camera;

    /// <summary>
    /// Views opened with keep, each as {name, type}, to come back to.
    /// </summary>
    private List<string[]> up_keeps = new List<string[]>();
    private string up_type = string.Empty;
    private List<string> text_rows;
    /// <summary>
    /// Row shown in the dialogue label; -1 while no text is shown.
    /// </summary>
    private int text_num = -1;
    /// <summary>
    /// Set when a block's last row is tapped away: the back button shows until it is pressed.
    /// </summary>
    private bool isback;
    private bool isstop;

    protected virtual IEnumerator Start()
    {
        string scene_name = SceneManager.GetActiveScene().name;
        int num;
        GameEngine.stage_num = scene_name.StartsWith("Stage") && int.TryParse(scene_name.Substring(5), out num) ? num : -1;

        ui.fade.Init();
        ui.fade.i_fade.color = Color.black;
        ui.tool.Init();
        ui.menu.Init();
        ui.joint.Init();

        screen.ScreenMove("Screen_" + screen.now_screen.ToString("00"));
        ui.tool.top.obj.SetActive(true);
        ui.tool.ChangeLocationLabel(screen.screen_name[screen.now_screen]);
        ui.tool.ChangeBtnMove(screen.now_screen, GameEngine.stage_num);

        UICamera.onClick += OnClickObj;
        yield return StartCoroutine(ui.fade.FadeIn(1f));
    }

    void Update()
    {
        StageUpdate();
    }

    void OnDestroy()
    {
        UICamera.onClick -= OnClickObj;
    }

    protected abstract void StageUpdate();

    /// <summary>
    /// A tapped object goes to Gimmic as obj2d when it has a Collider2D, else as obj3d.
    /// </summary>
    void OnClickObj(GameObject obj)
    {
        if (isstop) return;
        if (obj.GetComponent<Collider2D>() != null)
        {
            Gimmic(null, obj.transform);
        }
        else
        {
            Gimmic(obj.transform, null);
        }
    }

    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        Debug.Log("Gimmic: " + (obj3d != null ? obj3d.name : obj2d.name));
    }

    #region 上画面

    /// <summary>
    /// Shows a close-up view; with keep the view open before is kept to come back to.
    /// </summary>
    public void UpscreenShow(string name, string type, bool keep = false)
    {
        if (keep && up_screen.now_up != string.Empty)
        {
            up_keeps.Add(new string[] { up_screen.now_up, up_type });
        }
        UpscreenSet(name, type);
    }

    public void UpscreenChange(string name)
    {
        UpscreenSet(name, up_type);
    }

    /// <summary>
    /// Goes back to the last view kept, or closes the view when none is kept.
    /// </summary>
    public void UpscreenBack()
    {
        if (up_keeps.Count == 0)
        {
            UpscreenSet(string.Empty, string.Empty);
            return;
        }
        string[] keep = up_keeps[up_keeps.Count - 1];
        up_keeps.RemoveAt(up_keeps.Count - 1);
        UpscreenSet(keep[0], keep[1]);
    }

    public void UpscreenClose(bool all = false)
    {
        if (all) up_keeps.Clear();
        UpscreenBack();
    }

    void UpscreenSet(string name, string type)
    {
        for (int i = 0; i < up_screen.ups.Count; i++)
        {
            up_screen.ups[i].SetActive(up_screen.ups[i].name == name);
        }
        up_screen.now_up = name;
        up_type = type;
        ToolReset();
    }

    /// <summary>
    /// While stopped the blocker is up and no tap reaches Gimmic.
    /// </summary>
    public void UpEventStop(bool stop)
    {
        isstop = stop;
        up_screen.blocker.SetActive(stop);
    }

    public void OnCommonScr02ShelfBtm()
    {
        UpscreenShow("Up_Scr02_ShelfBtm", "upscreen", true);
    }

    #endregion

    #region テキスト

    /// <summary>
    /// Shows row num of the sheet; the block runs to the next empty row.
    /// </summary>
    public void TextShow(string sheet, int num, bool chara = true)
    {
        text_rows = new List<string>(Resources.Load<TextAsset>("Text/" + sheet).text.Replace("\r", "").Split('\n'));
        text_num = num;
        ui.text_label.text = text_rows[num];
        ui.tool.bottom.obj.SetActive(true);
        ui.tool.bottom.text_frame.SetActive(true);
        ui.tool.bottom.chara_frame.SetActive(chara);
        ToolReset();
    }

    public virtual void TapBtnAction(string text_gimmic = "")
    {
        if (text_num < 0) return;
        text_num++;
        if (text_num < text_rows.Count && text_rows[text_num] != string.Empty)
        {
            ui.text_label.text = text_rows[text_num];
        }
        else
        {
            isback = true;
            TextClose();
        }
    }

    public void TextClose()
    {
        text_num = -1;
        ui.text_label.text = string.Empty;
        ui.tool.bottom.text_frame.SetActive(false);
        ui.tool.bottom.chara_frame.SetActive(false);
        ToolReset();
    }

    public virtual void BackBtnAction()
    {
        isback = false;
        TextClose();
        UpscreenBack();
    }

    /// <summary>
    /// The tap button while text shows, back or close while a view is open or a block was tapped
    /// through, else the move buttons.
    /// </summary>
    void ToolReset()
    {
        if (text_num >= 0)
        {
            ui.tool.ChangeBtnMode("action");
            ui.tool.ChangeBtnAction("tap");
        }
        else if (up_screen.now_up != string.Empty || isback)
        {
            ui.tool.ChangeBtnMode("action");
            ui.tool.ChangeBtnAction(up_type == "item" ? "close" : "back");
        }
        else
        {
            ui.tool.ChangeBtnMode("move");
        }
    }

    #endregion

    #region アイテム

    public void ItemGet(string name, bool select = false, bool sound = true)
    {
        if (!item.item_state.Contains(name)) item.item_state.Add(name);
        if (select) ItemSelect(name);
        if (sound) AudioController.Play("item_get");
    }

    public void ItemUse(string name)
    {
        item.item_state.Remove(name);
        item.item_state.Remove(name + "_u");
    }

    /// <summary>
    /// An inventory slot: selects the item, and opens its close-up when it is selected already.
    /// </summary>
    public void OnItemBtn(string name)
    {
        if (!item.item_state.Contains(name)) return;
        if (item.item_state.Contains(name + "_u"))
        {
            UpscreenShow(name, "item", true);
        }
        else
        {
            ItemSelect(name);
        }
    }

    void ItemSelect(string name)
    {
        item.item_state.RemoveAll(s => s.EndsWith("_u"));
        item.item_state.Add(name + "_u");
    }

    #endregion

    #region 移動

    public void LocationMove(string screen_name)
    {
        StartCoroutine(ILocationMove(screen_name));
    }

    IEnumerator ILocationMove(string screen_name)
    {
        AudioController.Play("move");
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);
        yield return StartCoroutine(ui.fade.FadeOut(0.3f));
        screen.ScreenMove(screen_name);
        ui.tool.ChangeLocationLabel(screen.screen_name[screen.now_screen]);
        ui.tool.ChangeBtnMove(screen.now_screen, GameEngine.stage_num);
        yield return StartCoroutine(ui.fade.FadeIn(0.3f));
        screen.blocker.SetActive(false);
        LocationEventBefore(screen.now_screen);
        LocationEvent(screen.now_screen);
    }

    /// <summary>
    /// Arrival work every stage shares: the buttons come back as the open view or text needs.
    /// </summary>
    protected void LocationEventBefore(int screen_num)
    {
        ToolReset();
    }

    public virtual void LocationEvent(int screen_num)
    {
        Debug.Log("LocationEvent: " + screen_num);
    }

    #endregion

    #region クリア

    protected IEnumerator StageClear()
    {
        AudioController.Play("clear");
        clear.StageSave();
        StartCoroutine(clear.ServerSend());
        yield return StartCoroutine(SceneMove("Stage" + (GameEngine.stage_num + 1).ToString("00")));
    }

    protected IEnumerator SceneMove(string scene)
    {
        screen.blocker.SetActive(true);
        AudioController.StopMusic(1.5f);
        yield return StartCoroutine(ui.fade.FadeOut(2f));
        SceneManager.LoadScene(scene);
    }

    #endregion

    #region 構造体

    [System.Serializable]
    public class UIObj
    {
        public UI_Toolbar tool;
        public UI_Fade fade;
        public UI_Menu menu;
        public UI_Joint joint;
        public UILabel text_label;
    }

    [System.Serializable]
    public class ItemObj
    {
        /// <summary>
        /// Items held; the selected one is there as well with "_u" added.
        /// </summary>
        [System.NonSerialized]
        public List<string> item_state = new List<string>();
    }

    [System.Serializable]
    public class ScreenObj
    {
        public int now_screen;
        public List<string> screen_name;
        public List<GameObject> screens;
        public GameObject blocker;

        /// <summary>
        /// Shows the view named Screen_NN and makes NN the screen number.
        /// </summary>
        public void ScreenMove(string name)
        {
            now_screen = int.Parse(name.Substring("Screen_".Length));
            for (int i = 0; i < screens.Count; i++)
            {
                screens[i].SetActive(screens[i].name == name);
            }
        }
    }

    [System.Serializable]
    public class UpScreenObj
    {
        public string now_up = string.Empty;
        public List<GameObject> ups;
        public GameObject blocker;
    }

    [System.Serializable]
    public class BtnObj
    {
        public bool top_limiter;
        public bool bottom_limiter;
    }

    [System.Serializable]
    public class ClearObj
    {
        public void StageSave()
        {
            PlayerPrefs.SetInt("ClearStage" + GameEngine.stage_num, 1);
        }

        public IEnumerator ServerSend()
        {
            string url = PublicMethod.StringBuild("https://games.example/rainforest/clear.php?stage=", GameEngine.stage_num, "&os=android&version=100");
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.Send();
                if (request.isNetworkError || request.responseCode != 200)
                {
                    Debug.LogWarning(PublicMethod.StringBuild(url, "\n", request.responseCode, " :", request.error));
                }
            }
        }
    }

    #endregion
}
