using Xunit;

// The start's commands as a player types them.
public class StartTests
{
    [Fact]
    public void Call_takes_every_argument_reaches_every_component_and_a_call_it_cannot_make_says_why()
    {
        Play.Load("Stage02");
        Play.Do("wait 2; call TapBtnAction; call TapBtnAction; call BackBtnAction; call UpscreenShow Up_Table upscreen true");
        GameManager gm = Play.Part<GameManager>();
        Assert.Equal("Up_Table", gm.up_screen.now_up);
        // A bare call and a bad flag must each print their reason while the command line keeps
        // running.
        Play.Do("call MenuChange true; call UpscreenShow; call UpscreenShow Up_Table upscreen yes; call BackBtnAction");
        Assert.True(gm.ui.menu.obj.activeSelf);
        Assert.Contains("cannot call UpscreenShow: argument name is missing", Play.Printed);
        // The text after the colon is .NET's Boolean parse message, so the flag accepts only true
        // or false.
        Assert.Contains("cannot call UpscreenShow: String 'yes' was not recognized as a valid Boolean.", Play.Printed);
        Assert.Equal(string.Empty, gm.up_screen.now_up);
    }
}
