using UnityEngine;
using Xunit;

// Each stage played from its start to its end as a player would, through the start's commands;
// the animation and tween ends are called as their clips would.
public class StagesTests
{
    /// <summary>
    /// Advances the dialogue a row and then presses back; the scripts repeat this wherever the
    /// stage talks.
    /// </summary>
    const string Text = "call TapBtnAction; call BackBtnAction; ";

    static void Cleared(int stage, string next)
    {
        // A clear both saves ClearStage with the stage number and loads the next scene.
        Assert.True(PlayerPrefs.HasKey("ClearStage" + stage));
        Assert.Equal(next, Play.Scene);
    }

    [Fact]
    public void OpeningManager_back_button_moves_to_Screen_01_then_loads_Stage01()
    {
        Play.Load("OpeningManager");
        Play.Do("wait 2; call TapBtnAction; " + Text + "wait 2; " + Text + "wait 3");
        Assert.Equal("Stage01", Play.Scene);
    }

    [Fact]
    public void Stage01_key_box_code_234_pouch_and_stone_to_Stage02()
    {
        Play.Load("Stage01");
        // Selecting the key twice opens its view; the box code 2,3,4 is entered with 0.5 seconds
        // between presses and 2 seconds for the check.
        Play.Do("wait 2; call TapBtnAction; " + Text + Text + "call OnItemBtn item_FourKey; call OnItemBtn item_FourKey; call OnUpItemKey; call BackBtnAction; "
            + "call OnUpScr02ShelfBtmSt01; call TapBtnAction; call OnUpScr02ShelfBtmSt01; call OnItemBox; call TapBtnAction; call OnUpItemBox; "
            + "call InputSt01.OnBtn 2; wait 0.5; call InputSt01.OnBtn 3; wait 0.5; call InputSt01.OnBtn 4; wait 2; "
            + "call OnUpItemBoxIn; " + Text + "call OnUpItemBoxIn; call TapBtnAction; call OnUpItemKinchaku; " + Text
            + "call OnItemBtn item_Sun_stone; call OnDad; " + Text + "wait 6; " + Text + "wait 5");
        Cleared(1, "Stage02");
    }

    [Fact]
    public void Stage02_dried_blue_hydrangea_and_four_leaf_clover_make_the_medicine_to_Stage03()
    {
        Play.Load("Stage02");
        // Both flowers and the clover are dried with the towel before they go in the mortar; the
        // 3-second wait after SuribouAnimaFinished lets the result show.
        Play.Do("wait 2; call TapBtnAction; " + Text + "call OnItemTowel; call OnUpBlueFlower; call OnCloverFour; " + Text
            + "call OnItemBtn item_Hydrangea_B_W; call OnItemBtn item_Hydrangea_B_W; call OnItemBtn item_Towel; call OnUpItemBlue; "
            + "call OnItemBtn item_4Clover_W; call OnUpItemTowel; call OnItemBtn item_Hydrangea_B; call OnUpTableSuribachi; "
            + "call OnItemBtn item_4Clover; call OnUpTableSuribachi; call OnUpTableSuribou; call SuribouAnimaFinished; wait 3; "
            + Text + "call BackBtnAction; call OnItemBtn item_medicine; call OnPapa; " + Text + "wait 5");
        Cleared(2, "Stage03");
    }

    /// <summary>
    /// Puts the selected item in the mortar, grinds, ends the pestle animation and waits 3 seconds
    /// for the result.
    /// </summary>
    const string Grind = "call OnUpTableSuribachi; call OnUpTableSuribou; call SuribouAnimaFinished; wait 3; ";

    [Fact]
    public void Stage02_back_after_two_failed_grinds_returns_the_ingredients_and_the_medicine_is_made()
    {
        Play.Load("Stage02");
        // First the blue hydrangea is ground alone, then again with the pink one, and both grinds
        // fail; the last line makes the medicine from the blue hydrangea and the clover.
        Play.Do("wait 2; call TapBtnAction; " + Text + "call OnUpBlueFlower; call OnUpRedFlower; call OnCloverFour; call OnItemBtn item_Hydrangea_B_W; call OnUpItemTowel; "
            + "call OnItemBtn item_Hydrangea_P_W; call OnUpItemTowel; call OnItemBtn item_4Clover_W; call OnUpItemTowel; "
            + "call OnItemBtn item_Hydrangea_B; " + Grind + "call TapBtnAction; call OnItemBtn item_Hydrangea_P; " + Grind + Text
            + "call OnUpBlueFlower; call OnItemBtn item_Hydrangea_B_W; call OnUpItemTowel; call OnItemBtn item_Hydrangea_B; call OnUpTableSuribachi; "
            + "call OnItemBtn item_4Clover; " + Grind + Text);
        Assert.Contains("item_medicine", Play.Part<GameManager>().item.item_state);
    }

    [Fact]
    public void Stage03_cabinet_box_code_13831_and_the_book_away_from_screen_2_to_Stage04()
    {
        Play.Load("Stage03");
        Play.Do("wait 2; " + Text + "call BackBtnAction; call OnItemHouki; " + Text
            + "call OnItemBtn item_FourKey; call OnItemBtn item_FourKey; call OnUpItemKey; call OnUpItemKey; call BackBtnAction; "
            + "call OnUpCabinDoor; call TapBtnAction; call OnUpCabinDoor; call TapBtnAction; call OnItemBtn item_Houki; call OnCabinDust; wait 1.5; "
            + "call OnCabinBox; " + BoxCode + "call OnItemDenki; " + "wait 0.1; " + Text + "wait 1.5; "
            + Text + "wait 7; " + Text + "wait 2; call BookAnimaEnd; " + Text + "call LocationMove Screen_00; wait 1.5; call OnUpDenki; wait 6; call TapBtnAction; call OnUpDenki; wait 6; " + Text + "wait 5");
        Cleared(3, "Stage04");
    }

    /// <summary>
    /// Enters 1,3,8,3,1 with 0.3 seconds between presses and 2 seconds for the check.
    /// </summary>
    const string BoxCode = "call InputSt03.OnBtn 1; wait 0.3; call InputSt03.OnBtn 3; wait 0.3; call InputSt03.OnBtn 8; wait 0.3; "
        + "call InputSt03.OnBtn 3; wait 0.3; call InputSt03.OnBtn 1; wait 2; ";

    [Fact]
    public void Stage03_solved_box_toggles_instead_of_showing_the_keypad()
    {
        Play.Load("Stage03");
        // Once the box is solved, a second tap opens and closes the box, so its sound plays twice
        // instead of the keypad appearing.
        Play.Do("wait 2; call OnCabinBox; " + BoxCode + "call OnCabinBox");
        Assert.NotEqual("Up_BoxInput_St03", Play.Part<GameManager>().up_screen.now_up);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Play.Printed, "sound woodcase_openclose").Count);
    }

    [Fact]
    public void Stage04_frog_keypad_30123_and_heights_13420_to_Stage05()
    {
        Play.Load("Stage04");
        // The frog keypad takes 3,0,1,2,3 with 0.3 seconds between presses.
        Play.Do("wait 2; " + Text + "call OnItemFrogParts; " + Text + "call OnUpScr00Frog; call OnItemBtn item_FrogParts; call OnScr00FrogInput; "
            + "call InputBtnSt04.OnBtn 3; wait 0.3; call InputBtnSt04.OnBtn 0; wait 0.3; call InputBtnSt04.OnBtn 1; wait 0.3; "
            + "call InputBtnSt04.OnBtn 2; wait 0.3; call InputBtnSt04.OnBtn 3; wait 2; call OnUpFrogLeft; " + Heights + "wait 10; " + Text + "wait 5");
        Cleared(4, "Stage05");
    }

    /// <summary>
    /// Presses 1, 3, 4 and 2 times on buttons 0 to 3 and none on 4 set the heights to 1,3,4,2,0.
    /// </summary>
    const string Heights = "call InputHighSt04.OnBtn 0; call InputHighSt04.OnBtn 1; call InputHighSt04.OnBtn 1; call InputHighSt04.OnBtn 1; "
        + "call InputHighSt04.OnBtn 2; call InputHighSt04.OnBtn 2; call InputHighSt04.OnBtn 2; call InputHighSt04.OnBtn 2; "
        + "call InputHighSt04.OnBtn 3; call InputHighSt04.OnBtn 3; ";

    [Fact]
    public void Stage04_solved_pot_lock_toggles_the_pot_instead_of_showing_the_lock()
    {
        Play.Load("Stage04");
        // Ten seconds let the pot open before the lock is tapped again.
        Play.Do("wait 2; " + Text + "call OnUpFrogLeft; " + Heights + "wait 10; call OnUpFrogLeft");
        Assert.NotEqual("Up_Frog_Input", Play.Part<GameManager>().up_screen.now_up);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Play.Printed, "sound pot_open").Count);
    }

    [Fact]
    public void Stage05_blue_stone_and_statues_42130_to_Stage06()
    {
        Play.Load("Stage05");
        // The statues take 4,2,1,3,0, the same answer St05_Input is linked with in SceneTable.
        Play.Do("wait 2; " + Text + "call OnItemSmartGlass; " + Text + "call OnItemBlueStone; " + Text
            + "call OnItemBtn item_BlueStone; call OnUpStatueStoneArea; wait 6; call InputSt05.OnBtn 4; wait 0.5; call InputSt05.OnBtn 2; wait 0.5; "
            + "call InputSt05.OnBtn 1; wait 0.5; call InputSt05.OnBtn 3; wait 0.5; call InputSt05.OnBtn 0; wait 5; " + Text + "wait 5");
        Cleared(5, "Stage06");
    }

    [Fact]
    public void Stage06_both_dials_robot_and_slate_to_Stage07()
    {
        Play.Load("Stage06");
        // InputAction01 0,2,2 gives 1,0,2, and InputAction02 0,0,2 gives 2,0,1, the answers
        // SceneTable links to the two dials.
        Play.Do("wait 2; " + Text + "tap St06_Knife; " + Text + "call InputAction01 0; call InputAction01 2; call InputAction01 2; wait 3.5; "
            + "tap St06_LightStone; " + Text + Text + "call TapBtnAction; wait 1.5; call BackBtnAction; " + Text + Text + "wait 2.5; " + Text
            + "call OnItemBtn item_LightStone; tap St06_UseStone; call TapBtnAction; call OnItemBtn item_Knife; tap St06_Use_Knife; wait 2.5; call TapBtnAction; "
            + "call InputAction02 0; call InputAction02 0; call InputAction02 2; wait 2.5; call RemoveStone; call OnItemBtn item_Sun_stone; tap St06_Use_Sun; wait 12; "
            + Text + "tap Up_Robot_paperObj; " + Text + "call OnItemBtn item_Sekiban; tap St06_UseFragment; wait 4; " + Text + "wait 5");
        Cleared(6, "Stage07");
    }

    [Fact]
    public void Stage06_talk_after_the_light_stone_moves_to_Screen_02()
    {
        Play.Load("Stage06");
        // After the talk that follows the light stone, a second of play lands on screen 2 with the
        // bed view open.
        Play.Do("wait 2; " + Text + "tap St06_LightStone; " + Text + Text + "wait 1");
        GameManager gm = Play.Part<GameManager>();
        Assert.Equal(2, gm.screen.now_screen);
        Assert.False(gm.screen.blocker.activeSelf);
        Assert.Equal("Up_Scr02_Bed", gm.up_screen.now_up);
    }

    [Fact]
    public void Stage08_card_memo_machine_crosses_10010_and_the_sun_stone_to_Ending()
    {
        Play.Load("Stage08");
        // The cross arrows 1,0,0,1,0 enter 10010, with a second after each.
        Play.Do("wait 2; " + Text + "call SunLightEnd; " + Text + "call OnItemCardkey; " + Text + "call OnUpItemSyuki; call CardInputAfter; wait 2; "
            + "call OnUpItemMemo; " + Text + "wait 1.2; call OnMemoText; wait 0.7; call OnMemoText; wait 2; call TapBtnAction; "
            + "call OnItemBtn item_CardKey_02; call OnUpMachineDoorKey; wait 3; " + Text + "call CrystalRTweenEnd; " + Text
            + "call OnCrossArrow 1; wait 1; call OnCrossArrow 0; wait 1; call OnCrossArrow 0; wait 1; call OnCrossArrow 1; wait 1; call OnCrossArrow 0; wait 1; "
            + "call OnItemPillerKeyGet; " + Text + "call OnItemBtn item_PillarKey; call OnUpPiller; call TapBtnAction; call OnItemHammer; " + Text
            + "call OnItemBtn item_Hammer; call OnUpSunStone; " + Text + "wait 4.5; " + Text + "wait 2.5; " + Text + "wait 5");
        Cleared(8, "Ending");
    }

    [Fact]
    public void NormalEndManager_talks_and_black_screens_to_its_result()
    {
        Play.Load("NormalEndManager");
        // Each black screen needs its own tap, and the final wait lets the result and its object
        // show.
        Play.Do("wait 2; " + Text + Text + "wait 2; " + Text + "wait 4; call OnBlackBackBtn; wait 3; call OnBlackBackBtn; wait 3; call OnBlackBackBtn; wait 5; "
            + Text + Text + "wait 7; call OnBlackBackBtn; wait 6");
        NormalEndManager end = Play.Part<NormalEndManager>();
        Assert.True(end.result.activeSelf && end.neobj.activeSelf);
        Assert.False(end.black.gameObject.activeSelf);
    }
}
