/*
 * Each test loads a scene, takes one part from it with Play.Part, or reads a private field with
 * Play.Field, and calls that part's handlers directly. Listen hooks a counter onto one of a part's
 * UnityEvent fields, so fired and refused count its success and failure events. Press feeds button
 * numbers one by one, with engine time run after each, so the timed reactions of a part can
 * advance between presses. Some tests set shared static state, such as UnityWebRequest.Server,
 * Screen size, GameEngine.stage_num and Act.ActData values. The toolbar test puts its ActData
 * values back in a finally block.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Xunit;

// Keypads, dials, the ad parts, Review, the toolbars and the title mascot.
public class PartsTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so both counters start at 0 in every
    /// test. Several parts hooked in one test add to the same pair of counters.
    /// </summary>
    int fired, refused;

    // Counts the firings of a scene part's event, as a listener of the scene file would.
    void Listen(object part, string name, bool refusal = false)
    {
        // The listener adds to refused when refusal is set and to fired otherwise, so a part's
        // failure event can be told apart from its success event.
        Play.Field<UnityEvent>(part, name).AddListener(() => { if (refusal) refused++; else fired++; });
    }

    /// <summary>
    /// After each call the engine runs for 0.4 seconds, so coroutines started by one press move on
    /// before the next press arrives.
    /// </summary>
    static void Press(System.Action<int> press, params int[] nums)
    {
        foreach (int n in nums)
        {
            press(n);
            EngineHost.Run(0.4f);
        }
    }

    [Fact]
    public void InputSt02_right_code_fires_once_and_a_wrong_one_is_refused_until_input_comes_back()
    {
        Play.Load("Stage02");
        InputSt02 pad = Play.Part<InputSt02>();
        Listen(pad, "okevent");
        // A wrong five-digit entry does not fire. Button 0 turns gray, and only after one more
        // second is it white again with its collider enabled.
        Press(pad.OnBtn, 1, 6, 4, 8, 7);
        Assert.Equal(0, fired);
        Assert.Equal(Color.gray, pad.btns[0].GetComponent<SpriteRenderer>().color);
        EngineHost.Run(1f);
        Assert.Equal(Color.white, pad.btns[0].GetComponent<SpriteRenderer>().color);
        Assert.True(pad.btncols[0].enabled);

        // The right code is entered twice, yet okevent fires only once, and the colliders stay
        // disabled after the success.
        Press(pad.OnBtn, 2, 6, 4, 8, 7, 2, 6, 4, 8, 7);
        Assert.Equal(1, fired);
        Assert.False(pad.btncols[0].enabled);
    }

    [Fact]
    public void InputHighSt04_clears_once_every_button_sits_at_its_step_and_wraps_after_the_last()
    {
        Play.Load("Stage04");
        InputHighSt04 pad = Play.Part<InputHighSt04>();
        Listen(pad, "okevent");
        Press(pad.OnBtn, 0, 0, 0, 0, 0);
        Assert.Equal(-1.368f, pad.btns[0].localPosition.y);
        // Before this group the press counts per button are 5, 0, 0, 0, 0; after it they are 6, 3,
        // 3, 0, 0, which does not clear.
        Press(pad.OnBtn, 0, 1, 1, 1, 2, 2, 2);
        Assert.Equal(0, fired);
        // At the end the counts are 6, 3, 4, 2, 5, and only with this last group does okevent
        // fire.
        Press(pad.OnBtn, 2, 3, 3, 4, 4, 4, 4, 4);
        Assert.Equal(1, fired);
        Assert.False(pad.btncols[4].enabled);
    }

    [Fact]
    public void InputSt07_ok_fires_once_for_the_right_digits_only()
    {
        Play.Load("Stage07");
        InputSt07 pad = Play.Part<InputSt07>();
        Listen(pad, "okevent");
        // Per digit this makes 1, 3 and 2 presses, and button 1 shows sprite[3] after its three
        // presses. Three more presses of button 2 give 1, 3, 5, which OK accepts. A second OK does
        // not fire again.
        Press(pad.OnBtn, 0, 1, 1, 1, 2, 2);
        pad.OnOkBtn();
        Assert.Equal(0, fired);
        Assert.Equal("sprite[3]", pad.btnnums[1].GetComponent<SpriteRenderer>().sprite.name);
        Press(pad.OnBtn, 2, 2, 2);
        pad.OnOkBtn();
        pad.OnOkBtn();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void St05_Input_checks_the_full_entry_and_clears_it_after_a_miss()
    {
        Play.Load("Stage05");
        St05_Input pad = Play.Part<St05_Input>();
        Listen(pad, "clear");
        Listen(pad, "faild", true);
        // Five keys complete an entry. The wrong entry 42131 fires faild once and empties
        // input_text, so the next five keys start a fresh entry. The right entry 42130 fires clear
        // and leaves the fifth digit's display enabled.
        Press(pad.TenkeyInput, 4, 2, 1, 3, 1);
        Assert.Equal(1, refused);
        Assert.Equal(string.Empty, pad.input_text);
        Press(pad.TenkeyInput, 4, 2, 1, 3, 0);
        Assert.Equal(1, fired);
        Assert.True(pad.display_num[4].GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void St06_dials_open_on_their_answer_and_stay_open()
    {
        Play.Load("Stage06");
        EngineHost.Frame();
        // The two dials are not parts of their own here; they are reached through the private st06
        // field of Manager06.
        object st06 = Play.Field<object>(Play.Part<Manager06>(), "st06");
        St06_Input_01 dial1 = Play.Field<St06_Input_01>(st06, "st06_input_01");
        St06_Input_02 dial2 = Play.Field<St06_Input_02>(st06, "st06_input_02");
        // Both dials report into the same counters, so the later totals of 2 include one result
        // from each dial.
        foreach (object dial in new object[] { dial1, dial2 })
        {
            Listen(dial, "clear");
            Listen(dial, "faild", true);
        }
        System.Func<object, string> shown = dial => Play.Field<GameObject[]>(dial, "input_objs")[1].GetComponent<SpriteRenderer>().sprite.name;
        // After pressing 1 and then 101, input_objs[1] shows sprite[0].
        Press(dial1.ToggleInput, 1, 101);
        Assert.Equal("sprite[0]", shown(dial1));
        // The 100 press after four presses of 0 is refused and resets input_num to three zeros.
        Press(dial1.ToggleInput, 0, 0, 0, 0, 100);
        Assert.Equal(new[] { 0, 0, 0 }, dial1.input_num);
        Assert.Equal(1, refused);
        Press(dial1.ToggleInput, 0, 2, 2, 100, 2, 100);
        Assert.Equal(1, fired);

        Press(dial2.ToggleInput, 0, 0, 1, 100, 101);
        Assert.Equal(2, refused);
        Assert.Equal("sprite[0]", shown(dial2));
        // Dial 2 opens here, and the extra 100 afterwards neither fires clear again nor adds a
        // refusal, which is what "stay open" checks.
        Press(dial2.ToggleInput, 0, 0, 2, 100, 100);
        Assert.Equal(2, fired);
        Assert.Equal(2, refused);
    }

    [Fact]
    public void JsonCheck_splits_the_served_list_and_keeps_it_when_the_network_fails()
    {
        Play.Load("Title");
        // Only jsoncheck.php is answered, with status 200. The body "a,,b, c," is split on commas
        // with empty entries dropped, while the leading space of " c" is kept.
        UnityWebRequest.Server = url => url.Contains("jsoncheck.php") ? (200, "a,,b, c,") : null;
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { "a", "b", " c" }, JsonCheck_.jsonreadget);

        // The second load prints the stub's network error. jsonreadget is static, so it still
        // holds the list from the first load.
        Play.Load("Title");
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { "a", "b", " c" }, JsonCheck_.jsonreadget);
        Assert.Contains("Cannot resolve destination host", Play.Printed);
    }

    [Fact]
    public void OsusumePack_is_not_shown_at_a_rate_of_1_and_turns_its_collider_off()
    {
        Play.Load("Title");
        OsusumePack pack = Play.Part<TitleManager>().actpackage;
        // rate is a private field, so reflection sets it to 1. With that value the pack prints
        // that it is not displayed and disables its sprite's collider.
        typeof(OsusumePack).GetField("rate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(pack, 1);
        EngineHost.Run(0.1f);
        Assert.Contains("ActAd: dont Displayed", Play.Printed);
        Assert.False(Play.Field<UIBasicSprite>(pack, "sprite").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void OsusumePack_shown_sets_the_web_view_margins_and_url_then_shows_and_closes()
    {
        Play.Load("Title");
        OsusumePack pack = Play.Part<TitleManager>().actpackage;
        // The collider is given a unit box around the origin before EnableDisplay is checked.
        // ViewStat then stays true from LoadUniWebView until Close.
        Play.Field<UIBasicSprite>(pack, "sprite").GetComponent<Collider2D>().bounds = new Bounds { min = new Vector3(-0.5f, -0.5f, 0), max = new Vector3(0.5f, 0.5f, 0) };
        Assert.True(pack.EnableDisplay());
        pack.LoadUniWebView();
        Assert.True(pack.ViewStat);
        pack.Close();
        Assert.False(pack.ViewStat);
        Assert.Contains("webview margins 60 480 60 480", Play.Printed);
        Assert.Contains("webview load https://games.example/osusume/osusumepack.php?fid=10233&os=android&version=100&unique_id=", Play.Printed);
        Assert.Contains("webview shown", Play.Printed);
    }

    [Fact]
    public void Review_opens_the_review_page_and_keeps_ReviewFin_and_mails_the_escaped_subject()
    {
        Play.Load("Title");
        Play.Do("wait 0.1; call PreReview; call PreReport");
        Assert.Contains("open https://games.example/review", Play.Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
        Assert.Contains("open mailto:support@games.example?subject="
            + "%e5%b0%91%e5%a5%b3%e3%81%a8%e9%9b%a8%e3%81%ae%e6%a3%ae_android%ef%bc%9a%e4%b8%8d%e5%85%b7%e5%90%88%e5%a0%b1%e5%91%8aver100", Play.Printed);
    }

    [Fact]
    public void UI_Toolbar_offsets_by_stage_and_device_and_switches_its_buttons()
    {
        Play.Load("Title");
        // ActData.Values is shared by all tests, which is why the finally block sets these keys
        // back to "0".
        Act.ActData.Values["tool_top"] = "10";
        Act.ActData.Values["tool_bottom"] = "20";
        Act.ActData.Values["tool_bottom_ipad"] = "30";
        try
        {
            UI_Toolbar tool = EngineHost.Make<UI_Toolbar>();
            UI2DSprite top = tool.top.obj.GetComponent<UI2DSprite>(), bottom = tool.bottom.obj.GetComponent<UI2DSprite>();
            GameEngine.stage_num = -1;
            tool.Init();
            // With stage_num -1 no offset applies, so top spans 0 to -92 and bottom spans 180 to
            // 0.
            Assert.Equal(new[] { 0, -92, 180, 0 }, new[] { top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute });
            GameEngine.stage_num = 1;
            tool.Init();
            // At stage 1 the top bar moves down by tool_top, from 0 and -92 to -10 and -102. The
            // bottom bar's bottom rises to tool_bottom 20, with its top at 100.
            Assert.Equal(new[] { -10, -102, 100, 20 }, new[] { top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute });
            Screen.width = 1536;
            Screen.height = 2048;
            tool.Init();
            // On the 1536 by 2048 screen, tool_bottom_ipad 30 is used instead, lifting both bottom
            // anchors by 10 over the phone case. Init leaves all four bars inactive.
            Assert.Equal(new[] { -10, -102, 110, 30 }, new[] { top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute });
            Assert.False(tool.top.obj.activeSelf || tool.bottom.obj.activeSelf || tool.move.obj.activeSelf || tool.action.obj.activeSelf);

            tool.ChangeBtnMode("action");
            // Switching to menu after action keeps the action bar shown and move hidden.
            tool.ChangeBtnMode("menu");
            Assert.True(tool.action.obj.activeSelf && !tool.move.obj.activeSelf);
            tool.ChangeBtnMode("move");
            Assert.True(tool.move.obj.activeSelf && !tool.action.obj.activeSelf);

            // "back" shows only the back button out of back, tap and close, and "none" hides back
            // as well.
            tool.ChangeBtnAction("back");
            Assert.True(tool.action.btn_back.activeSelf && !tool.action.btn_tap.activeSelf && !tool.action.btn_close.activeSelf);
            tool.ChangeBtnAction("none");
            Assert.False(tool.action.btn_back.activeSelf);

            // From these assertions, (0, 3) shows left only, (1, 2) shows right and center, and
            // (11, 8) shows none of the three.
            tool.ChangeBtnMove(0, 3);
            Assert.Equal(new[] { true, false, false }, new[] { tool.move.btn_left.activeSelf, tool.move.btn_right.activeSelf, tool.move.btn_center.activeSelf });
            tool.ChangeBtnMove(1, 2);
            Assert.Equal(new[] { false, true, true }, new[] { tool.move.btn_left.activeSelf, tool.move.btn_right.activeSelf, tool.move.btn_center.activeSelf });
            tool.ChangeBtnMove(11, 8);
            Assert.Equal(new[] { false, false, false }, new[] { tool.move.btn_left.activeSelf, tool.move.btn_right.activeSelf, tool.move.btn_center.activeSelf });
        }
        finally
        {
            Act.ActData.Values["tool_top"] = Act.ActData.Values["tool_bottom"] = Act.ActData.Values["tool_bottom_ipad"] = "0";
        }
    }

    [Fact]
    public void UI_Menu_and_UI_Joint_show_the_stage_number_one_second_after_Init()
    {
        Play.Load("Stage03");
        GameManager gm = Play.Part<GameManager>();
        // Half a second after the load stnum is still empty. By 1.1 seconds both the menu and
        // joint labels read 3 for Stage03.
        EngineHost.Run(0.5f);
        Assert.Equal(string.Empty, gm.ui.menu.stnum.text);
        EngineHost.Run(0.6f);
        Assert.Equal("3", gm.ui.menu.stnum.text);
        Assert.Equal("3", gm.ui.joint.st_num.text);
    }

    [Fact]
    public void TitleBoku_does_not_jump_again_until_the_jump_ends()
    {
        Play.Load("Title");
        TitleBoku boku = Play.Part<TitleBoku>();
        boku.OnBoku();
        Assert.False(boku.boku.GetComponent<Collider>().enabled);
        // Setting the state to mid-jump marks a jump in progress, and the second OnBoku leaves
        // that state alone. Only after BokuAnimaEnd re-enables the collider does OnBoku play jump
        // again.
        boku.boku.Play("mid-jump");
        boku.OnBoku();
        Assert.Equal("mid-jump", boku.boku.state);
        boku.BokuAnimaEnd();
        Assert.True(boku.boku.GetComponent<Collider>().enabled);
        boku.OnBoku();
        Assert.Equal("jump", boku.boku.state);
    }
}
