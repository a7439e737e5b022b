/*
 * Each test loads a stage scene with Play.Load, drives it with Play.Do step strings of waits,
 * named calls and taps, and then reads the state held by the scene's GameManager: the item list,
 * the up screen in view, the toolbar buttons, the text label, the screen number and the saved
 * prefs. Scripted input and direct GameManager calls are mixed, so a test can reach a state
 * through the buttons and then act on it through the manager. Most tests open with "wait 2" before
 * any input, and some checks depend on engine time passing between steps.
 */
using UnityEngine;
using Xunit;

// The rules every stage rests on, through real stage managers built by the scene table.
public class GameManagerTests
{
    [Fact]
    public void Items_are_got_once_selected_one_at_a_time_opened_when_selected_again_and_used()
    {
        Play.Load("Stage02");
        // OnItemTowel is called twice, yet the towel shows up only once in item_state, which is
        // the "got once" rule.
        Play.Do("wait 2; call OnItemTowel; call OnItemTowel; call OnUpBlueFlower; call TapBtnAction; call OnItemBtn item_Towel; call OnItemBtn item_Hydrangea_B_W");
        GameManager gm = Play.Part<GameManager>();
        Assert.Equal(new[] { "item_Towel", "item_Hydrangea_B_W", "item_Hydrangea_B_W_u" }, gm.item.item_state);
        // A second selection of the already selected item opens it on the up screen, with the
        // close button shown.
        Play.Do("call OnItemBtn item_Hydrangea_B_W");
        Assert.Equal("item_Hydrangea_B_W", gm.up_screen.now_up);
        Assert.True(gm.ui.tool.action.btn_close.activeSelf);
        // After ItemUse only item_Towel is left, so item_Hydrangea_B_W_u is removed along with the
        // used item.
        gm.ItemUse("item_Hydrangea_B_W");
        Assert.Equal(new[] { "item_Towel" }, gm.item.item_state);
    }

    [Fact]
    public void A_kept_view_is_gone_back_to_and_close_all_gives_the_move_buttons_back()
    {
        Play.Load("Stage02");
        Play.Do("wait 2; call TapBtnAction; call TapBtnAction");
        GameManager gm = Play.Part<GameManager>();
        gm.UpscreenShow("Up_A", "upscreen");
        // Up_B and item_C are shown with the keep flag. BackBtnAction from item_C lands on Up_B
        // rather than Up_A, and the back button stays shown.
        gm.UpscreenShow("Up_B", "upscreen", true);
        gm.UpscreenShow("item_C", "item", true);
        Play.Do("call BackBtnAction");
        Assert.Equal("Up_B", gm.up_screen.now_up);
        Assert.True(gm.ui.tool.action.btn_back.activeSelf);
        gm.UpscreenShow("Up_D", "upscreen");
        // Closing with true empties now_up, brings the move toolbar back and hides the action
        // toolbar, even with Up_D shown without the keep flag.
        gm.UpscreenClose(true);
        Assert.Equal(string.Empty, gm.up_screen.now_up);
        Assert.True(gm.ui.tool.move.obj.activeSelf);
        Assert.False(gm.ui.tool.action.obj.activeSelf);
    }

    [Fact]
    public void A_dialogue_block_is_tapped_through_to_the_empty_row_and_closed()
    {
        Play.Load("Stage01");
        Play.Do("wait 2");
        GameManager gm = Play.Part<GameManager>();
        Assert.Equal("雨の音で目が覚めた。", gm.ui.text_label.text);
        Assert.True(gm.ui.tool.action.btn_tap.activeSelf && gm.ui.tool.bottom.chara_frame.activeSelf);
        Play.Do("call TapBtnAction");
        Assert.Equal("お父さんがまだ眠っている……。", gm.ui.text_label.text);
        // The second tap reaches the empty row of the block, which clears the label, hides the
        // text frame and leaves the back button shown.
        Play.Do("call TapBtnAction");
        Assert.Equal(string.Empty, gm.ui.text_label.text);
        Assert.False(gm.ui.tool.bottom.text_frame.activeSelf);
        Assert.True(gm.ui.tool.action.btn_back.activeSelf);
    }

    [Fact]
    public void A_move_fades_to_the_screen_then_runs_its_location_event()
    {
        Play.Load("Stage04");
        Play.Do("wait 2; call TapBtnAction; call BackBtnAction; call LocationMove Screen_04; wait 0.2");
        GameManager gm = Play.Part<GameManager>();
        // At 0.2 seconds into the move the fade is still running with the blocker up. One second
        // later screen 4 is current, the blocker is gone, and the top bar, location label and the
        // location's line are shown.
        Assert.True(gm.screen.blocker.activeSelf);
        Play.Do("wait 1");
        Assert.Equal(4, gm.screen.now_screen);
        Assert.True(gm.ui.tool.top.obj.activeSelf);
        Assert.False(gm.screen.blocker.activeSelf);
        Assert.Equal("screen_name[4]", gm.ui.tool.top.location_label.text);
        Assert.Equal("ここにもカエルがいる。", gm.ui.text_label.text);
    }

    [Fact]
    public void A_tap_reaches_Gimmic_unless_UpEventStop_holds_input()
    {
        Play.Load("Stage06");
        Play.Do("wait 2");
        GameManager gm = Play.Part<GameManager>();
        // With input held, the knife tap gets nothing and the up-screen blocker is shown. After
        // release, the same tap adds item_Knife.
        gm.UpEventStop(true);
        Play.Do("tap St06_Knife");
        Assert.DoesNotContain("item_Knife", gm.item.item_state);
        Assert.True(gm.up_screen.blocker.activeSelf);
        gm.UpEventStop(false);
        Play.Do("tap St06_Knife");
        Assert.Contains("item_Knife", gm.item.item_state);
    }

    [Fact]
    public void StageClear_saves_the_stage_and_loads_the_next()
    {
        Play.Load("Stage02");
        Play.Do("wait 2");
        // The medicine is given directly so that the OnPapa step can lead to the clear. After the
        // 3 second wait, ClearStage2 is saved, Stage03 is loaded and a printed line holds the
        // clear.php request for stage 2.
        Play.Part<GameManager>().ItemGet("item_medicine", true);
        Play.Do("call OnPapa; call TapBtnAction; call BackBtnAction; wait 3");
        Assert.True(PlayerPrefs.HasKey("ClearStage2"));
        Assert.Equal("Stage03", Play.Scene);
        Assert.Contains("clear.php?stage=2", Play.Printed);
    }
}
