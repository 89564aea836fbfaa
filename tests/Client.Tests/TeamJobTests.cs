/*
 * Runs the team, watch and voice jobs with two or three client processes against one server.
 * Follow, Leader and Invite are shared steps. Follow adds a friend by account name, Leader builds
 * Alice with a full menu and her one-member team panel open, and Invite sends a team invite and
 * waits for the other side's box. Each fact waits on the two players' screens in turn, so the
 * order of Do and ShowUntil calls is the order of events across the clients.
 */
using System.Text.RegularExpressions;
using Xunit;

// Team, invites, watching and voice (J9-J11, J14): two players against one GameServer.
[Collection("Processes")]
public class TeamJobTests
{
    // Friends are the players one follows: by account name, from the friends page.
    static void Follow(Player p, string guest)
    {
        // Opens the relation page, types the account name into the add box and confirms, and
        // returns only once a row with that name shows.
        p.Do("click Anchor/Relation");
        p.ShowUntil("Relation(Clone)/BottomLeft/AddAttention");
        p.Do("click AddAttention", "type InputName " + guest, "click ChangeName(Clone)/Check");
        p.ShowUntil("Info/UserName label=\"" + guest + "\"");
    }

    // A leader with the full menu who follows a fresh player (and others), all on the main menu.
    static Player Leader(Player b, out string guestA, params string[] others)
    {
        // b becomes a guest first so its account name is known before Alice follows it; the
        // returned Player is not disposed here, so the caller owns it.
        string guestB = b.Guest();
        Player a = Player.Named("Alice", out guestA);
        Follow(a, guestB);
        foreach (string other in others)
            Follow(a, other);
        a.Do("click BottomRight/Return");
        a.ShowUntil("Box/Invide/Label");
        a.Do("click Box/Invide");
        // A new team counts only its leader, so the title reads 1/5.
        a.ShowUntil("InvidedPanel(Clone)/Title label=\"" + guestA + "'s team(1/5)\"");
        return a;
    }

    static void Invite(Player a, Player b)
    {
        a.Do("click Buttom/Invide");
        // Ticks the first unticked friend and sends; the expected invite title holds an escaped
        // newline between the name and the text.
        a.ShowUntil("Scroll/Item/Check toggle=off");
        a.Do("click Item/Check", "click Send");
        b.ShowUntil("InvideBoxPanel(Clone)/Title label=\"Alice\\ninvites you to a team match.\"");
    }

    [Fact]
    public void J9InviteAFriendRenameAndStartOneTeamRoom()
    {
        using (GameServer server = new GameServer("--room-seconds 30"))
        using (Player b = new Player())
        {
            string guestA, guestC;
            // c is disposed right after it gets a guest name, so Alice follows one online and one
            // offline friend.
            using (Player c = new Player())
                guestC = c.Guest();
            using (Player a = Leader(b, out guestA, guestC))
            {
                a.Do("click Buttom/Invide");
                // The friend who went offline has a row but no box to tick.
                string friends = a.ShowUntil("State label=\"Offline\"");
                Assert.Contains("State label=\"Online\"", friends);
                // Only the online friend has a box, so exactly one unticked box is found.
                Assert.Single(Regex.Matches(friends, "/Check toggle=off"));
                a.Do("click Send");
                // Sending with nothing ticked is refused with a prompt.
                a.ShowUntil("Pick a friend first.");
                a.Do("click Check", "click Send");
                b.ShowUntil("InvideBoxPanel(Clone)/Title label=\"Alice\\ninvites you to a team match.\"");
                b.Do("click Yes");
                b.ShowUntil("BeInvidePanel(Clone)/Title label=\"" + guestA + "'s team(2/5)\"");
                a.ShowUntil("InvidedPanel(Clone)/Title label=\"" + guestA + "'s team(2/5)\"");
                // A name typed by the leader in the member list shows on the invited player's
                // panel.
                a.Do("type List/Item/NameInput Ally");
                b.ShowUntil("BeInvidePanel(Clone)/List/Item/Name label=\"Ally\"");
                a.Do("click Buttom/Start");
                // The team top list shows the teams, one's own in green; arrows point at team-mates.
                Assert.Contains("Info/Sprite/UILabel_1 label=\"Team weight\"", a.ShowUntil("/Label label=\"[00FF00]Red"));
                a.ShowUntil("PlayerInGame(Clone)/Arrows/Arrow(Clone)");
                b.ShowUntil("PlayerInGame(Clone)/Arrows/Arrow(Clone)");
                // A team-mate who leaves loses its arrow, and the game never looks it up once gone.
                b.Do("quit");
                // The 1.5-second wait gives Alice's client time to see b leave before her screen
                // and log are checked.
                a.Do("wait 1.5");
                Assert.DoesNotContain("Arrows/Arrow(Clone)", a.Show());
                Assert.DoesNotContain("KeyNotFoundException", a.Log);
            }
        }
    }

    [Fact]
    public void J10DeclineAcceptLeaveOrBeDissolved()
    {
        using (GameServer server = new GameServer())
        using (Player b = new Player())
        {
            string guestA;
            using (Player a = Leader(b, out guestA))
            {
                Invite(a, b);
                b.Do("click No");
                Assert.DoesNotContain("InvideBoxPanel", b.Show());
                Invite(a, b);
                b.Do("click Yes");
                b.ShowUntil("BeInvidePanel(Clone)/Title label=\"" + guestA + "'s team(2/5)\"");
                b.Do("click Buttom/Start");
                b.ShowUntil("Only the leader can start.");
                b.Do("click Buttom/Leave");
                b.ShowUntil("MessageBoxPanel(Clone)/Content label=\"Leave the team?\"");
                // Closing the confirm box instead of agreeing keeps b in the team, which Alice's
                // title still showing 2/5 confirms.
                b.Do("click MessageBoxPanel(Clone)/Close");
                a.ShowUntil("(2/5)");
                a.Do("click InvidedPanel(Clone)/Close");
                a.ShowUntil("MessageBoxPanel(Clone)/Content label=\"Close the team?\"");
                // Confirming dissolves the team, and after a second neither panel is shown.
                a.Do("click SureBtn");
                b.Do("wait 1");
                Assert.DoesNotContain("BeInvidePanel", b.Show());
                Assert.DoesNotContain("InvidedPanel", a.Show());
            }
        }
    }

    [Fact]
    public void J11WatchAFriendFromTheHomePageLeaveAndJoinTheRoom()
    {
        using (GameServer server = new GameServer("--room-seconds 60"))
        using (Player a = new Player())
        {
            string guestA = a.Guest(), guestB;
            a.Do("type InputName Alice");
            using (Player b = Player.Named("Bobby", out guestB))
            {
                Follow(b, guestA);
                b.Do("click Item_0");
                b.ShowUntil("hostname label=\"" + guestA + "\"");
                // Clicks Item_0, then leibiao3 and, half a second later, anniu1; while Alice is
                // not playing, this is refused with the not-in-a-game prompt.
                b.Do("click leibiao3", "wait 0.5", "click anniu1");
                b.ShowUntil("Player is not in a game.");
                a.Do("click StartGame");
                a.ShowUntil("PlayerInGame(Clone)");
                b.Do("click anniu1");
                Assert.Contains("BallRoot/ControlPlayer label=\"Alice\"", b.ShowUntil("ViewerInGame(Clone)/Skills/JoinGame"));
                a.ShowUntil("Bobby is watching you.");
                b.Do("click ExitWatch");
                b.ShowUntil("Box/Invide");
                b.Do("click Anchor/Relation");
                b.ShowUntil("Item_0/Info/UserName");
                b.Do("click Item_0");
                b.ShowUntil("hostname");
                // The second watch repeats the relation page steps, this time from the main menu
                // after leaving the first watch.
                b.Do("click leibiao3", "wait 0.5", "click anniu1");
                b.ShowUntil("ViewerInGame(Clone)/Skills/JoinGame");
                b.Do("click JoinGame");
                // Joining turns the viewer into a player: Bobby is the controlled player and Alice
                // becomes an npc entry.
                Assert.Contains("PlayerInGame(Clone)", b.ShowUntil("BallRoot/ControlPlayer label=\"Bobby\""));
                b.ShowUntil("BallRoot/ControlPlayerNpc label=\"Alice\"");
            }
        }
    }

    [Fact]
    public void J14SpeakToTheRoomAndMuteTheSpeaker()
    {
        using (GameServer server = new GameServer("--room-seconds 60"))
        using (Player a = new Player())
        using (Player b = new Player())
        {
            a.Guest();
            b.Guest();
            a.Do("type InputName Alice", "click StartGame");
            a.ShowUntil("PlayerInGame(Clone)/Info/Sprite/MicButton");
            b.Do("type InputName Bobby", "click StartGame");
            // Waits until b's rank list shows its 6/Label entry before Alice turns her mic on.
            b.ShowUntil("rank/Label 6/Label");
            a.Do("click MicButton");
            string rec = a.ShowUntil("ReMicing/MicLabel label=\"Recording(");
            // Recording shows its cost as -10 on the mic button.
            Assert.Contains("MicButton/MicCost label=\"-10\"", rec);
            b.ShowUntil("Info/Micing/MicingName label=\"Alice\"");
            // Besides the speaking label, b's log must also contain the given line.
            b.LogUntil("收到语音");
            b.Do("click Micing");
            // Clicking the speaker's row mutes it, which shows as the yuyingrey sprite.
            b.ShowUntil("Info/Micing/Not sprite=yuyingrey");
            b.Do("click MicButton");
            b.ShowUntil("Turn the mic on in settings.");
        }
    }
}
