using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scenes outside the stages, as the start builds and plays them.
public class ScenesTests
{
    [Fact]
    public void Title_intro_ends_with_the_buttons_and_its_buttons_load_their_scenes()
    {
        Play.Load("Title");
        // Six seconds let the intro tween end fully and take the block off the buttons.
        Play.Do("wait 6");
        TitleManager title = Play.Part<TitleManager>();
        Assert.Equal(1f, title.btns.tweenFactor);
        Assert.False(title.block.activeSelf);
        Assert.True(title.titleback.activeSelf);
        // OnPrivacy only opens the policy page; the start button loads Openning after its 2-second
        // fade.
        Play.Do("call OnPrivacy; call OnStartBtn; wait 2");
        Assert.Contains("open https://games.example/api/template/escape/privacypolicy.html", Play.Printed);
        Assert.Equal("Openning", Play.Scene);

        Play.Load("Title");
        // The select button already works at 5 seconds.
        Play.Do("wait 5; call OnSelectBtn; wait 2");
        Assert.Equal("Select", Play.Scene);
    }

    [Fact]
    public void Title_shows_the_clear_background_once_the_ending_is_saved()
    {
        Play.Load("Title");
        // The clear key is set before the first frame runs, so the title reads it when it starts.
        PlayerPrefs.SetString("全Stクリア", "クリア");
        Play.Do("wait 0.1");
        Assert.False(Play.Part<TitleManager>().titleback.activeSelf);
        Assert.True(Play.Part<TitleManager>().clearback.activeSelf);
    }

    [Fact]
    public void Title_after_a_first_visit_shows_the_ad_package_until_it_is_closed()
    {
        Play.Load("Title");
        // The first-visit key makes the title show the ad package and hold the buttons at tween 0
        // until it is closed.
        PlayerPrefs.SetString("初回起動", "起動");
        Play.Do("wait 4");
        TitleManager title = Play.Part<TitleManager>();
        Assert.True(title.block.activeSelf && title.actpackage.ViewStat);
        Assert.Equal(0f, title.btns.tweenFactor);
        Play.Do("call OnActPackageClose; wait 3");
        Assert.False(title.block.activeSelf || title.actpackage.ViewStat);
        Assert.Contains("ad escape banner shown", Play.Printed);
    }

    [Fact]
    public void Openning_six_taps_load_Stage01()
    {
        Play.Load("Openning");
        // Right after the sixth tap the scene is still Openning; Stage01 loads only after the
        // fade.
        Play.Do("wait 4.5; call OnBtn; wait 3; call OnBtn; wait 3; call OnBtn; wait 5; call OnBtn; wait 3; call OnBtn; call OnBtn");
        Assert.Equal("Openning", Play.Scene);
        Play.Do("wait 2");
        Assert.Equal("Stage01", Play.Scene);
    }

    [Fact]
    public void Select_opens_cleared_stages_and_moves_once()
    {
        Play.Load("Select");
        // ClearStage3 opens index 3 of open; index 4 stays closed.
        PlayerPrefs.SetInt("ClearStage3", 1);
        Play.Do("wait 0.1");
        SelectManager select = Play.Part<SelectManager>();
        Assert.True(select.open[3].activeSelf && !select.notopen[3].activeSelf);
        Assert.False(select.open[4].activeSelf);
        // The second stage button is ignored once a move has begun.
        Play.Do("call OnStageBtn Stage04; call OnStageBtn Stage02; wait 4");
        Assert.Equal("Stage04", Play.Scene);
    }

    [Fact]
    public void Ending_saves_the_clear_and_home_loads_Title_once()
    {
        Play.Load("Ending");
        // A second OnHome must not load Title again, so the title load is printed only once.
        Play.Do("wait 7; call OnHome; call OnHome; wait 3");
        Assert.True(PlayerPrefs.HasKey("全Stクリア"));
        Assert.Single(Regex.Matches(Play.Printed, "scene Title"));
    }

    [Fact]
    public void Result_home_loads_Title()
    {
        Play.Load("Result");
        Play.Do("wait 7");
        Assert.True(Play.Part<Result>().cont.GetComponent<Collider2D>().enabled);
        Play.Do("call OnHome; wait 3");
        Assert.Equal("Title", Play.Scene);
    }

    [Fact]
    public void NormalEnd_two_taps_load_Title()
    {
        Play.Load("NormalEnd");
        Play.Do("wait 6; call OnTapBtn; wait 5; call OnTapBtn; wait 3");
        // Three seconds after the last tap the fade is not over, and Title loads two seconds
        // later.
        Assert.Equal("NormalEnd", Play.Scene);
        Play.Do("wait 2");
        Assert.Equal("Title", Play.Scene);
    }

    [Fact]
    public void TrueEnd_three_taps_load_Result()
    {
        Play.Load("TrueEnd");
        Play.Do("wait 6; call OnTapBtn; wait 10; call OnTapBtn; wait 5; call OnTapBtn; wait 5");
        Assert.Equal("Result", Play.Scene);
    }

    [Fact]
    public void HalfEnd_tap_loads_Stage11_which_is_not_here()
    {
        Play.Load("HalfEnd");
        Play.Do("wait 14; call OnTapBtn; wait 4");
        // Stage11 has no case in SceneTable, so its default message is printed.
        Assert.Equal("Stage11", Play.Scene);
        Assert.Contains("scene Stage11 is not here", Play.Printed);
    }
}
