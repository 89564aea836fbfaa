/*
 * Plays social jobs with two Player processes against one GameServer: usually one device is
 * visited while a second, named device reaches it through the rank or relation list and checks
 * home pages, photos, leave messages, follows and ranks. The server's console commands (stars,
 * review) set state the client cannot, and OtherDevice posts as further players. Each step waits
 * on a show or log line, because the server answers asynchronously. SocialRuleTests checks,
 * in-process, the rules these screens rest on: follow types, the static home page history, a late
 * photo load and message cleanup; it clears static state it changes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using usercmd;
using Xunit;

// Social jobs (J21-J25): home pages, photos, leave messages, relations, ranks; two players against one GameServer.
[Collection("Processes")]
public class SocialJobTests
{
    // The row of a list (rank or relation) that shows the player, to click on.
    static string Row(string screen, string name)
    {
        // Captures the row element before the name: Item with an optional underscore and digits,
        // with or without an Info/ segment, so ".../Grid/Item_3/Info/UserName label=\"guest12\""
        // gives "Item_3" and ".../Item0/UserName ..." gives "Item0". No match gives "".
        return Regex.Match(screen, "/(Item_?\\d+)/(Info/)?UserName label=\"" + name + "\"").Groups[1].Value;
    }

    /// <summary>
    /// Opens the rank list, waits until the player's row shows, clicks that row and waits for the
    /// home page heading with the name.
    /// </summary>
    static void OpenFromRank(Player p, string name)
    {
        p.Do("click Anchor/Rank");
        p.Do("click " + Row(p.ShowUntil("UserName label=\"" + name + "\""), name));
        p.ShowUntil("hostname label=\"" + name + "\"");
        // The follow lists load after the profile; a follow click before them finds no lists.
        p.Do("wait 1");
    }

    [Fact]
    public void J21HomePageVoiceIntroFollowLoveAndTheBackStack()
    {
        using (GameServer server = new GameServer())
        using (Player a = new Player())
        {
            string nameA = a.Guest();
            a.Do("click PlayerInfo");
            a.ShowUntil("lt_zhuyesy1/hostname label=\"" + nameA + "\"");
            a.Do("click tx");
            // A like on one's own page is refused.
            a.ShowUntil("You cannot like yourself.");
            // A recording of about 2.2 seconds, which the timer later shows as 2.
            a.Do("click hostsound", "click Record", "wait 2.2", "click Record");
            a.ShowUntil("Upload/bg sprite=bg_yuanlv");
            a.Do("click Upload");
            a.ShowUntil("Voice uploaded.");
            Assert.Contains("playtimes label=\"Plays : 0\"", a.ShowUntil("soundtimer label=\"2\"\""));

            string nameB;
            using (Player b = Player.Named("Bob", out nameB))
            {
                OpenFromRank(b, nameA);
                b.Do("click jiaga");
                // Following raises the fan count to 1 and switches the follow icon to Sprite4.
                Assert.Contains("jiaga/Sprite4", b.ShowUntil("hostfans label=\"1\""));
                // Three free likes, then each costs a bean after a confirm; two in a row show the count the server holds.
                b.Do("click tx", "click tx", "wait 2");
                Assert.Contains("totallovenum label=\"2\"", b.Show());
                // The third click is the last free like; the fourth asks for a bean.
                b.Do("click tx", "wait 1", "click tx");
                b.ShowUntil("Content label=\"A like costs 1 bean(s). Go on?\"");
                b.Do("click SureBtn");
                b.ShowUntil("Liked, 1 bean(s) spent.");
                // Playing the voice intro counts a play, seen as "Plays : 1" once B is back on A's
                // page.
                b.Do("click hosthadsound");
                b.ShowUntil("Sprite_Sound sprite=playing");
                b.Do("click jiaga");
                b.ShowUntil("Content label=\"Stop following this player?\"");
                b.Do("click SureBtn");
                // The icon flips at once; the page reloads when the server has answered.
                Assert.Contains("jiaga/Sprite2", b.ShowUntil("hostfans label=\"0\""));

                // A lover's head opens the lover's card, its home button the lover's page; back returns.
                b.Do("click hostloverlist");
                b.ShowUntil("loverobj/lovernum label=\"4\"");
                // The lover's page that opens is B's own.
                b.Do("click loverpic", "wait 1", "click shouye");
                b.ShowUntil("hostname label=\"" + nameB + "\"");
                b.Do("click goreturn");
                Assert.Contains("playtimes label=\"Plays : 1\"", b.ShowUntil("hostname label=\"" + nameA + "\""));
                // A second back leaves home pages for the rank list, with no home page view left.
                b.Do("click goreturn", "wait 0.5");
                Assert.DoesNotContain("lt_zhuyebt", b.ShowUntil("Rank(Clone)"));
            }
        }
    }

    [Fact]
    public void J22PhotoAlbumUploadReviewDeleteLikeAndViews()
    {
        using (GameServer server = new GameServer())
        using (Player a = new Player())
        {
            string nameA = a.Guest();
            a.Do("click PlayerInfo", "wait 1", "click leibiao2");
            a.ShowUntil("PhotoPage/Null sprite=nophoto");
            a.Do("click AddPhoto", "click SelectAddPhotoPanel(Clone)/Photo");
            // A new photo waits for review, shown by the inreview sprite.
            Assert.Contains("PhotoPage/Checking sprite=inreview", a.ShowUntil("MaxPage label=\"1\""));
            a.Do("click AddPhoto", "click TakePhoto");
            a.ShowUntil("MaxPage label=\"2\"");
            a.Do("click AddPhoto", "click TakePhoto");
            a.ShowUntil("MaxPage label=\"3\"");
            // Deleting one of three photos, after confirmation, leaves two pages.
            a.Do("click PhotoItem(Clone)/NoSelet#2", "click Delete");
            a.ShowUntil("Content label=\"Delete this photo?\"");
            a.Do("click SureBtn");
            a.ShowUntil("MaxPage label=\"2\"");
            // The server's review command sets the review state of the uploaded photos before B
            // looks.
            server.Command("review 1 1");
            server.Command("review 2 2");

            string nameB;
            using (Player b = Player.Named("Bob", out nameB))
            {
                OpenFromRank(b, nameA);
                b.Do("click leibiao2");
                // B's visit is counted as one look.
                Assert.Contains("PhotoItem(Clone)/CheckFail sprite=rejected", b.ShowUntil("Look/LookNum label=\"1\""));
                b.Do("click Zan");
                Assert.Contains("Zan/LikeSprite sprite=liked", b.ShowUntil("LikeNum label=\"1\""));
                b.Do("click Zan");
                b.ShowUntil("LikeNum label=\"0\"");
                b.Do("click PhotoItem(Clone)/NoSelet");
                Assert.DoesNotContain("LikeNum", b.ShowUntil("PhotoPage/CheckFail sprite=rejected"));
                // The photo B opened is stored in B's own data folder under Photo/photo.
                Assert.True(File.Exists(Path.Combine(b.DataPath, "Photo", "photo", "1.jpg")));
            }
            // The owner's own looks are not counted.
            a.Do("click leibiao1");
            a.ShowUntil("lt_zhuyesy1/hostname");
            a.Do("click leibiao2");
            a.ShowUntil("Look/LookNum label=\"1\"");
        }
    }

    [Fact]
    public void J23LeaveMessagesSendRefuseReplyStarAndDelete()
    {
        using (GameServer server = new GameServer())
        using (Player a = new Player())
        {
            string nameA = a.Guest();
            string path, nameB;
            using (Player first = new Player())
            {
                nameB = first.Guest();
                first.Do("type InputName Bob");
                path = first.DataPath;
            }
            // B gets 4 stars on the server before restarting; B can then leave messages, while A,
            // given none, is refused a reply below.
            server.Command("stars " + nameB + " 4");
            using (Player b = new Player(path))
            {
                // Waits for the restarted device's main menu.
                b.ShowUntil("Anchor/Rank/Label");
                OpenFromRank(b, nameA);
                b.Do("click leibiao4", "type Input a", "click Send");
                b.ShowUntil("Message too short.");
                b.Do("type Input my badword", "click Send");
                b.ShowUntil("Your message contains a banned word.");
                b.Do("type Input <b>Hello</b> Alice", "click Send");
                // The markup is stripped before the message shows.
                Assert.Contains("Item/MainText label=\"Hello Alice\"", b.ShowUntil("Message sent."));
                b.Do("type Input Hello again", "click Send");
                // A second message straight after the first is refused for timing.
                b.ShowUntil("before posting again.");
            }

            a.Do("click PlayerInfo", "wait 1", "click leibiao4");
            a.ShowUntil("Item/MainText label=\"Hello Alice\"");
            a.Do("click Item/PraiseBtn");
            a.ShowUntil("Item/PraiseNum label=\"1\"");
            a.Do("click Item/Back", "click DeleteRoot/Reply", "type Input thanks", "click Send");
            // A, without stars, cannot reply.
            a.ShowUntil("Reach Silver to leave messages.");
            // Two players post meanwhile; the emptied board loads them, the second into a row cloned from the first.
            foreach (string text in new[] { "Morning", "Evening" })
                new OtherDevice().Post("cmd=" + (int)CMD.CMD_ADD_MESSAGE + "&u=" + nameA.Substring(5) + "&t=" + text);
            // A cancel right after the delete drops the chosen message before the server answers.
            a.Do("click Item/Back", "click DeleteRoot/Delete", "click DeleteRoot/Cancel");
            string screen = a.ShowUntil("Item(Clone)/MainText label=\"Morning\"");
            Assert.DoesNotContain("Hello Alice", screen);
            // The counter shows the two new messages only.
            Assert.Contains("Num label=\"(2)\"", screen);
            // A drag that ends on the cloned row is seen as one on the first row is.
            a.Do("drag Item(Clone)/Back 0 -200");
            a.LogUntil("DragOver");
        }
    }

    [Fact]
    public void J24RelationsFollowByNameFansBadgeAndARowOpensTheHomePage()
    {
        using (GameServer server = new GameServer("--room-seconds 10"))
        {
            string nameA, nameB, path;
            using (Player first = new Player())
            {
                nameA = first.Guest();
                // The played round gives A a finished match for the news line checked below.
                first.Do("type InputName Alice", "click StartGame", "wait 0.5", "click Next", "click Next", "click Next");
                first.ShowUntil("GameResultRank(Clone)", 30);
                path = first.DataPath;
            }
            using (Player b = Player.Named("Bob", out nameB))
            {
                b.Do("click Anchor/Relation");
                b.ShowUntil("NoDatas label=\"You follow nobody yet.\"");
                b.Do("click AddAttention", "type InputName " + nameB, "click ChangeName(Clone)/Check");
                // Following one's own name is refused.
                b.ShowUntil("You cannot follow yourself.");
                b.Do("type InputName " + nameA, "click ChangeName(Clone)/Check");
                string screen = b.ShowUntil("Item_0/Info/UserName label=\"" + nameA + "\"");
                Assert.Contains("Info/Page label=\"1/1\"", screen);
                // The news line tells how long ago the followed player's last match ended.
                Assert.Matches("Item_0/Info/StateInfo label=\"(Played a match|Ate \\d+ balls in a match) 1 min ago\"", screen);
                b.Do("click Item_0");
                b.ShowUntil("hostname label=\"" + nameA + "\"");
            }
            using (Player a = new Player(path))
            {
                // The restarted A sees a badge of 1 new fan on the relation button.
                a.ShowUntil("Relation/Red/UILabel label=\"1\"");
                a.Do("click Anchor/Relation", "wait 1", "click Top/Fans");
                // The fans tab count carries a colour markup around the 1.
                Assert.Contains("Top/Fans/Num label=\"[859c72]1[-]\"", a.ShowUntil("Item_0/Info/UserName label=\"" + nameB + "\""));
                a.Do("click Top/Enemy");
                a.ShowUntil("NoDatas label=\"Nobody has eaten you yet.\"");
                a.Do("click BottomRight/Return");
                // Returning from the relation panel clears the badge.
                Assert.DoesNotContain("Relation/Red", a.ShowUntil("Anchor/Rank"));
            }
        }
    }

    [Fact]
    public void J25RankListsEatFansSeasonOwnRowAndARowOpensTheHomePage()
    {
        using (GameServer server = new GameServer())
        using (Player a = new Player())
        {
            string nameA = a.Guest(), nameB;
            // A gets 4 stars, which ranks A above B in the praise list below.
            server.Command("stars " + nameA + " 4");
            using (Player b = Player.Named("Bob", out nameB))
            {
                b.Do("click Anchor/Rank");
                string screen = b.ShowUntil("UserName label=\"" + nameB + "\"");
                // The viewer's own row uses a different background sprite (liebiao1) from other
                // players' rows (liebiao2).
                Assert.Contains("Grid/" + Row(screen, nameB) + " sprite=liebiao1", screen);
                Assert.Contains("Grid/" + Row(screen, nameA) + " sprite=liebiao2", screen);
                b.Do("click Data/Week");
                b.ShowUntil("Week/Label label=\"[ffffff]WEEK[-]\"");
                b.Do("click Choice/Fans");
                b.ShowUntil("UILabel_18 label=\"Total fans\"");
                b.Do("click Choice/Praise");
                // With 4 stars A shows Silver and tops the praise list, above B's Bronze.
                screen = b.ShowUntil("Item0/Badge/LvName label=\"Silver\"");
                Assert.Contains("Item0/UserName label=\"" + nameA + "\"", screen);
                Assert.Contains("Item1/Badge/LvName label=\"Bronze\"", screen);
                b.Do("click Data/HesLevel");
                b.ShowUntil("HesLevel/Label label=\"[ffffff]HISTORY[-]\"");
                b.Do("click Item0");
                b.ShowUntil("hostname label=\"" + nameA + "\"");
            }
        }
    }
}

// Rules the social jobs rest on.
[Collection("Engine")]
public class SocialRuleTests
{
    /// <summary>
    /// Builds a follow list that holds only the given ids.
    /// </summary>
    static RetFollowList Follows(params ulong[] ids)
    {
        RetFollowList list = new RetFollowList();
        foreach (ulong id in ids)
            list.players.Add(new RetFollowList.FollowUser { Id = id });
        return list;
    }

    [Fact]
    public void TheFollowButtonKnowsWhoFollowsWhomAndOnlyAFollowerMayUnfollow()
    {
        FollowMgr f = FollowMgr.Instance;
        // Traced from the four cases: the type turns on whether the third argument's list holds
        // the second id (2) and whether the fourth's holds the first id (1); other ids such as 3
        // change nothing.
        Assert.Equal(FollowType.NotFollow, f.GetFollowType(1, 2, Follows(3), Follows()));
        Assert.Equal(FollowType.MeFollowYou, f.GetFollowType(1, 2, Follows(3, 2), Follows(3)));
        Assert.Equal(FollowType.YoFollowMe, f.GetFollowType(1, 2, Follows(), Follows(1)));
        Assert.Equal(FollowType.MeAndYou, f.GetFollowType(1, 2, Follows(2), Follows(1)));
        // Only the types where the first player follows allow unfollowing.
        Assert.True(f.OnCheckCancelFollow(FollowType.MeFollowYou));
        Assert.True(f.OnCheckCancelFollow(FollowType.MeAndYou));
        Assert.False(f.OnCheckCancelFollow(FollowType.YoFollowMe));
        Assert.False(f.OnCheckCancelFollow(FollowType.NotFollow));
    }

    [Fact]
    public void TheHomePageHistoryKeepsEachPlayerOnceWithTheLastVisitOnTop()
    {
        // The history list is static, so it is emptied before and after the test.
        List<ulong> history = PersonalHomePage.playerIDList;
        history.Clear();
        // With the history empty, m_playerID reads 0.
        Assert.Equal(0UL, PersonalHomePage.m_playerID);
        PersonalHomePage.m_playerID = 7;
        PersonalHomePage.m_playerID = 8;
        // Setting 7, then 8, then 7 again leaves [8, 7]: the repeat moves to the end instead of
        // being added twice, and the getter returns the last entry.
        PersonalHomePage.m_playerID = 7;
        Assert.Equal(new ulong[] { 8, 7 }, history);
        Assert.Equal(7UL, PersonalHomePage.m_playerID);
        history.Clear();
    }

    [Fact]
    public void APhotoChosenWhileAnotherStillLoadsKeepsItsOwnPicture()
    {
        GameObject root = OwnClassesTests.NewUICenter().gameObject, dx = new GameObject("DXLoad");
        GameObject view = ResManager.GetGameObj("lt_zhuyebt");
        DXLoad load = dx.AddComponent<DXLoad>();
        // The late photo is a real file in DXLoad.PhotoPath, so it must load over frames.
        string late = Path.Combine(DXLoad.PhotoPath, "late.png");
        try
        {
            // The first photo loads from its file over some frames, the second is in memory already.
            File.WriteAllBytes(late, new Texture2D(10, 10).EncodeToPNG());
            load.CacheDic["quick.png"] = new Texture2D(20, 20);
            GameObject page = view.transform.Find("PhotoPage").gameObject;
            page.SetActive(true);
            PhotoHomePage photos = page.AddComponent<PhotoHomePage>();
            photos.playerid = LocalDataManager.ID;
            // The 10-pixel file photo is chosen first, then the 20-pixel cached one.
            photos.SetMainIcon(new RetPhotoList.PhotoInfo { Id = "1", Thumb198 = "late.png", UploadUrl = "late.png", State = 1 });
            photos.SetMainIcon(new RetPhotoList.PhotoInfo { Id = "2", Thumb198 = "quick.png", UploadUrl = "quick.png", State = 1 });
            // Waits until the late file has finished loading into the cache.
            OwnClassesTests.FramesUntil(() => load.CacheDic.ContainsKey("late.png"));
            // A width of 20 shows that the late load did not replace the photo chosen after it.
            Assert.Equal(20, photos.MainPhoto.mainTexture.width);
        }
        finally
        {
            // Cleanup runs even on failure; the final frame lets the destroys take place before
            // the next test.
            root.SetActive(false);
            UnityEngine.Object.Destroy(root);
            UnityEngine.Object.Destroy(view);
            UnityEngine.Object.Destroy(dx);
            File.Delete(late);
            UnityHost.Engine.Frame();
        }
    }

    [Fact]
    public void AMessageLosesItsMarkupScriptsAndDecodedBracketsButKeepsOtherEntities()
    {
        // The script element loses its content too, the tags are dropped and &amp; turns into "&".
        Assert.Equal("Hi & bye", LeaveMessagePanel.KillHtml("<script type=\"x\">alert(1)</script><b>Hi</b> &amp; bye"));
        // Outer spaces are trimmed and &quot; is decoded and kept.
        Assert.Equal("a \"b\"", LeaveMessagePanel.KillHtml(" a &quot;b&quot; "));
        // &lt; is decoded and then dropped, leaving the two spaces around it.
        Assert.Equal("1  2", LeaveMessagePanel.KillHtml("1 &lt; 2"));
    }
}
