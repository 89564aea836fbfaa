/*
 * Drives the personal center and the settings end to end: each fact starts a GameServer process
 * and one or more Player clients, sends them scripted "click", "type" and "wait" steps, and
 * matches the screen dumps they return. Code reads the SMS codes that the server prints to its
 * output, and Bind uses it to bind a phone through the UI. OtherDevice posts commands directly, to
 * see what other players see. PersonalRuleTests checks the account, saved-account, badge, crop and
 * password-reset rules in the engine host, without the processes.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using ProtoBuf;
using UnityEngine;
using usercmd;
using Xunit;

// The personal center (J15-J20) and the settings (J30), run from the Player against the GameServer.
[Collection("Processes")]
public class PersonalJobTests
{
    internal static string Code(GameServer server, string tel, int nth)
    {
        // Polls the server output up to 40 times, 250 ms apart, which is about ten seconds. nth
        // counts from 1, so nth = 2 waits for the second code texted to the same number.
        for (int i = 0; i < 40; i++)
        {
            MatchCollection codes = Regex.Matches(server.Output, "SMS to " + tel + ": code (\\d+)");
            if (codes.Count >= nth)
                return codes[nth - 1].Groups[1].Value;
            System.Threading.Thread.Sleep(250);
        }
        // The whole server output goes into the exception so a missing SMS can be diagnosed.
        throw new Exception("no code for " + tel + ":\n" + server.Output);
    }

    internal static void Bind(GameServer server, Player p, string account)
    {
        // Walks from the menu to the binding form with password secret1 and phone 13800000001,
        // then requests a code. That request makes the server print the first code for this phone.
        p.Do("click Anchor/PersonalCenter", "wait 1.5", "click TopLeft/Account", "click BindBtn",
            "type Binding/Account " + account, "type Binding/Password secret1", "type Binding/Phone 13800000001", "click GetCode");
        p.Do("type Binding/Code " + Code(server, "13800000001", 1), "click Binding/Sure");
        // Waits until the account page reports the phone as bound, so that later steps start from
        // a bound account.
        p.ShowUntil("Account/Context/Bound label=\"Phone bound\"");
    }

    [Fact]
    public void TheProfileShowsTheRecordsAndSavesATypedSignatureButNotAnEmptyOne()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            p.Do("click Anchor/PersonalCenter");
            // ShowUntil waits for the text, and its returned screen dump is checked for the fresh
            // guest defaults: a guest name, icon 0, zero games, Bronze with stars up to Star3 and
            // no Star4.
            string screen = p.ShowUntil("PersonalData/Context/DouNum label=");
            Assert.Contains("Name/UserName label=\"guest", screen);
            Assert.Contains("Context/Icon texture=Icon_0", screen);
            Assert.Contains("GameTime label=\"0\"", screen);
            Assert.Contains("Context/Level/Name label=\"Bronze\"", screen);
            Assert.Contains("Context/Level/Star3 sprite=xing1", screen);
            Assert.DoesNotContain("Context/Level/Star4", screen);
            // Typing an empty signature must give the prompt and not a save.
            p.Do("type Name/MessageInput ");
            p.ShowUntil("label=\"Please enter some text.\"");
            p.Do("type Name/MessageInput Hello there", "wait 1");
            p.ShowUntil("label=\"Signature saved.\"");
            // Leaving the personal center and opening it again shows that the signature was kept,
            // not just left in the input.
            p.Do("click Return", "wait 1.5", "click Anchor/PersonalCenter", "wait 1.5");
            p.ShowUntil("Name/MessageInput input=\"Hello there\"");
        }
    }

    [Fact]
    public void ABuiltInIconAPhotoAndAnOwnedFrameAreTakenAndTheMenuShowsTheIcon()
    {
        string guest;
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out guest))
        {
            server.Command("season");
            p.Do("click Anchor/PersonalCenter", "wait 1.5", "click ChangeIcon");
            p.ShowUntil("Group_0 sprite=xuanze");
            // Picking built-in icon 3 moves the selection sprite away from Group_0 and shows
            // Icon_3 in the profile.
            p.Do("click Group_3");
            string screen = p.ShowUntil("PersonalData/Context/Icon texture=Icon_3");
            Assert.Contains("Group_0 sprite=liebiao2", screen);
            // One photo is taken and one chosen from the list. Selecting the chosen photo makes it
            // the 800×800 profile icon.
            p.Do("click AddPhoto", "click TakePhoto");
            p.ShowUntil("ScrollView/PhotoItem/Icon texture=");
            p.Do("click AddPhoto", "click Photo");
            p.ShowUntil("PhotoItem(Clone)/Icon texture=");
            p.Do("click PhotoItem(Clone)/NoSelect");
            screen = p.ShowUntil("PhotoItem(Clone)/Select sprite=xuanze");
            Assert.Contains("PersonalData/Context/Icon texture=800x800", screen);
            // The others see the photo only once it has passed review, a rejected one never.
            OtherDevice other = new OtherDevice();
            // Asks the server as another device. u is the guest name without its first five
            // characters, for example "guest10001" becomes "10001".
            Func<RetDetailInfo> seen = () => Serializer.Deserialize<RetDetailInfo>(other.Post("cmd=" + (int)CMD.CMD_GETUSERINFO + "&u=" + guest.Substring(5)));
            // The photo id is read from NewIcon so that the review commands can name it.
            string photo = Regex.Match(seen().NewIcon, "photo/(\\d+)").Groups[1].Value;
            Assert.Equal("", seen().PassIcon);
            server.Command("review " + photo + " 2");
            // Status 2 must leave PassIcon empty. Nothing changes to wait for, so a fixed second
            // stands in for "long enough".
            Thread.Sleep(1000);
            Assert.Equal("", seen().PassIcon);
            server.Command("review " + photo + " 1");
            // After status 1, PassIcon is polled up to 40 times, 250 ms apart, until it is set.
            for (int i = 0; i < 40 && seen().PassIcon == ""; i++)
                Thread.Sleep(250);
            Assert.Equal("photo/" + photo + ".jpg", seen().PassIcon);

            // The third frame is not owned, so its info shows the "not obtained" text and no Load
            // button.
            p.Do("click CircleTab", "click Item(Clone)/Bg#2");
            screen = p.ShowUntil("Info/NotGet/Label label=\" not obtained yet.\"");
            Assert.Contains("Info/Name label=\"Wave frame\"", screen);
            Assert.DoesNotContain("Info/Load", screen);
            // The first frame can be put on. It shows as Circle_1 around the icon, is marked
            // selected, and offers "Take off".
            p.Do("click Info/Close", "click Item(Clone)/Bg", "click Info/Load");
            screen = p.ShowUntil("Info/UnLoad label=\"Take off\"");
            Assert.Contains("PersonalData/Context/BoxIcon texture=Circle_1", screen);
            Assert.Contains("Items/Item(Clone)/Bg sprite=xuanze", screen);

            p.Do("click ChangeHeadProp(Clone)/Close", "click Return");
            // Back on the menu, the player info shows the chosen photo as the icon.
            p.ShowUntil("PlayerInfo/Icon texture=800x800");
        }
    }

    [Fact]
    public void APhoneIsBoundAgeAndSexAreSavedAndTheSavedAccountsAreSwitched()
    {
        using (GameServer server = new GameServer())
        {
            string guest;
            // A second player only creates a guest account, whose name Bob's device later logs
            // into.
            using (Player other = new Player())
                guest = other.Guest();
            using (Player p = Player.Named("Bob", out _))
            {
                Bind(server, p, "alice");
                // A non-numeric age is refused with the 1-3 digits message, and nothing is saved.
                p.Do("click Woman", "type Old abc", "click Account/Context/Sure");
                p.ShowUntil("label=\"Age: 1-3 digits.\"");
                p.Do("type Old 25", "click Account/Context/Sure", "wait 2");
                // With alice saved, entry 1 of the list leads to the login fields that are typed
                // next.
                p.Do("click Account/Context/Account", "click Drop-down List/1");
                p.Do("type InputName " + guest, "type InputPassword anything1", "click Check");
                string screen = p.ShowUntil("Account/Context/Account/Label label=\"" + guest + "\"");
                // The guest has no bound phone, so the account page offers binding.
                Assert.Contains("Account/Context/NoBind/BindBtn", screen);
                p.Do("wait 2", "click Account/Context/Account");
                // With alice and the guest saved, the list holds both, followed by "Add account"
                // at index 2.
                screen = p.ShowUntil("Drop-down List/2 label=\"Add account\"");
                Assert.Contains("Drop-down List/0 label=\"alice\"", screen);
                p.Do("click Drop-down List/0");
                screen = p.ShowUntil("Account/Context/Account/Label label=\"alice\"");
                // Switching back to alice shows the age 25 and the female choice saved earlier.
                Assert.Contains("Context/Old input=\"25\"", screen);
                Assert.Contains("Context/Woman/Doom sprite=duigou", screen);
            }
        }
    }

    [Fact]
    public void APasswordIsResetWithTheTextedCodeAfterAWrongOneAndTheDeviceLogsInWithIt()
    {
        using (GameServer server = new GameServer())
        {
            string dataPath;
            using (Player p = Player.Named("Bob", out _))
            {
                Bind(server, p, "alice");
                // Starting a login as alice and choosing "find password" opens the reset form with
                // the account already filled in.
                p.Do("wait 2", "click Account/Context/Account", "click Drop-down List/1", "type InputName alice", "click FindPasswordLabel");
                p.ShowUntil("FindPasswordPopPanel(Clone)/Account input=\"alice\"");
                p.Do("type FindPasswordPopPanel(Clone)/Phone 13800000001", "click FindPasswordPopPanel(Clone)/GetCode");
                // Bind already made the server text one code to this number, so the reset code is
                // the second one.
                string code = Code(server, "13800000001", 2);
                // The wrong code 000000 is refused first, and the texted code then succeeds.
                p.Do("type FindPasswordPopPanel(Clone)/Password newpass9", "type FindPasswordPopPanel(Clone)/Code 000000",
                    "click FindPasswordPopPanel(Clone)/Sure");
                p.ShowUntil("label=\"Wrong code.\"");
                p.Do("type FindPasswordPopPanel(Clone)/Code " + code, "click FindPasswordPopPanel(Clone)/Sure");
                p.ShowUntil("label=\"Done.\"");
                p.Do("wait 1.5");
                // After "Done." the form closes by itself within the 1.5 s wait.
                Assert.DoesNotContain("FindPasswordPopPanel", p.Show());
                dataPath = p.DataPath;
            }
            // A new Player on the same data path must log in as alice on its own.
            using (Player again = Player.Named("Bob", out _, dataPath))
                again.ShowUntil("PlayerInfo/Name label=\"alice\"");
        }
    }

    [Fact]
    public void TheMatchesPlayedAreListedOldestFirst()
    {
        // Rooms are shortened to four seconds so each match ends within the 30 passed to
        // ShowUntil.
        using (GameServer server = new GameServer("--room-seconds 4"))
        using (Player p = Player.Named("Bob", out _))
        {
            p.Do("click Anchor/PersonalCenter", "wait 1.5", "click TopLeft/RaceRecord", "wait 1");
            // Before any match, the record list has no items.
            Assert.DoesNotContain("Item_0/Info", p.ShowUntil("TopLeft/RaceRecord label=\"[u]"));
            p.Do("click Return");
            // Plays two matches, each started from the menu and ended with Restart.
            for (int i = 0; i < 2; i++)
            {
                p.ShowUntil("Box/StartGame/Label");
                p.Do("click StartGame");
                p.ShowUntil("Group/Restart", 30);
                p.Do("click Group/Restart");
            }
            p.ShowUntil("Anchor/PersonalCenter/Label");
            p.Do("click Anchor/PersonalCenter", "wait 1.5", "click TopLeft/RaceRecord");
            // Exactly two records, Item_0 and Item_1, are listed, and the first time label must
            // not sort after the second.
            string screen = p.ShowUntil("Item_1/Info/UserName label=\"Bob\"");
            Assert.DoesNotContain("Item_2/Info", screen);
            MatchCollection times = Regex.Matches(screen, "Info/Time label=\"([0-9:]+)\"");
            Assert.True(string.CompareOrdinal(times[0].Groups[1].Value, times[1].Groups[1].Value) <= 0, screen);
        }
    }

    [Fact]
    public void TheSeasonRewardPopsUpAtLoginAndTheHonoursArePaged()
    {
        using (GameServer server = new GameServer())
        {
            string dataPath;
            using (Player p = Player.Named("Bob", out _))
            {
                p.Do("click Anchor/PersonalCenter", "wait 1.5", "click TopLeft/Honor");
                // A new player has no honours yet.
                p.ShowUntil("Honor/Empty label=\"No honours yet.\"");
                dataPath = p.DataPath;
            }
            // Two season commands while Bob is logged out lead to a reward popup at the next
            // login, with page 1 showing the Gold medal row and page 2 the season level.
            server.Command("season");
            server.Command("season");
            using (Player p = Player.Named("Bob", out _, dataPath))
            {
                string screen = p.ShowUntil("SeaconRewoardPanel(Clone)/Page1/R2/Name label=\"Gold medal\"");
                Assert.Contains("R3/Box sprite=box1", screen);
                p.Do("click SeaconRewoardPanel(Clone)/OK");
                p.ShowUntil("Page2/Title label=\"Season level: Bronze\"");
                p.Do("click SeaconRewoardPanel(Clone)/OK", "click Anchor/PersonalCenter", "wait 1.5", "click TopLeft/Honor");
                // After the popup is closed, the honour list shows entries for both Season 1 and
                // Season 2 and no longer shows the empty label.
                screen = p.ShowUntil("Prototype(Clone)/Season label=\"Season 2\"");
                Assert.Contains("Prototype(Clone)/Season label=\"Season 1\"", screen);
                Assert.Contains("Prototype(Clone)/Title label=\"Gold medal\"", screen);
                Assert.DoesNotContain("SeaconRewoardPanel", screen);
                Assert.DoesNotContain("Honor/Empty", screen);
            }
        }
    }

    [Fact]
    public void TheSettingsAreKeptAcrossARestart()
    {
        using (GameServer server = new GameServer())
        {
            string dataPath;
            using (Player p = Player.Named("Bob", out _))
            {
                p.Do("click Anchor/PersonalCenter", "wait 1.5", "click Set");
                p.ShowUntil("Ordinary/MusicToggle toggle=on");
                // Turns the music off, picks low quality, turns the mic off, chooses the first
                // list entry, picks left-hand controls and sets the slider to 0.5.
                p.Do("click MusicToggle", "click Low", "click Mic", "click Drop-down List/0", "click BtnOperation", "click Left", "type Slider 0.5");
                p.ShowUntil("Slider slider=0.5");
                dataPath = p.DataPath;
            }
            using (Player p = Player.Named("Bob", out _, dataPath))
            {
                p.Do("click Anchor/PersonalCenter", "wait 1.5", "click Set");
                // After a restart on the same data path, every changed setting is restored and the
                // untouched sound toggle is still on.
                string screen = p.ShowUntil("Ordinary/MusicToggle toggle=off");
                Assert.Contains("Ordinary/SoundToggle toggle=on", screen);
                Assert.Contains("BallQuality/Low toggle=on", screen);
                Assert.Contains("BallQuality/Middle toggle=off", screen);
                Assert.Contains("Mic/Label label=\"Mic off\"", screen);
                p.Do("click BtnOperation");
                screen = p.ShowUntil("LeftOrRight/Left toggle=on");
                Assert.Contains("LeftOrRight/Right toggle=off", screen);
                Assert.Contains("Slider slider=0.5", screen);
            }
        }
    }
}

// Rules the personal center rests on: the account fields, the saved accounts, the level badge.
[Collection("Engine")]
public class PersonalRuleTests
{
    [Fact]
    public void AccountsTakeLettersDigitsUnderscoreAndCjkCountedTwiceAndPasswordsOnlyLettersAndDigits()
    {
        // Accounts take letters, digits, underscore and CJK characters, and refuse a hyphen or a
        // space.
        Assert.True(UICenter.CheckAccount("alice_2"));
        Assert.True(UICenter.CheckAccount("小明"));
        Assert.False(UICenter.CheckAccount("al-ice"));
        Assert.False(UICenter.CheckAccount("al ice"));
        // Each CJK character counts 2, so "ab小明" is 1+1+2+2 = 6, and null is 0.
        Assert.Equal(6, UICenter.GetStringCharLength("ab小明"));
        Assert.Equal(0, UICenter.GetStringCharLength(null));
        Assert.True(UICenter.CheckPassword("secret1"));
        // Passwords refuse the underscore that accounts allow.
        Assert.False(UICenter.CheckPassword("secret_1"));
        // Trim also removes the zero-width space, not only ordinary whitespace.
        Assert.Equal("bob", UICenter.Trim("\u200b bob\n"));
    }

    [Fact]
    public void ASavedAccountIsReplacedByItsIdAndANewOneAdded()
    {
        // Starts from an empty saved list.
        PlayerPrefs.DeleteKey("PlayerAccountList");
        LocalDataManager.AddAccount("10001", "guest10001", "");
        LocalDataManager.AddAccount("10002", "carol", "md5c");
        // Adding id 10001 again replaces its name and hash where it stands, so the order stays
        // 10001, 10002.
        LocalDataManager.AddAccount("10001", "alice", "md5a");
        Assert.Equal(new[] { "10001,alice,md5a", "10002,carol,md5c" }, LocalDataManager.GetAccountList());
        // An empty account name is not saved, and the list keeps two entries.
        LocalDataManager.AddAccount("10003", "", "x");
        Assert.Equal(2, LocalDataManager.GetAccountList().Length);
        // An id that ends another id is an account of its own.
        LocalDataManager.AddAccount("1", "dave", "md5d");
        // Adding id 1 a second time replaces its hash instead of adding a fourth entry.
        LocalDataManager.AddAccount("1", "dave", "md5e");
        Assert.Equal(new[] { "10001,alice,md5a", "10002,carol,md5c", "1,dave,md5e" }, LocalDataManager.GetAccountList());
        PlayerPrefs.DeleteKey("PlayerAccountList");
        Assert.Empty(LocalDataManager.GetAccountList());
    }

    [Fact]
    public void TheFramePageOpensOnItsFirstPageBeforeTheDetailInfoHasCome()
    {
        // The shipped honour table supplies the frames that make two pages.
        Config.ConfigObj.HonorConfig.Parse(OwnClassesTests.Shipped("HonorConfig"));
        RetDetailInfo kept = UINetData.Instance.SelfPlayerDetailInfo;
        GameObject view = ResManager.GetGameObj("ChangeHeadProp");
        try
        {
            // With no detail info yet, opening the frame page must still show page 1 of 2.
            UINetData.Instance.SelfPlayerDetailInfo = null;
            view.transform.Find("CirclePage").gameObject.AddComponent<ChangeHonorCirclePage>().Open();
            Assert.Equal("1/2", view.transform.Find("CirclePage/Arrows/Page").GetComponent<UILabel>().text);
        }
        finally
        {
            // Restores the detail info for the facts that follow.
            UINetData.Instance.SelfPlayerDetailInfo = kept;
            UnityEngine.Object.Destroy(view);
        }
    }

    [Fact]
    public void AnotherPlayersProfileTitlesItsGiftTabAndEmptiedGiftAndHonourListsShowTheEmptyLabel()
    {
        Config.ConfigObj.LanguageConfig.Parse(OwnClassesTests.Shipped("LanguageConfig"));
        RetHonorList keptHonor = UINetData.Instance.OtherHonor;
        RetGiftList keptGift = UINetData.Instance.OtherGift;
        // A UI Root with a camera is created for the popup, and it is removed in finally.
        GameObject root = OwnClassesTests.NewUICenter().gameObject;
        GameObject view = ResManager.GetGameObj("WatchAccout");
        try
        {
            UINetData.Instance.OtherGift = new RetGiftList();
            // With one gift, the tab title reads "[u]Gifts[/u]". Once the gift list is emptied,
            // the gift list's Empty label reads "Empty".
            UINetData.Instance.OtherGift.Gifts.Add(new RetGiftList.GiftNode { WidgetId = 2002, Account = "ann" });
            WatchAccoutPopPanel panel = view.AddComponent<WatchAccoutPopPanel>();
            panel.DoomTxt(WatchAccoutButton.ButtonType.GiftRecord);
            Assert.Equal("[u]Gifts[/u]", view.transform.Find("Group/GiftRecord").GetComponent<UILabel>().text);
            UINetData.Instance.OtherGift = new RetGiftList();
            panel.DoomTxt(WatchAccoutButton.ButtonType.GiftRecord);
            Assert.Equal("Empty", view.transform.Find("Group/GiftRecord/GiftRecord/Empty").GetComponent<UILabel>().text);

            UINetData.Instance.OtherHonor = new RetHonorList();
            // With one honour row, the empty label is off. After the list is emptied, it is on.
            UINetData.Instance.OtherHonor.Honors.Add(new RetHonorList.HonorUser { Season = 1, Medal = 1 });
            panel.DoomTxt(WatchAccoutButton.ButtonType.Honor);
            UILabel empty = view.transform.Find("Group/Honor/Honor/Empty").GetComponent<UILabel>();
            Assert.False(empty.enabled);
            UINetData.Instance.OtherHonor = new RetHonorList();
            panel.DoomTxt(WatchAccoutButton.ButtonType.Honor);
            Assert.True(empty.enabled);
        }
        finally
        {
            UINetData.Instance.OtherHonor = keptHonor;
            UINetData.Instance.OtherGift = keptGift;
            root.SetActive(false);
            UnityEngine.Object.Destroy(root);
            UnityEngine.Object.Destroy(view);
            UnityHost.Engine.Frame();
        }
    }

    [Fact]
    public void ACropLargerThanTheCutSizeIsScaledWholeNotCut()
    {
        Texture2D source = new Texture2D(100, 100);
        // Red grows with x and green with y, so the top-right pixel (99, 99) is (1, 1) and the
        // bottom-left pixel is black.
        for (int y = 0; y < 100; y++)
            for (int x = 0; x < 100; x++)
                source.SetPixel(x, y, new Color(x / 99f, y / 99f, 0));
        GameObject go = new GameObject("Clip");
        // The object is inactive, so adding the panel does not run its Awake.
        go.SetActive(false);
        try
        {
            ClipTextureUIPanel clip = go.AddComponent<ClipTextureUIPanel>();
            Texture2D small = (Texture2D)typeof(ClipTextureUIPanel).GetMethod("ResizeTex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(clip, new object[] { 10, 10, source });
            // If ResizeTex scaled the whole image to 10×10, pixel (9, 9) is close to the source's
            // top-right and above 0.8. A 10×10 cut from the bottom-left would give about 9/99,
            // roughly 0.09.
            Color corner = small.GetPixel(9, 9);
            Assert.True(corner.r > 0.8f && corner.g > 0.8f, corner.ToString());
        }
        finally
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void TheFriendsBadgeCountsAreKeptForTheNextStart()
    {
        LocalDataManager.PlayerName = "Bob";
        LocalDataManager.AttentionNum = 1;
        LocalDataManager.FansNum = 2;
        LocalDataManager.EnemyNum = 3;
        LocalDataManager.PraiseNum = 4;
        // Init reloads the four counts saved under the player's name, and the same values must
        // come back.
        LocalDataManager.Init();
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { LocalDataManager.AttentionNum, LocalDataManager.FansNum, LocalDataManager.EnemyNum, LocalDataManager.PraiseNum });
        // Resets the counts so that later facts start from zero.
        LocalDataManager.AttentionNum = LocalDataManager.FansNum = LocalDataManager.EnemyNum = LocalDataManager.PraiseNum = 0;
    }

    [Fact]
    public void APasswordResetSendsTheAccountOnceAndTheNewPasswordAsItsHash()
    {
        HttpListener http = LocalHttp.Start(out string url);
        string server = NetworkUpdater.LoginServer;
        // Points the login server at the local listener and restores it in finally. The updater's
        // GameObject is made inactive.
        NetworkUpdater.LoginServer = url;
        NetworkUpdater net = new GameObject("Net").AddComponent<NetworkUpdater>();
        net.gameObject.SetActive(false);
        try
        {
            Task<HttpListenerContext> request = http.GetContextAsync();
            RetErrorMsg reply = null;
            NetManager.instance.NeedLoading = false;
            // The request must go to /passwd with the account and phone once, and with the new
            // password sent only as its MD5.
            net.ToChangeNewPassword(msg => reply = msg, "alice", "13800000001", "123456", "newpass9");
            Assert.True(request.Wait(5000));
            HttpListenerContext ctx = request.Result;
            Assert.Equal("/passwd", ctx.Request.Url.AbsolutePath);
            Assert.Equal("cmd=0&a=alice&tel=13800000001&code=123456&p=" + SecretInfo.ToMd5("newpass9"), new StreamReader(ctx.Request.InputStream).ReadToEnd());
            // Answers with a packet holding an empty RetErrorMsg, which must reach the callback
            // with RetCode 0.
            byte[] ok = UnityNetwork.MessageParse.Write(new UnityNetwork.NetPacketSend(0, new RetErrorMsg()));
            ctx.Response.OutputStream.Write(ok, 0, ok.Length);
            ctx.Response.Close();
            NetworkTests.Until(NetManager.instance, () => reply != null);
            Assert.Equal(0u, reply.RetCode);
        }
        finally
        {
            NetworkUpdater.LoginServer = server;
            UnityEngine.Object.Destroy(net.gameObject);
            http.Stop();
        }
    }

    [Fact]
    public void TheLevelBadgeDrawsTheConfiguredStarsAndPastTheLastLevelACount()
    {
        XmlDocument table = new XmlDocument();
        table.LoadXml(ResManager.GetResouse<TextAsset>("LevelConfig").text);
        // Loads the shipped level table that the badge reads its stars from.
        Config.ConfigObj.LevelConfig.Parse(table.SelectSingleNode("Config"));
        GameObject parent = new GameObject("Badge");
        try
        {
            LevelBigItem badge = LevelBigItem.Create(parent.transform);
            // Level 3 with 2 stars returns 2 and shows four star slots, two "xing" and two
            // "xing1", and the max-level part stays hidden.
            Assert.Equal(2, badge.InitInfo(3, 2));
            Assert.Equal("3", badge.Level.spriteName);
            Assert.Equal(new[] { "xing", "xing", "xing1", "xing1" }, Array.ConvertAll(badge.Stars.FindAll(s => s.enabled).ToArray(), s => s.spriteName));
            Assert.False(badge.MaxLevel.activeSelf);
            // Level 6 returns 0, shows the max-level part with the count "12", and enables a
            // single star.
            Assert.Equal(0, badge.InitInfo(6, 12));
            Assert.True(badge.MaxLevel.activeSelf);
            Assert.Equal("12", badge.MaxStarsCount.text);
            Assert.Single(badge.Stars.FindAll(s => s.enabled));
        }
        finally
        {
            UnityEngine.Object.Destroy(parent);
        }
    }
}
