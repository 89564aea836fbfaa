/*
 * Drives the Player child process through the shop, recycling, gift records, result sharing and
 * the story screens against a live GameServer, and reads the outcome from `show` screens and from
 * the game's log on standard error. Each job test starts one server and one device that has saved
 * a name. The Shop helper reads that device's account, has the server give it items, then opens
 * the shop. Commands sent with Do take effect only as later shows run, so every check polls
 * through ShowUntil or LogUntil. ShopRuleTests instead adds made-up recipes to the static
 * ShopConfig.EquipmentDictionary and must remove them afterwards.
 */
using System.IO;
using System.Text.RegularExpressions;
using Config.ConfigObj;
using UnityEngine;
using usercmd;
using Xunit;

// The shop (J26 skins, J27 shells and boxes, recycling, J29 share coins), gift records, sharing a
// result (J28) and the ball story (J34), run from the Player against the GameServer.
[Collection("Processes")]
public class ShopJobTests
{
    // The shop of a device that saved a name; returns its account.
    static string Shop(GameServer server, Player p, params string[] give)
    {
        // Guest waits until the main menu shows the logged-in account, so the name is known before
        // any give command is sent.
        string account = p.Guest();
        foreach (string item in give)
            server.Command("give " + account + " " + item);
        p.Do("wait 0.3", "click Anchor/Shop");
        // The shop counts as open once the bean counter reads 200, the balance every test here
        // starts from.
        p.ShowUntil("Money/Caidou label=\"200\"");
        return account;
    }

    [Fact]
    public void SkinsAreBoughtUsedAndTakenOffATimedOneCountsDownAndShortMoneyIsRefused()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            Shop(server, p);
            p.Do("click Item(Clone)#3", "click BuyTips/Buy");
            // 200 to 150: the third item costs 50 beans.
            string screen = p.ShowUntil("Money/Caidou label=\"150\"");
            // The timed skin's row lists its name, then the Use state, then a time from 59m50s to
            // 59m59s, so its hour began counting down within the last ten seconds.
            Assert.Matches("Name label=\"Comet tail\"\n[^\n]*State label=\"Use\"\n[^\n]*Time/Label label=\"59m5\\ds\"", screen);
            Assert.Equal(2, Regex.Matches(screen, "Page/Dots/Dot[^\n]* sprite=dot").Count);
            // Choosing the owned skin again equips it, and once more (next step) takes it off.
            p.Do("click Item(Clone)#3", "click BuyTips/Buy");
            p.ShowUntil("State label=\"In use\"");
            p.Do("click Item(Clone)#3", "click BuyTips/Buy");
            p.ShowUntil("State label=\"Use\"");
            p.Do("click Item(Clone)#1", "click BuyTips/Buy");
            // The first item costs more than the 150 beans left; the refusal shows only in the
            // log.
            p.LogUntil("Not enough beans.");
            p.Do("click Types/2");
            screen = p.ShowUntil("Name label=\"Gem food\"");
            // Switching tabs leaves the balance at 150, so the refused buy spent nothing.
            Assert.Contains("Money/Caidou label=\"150\"", screen);
            Assert.Contains("State label=\"Not for sale\"", screen);
        }
    }

    [Fact]
    public void ShellsAreComposedUnderFullMaterialsOnlyEquippedAndViewedAndABoxOpensOnce()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            string account = Shop(server, p, "9001 5", "9002 2");
            // With only the given materials, the first compose attempt is refused.
            p.Do("click Title/Shell", "click Item(Clone)/Up", "click ComposePop(Clone)/Compose");
            p.LogUntil("Not enough materials.");
            // Composing the missing part 7001 from the road map fills its row to 1/1, which lets
            // the outer compose go through.
            p.Do("click Row2/7001", "click RoadMap/Compose");
            p.ShowUntil("ComposePop(Clone)/Row2/7001/Count label=\"1/1\"");
            p.Do("click ComposePop(Clone)/Compose");
            p.ShowUntil("Item(Clone)/Use/Label label=\"Equip\"");
            p.Do("click Item(Clone)/Use");
            Assert.Contains("UseTimes label=\"Uses today: 2/3\"", p.ShowUntil("Use/Label label=\"Take off\""));
            p.Do("click Item(Clone)/View");
            Assert.Contains("State label=\"Uses today: 8\"", p.ShowUntil("ShellPopUIPanel(Clone)/Scroll/Center/Item(Clone)/Name label=\"Max level\""));

            // A higher level of the same shell, as a reward gives it, is the one the shell tab shows.
            server.Command("give " + account + " 60013 1");
            p.Do("click ShellPopUIPanel(Clone)/Close", "click Title/Box", "click Box1/Open");
            // The regex accepts either material, with a count from 1 to 3.
            Assert.Matches("RewardPop\\(Clone\\)/Box/Name label=\"(Pearl|Coral)x[1-3]\"", p.ShowUntil("RewardPop(Clone)/Box/Name"));
            p.Do("click RewardPop(Clone)/OK");
            // After one opening the count is 0, so a second Open is refused in the log.
            p.ShowUntil("Box1/Count label=\"Owned: 0\"");
            p.Do("click Box1/Open");
            p.LogUntil("You have no box.");
            p.Do("click Title/Shell");
            p.ShowUntil("Item(Clone)/State label=\"Level 3\"");
        }
    }

    [Fact]
    public void RecyclingTradesTheChosenItemsBackForTheirBeans()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            Shop(server, p);
            // The fourth item costs 80: 200 − 50 − 80 leaves 70.
            p.Do("click Item(Clone)#3", "click BuyTips/Buy", "wait 0.5", "click Item(Clone)#4", "click BuyTips/Buy");
            p.ShowUntil("Money/Caidou label=\"70\"");
            p.Do("click ShopUIPanel(Clone)/Recycle", "click RecyclePopPanel(Clone)/Recycle");
            string screen = p.ShowUntil("Prototype(Clone)/Name label=\"Bubble trail\"");
            // Recycle with nothing picked opens the list and asks for no confirmation.
            Assert.DoesNotContain("Confirm/Tip", screen);
            // Two count buttons are raised before Recycle; the confirm then offers 50 beans, and
            // accepting takes 70 to 120.
            p.Do("click Count/Add#3", "click Count/Add#2", "click RecyclePopPanel(Clone)/Recycle");
            p.ShowUntil("Confirm/Tip label=\"Recycle for 50 beans?\"");
            p.Do("click Confirm/OK");
            screen = p.ShowUntil("Money/Caidou label=\"120\"");
            Assert.DoesNotContain("RecyclePopPanel", screen);
            // No item still shows Use, so the bought skins were traded back.
            Assert.DoesNotContain("State label=\"Use\"", screen);
            // Opened again, the panel shows its list with no confirm box left from the last pick.
            p.Do("click ShopUIPanel(Clone)/Recycle");
            Assert.DoesNotContain("Confirm/Tip", p.ShowUntil("RecyclePopPanel(Clone)/Recycle"));
        }
    }

    [Fact]
    public void GiftRecordsListWhatOtherPlayersGave()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            // Dropping the "guest" prefix leaves the number the server's u field takes.
            string id = p.Guest().Substring("guest".Length);
            // Another device's guest buys a skin and gives it: this client sends no presents.
            OtherDevice other = new OtherDevice();
            other.Post("cmd=" + (int)CMD.CMD_BUY + "&id=2002");
            other.Post("cmd=" + (int)CMD.CMD_PRESENT_WIDGET + "&u=" + id + "&id=2002");

            p.Do("click Anchor/PersonalCenter", "wait 1", "click TopLeft/GiftRecord");
            string screen = p.ShowUntil("GiftRecord/UIPageIndicator/Num label=\"1/1\"");
            Assert.Contains("Prototype(Clone)/Name label=\"Star burst\"", screen);
            // The back-reference \1 makes the link target and the underlined text the same
            // account.
            string giver = Regex.Match(screen, "Prototype\\(Clone\\)/Whopresent label=\"Gift from \\[url=(guest\\d+)\\]\\[u\\]\\1\\[/u\\]\\[/url\\]\"").Groups[1].Value;
            Assert.NotEqual("", giver);
            // The giver's name opens that player's home page.
            p.Do("click Prototype(Clone)/Whopresent");
            p.ShowUntil("hostname label=\"" + giver + "\"");
        }
    }

    [Fact]
    public void AResultIsSharedToTheChosenSheetWithTheRoundsText()
    {
        using (GameServer server = new GameServer("--room-seconds 10"))
        using (Player p = new Player())
        {
            p.ShowUntil("PlayerInfo/Name label=\"guest");
            p.Do("click StartGame", "wait 0.5", "click Next", "click Next", "click Next");
            // Up to 30 seconds, since the server is started with ten-second rooms and the round
            // must end first.
            p.ShowUntil("GameResultRank(Clone)/Root/Group/Share", 30);
            // The first share panel is closed with Return before the second one picks a sheet.
            p.Do("click Group/Share", "click ShareUIPanel(Clone)/Root/Return", "click Group/Share", "click WeiXinQuan");
            Assert.DoesNotContain("ShareUIPanel", p.ShowUntil("GameResultRank(Clone)/Root/Group/Share"));
            // A single ShowShareView shows that the panel closed with Return shared nothing.
            Assert.Single(Regex.Matches(p.LogUntil("ShowShareView"), "ShowShareView"));
            // The call carries the sheet, the title, the round's rank, grams and eaten count, and
            // the link with the player's id.
            Assert.Matches("Android activity: ShowShareView\\(WeiXinPengYouQuan,My round,Round over: rank \\d+, \\d+g, \\d+ eaten!,http://127.0.0.1:18080/app\\?id=\\d+\\)", p.Log);
        }
    }

    [Fact]
    public void ShareCoinsShowTheLinkSaveAndCopyItAndRecoverTheBbtOfABoundAccount()
    {
        using (GameServer server = new GameServer())
        {
            // The first device binds its account under the name alice; a second, fresh device
            // recovers it below.
            using (Player old = Player.Named("Bob", out _))
                PersonalJobTests.Bind(server, old, "alice");
            using (Player p = Player.Named("Bob", out _))
            {
                // Substring(5) drops "guest", leaving the number used in the link and in the saved
                // picture's name.
                string id = Shop(server, p).Substring(5), png = "/mnt/sdcard/DCIM/Camera/QRShare_" + id + "_1.png";
                // A file left from an earlier run is removed, so the later File.Exists proves this
                // run saved it.
                if (File.Exists(png))
                    File.Delete(png);
                p.Do("click Title/FindBBT", "click ShareCoinPopTip(Clone)/Save", "click ShareCoinPopTip(Clone)/Copy");
                string screen = p.ShowUntil("ShareCoinPopTip(Clone)/QR texture=300x300");
                Assert.Contains("Url label=\"http://127.0.0.1:18080/app?id=" + id + "\"", screen);
                p.LogUntil("Android activity: UpdataPic(Camera//QRShare_" + id + "_1.png)");
                p.LogUntil("Android activity: PasteBoard(http://127.0.0.1:18080/app?id=" + id + ")");
                Assert.True(File.Exists(png));
                // A new player opens the shared link: one invite's reward for the sharer.
                new System.Net.Http.HttpClient().GetStringAsync("http://127.0.0.1:18080/app?id=" + id).Wait();
                p.Do("click FindLink", "type FindPanel/Account alice", "type FindPanel/Phone 1380000000", "click FindPanel/Find");
                // "1380000000" has ten digits and is refused.
                p.LogUntil("Phone number must be 11 digits.");
                p.Do("type FindPanel/Phone 13800000001", "click FindPanel/Find");
                // After recovery the panel closes and the share counters are checked with the
                // values below.
                screen = p.ShowUntil("Money/BBT label=\"42\"");
                Assert.DoesNotContain("FindPanel/Account", screen);
                Assert.Contains("ShareCoinPopTip(Clone)/Today label=\"2\"", screen);
                Assert.Contains("ShareCoinPopTip(Clone)/Total label=\"2\"", screen);
            }
        }
    }

    [Fact]
    public void TheStoryTurnsItsPagesAndGoesBackToTheMenu()
    {
        using (GameServer server = new GameServer())
        using (Player p = Player.Named("Bob", out _))
        {
            p.Do("click Anchor/Story");
            string screen = p.ShowUntil("Pages/9311/Caption label=\"Long ago");
            // Of three dots, only the first carries the dot_on marker: the story opens on its
            // first page.
            Assert.Matches("Prototype\\(Clone\\)/fg sprite=dot_on\n[^\n]*Prototype\\(Clone\\) sprite=dot\n[^\n]*Prototype\\(Clone\\) sprite=dot\n", screen);
            p.Do("click Next");
            screen = p.ShowUntil("Pages/9312/Caption");
            // After Next, the marker moves to the second dot.
            Assert.Matches("Prototype\\(Clone\\) sprite=dot\n[^\n]*Prototype\\(Clone\\)/fg sprite=dot_on\n", screen);
            p.Do("click Next", "click Next");
            // Two more Next clicks go past the last page back to the main menu.
            p.ShowUntil("GameName(Clone)/Anchor/Story");
            p.Do("click Anchor/Story", "click BallStoryUIPanel(Clone)/Back");
            Assert.DoesNotContain("BallStoryUIPanel", p.ShowUntil("GameName(Clone)/Anchor/Story"));
        }
    }
}

// Rules the shop's jobs rest on, run in-process.
[Collection("Engine")]
public class ShopRuleTests
{
    /// <summary>
    /// Registers or replaces a recipe under id. The formula is "part:count" pairs split on commas,
    /// so "77001:2,77002:2" gives Formula {77001: 2, 77002: 2}; an empty string gives no entries
    /// because empty parts are removed.
    /// </summary>
    static void Item(int id, string formula)
    {
        ShopConfig c = new ShopConfig { Id = id };
        foreach (string part in formula.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            c.Formula.Add(int.Parse(part.Split(':')[0]), int.Parse(part.Split(':')[1]));
        ShopConfig.EquipmentDictionary[id] = c;
    }

    [Fact]
    public void ComposeShareCapsEachPartAndTheDeepShareCountsTheMaterialsOfSubRecipes()
    {
        Item(77001, "");
        Item(77002, "");
        Item(77003, "77001:2,77002:2");
        Item(77004, "77001:3,77003:1");
        // The base formula of 77004 is set only once all four items are registered.
        ShopConfig.EquipmentDictionary[77004].BaseFormula = ShopConfig.getEquipBaseFormula(77004);
        GameObject go = new GameObject("shop");
        go.SetActive(false);
        ShopUIPanel shop = go.AddComponent<ShopUIPanel>();
        // The panel's owned items: six of 77001 and one of 77002, none of 77003.
        shop.MyWidgetDic[77001] = new RetWidgetShop.WidNode { Id = 77001, Num = 6 };
        shop.MyWidgetDic[77002] = new RetWidgetShop.WidNode { Id = 77002, Num = 1 };
        try
        {
            // 3 of 3 pearls, no blueprint: 3 of 4 parts; of the 7 materials only one coral is missing.
            Assert.Equal(0.75f, shop.CheckComposePercent(77004));
            // Deep total: 77001×3 plus 77003 expanded to 77001×2 and 77002×2 is 7 units; the six
            // 77001 cover all 5 needed and the one 77002 covers 1 of 2, so 6 of 7.
            Assert.Equal(1f - 1f / 7f, shop.CheckDeepComposePercent(77004), 4);
            shop.MyWidgetDic[77003] = new RetWidgetShop.WidNode { Id = 77003, Num = 1 };
            // One 77003 owned completes the direct recipe.
            Assert.Equal(1f, shop.CheckComposePercent(77004));
        }
        finally
        {
            // The dictionary is static and shared with other Engine tests, so the made-up recipes
            // are removed even when an assert fails.
            for (int id = 77001; id <= 77004; id++)
                ShopConfig.EquipmentDictionary.Remove(id);
            Object.Destroy(go);
        }
    }
}
