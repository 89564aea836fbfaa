/*
 * Drives the start of the game end to end: each fact starts a server and one or more client
 * processes, waits for text on the client's screen and checks which menu parts, names and notices
 * appear. A separate class checks the banned-word list after the config loads.
 */
using Xunit;

// The start (J1, J2, J31 login notices): logo, guest login, version check, notices, main menu.
[Collection("Processes")]
public class StartJobTests
{
    [Fact]
    public void AFreshDeviceIsLoggedInAsANewGuestAndReachesTheMainMenuWithTheNotice()
    {
        using (GameServer server = new GameServer())
        using (Player p = new Player())
        {
            // The notice is set on the server before the client reaches the main menu, so the
            // first menu can show it.
            server.Command("notice-text 1 Welcome!");
            string screen = p.ShowUntil("PlayerInfo/Name label=\"guest");
            screen = p.ShowUntil("PopMenuNotice(Clone)/View/Text label=\"Welcome!\"");
            Assert.Contains("GameName(Clone)/Box/Sever/Label label=\"Local server", screen);
            Assert.Contains("GameName(Clone)/Box/StartGame/Label label=\"Start\"", screen);
            // A first game hides the bottom buttons and the team and flash buttons.
            Assert.DoesNotContain("Anchor/Shop", screen);
            Assert.DoesNotContain("Box/Invide", screen);
        }
    }

    [Fact]
    public void TheSameDeviceLogsIntoTheSameAccountAndShowsTheWholeMenuOnceANameIsSaved()
    {
        using (GameServer server = new GameServer())
        {
            string name, dataPath;
            using (Player p = new Player())
            {
                name = p.Guest();
                p.Do("type InputName Bob");
                dataPath = p.DataPath;
            }
            // Reusing the first player's data path plays the same device again, while a Player
            // made without it gets a different guest account, as the last block checks.
            using (Player again = new Player(dataPath))
            {
                string screen = again.ShowUntil("PlayerInfo/Name label=\"" + name + "\"");
                Assert.Contains("Box/InputName input=\"Bob\"", screen);
                Assert.Contains("Anchor/Shop/Label label=\"Shop\"", screen);
                Assert.Contains("Box/Invide/Label label=\"Team\"", screen);
            }
            using (Player other = new Player())
            {
                Assert.DoesNotContain("label=\"" + name + "\"", other.ShowUntil("PlayerInfo/Name label=\"guest"));
            }
        }
    }

    [Fact]
    public void ANewerVersionOnTheServerAsksForTheUpdate()
    {
        // The server reports version 3.1.0, so the client asks for the update, and clicking
        // SureBtn closes that box.
        using (GameServer server = new GameServer("--version 3.1.0"))
        using (Player p = new Player())
        {
            p.ShowUntil("MessageBoxPanel(Clone)/Content label=\"A new version is available.\"");
            p.Do("click SureBtn");
            Assert.DoesNotContain("MessageBoxPanel", p.Show());
        }
    }
}

[Collection("Engine")]
public class StartRuleTests
{
    [Fact]
    public void TheConfigLoadAlsoLoadsTheBannedWordsOfStreamingAssets()
    {
        // Parse must run before the check, which is false for text holding a banned word and true
        // otherwise.
        Config.ConfigManager.Instance.Parse();
        Assert.False(UnSafeTextCheck.CheckTextSafe("my badword"));
        Assert.True(UnSafeTextCheck.CheckTextSafe("my word"));
    }
}
