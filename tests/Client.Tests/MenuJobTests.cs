/*
 * Drives a running Player against a local GameServer through text commands and checks the dumped
 * screen and log for the main menu's jobs. Each test starts its own server and player with using
 * blocks, so both are torn down when the test ends. The Count helper tallies log entries such as
 * "Account:", one per login. The rule tests call VersionTool, UICenter.Trim and unsafeconfig
 * directly, with no processes.
 */
using System.Text.RegularExpressions;
using Xunit;

// The main menu's jobs (J2 update, J3 server, J4 nickname, J5 guide, J31 notices, J32 exit and
// lost connection), run from the Player against the GameServer.
[Collection("Processes")]
public class MenuJobTests
{
    static int Count(string text, string part)
    {
        // Regex.Escape makes the part match literally, so brackets or parentheses in it are not
        // read as pattern syntax; e.g. Count("Account: a Account: b", "Account:") is 2.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void AForcedUpdateStaysOpenAndItsOkOpensTheDownloadPage()
    {
        // The server reports a version the client treats as newer, so the update box opens.
        // Clicking both buttons and waiting still leaves it on screen, and the OK button logs the
        // download URL.
        using (GameServer server = new GameServer("--version 3.0.99"))
        using (Player p = new Player())
        {
            p.ShowUntil("MessageBoxPanel(Clone)/Content label=\"A new version is available.\"");
            p.Do("click SureBtn", "click Close", "wait 0.5");
            Assert.Contains("MessageBoxPanel(Clone)/Content", p.Show());
            p.LogUntil("OpenURL: http://127.0.0.1:18080/app");
        }
    }

    [Fact]
    public void AnotherServerIsPingedChosenAndLoggedIntoAndGreysWhatItDoesNotOpen()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            // The trailing "\n" pins the sprite name exactly, so "bg_yuanlv" does not also match
            // the greyed "bg_yuanlvg" checked further down.
            string screen = p.ShowUntil("Box/Sever/Label label=\"Local server[");
            Assert.Contains("Box/Flash sprite=bg_yuanlv\n", screen);
            p.Do("wait 1", "click Sever");
            screen = p.Show();
            // The list entry is the server name, a six-hex colour tag, a dot, the colour closer
            // "[-]", then the ping in ms and its rating, e.g. "Local server
            // 2[00FF00]●[-]35MS(good)".
            Assert.Matches("Drop-down List/1 label=\"Local server 2\\[[0-9A-F]{6}\\]●\\[-\\]\\d+MS\\((good|fair|bad)\\)\"", screen);
            Assert.Contains("Drop-down List/2 label=\"Local server 3[", screen);
            // A login within 1.7 s of the last one is skipped, so each choice waits 2 s.
            p.Do("click Drop-down List/1", "wait 2");
            screen = p.Show();
            Assert.Contains("Box/Sever/Label label=\"Local server 2[", screen);
            Assert.DoesNotContain("Drop-down List", screen);
            Assert.Contains("Box/Invide sprite=bg_yuanlv\n", screen);
            Assert.Contains("Box/Flash sprite=bg_yuanlvg", screen);
            // One login at start plus one after choosing server 2 gives 2.
            Assert.Equal(2, Count(p.Log, "Account:"));
            // Typing a name into Sever chooses a server without the drop-down list. Server 3 opens
            // Flash again, and the login also reports the HTTP message URL, making the third
            // login.
            p.Do("type Sever Local server 3", "wait 2");
            Assert.Contains("Box/Flash sprite=bg_yuanlv\n", p.Show());
            p.LogUntil("HttpMsgURL: http://localhost:18080/msg");
            Assert.Equal(3, Count(p.Log, "Account:"));
            // A closed mode is refused with its toast.
            p.Do("type Sever Local server 2", "click Flash");
            p.ShowUntil("PopItem(Clone)/Label label=\"Flash mode is closed on this server.\"");
        }
    }

    [Fact]
    public void ANicknameIsTrimmedCutRandomisedAndCheckedForBannedWords()
    {
        using (GameServer server = new GameServer())
        using (Player p = new Player())
        {
            p.ShowUntil("PlayerInfo/Name label=\"guest");
            // The typed text has leading and trailing spaces and bold markup, and the field keeps
            // only "Bob".
            p.Do("type InputName  [b]Bob[-] ");
            Assert.Contains("Box/InputName input=\"Bob\"", p.Show());
            // Twenty letters are cut to the first fourteen.
            p.Do("type InputName ABCDEFGHIJKLMNOPQRST");
            Assert.Contains("Box/InputName input=\"ABCDEFGHIJKLMN\"", p.Show());
            p.Do("click ChangeName");
            Assert.Matches("Box/InputName input=\"[A-Za-z]+\"", p.Show());
            p.Do("type InputName my badword", "click StartGame");
            string screen = p.ShowUntil("PopItem(Clone)/Label label=\"That text contains a banned word.\"");
            // The name is refused and the menu stays up instead of moving on to a match.
            Assert.Contains("GameName(Clone)", screen);
        }
    }

    [Fact]
    public void AFirstStartShowsTheGuideStepsThenJoinsAMatch()
    {
        using (GameServer server = new GameServer())
        using (Player p = new Player())
        {
            p.ShowUntil("PlayerInfo/Name label=\"guest");
            p.Do("click StartGame");
            // A new player's first start shows three guide steps, and the third Next joins the
            // match.
            p.ShowUntil("NewGuidePanel(Clone)/Step_1/Label");
            p.Do("click Next");
            Assert.Contains("NewGuidePanel(Clone)/Step_2/Label", p.Show());
            p.Do("click Next");
            Assert.Contains("NewGuidePanel(Clone)/Step_3/Label", p.Show());
            p.Do("click Next");
            p.ShowUntil("PlayerInGame(Clone)/Info/Sprite/SelfWight");
        }
    }

    [Fact]
    public void LoginNoticesTheServerNoticeAndTrendsInTheMatchAreShown()
    {
        using (GameServer server = new GameServer())
        {
            string dataPath;
            using (Player first = new Player())
            {
                first.Guest();
                first.Do("type InputName Bob");
                // The first player's saved data path is reused, so the second player starts as the
                // same returning user.
                dataPath = first.DataPath;
            }
            server.Command("notice-text 0 Version 3.1 is out.");
            server.Command("notice-text 1 Welcome!");
            server.Command("notice-text 2 Maintenance at noon.");
            using (Player p = new Player(dataPath))
            {
                // Notices are shown one at a time, and slot 1 comes before slot 0, which is titled
                // "Update notice".
                p.ShowUntil("PopMenuNotice(Clone)/View/Text label=\"Welcome!\"");
                p.Do("click OK", "wait 0.2");
                string screen = p.ShowUntil("PopMenuNotice(Clone)/View/Text label=\"Version 3.1 is out.\"");
                Assert.Contains("PopMenuNotice(Clone)/Title label=\"Update notice\"", screen);
                p.Do("click OK", "wait 0.2");
                Assert.DoesNotContain("PopMenuNotice", p.Show());
                server.Command("notice 3");
                screen = p.ShowUntil("SeverNoticeMessage(Clone)/Text label=\"Maintenance at noon.\"");
                Assert.Contains("SeverNoticeMessage(Clone)/Title label=\"Server notice\"", screen);
                // The pushed server notice closes itself within the 3.5 s wait.
                p.Do("wait 3.5");
                Assert.DoesNotContain("SeverNoticeMessage", p.Show());
                p.Do("click StartGame");
                p.ShowUntil("sprite=bantouheidi");
            }
        }
    }

    [Fact]
    public void ADroppedMatchReturnsToTheMenuAndLogsInAgainAndEscapeAsksThenQuits()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            p.ShowUntil("PlayerInfo/Name label=\"guest");
            p.Do("click StartGame");
            p.ShowUntil("PlayerInGame(Clone)/Info/Sprite/SelfWight");
            // A login within 1.7 s of the last one is skipped, so the match is played a while.
            p.Do("wait 2");
            p.Show();
            // A baseline is taken because the login count before the drop depends on startup
            // timing.
            int logins = Count(p.Log, "Account:");
            server.Command("drop");
            string screen = p.ShowUntil("PopItem(Clone)/Label label=\"Connection lost.\"");
            Assert.Contains("GameName(Clone)/Box/StartGame", screen);
            Assert.DoesNotContain("PlayerInGame", screen);
            p.Do("wait 1");
            p.Show();
            // The drop triggers exactly one new login within the second that follows.
            Assert.Equal(logins + 1, Count(p.Log, "Account:"));
            // With the server gone, each try of the next login fails and takes its waiting overlay down.
            server.Dispose();
            p.Do("click StartGame", "wait 6");
            Assert.DoesNotContain("WaitNet", p.Show());
            // The first Escape only warns, and the second quits the process, so Show throws once
            // the player is gone.
            p.Do("key Escape");
            p.ShowUntil("PopItem(Clone)/Label label=\"Press back again to quit.\"");
            p.Do("key Escape", "wait 0.5");
            Assert.ThrowsAny<System.Exception>(() => p.Show());
            p.LogUntil("Application.Quit");
        }
    }
}

// Rules the menu's jobs rest on: the version compare of the update check, and the nickname's
// trimming and banned words.
public class MenuRuleTests
{
    [Fact]
    public void VersionsCompareAsNumbersAndAMalformedOneCountsAsNewer()
    {
        // True means the given version is not newer than the client's. False marks one to update
        // to, including "3.1", which has only two parts.
        Assert.True(VersionTool.Instance.CheckVersion(Driver.VERSION));
        Assert.True(VersionTool.Instance.CheckVersion("2.99.99"));
        Assert.False(VersionTool.Instance.CheckVersion("3.0.10"));
        Assert.False(VersionTool.Instance.CheckVersion("3.1"));
    }

    [Fact]
    public void NamesLoseInvisiblePaddingAndMarkupButKeepColoursAndBannedWordsSurvivePipes()
    {
        // A zero-width space, the spaces, the bold tags and the newline are all removed.
        Assert.Equal("Bob", UICenter.Trim("\u200b [b]Bob[-]\n"));
        Assert.Equal("[FF0000]Red", UICenter.Trim("[FF0000]Red[-]"));
        // A six-hex colour tag is kept, but an eight-hex one like [FF000000] is stripped.
        Assert.Equal("x", UICenter.Trim("[FF000000]x"));
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        // The banned words come as one "|"-separated attribute.
        xml.LoadXml("<Config name=\"badword|rudeword\"/>");
        unsafeconfig.Parse(xml.DocumentElement);
        // A "|" in the text does not hide a banned word, so "ba|dword" still fails. The
        // capitalised "Badword" passes, which shows the match is case-sensitive.
        Assert.False(unsafeconfig.CheckTextSafe("my ba|dword"));
        Assert.True(unsafeconfig.CheckTextSafe("my Badword"));
    }
}
