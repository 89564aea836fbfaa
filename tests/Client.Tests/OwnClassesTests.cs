/*
 * Checks the game's own start-up, UI, sound, download, text, config and helper classes inside the
 * engine host, one fact per method. Table wraps XML rows in a Config root and Shipped reads a
 * table the game ships; both give the node the Parse methods take. FramesUntil advances
 * UnityHost.Engine frames so work queued from other threads can finish. Write puts files under
 * Resources for ResManager to find, and the test that calls it deletes them afterwards. Several
 * facts change shared static state, such as config tables, LocalDataManager switches and a private
 * download URL, and the shared "Engine" collection stops xUnit from running them in parallel.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;
using Config.ConfigObj;
using UnityEngine;
using Xunit;

// Rules of the game's own start-up, UI and service classes, run on the engine stand-in.
[Collection("Engine")]
public class OwnClassesTests
{
    /// <summary>
    /// For example, Table("&lt;S Id=\"1\"/&gt;") returns a Config node with one S child.
    /// </summary>
    static XmlNode Table(string rows)
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml("<Config>" + rows + "</Config>");
        return xml.SelectSingleNode("Config");
    }

    // A table as the game ships it, read as ConfigManager reads it.
    internal static XmlNode Shipped(string table)
    {
        XmlDocument xml = new XmlDocument();
        // Reads the text of the TextAsset named by table through ResManager and parses it as XML,
        // so a test can restore or load real data.
        xml.LoadXml(ResManager.GetResouse<TextAsset>(table).text);
        return xml.SelectSingleNode("Config");
    }

    // Runs frames, as the device would, until the work on other threads is done.
    internal static void FramesUntil(System.Func<bool> done)
    {
        // Polls at most 300 times, sleeping 10 ms and then running one frame each time, which
        // gives about three seconds plus frame time. The frame is what lets callbacks queued for
        // the main thread run.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            UnityHost.Engine.Frame();
        }
        // Fails the test if the condition is still false when the polling stops.
        Assert.True(done());
    }

    static string Write(string path, string text)
    {
        // Files go under Application.dataPath/Resources, where ResManager finds them by bare name,
        // and the missing directories are created first.
        string file = Path.Combine(Application.dataPath, "Resources", path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        return file;
    }

    [Fact]
    public void ResManagerFindsTablesAndMakesNewViewsFromPrefabs()
    {
        string table = Write("common/config/OwnTestTable.xml", "<Config><Row Id=\"1\"/></Config>");
        string view = Write("UIPrefab/OwnTestView.prefab", "<GameObject name=\"OwnTestView\"><UIReference ObjectList=\"Box\"/><GameObject name=\"Box\"/></GameObject>");
        try
        {
            // The table written under common/config is found by its bare name "OwnTestTable",
            // without folder or extension.
            Assert.Contains("Row", ResManager.GetResouse<TextAsset>("OwnTestTable").text);
            GameObject first = ResManager.GetGameObj("OwnTestView"), second = ResManager.GetGameObj("OwnTestView");
            // Each GetGameObj call returns a separate instance of the prefab.
            Assert.NotSame(first, second);
            // The UIReference list entry "Box" resolves to the child of the same instance, not to
            // a child of the first instance.
            Assert.Same(second.transform.Find("Box").gameObject, second.GetComponent<UIReference>().ObjectList[0]);
            // An unknown prefab name gives null, not an exception.
            Assert.Null(ResManager.GetGameObj("OwnTestMissing"));
        }
        finally
        {
            File.Delete(table);
            File.Delete(view);
        }
    }

    // "UI Root" and its camera, as the scene holds them.
    internal static UICenter NewUICenter()
    {
        // Builds a UI Root that holds a Camera child with Camera and UICamera components, then
        // adds UICenter to the root.
        GameObject root = new GameObject("UI Root");
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        return root.AddComponent<UICenter>();
    }

    [Fact]
    public void UICenterOpensOnePanelAndDestroysThoseItMustNotKeep()
    {
        UICenter center = NewUICenter();
        GameObject root = center.gameObject;
        // Registers an inactive panel in PanelDic under its type, so ChangePanel finds it without
        // loading a prefab.
        BaseUIPanel Panel(UIPanelType type)
        {
            BaseUIPanel p = new GameObject(type.ToString()).AddComponent<BaseUIPanel>();
            p.gameObject.SetActive(false);
            center.PanelDic.Add(type, p);
            return p;
        }
        BaseUIPanel kept = Panel(UIPanelType.MyFriend), story = Panel(UIPanelType.BallStoryUIPanel);

        center.ChangePanel(UIPanelType.MyFriend);
        Assert.True(kept.gameObject.activeSelf);
        // Opening the story panel hides MyFriend and shows the story panel.
        center.ChangePanel(UIPanelType.BallStoryUIPanel);
        Assert.False(kept.gameObject.activeSelf);
        Assert.True(story.gameObject.activeSelf);
        // Going back to MyFriend shows it again and drops the story panel from PanelDic, while
        // MyFriend stays registered.
        center.ChangePanel(UIPanelType.MyFriend);
        Assert.True(kept.gameObject.activeSelf);
        Assert.False(center.PanelDic.ContainsKey(UIPanelType.BallStoryUIPanel));
        root.SetActive(false);
        UnityEngine.Object.Destroy(root);
        UnityEngine.Object.Destroy(kept.gameObject);
        // Destroy takes effect only when a frame runs, so the null check on the removed story
        // panel must come after Frame. Unity's == reports a destroyed object as null.
        UnityHost.Engine.Frame();
        Assert.True(story == null);
    }

    [Fact]
    public void SoundManagerFollowsTheSoundAndMusicSwitches()
    {
        // Two sound rows are loaded before SoundData.Init, so Get(SoundType.Btn) has a clip to
        // compare against.
        SoundConfig.Parse(Table("<S Id=\"1\" Res=\"bk\"/><S Id=\"7\" Res=\"btn\"/>"));
        SoundData.Instance.Init();
        GameObject go = new GameObject("Sound");
        SoundManager sound = go.AddComponent<SoundManager>();
        // The AudioSource already on the GameObject is the one that plays music.
        AudioSource music = go.GetComponent<AudioSource>();
        AudioClip btn = SoundData.Instance.Get(SoundType.Btn);
        try
        {
            LocalDataManager.IsMusicON = true;
            sound.PlayBack(SoundType.Bk);
            Assert.True(music.isPlaying);
            LocalDataManager.IsMusicON = false;
            // Changing IsMusicON alone is not enough; the music stops or resumes only after a
            // frame runs.
            UnityHost.Engine.Frame();
            Assert.False(music.isPlaying);
            LocalDataManager.IsMusicON = true;
            UnityHost.Engine.Frame();
            Assert.True(music.isPlaying);
            // Playing SoundType.None stops the music.
            sound.PlayBack(SoundType.None);
            Assert.False(music.isPlaying);

            LocalDataManager.IsSoundON = false;
            // While IsSoundON is false, no AudioSource with the button clip is added. Once it is
            // true, one is added.
            sound.PlayEvent(SoundType.Btn);
            Assert.DoesNotContain(go.GetComponents<AudioSource>(), s => s.clip == btn);
            LocalDataManager.IsSoundON = true;
            sound.PlayEvent(SoundType.Btn);
            Assert.Contains(go.GetComponents<AudioSource>(), s => s.clip == btn);
        }
        finally
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void ADownloadedPhotoIsTheTextureTheCacheHandsOutLater()
    {
        // The listener answers exactly one request, with the PNG of a 4×4 texture.
        HttpListener http = LocalHttp.Start(out string url);
        byte[] png = new Texture2D(4, 4).EncodeToPNG();
        http.BeginGetContext(r =>
        {
            HttpListenerContext ctx = http.EndGetContext(r);
            ctx.Response.OutputStream.Write(png, 0, png.Length);
            ctx.Response.Close();
        }, null);
        // The private static download base URL is read by reflection, pointed at the local
        // listener, and restored in finally.
        FieldInfo download = typeof(NetworkUpdater).GetField("mDownloadURL", BindingFlags.NonPublic | BindingFlags.Static);
        object old = download.GetValue(null);
        download.SetValue(null, url);
        GameObject go = new GameObject("Load");
        DXLoad load = go.AddComponent<DXLoad>();
        try
        {
            Texture2D first = null, again = null;
            load.DownLoadTexture("own-test.png", t => first = t);
            // The download finishes on another thread, so frames must run before the callback sets
            // first.
            FramesUntil(() => first != null);
            // The listener has already answered its single request, and no frame runs before the
            // assertions. So the second request is served at once from the cache, with the same
            // Texture2D instance.
            load.DownLoadTexture("own-test.png", t => again = t);
            Assert.Equal(4, first.width);
            Assert.Same(first, again);
        }
        finally
        {
            download.SetValue(null, old);
            Object.Destroy(go);
            http.Stop();
        }
    }

    [Fact]
    public void TalkToolPicksTheChampionLineByTheWeightGapAndFillsTheTrend()
    {
        // Row 101 gives the text "clear" and row 201 the text "close".
        ChampinConfig.Parse(Table("<C Id=\"101\" Content=\"clear\"/><C Id=\"201\" Content=\"close\"/>"));
        TrendsConfig.Parse(Table("<T Id=\"101\" Content=\"{0} ate {1}\"/>"));
        TalkTool.Instance.Init();
        PlayerResultData first = new PlayerResultData { Wight = 300 };

        // With the winner at weight 300, no runner-up or a runner-up of 150 picks "clear", while
        // 151 picks "close".
        Assert.Equal("clear", TalkTool.Instance.GetRandomChampin(first, null));
        Assert.Equal("clear", TalkTool.Instance.GetRandomChampin(first, new PlayerResultData { Wight = 150 }));
        Assert.Equal("close", TalkTool.Instance.GetRandomChampin(first, new PlayerResultData { Wight = 151 }));

        // The SMKilled message parameters fill {0} and {1} of trend row 101, which gives "A ate
        // B".
        usercmd.RetSystemMsg msg = new usercmd.RetSystemMsg { Type = usercmd.SystemMsgType.SMKilled };
        msg.Params.AddRange(new[] { "A", "B" });
        Assert.Equal("A ate B", TalkTool.Instance.GetRandomTrend(msg));
    }

    [Fact]
    public void ConfigTablesKeepEveryRowAndTheirDefaultTextsAndMayBeParsedAgain()
    {
        try
        {
            // The Mat1/Num1 pair becomes the entry FormulaDic[9001] = 2 of formula 5.
            FormulaConfig.Parse(Table("<F Id=\"5\" Icon=\"B1\" Mat1=\"9001\" Num1=\"2\"/>"));
            Assert.Equal(2, FormulaConfig.FormulaConfigDic[5].FormulaDic[9001]);

            LevelConfig.Parse(Table("<L Id=\"1\" Content=\"3\" Name=\"5001\"/><L Id=\"2\" Content=\"3\" Tips=\"5012\"/>"));
            // A missing Name or Tips returns "735": row 1 keeps Name 5001 and gets Tips 735, and
            // row 2 gets Name 735 and keeps Tips 5012.
            Assert.Equal(new[] { "5001", "735", "735", "5012" }, new[] { LevelConfig.GetNameByID(1), LevelConfig.GetTipsByID(1), LevelConfig.GetNameByID(2), LevelConfig.GetTipsByID(2) });

            string shop = "<BallEquipment><I Id=\"60011\" Money=\"0\" EquipType=\"6\"/></BallEquipment>";
            // Parsing the same shop table twice must not duplicate the entries in either lookup.
            ShopConfig.Parse(Table(shop));
            ShopConfig.Parse(Table(shop));
            Assert.Single(ShopConfig.getDicByType(6));
            Assert.Single(ShopConfig.EquipLevelDic[6001]);
        }
        finally
        {
            // Reloads the shipped tables so that later facts see the real data again.
            LevelConfig.Parse(Shipped("LevelConfig"));
            ShopConfig.Parse(Shipped("ShopConfig"));
        }
    }

    [Fact]
    public void EmailsTakeDottedNamesAndDomainsAndRecordingTimesShowMinutes()
    {
        string[] emails = { "ann.lee@mail.example.com", "ann@example.com", "ann@.com", "ann.lee@example" };
        // A dotted name and a subdomain are accepted. An empty domain label, as in "@.com", and a
        // domain with no dot are rejected.
        Assert.Equal(new[] { true, true, false, false }, emails.Select(UICenter.CheckEmail));
        // The argument counts hundredths of a second: 6525 is 65.25 s, shown as "01:05.25".
        Assert.Equal("00:35.50", QQMath.GetSoundTime(3550));
        Assert.Equal("01:05.25", QQMath.GetSoundTime(6525));
    }

    [Fact]
    public void LoomMakesANewObjectForWorkQueuedAfterItsObjectIsDestroyed()
    {
        Loom.Initialize();
        // Loom's GameObject is destroyed and a frame flushes the destruction. Queuing work after
        // that must still run it on the next frame.
        UnityEngine.Object.Destroy(Loom.Current.gameObject);
        UnityHost.Engine.Frame();
        bool ran = false;
        Loom.QueueOnMainThread(() => ran = true);
        UnityHost.Engine.Frame();
        Assert.True(ran);
    }

    [Fact]
    public void TheMenuFoundByPathsHasItsStoryAndFlashButtonsAndOpens()
    {
        GameObject view = ResManager.GetGameObj("GameName");
        // Removing UIReference makes the panel find its children by path. The frame flushes the
        // removal before the panel is added.
        UnityEngine.Object.Destroy(view.GetComponent<UIReference>());
        UnityHost.Engine.Frame();
        try
        {
            GameNameUIPanel panel = view.AddComponent<GameNameUIPanel>();
            Assert.Equal(GameNameButton.ButtonType.Story, view.transform.Find("Anchor/Story").GetComponent<GameNameButton>().Button);
            LocalDataManager.PlayerName = "Ann";
            // Open fills the name input from LocalDataManager.PlayerName.
            panel.Open();
            Assert.Equal("Ann", panel.inputlabel.value);
            Assert.Equal(GameNameButton.ButtonType.Flash, view.transform.Find("Box/Flash").GetComponent<GameNameButton>().Button);
        }
        finally
        {
            // Clears the work the panel queued on Loom, so it does not run after the view is
            // destroyed.
            Loom.Clear();
            UnityEngine.Object.Destroy(view);
            UnityHost.Engine.Frame();
        }
    }

    [Fact]
    public void APageIndicatorMadeAgainLightsOnlyTheChosenNewDot()
    {
        GameObject view = ResManager.GetGameObj("BallStoryUIPanel");
        try
        {
            Transform dots = view.transform.Find("UIPageIndicator/Root");
            UIPageIndicator indicator = view.transform.Find("UIPageIndicator").gameObject.AddComponent<UIPageIndicator>();
            indicator.Initialize(3, 0);
            UnityHost.Engine.Frame();
            // Initializing again with 2 dots and index 1 must shrink the earlier 3 dots to 2 once
            // a frame runs, with only the foreground of the second dot lit.
            indicator.Initialize(2, 1);
            UnityHost.Engine.Frame();
            Assert.Equal(2, dots.childCount);
            Assert.False(dots.GetChild(0).Find("fg").GetComponent<UISprite>().enabled);
            Assert.True(dots.GetChild(1).Find("fg").GetComponent<UISprite>().enabled);
        }
        finally
        {
            UnityEngine.Object.Destroy(view);
        }
    }

    [Fact]
    public void AMessageBoxOpenedByTheLastOnesOkStaysOpen()
    {
        // A UI Root with a Camera child is created for the message box.
        GameObject root = new GameObject("UI Root");
        new GameObject("Camera").transform.parent = root.transform;
        try
        {
            bool second = false;
            // The first box's OK callback opens a second box. That second box must still be open
            // after the frame that follows the first OK, and it must show "second".
            MessageBoxUIPanel.instance.Open("first", () => MessageBoxUIPanel.instance.Open("second", () => second = true));
            MessageBoxUIPanel.instance.OKClick();
            UnityHost.Engine.Frame();
            Assert.True(MessageBoxUIPanel.minstance != null);
            Assert.Equal("second", MessageBoxUIPanel.minstance.CenterText.text);
            // The second OK runs its callback and leaves minstance null once the frame has run.
            MessageBoxUIPanel.instance.OKClick();
            UnityHost.Engine.Frame();
            Assert.True(second);
            Assert.True(MessageBoxUIPanel.minstance == null);
        }
        finally
        {
            UnityEngine.Object.Destroy(root);
            UnityHost.Engine.Frame();
        }
    }
}
