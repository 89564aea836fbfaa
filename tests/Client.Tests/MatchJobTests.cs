using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Config.ConfigObj;
using UnityEngine;
using UnityHost;
using usercmd;
using Xunit;

// Jobs of the match, run as a user would: solo match, death and respawn, end of round, flash mode, tickets.
[Collection("Processes")]
public class MatchJobTests
{
    /// <summary>
    /// Returns the quoted value of the attribute from the first line that holds both the path and
    /// that attribute; [^\n]* is greedy, so if the attribute occurs twice on that line, the last
    /// one wins. For the line Root/Box/InputName input="Ann", Value(s, "Box/InputName", "input")
    /// gives "Ann"; when nothing matches, the assert fails with the whole screen in its message.
    /// </summary>
    static string Value(string screen, string path, string what = "label")
    {
        Match m = Regex.Match(screen, Regex.Escape(path) + "[^\n]* " + what + "=\"([^\"]*)\"");
        Assert.True(m.Success, "no " + path + " on the screen:\n" + screen);
        return m.Groups[1].Value;
    }

    // The main menu of the device: the nickname and the account.
    static string[] Menu(Player p)
    {
        string s = p.ShowUntil("PlayerInfo/Name label=");
        // Index 0 is the nickname in the Box/InputName field and index 1 the account shown in
        // PlayerInfo/Name, which callers pass to server commands.
        return new[] { Value(s, "Box/InputName", "input"), Value(s, "PlayerInfo/Name") };
    }

    // The first game goes through the guide.
    static void Start(params Player[] players)
    {
        // Every device is sent its clicks before any device is watched for its ball, so in the
        // two-device test the second device is not held back until the first one's ball appears.
        foreach (Player p in players)
            p.Do("click StartGame", "wait 0.5", "click Next", "click Next", "click Next");
        foreach (Player p in players)
            p.ShowUntil("BallRoot/ControlPlayer ");
    }

    // x, y and size of the named ball.
    static float[] Ball(string screen, string name, string control = "ControlPlayer")
    {
        // Returns x, y and size of the first ball line whose label is exactly the name, or null
        // when that ball is not on the screen, for example after it was eaten.
        Match m = Regex.Match(screen, "BallRoot/" + control + " label=\"" + Regex.Escape(name) + "\" at=(\\S+),(\\S+) size=(\\S+)");
        return m.Success ? Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray() : null;
    }

    // Steers the own ball into the nearest ball big enough to eat it until the text is on the screen.
    static string Hunt(Player p, string nick, string text)
    {
        // The loop gives up after 60 seconds of wall time, and the assert after it then fails with
        // the last screen.
        Stopwatch sw = Stopwatch.StartNew();
        string s = p.Show();
        while (!s.Contains(text) && sw.Elapsed.TotalSeconds < 60)
        {
            float[] me = Ball(s, nick);
            // Prey are the bot balls more than 1.12 times the own size, and the nearest one by
            // squared distance is chosen; when the own ball is not on the screen, as between a
            // death and the result, nothing is chosen and the loop only waits.
            float[] prey = me == null ? null : Regex.Matches(s, "BallRoot/ControlPlayerNpc label=\"[^\"]*\" at=(\\S+),(\\S+) size=(\\S+)")
                .Cast<Match>().Select(m => Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray())
                .Where(b => b[2] > me[2] * 1.12f).OrderBy(b => Math.Pow(b[0] - me[0], 2) + Math.Pow(b[1] - me[1], 2)).FirstOrDefault();
            if (prey != null)
            {
                // Drags 90 units along the unit vector toward the prey: the own ball at 10,10 and
                // prey at 40,50 give dx 30, dy 40 and n 50, hence "drag Mask 54 72"; the 0.01
                // floor keeps n from being zero when the centres coincide.
                double dx = prey[0] - me[0], dy = prey[1] - me[1], n = Math.Max(0.01, Math.Sqrt(dx * dx + dy * dy));
                p.Do(string.Format(CultureInfo.InvariantCulture, "drag Mask {0:0.#} {1:0.#}", dx / n * 90, dy / n * 90));
            }
            p.Do("wait 0.3");
            s = p.Show();
        }
        Assert.True(s.Contains(text), "no \"" + text + "\" on the screen:\n" + s);
        return s;
    }

    // A device that played once (the name is saved) and whose account the server has given level 2.
    static Player LevelTwo(GameServer server)
    {
        string data;
        // The first device is disposed before the second starts on its DataPath, so the two never
        // run on the same saved data at once.
        using (Player first = new Player())
        {
            string account = Menu(first)[1];
            first.Do("click StartGame", "wait 0.5");
            first.ShowUntil("NewGuidePanel");
            server.Command("stars " + account + " 4");
            data = first.DataPath;
        }
        // The second device opens on the saved data and must show the Flash entry on its menu
        // before it is returned.
        Player p = new Player(data);
        p.ShowUntil("Box/Flash ");
        return p;
    }

    [Fact]
    public void SoloMatchShowsTheHudAndTheStickMovesTheBall()
    {
        // A 60-second room, so the countdown label can be checked as 00:ss.
        using (new GameServer("--room-seconds 60"))
        using (Player p = new Player())
        {
            string nick = Menu(p)[0];
            Start(p);
            string hud = p.ShowUntil("rank/Label 5/Label label=");
            Assert.Contains("Info/Sprite/UILabel_1 label=\"Weight\"", hud);
            // 10g at birth, more if the ball was born on food
            Assert.Matches("Info/Sprite/SelfWight label=\"[1-9][0-9]g\"", hud);
            Assert.Matches("Info/Count label=\"00:[0-5][0-9]\"", hud);
            Assert.Matches("rank/Label [1-5]/Label label=\"" + nick + "\"", hud);
            Assert.Contains("rank/Label 1/Label label=\"Bot", hud);
            Assert.Contains("ViewerNum/Num label=\"0\"", hud);
            Assert.Matches("BallRoot/ControlPlayerNpc label=\"Bot[1-4]\" at=", hud);

            float[] at = Ball(hud, nick);
            // The drag goes right when x is under 50 and left otherwise; the check needs more than
            // 3 units of movement in that direction and less than 1 unit of vertical drift. With
            // dx 90, x going from 20 to 24 gives (24 − 20) × 90 = 360, which is more than 270.
            int dx = at[0] < 50 ? 90 : -90;
            p.Do("press Mask", "drag Mask " + dx + " 0", "wait 1.5");
            float[] moved = Ball(p.Show(), nick);
            Assert.True((moved[0] - at[0]) * dx > 3 * 90, at[0] + " -> " + moved[0]);
            Assert.True(Math.Abs(moved[1] - at[1]) < 1, at[1] + " -> " + moved[1]);
            // After the skill clicks and keys, the test asserts only that the HUD is still up,
            // with its split button labelled Split.
            p.Do("click Mask", "key Space", "key W", "click Skills/SpitButtion", "click Skills/DevideButton", "wait 0.5");
            Assert.Contains("PlayerInGame(Clone)/Skills/SpitButtion label=\"Split\"", p.Show());
        }
    }

    [Fact]
    public void DeathShowsTheResultRestartRelifesAndExitGoesToTheMenu()
    {
        // 120 seconds leaves room for two deaths by hunting, each of which may take up to 60
        // seconds.
        using (new GameServer("--room-seconds 120"))
        using (Player p = new Player())
        {
            string nick = Menu(p)[0];
            Start(p);
            string result = Hunt(p, nick, "GameResult(Clone)/Root/TopEnd");
            Assert.Matches("TopEnd label=\".*Eaten by .*Bot[1-4]", result);
            Assert.Matches("Wight/Num label=\"[0-9]+k?g\"", result);
            Assert.Matches("Eat/Num label=\"[0-9]+\"", result);
            Assert.Matches("Time/Num label=\"[0-9]+s\"", result);
            p.Do("click Group/RestartName");
            // After the restart, the own ball, under the same nickname, and the round countdown
            // are back on the screen.
            Assert.Contains("PlayerInGame(Clone)/Info/Count", p.ShowUntil("BallRoot/ControlPlayer label=\"" + nick));
            // The second result is awaited only until its Exit button appears.
            Hunt(p, nick, "GameResult(Clone)/Root/Group/Exit");
            p.Do("click Group/Exit");
            p.ShowUntil("GameName(Clone)/Box/StartGame");
        }
    }

    [Fact]
    public void EndOfRoundRanksThePlayersWhoFollowAndLikeEachOther()
    {
        // The 24-second round ends before the 40 passed to ShowUntil for the level-up panel.
        using (GameServer server = new GameServer("--room-seconds 24"))
        using (Player a = new Player())
        using (Player b = new Player())
        {
            string[] me = Menu(a);
            // the random nicknames may meet: the other device takes its own
            string other = "Rival";
            Menu(b);
            b.Do("type InputName " + other);
            // One star for a's account, which the level-up panel shows as Bronze at the end of the
            // round.
            server.Command("stars " + me[1] + " 1");
            Start(a, b);
            string rank = a.ShowUntil("LevelUpPanel(Clone)/Close", 40);
            Assert.Matches("Root/WinInfo label=\".+ from .+\"", rank);
            Assert.Contains("Self/Info/UserName label=\"" + me[0] + "\"", rank);
            Assert.Contains("LevelUpPanel(Clone)/LevelName label=\"Bronze\"", rank);
            // The ranking rows are numbered by place, so the rows of Rival and of a bot are found
            // by their user names; each capture is a row prefix such as Item_2.
            string row = Regex.Match(rank, "(Item_[0-9])/Info/UserName label=\"" + other + "\"").Groups[1].Value;
            string bot = Regex.Match(rank, "(Item_[0-9])/Info/UserName label=\"Bot").Groups[1].Value;
            Assert.Contains(row + "/Info/Attention_Small_0/Root/EatNum label=\"Follow\"", rank);

            a.Do("click LevelUpPanel(Clone)/Close", "click " + row + "/Info/Attention_Small_0", "wait 0.5", "click " + row + "/Info/Praise_Small_1", "wait 0.5",
                "click " + bot + "/Info/Attention_Small_0", "wait 0.5");
            string after = a.Show();
            // Rival's button now reads Following and its like button is gone, while following the
            // bot fails: its button still reads Follow and a popup says the account was not found.
            Assert.Contains(row + "/Info/Attention_Small_0/Root/EatNum label=\"Following\"", after);
            Assert.DoesNotContain(row + "/Info/Praise_Small_1", after);
            Assert.Contains(bot + "/Info/Attention_Small_0/Root/EatNum label=\"Follow\"", after);
            Assert.Contains("PopItem(Clone)/Label label=\"Account not found.\"", after);
            // Restart on the ranking screen leads back to the main menu, not into a new match.
            a.Do("click Group/Restart");
            a.ShowUntil("GameName(Clone)/Box/StartGame");
        }
    }

    [Fact]
    public void FlashRoundSpendsTicketsOnLivesAndEndsWithTheRewards()
    {
        // LevelTwo gives an account that has the Flash entry, and the room lasts 40 seconds.
        using (GameServer server = new GameServer("--room-seconds 40"))
        using (Player p = LevelTwo(server))
        {
            string nick = Value(p.Show(), "Box/InputName", "input");
            p.Do("click Box/Flash");
            string start = p.ShowUntil("HowTipsItem(Clone)/Title label=\"Flash mode\"");
            Assert.Contains("FlashStart(Clone)/Tickets/Num label=\"2\"", start);
            // Two AddHealth clicks raise the use from one ticket to three, so starting with the 2
            // owned tickets is refused while the panel shows x9 hearts; adding is not limited by
            // the tickets owned.
            p.Do("click HowTipsItem(Clone)/Close", "click AddHealth", "click AddHealth", "click FlashStart(Clone)/Start");
            string refused = p.ShowUntil("Not enough tickets.");
            Assert.Contains("FlashStart(Clone)/Hearts/Num label=\"x9\"", refused);

            // The third shop button buys a pack that takes the count from 2 to 7.
            p.Do("click AddTicket", "wait 1", "click Prototype(Clone)/Btn#3", "click Confirm/OK", "wait 1", "click TicketPanel(Clone)/Return");
            p.ShowUntil("FlashStart(Clone)/Tickets/Num label=\"7\"");
            p.Do("click AddHealth", "click AddHealth", "click AddHealth", "click FlashStart(Clone)/Start");
            // The lives label in the match starts at x12 and drops by one for each death, so it
            // reads x11 after the first.
            string hud = p.ShowUntil("PlayerInGame(Clone)/Flash/HeartNum label=\"x12\"");
            Assert.Contains("Info/Rank/UILabel_3 label=\"Lives\"", hud);

            // The death panel counts down from 1 to 3 seconds before the ball comes back, and the
            // match's heart label must show x11 within the 10 passed to ShowUntil.
            string death = Hunt(p, nick, "FlashDeath(Clone)/Killer");
            Assert.Matches("Killer label=\"Eaten by Bot[1-4]\"", death);
            Assert.Contains("FlashDeath(Clone)/Hearts/Num label=\"x11\"", death);
            Assert.Matches("Relife/Time label=\"[1-3]\"", death);
            p.ShowUntil("PlayerInGame(Clone)/Flash/HeartNum label=\"x11\"", 10);

            // 45 is passed to ShowUntil, more than the 40-second room, and the end panel shows one
            // reward with count x1.
            string over = p.ShowUntil("FlashOver(Clone)/Grid/RewardItem(Clone)/Count label=\"x1\"", 45);
            // the bots may eat the ball again before the round ends: at most the 11 lives left after the first death
            Assert.Matches("FlashOver\\(Clone\\)/Hearts/Num label=\"x([1-9]|1[01])\"", over);
            Assert.Matches("FlashOver\\(Clone\\)/Time/Num label=\"[0-9]+s\"", over);
            p.Do("click FlashOver(Clone)/Exit");
            p.ShowUntil("GameName(Clone)/Box/StartGame");
        }
    }

    [Fact]
    public void TicketShopGivesTheFreeTicketOnceSellsForBeansAndLeavesTheRealMoneyOneUnpaid()
    {
        // The default room length is used, since no match is played.
        using (GameServer server = new GameServer())
        using (Player p = LevelTwo(server))
        {
            p.Do("click Box/Flash", "wait 0.5", "click HowTipsItem(Clone)/Close", "click AddTicket");
            string list = p.ShowUntil("TicketPanel(Clone)/Scroll/Grid/Prototype(Clone)/Times label=\"1/1\"");
            Assert.Contains("TicketPanel(Clone)/Tickets/Num label=\"2\"", list);
            Assert.Contains("Prototype(Clone)/Currency/Num label=\"100\"", list);

            // Claiming the free item takes the tickets from 2 to 3 and its uses from 1/1 to 0/1,
            // and a second claim is refused with Already claimed.
            p.Do("click Prototype(Clone)/Btn");
            string free = p.ShowUntil("Tickets/Num label=\"3\"");
            Assert.Contains("Prototype(Clone)/Times label=\"0/1\"", free);
            p.Do("click Prototype(Clone)/Btn");
            p.ShowUntil("label=\"Already claimed.\"");

            // The second button buys one ticket for 100 beans after a confirmation, taking the
            // count from 3 to 4.
            p.Do("click Prototype(Clone)/Btn#2");
            Assert.Contains("Confirm/Text label=\"Buy 1 ticket(s) for 100 beans?\"", p.Show());
            p.Do("click Confirm/OK");
            p.ShowUntil("Tickets/Num label=\"4\"");

            // The fourth button is priced in ¥6; confirming it ends in Item not bought, and the
            // count stays at 4, so no ticket is given without payment.
            p.Do("click Prototype(Clone)/Btn#4");
            Assert.Contains("Confirm/Text label=\"Buy 10 ticket(s) for ￥6?\"", p.Show());
            p.Do("click Confirm/OK");
            string unpaid = p.ShowUntil("label=\"Item not bought.\"");
            Assert.Contains("Tickets/Num label=\"4\"", unpaid);

            // Back from the shop, the flash start panel shows the new count.
            p.Do("click TicketPanel(Clone)/Return");
            p.ShowUntil("FlashStart(Clone)/Tickets/Num label=\"4\"");
        }
    }
}

// Rules the match screens rest on, run on the engine stand-in.
[Collection("Engine")]
public class MatchRuleTests
{
    static string Text(GameObject view, string path)
    {
        // A missing path throws instead of failing an assert, since Find then returns null.
        return view.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void FlashStartSpendsOneToTenTicketsAndShowsTheirHeartsAsSpritesOrACount()
    {
        ShopConfig.Parse(OwnClassesTests.Shipped("ShopConfig"));
        UINetData.Instance.TicketCount = 4;
        GameObject view = ResManager.GetGameObj("FlashStart");
        FlashStartUIPopPanel panel = view.AddComponent<FlashStartUIPopPanel>();
        GameObject add = view.transform.Find("AddHealth").gameObject, minus = view.transform.Find("MinusHealth").gameObject;
        try
        {
            panel.Open();
            Assert.Equal("4", Text(view, "Tickets/Num"));
            // With one ticket in use, the three hearts are drawn as sprites and the count label is
            // off, and minus is hidden at that lower bound.
            Assert.Equal(new[] { "xue_1", "xue_1", "xue_1" }, new[] { 1, 2, 3 }.Select(i => view.transform.Find("Hearts/Heart" + i).GetComponent<UISprite>().spriteName));
            Assert.False(view.transform.Find("Hearts/Num").GetComponent<UILabel>().enabled);
            Assert.False(minus.activeSelf);
            UICamera.Click(add);
            // From two tickets on, the hearts are shown as a count: 2 tickets give x6, 5 give x17
            // and 10 give x32.
            Assert.Equal("x6", Text(view, "Hearts/Num"));
            for (int i = 0; i < 3; i++) UICamera.Click(add);
            Assert.Equal("x17", Text(view, "Hearts/Num"));
            // Ten more clicks stop at a use of 10 even though only 4 tickets are owned, and the
            // add button hides at that bound.
            for (int i = 0; i < 10; i++) UICamera.Click(add);
            Assert.Equal("10", Text(view, "Use/Num"));
            Assert.Equal("x32", Text(view, "Hearts/Num"));
            Assert.False(add.activeSelf);
            // Twelve minus clicks from 10 stop at 1, which hides minus and shows add again.
            for (int i = 0; i < 12; i++) UICamera.Click(minus);
            Assert.Equal("1", Text(view, "Use/Num"));
            Assert.False(minus.activeSelf);
            Assert.True(add.activeSelf);
        }
        finally
        {
            // Destroyed in finally, so a failed assert doesn't leave the view in the engine for
            // the next test of the collection.
            UnityEngine.Object.Destroy(view);
        }
    }

    [Fact]
    public void LevelUpLightsTheStarsOfTheLevelAndCountsThemBeyondTheLastLevel()
    {
        LevelConfig.Parse(OwnClassesTests.Shipped("LevelConfig"));
        LanguageConfig.Parse(OwnClassesTests.Shipped("LanguageConfig"));
        GameObject view = ResManager.GetGameObj("LevelUpPanel");
        LevelUpPanel panel = view.AddComponent<LevelUpPanel>();
        try
        {
            // InitInfo(3, 2) returns 2 and shows level 3, named Gold, with four star slots
            // enabled: two xing and two xing1.
            Assert.Equal(2, panel.InitInfo(3, 2));
            Assert.Equal("3", panel.Level.spriteName);
            Assert.Equal("Gold", panel.LevelName.text);
            Assert.Equal(new[] { "xing", "xing", "xing1", "xing1" }, panel.Stars.Where(s => s.enabled).Select(s => s.spriteName));
            Assert.False(panel.MaxLevel.activeSelf);

            // Past the last level, InitInfo(6, 7) returns 0, shows the MaxLevel marker with the
            // count 7 as text, and leaves a single star enabled.
            Assert.Equal(0, panel.InitInfo(6, 7));
            Assert.True(panel.MaxLevel.activeSelf);
            Assert.Equal("7", panel.MaxStarsCount.text);
            Assert.Single(panel.Stars, s => s.enabled);
        }
        finally
        {
            UnityEngine.Object.Destroy(view);
        }
    }

    [Fact]
    public void TopListsKeepTheBestRankTheViewersTheLivesAndACountdownThatStopsAtZero()
    {
        GameObject go = new GameObject("MatchRulesTop");
        PlayerManager pm = go.AddComponent<PlayerManager>();
        // The object is deactivated right after the component is added, so PlayerManager is set
        // up, but the engine doesn't run it while the test calls it directly.
        go.SetActive(false);
        try
        {
            pm.SelfPlayerID = 7;
            MsgTop top = new MsgTop { EndTime = 30, WatchNum = 2 };
            top.players.AddRange(new[] { new MsgPlayer { id = 1 }, new MsgPlayer { id = 7 } });
            // Own id 7 in place 2 of the list gives MaxTop 2, and EndTime 30 may already read 29
            // by the time GetLastTime is checked.
            pm.UpdateTopPlayers(top);
            Assert.Equal(2, pm.MaxTop);
            Assert.Equal(2u, pm.ViewerNum);
            Assert.InRange(pm.GetLastTime(), 29u, 30u);
            top = new MsgTop { EndTime = 0 };
            top.players.AddRange(new[] { new MsgPlayer { id = 1 }, new MsgPlayer { id = 2 }, new MsgPlayer { id = 7 } });
            // In place 3 of the next list, MaxTop stays 2, the best place seen, and EndTime 0
            // keeps the countdown at 0.
            pm.UpdateTopPlayers(top);
            Assert.Equal(2, pm.MaxTop);
            Assert.Equal(0u, pm.GetLastTime());

            RetQuickRankList lives = new RetQuickRankList { EndTime = 20, LifeNum = 5 };
            lives.Users.Add(new RetQuickRankList.QuickUser { Id = 7, Name = "me", Num = 5 });
            // The quick rank list replaces the top list: place 1 gives MaxTop 1, its LifeNum sets
            // the static HeartCount, and with no watcher count in it, ViewerNum drops to 0.
            pm.UpdateTopPlayers(lives);
            Assert.Equal(1, pm.MaxTop);
            Assert.Equal(5, PlayerManager.HeartCount);
            Assert.Equal(5u, Assert.Single(pm.TopPlayers).LifeNum);
            Assert.Equal(0u, pm.ViewerNum);
        }
        finally
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    // The match's managers, awake but not running, and a ball as PlayerManager.NewBall makes it.
    static ControlBase NewBall<T>(out GameObject[] made) where T : ControlBase
    {
        GameObject manager = new GameObject("MatchRulesManagers");
        manager.AddComponent<PlayerManager>();
        manager.AddComponent<MicPhoneCenter>();
        manager.AddComponent<SoundManager>();
        manager.SetActive(false);
        GameObject go = ResManager.GetGameObj("BallItem");
        // The ball's object is made inactive before DrawCircle and the control are added, so
        // AddComponent doesn't hand them to the engine; they start only when a test activates the
        // object after setting BallInfo.
        go.SetActive(false);
        go.AddComponent<DrawCircle>();
        made = new[] { manager, go };
        return go.AddComponent<T>();
    }

    [Fact]
    public void ABallShowsTheLooksItsPlayerHasNowAndNoneOnceEaten()
    {
        // Two shop items, a shell of equip type 6 and an effect of type 2, are put into the static
        // config dictionaries, and types records whether type 2 already existed, so that finally
        // removes only what this test added.
        ShopConfig shell = new ShopConfig { Id = 77601, Icon = "Shell1", EquipType = 6 }, effect = new ShopConfig { Id = 77201, Icon = "E1", EquipType = 2 };
        ShopConfig.EquipmentDictionary[shell.Id] = shell;
        ShopConfig.EquipmentDictionary[effect.Id] = effect;
        bool types = ShopConfig.EquipTypeDictionary.ContainsKey(2);
        if (!types) ShopConfig.EquipTypeDictionary[2] = new Dictionary<int, ShopConfig>();
        ShopConfig.EquipTypeDictionary[2][effect.Id] = effect;
        GameObject[] made;
        ControlBase ball = NewBall<ControlPlayerNpc>(out made);
        PlayerBase x = new PlayerBase(21, "Xavier") { BallShengYiID = shell.Id, BallEffectID = effect.Id }, y = new PlayerBase(22, "Yolanda");
        PlayerManager.instance.PlayerDic[21] = x;
        PlayerManager.instance.PlayerDic[22] = y;
        // Counts the equipment and effect components under the ball; GetComponentsInChildren skips
        // inactive objects, and the whole tree when the ball itself is inactive, so the count
        // means something only while the ball is active.
        Func<int> looks = () => ball.GetComponentsInChildren<TargetEquipments>().Length + ball.GetComponentsInChildren<TargetEffectScale>().Length;
        try
        {
            // Added and eaten in one scene, then reused for another player before a frame ran.
            ball.BallInfo = new MsgBall { id = 1, own = 21, type = 1, score = 1000 };
            ball.gameObject.SetActive(true);
            ball.gameObject.SetActive(false);
            // This frame runs while the ball is inactive again, so once the ball is shown for
            // player 22, nothing of player 21 may be left on it.
            Engine.Frame();
            ball.BallInfo = new MsgBall { id = 2, own = 22, type = 1, score = 1000 };
            ball.gameObject.SetActive(true);
            Engine.Frame();
            // Xavier's name label is gone, Yolanda's is the only one, no looks are on the ball,
            // and its own circle mesh is drawn.
            Assert.Empty(x.NameLables);
            Assert.Equal("Yolanda", Assert.Single(y.NameLables).NameText.text);
            Assert.Equal(0, looks());
            Assert.True(ball.SelfDC.meshRenderer.enabled);

            // The player's shell and effect are put on, then taken off.
            y.BallShengYiID = shell.Id;
            y.BallEffectID = effect.Id;
            ball.ShowEffect();
            ball.ShowEquip();
            Assert.Equal(2, looks());
            // Wearing the looks hides the circle mesh, and taking them off shows it again.
            Assert.False(ball.SelfDC.meshRenderer.enabled);
            y.BallShengYiID = y.BallEffectID = 0;
            ball.ShowEffect();
            ball.ShowEquip();
            Assert.Equal(0, looks());
            Assert.True(ball.SelfDC.meshRenderer.enabled);
        }
        finally
        {
            ShopConfig.EquipmentDictionary.Remove(shell.Id);
            ShopConfig.EquipmentDictionary.Remove(effect.Id);
            if (types) ShopConfig.EquipTypeDictionary[2].Remove(effect.Id);
            else ShopConfig.EquipTypeDictionary.Remove(2);
            foreach (GameObject go in made)
                UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void FoodTakesTheColourOfEachUse()
    {
        GameObject[] made;
        ControlBase food = NewBall<ControlFood>(out made);
        try
        {
            foreach (float colour in new[] { 0.25f, 0.5f, 0.75f })
            {
                // At its drawn size already, so it is drawn without the eating animation.
                food.transform.localScale = Vector3.one * 0.3f;
                // The colour value is scaled by 256, so 0.25 gives 64, and every uv.y of the mesh
                // must come back as 0.25.
                food.BallInfo = new MsgBall { id = 3, type = 2, score = 100, color = (uint)(colour * 256) };
                food.gameObject.SetActive(true);
                Assert.All(food.GetComponent<MeshFilter>().mesh.uv, uv => Assert.Equal(colour, uv.y));
                // Deactivating before the next pass is needed because SetActive(true) on an
                // already active object returns early in the stub and would not show the food
                // again.
                food.gameObject.SetActive(false);
            }
        }
        finally
        {
            foreach (GameObject go in made)
                UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void EndOfRoomWithoutTheOwnResultStillRanksThePlayers()
    {
        // The UI centre and the rank panel start inactive, so turning the panel on can only come
        // from EndRoom.
        UICenter center = OwnClassesTests.NewUICenter();
        GameObject root = center.gameObject;
        root.SetActive(false);
        BaseUIPanel ranks = new GameObject("GameResultRank").AddComponent<BaseUIPanel>();
        ranks.gameObject.SetActive(false);
        center.PanelDic.Add(UIPanelType.GameResultRank, ranks);
        GameObject[] made;
        // Only the managers that NewBall makes are needed here, and the food ball is not used.
        NewBall<ControlFood>(out made);
        bool mic = MicPhoneCenter.isOpenMic;
        // The microphone flag is static, so it is turned off for the test and put back in finally.
        MicPhoneCenter.isOpenMic = false;
        try
        {
            PlayerManager.instance.SelfPlayerID = 7;
            MsgEndRoom end = new MsgEndRoom();
            end.players.Add(new EndPlayer { Id = 7, Name = "me", Rank = 1 });
            PlayerManager.instance.EndRoom(end);
            // A list holding only the own player still yields one rank row, marked as the player,
            // and opens the rank panel.
            Assert.True(Assert.Single(PlayerManager.instance.ResultRankDatas).isPlayer);
            Assert.True(ranks.gameObject.activeSelf);
        }
        finally
        {
            MicPhoneCenter.isOpenMic = mic;
            foreach (GameObject go in made.Concat(new[] { root, ranks.gameObject }))
                UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void SkillButtonsAndKeysSendSplitAndFeedOnlyWithABallAndNotTwiceAFrame()
    {
        // A listener on a free loopback port, picked by passing 0, plays the room server the
        // client connects to, and the accepted socket reads what the client sends.
        TcpListener room = new TcpListener(IPAddress.Loopback, 0);
        room.Start();
        GameObject go = new GameObject("MatchRulesSkills");
        PlayerManager pm = go.AddComponent<PlayerManager>();
        go.AddComponent<NetworkUpdater>();
        go.SetActive(false);
        GameObject mask = new GameObject("Mask");
        UITouchControl touch = mask.AddComponent<UITouchControl>();
        touch.mUIPanel = mask.AddComponent<UIPanel>();
        touch.StickTF = mask.transform;
        PlayerInGameButton split = new GameObject("SpitButtion").AddComponent<PlayerInGameButton>();
        // The object names are crossed with the button types, SpitButtion sending Devide and
        // DevideButton sending Spit, the same crossing as in the match HUD, where SpitButtion is
        // labelled Split.
        split.Button = PlayerInGameButton.ButtonType.Devide;
        PlayerInGameButton feed = new GameObject("DevideButton").AddComponent<PlayerInGameButton>();
        feed.Button = PlayerInGameButton.ButtonType.Spit;
        // Each frame sleeps 70 ms, runs the optional key press, then runs one engine frame.
        Action<Action> frame = act => { Thread.Sleep(70); if (act != null) act(); Engine.Frame(); };
        try
        {
            NetManager.instance.Connect("127.0.0.1", ((IPEndPoint)room.LocalEndpoint).Port);
            using (Socket peer = room.AcceptSocket())
            {
                pm.SelfPlayers.Add(1);
                frame(null);
                // Two split clicks in one frame must send a single split.
                UICamera.Click(split.gameObject);
                UICamera.Click(split.gameObject);
                frame(null);
                UICamera.Click(feed.gameObject);
                frame(() => HostInput.KeyDown(KeyCode.Space));
                frame(() => HostInput.KeyDown(KeyCode.W));
                frame(null);
                // With no own ball left, the click must send nothing.
                pm.SelfPlayers.Clear();
                UICamera.Click(split.gameObject);
                // 300 ms gives the sends time to arrive before the single Receive reads them.
                Thread.Sleep(300);
                byte[] buf = new byte[4096];
                int n = peer.Receive(buf);
                List<int> sent = new List<int>();
                // Each message is a 3-byte little-endian body length and one more header byte,
                // then a 2-byte little-endian id; the loop reads the id and skips 4 + length
                // bytes. The bytes 02 00 00 00 07 00 give length 2, id 7, and the next message at
                // offset 6.
                for (int i = 0; i + 6 <= n; i += 4 + (buf[i] | buf[i + 1] << 8 | buf[i + 2] << 16))
                    sent.Add(buf[i + 4] | buf[i + 5] << 8);
                // 7 is split and 8 is feed: the double click gives one 7, the feed click, Space
                // and W then give 8, 7 and 8, and the click without a ball gives nothing.
                Assert.Equal(new[] { 7, 8, 7, 8 }, sent);
            }
        }
        finally
        {
            // NetManager.instance is shared, so it is disconnected here as well as the listener
            // being stopped.
            NetManager.instance.Disconnect(true);
            room.Stop();
            foreach (UnityEngine.Object o in new UnityEngine.Object[] { go, mask, split.gameObject, feed.gameObject })
                UnityEngine.Object.Destroy(o);
        }
    }
}
