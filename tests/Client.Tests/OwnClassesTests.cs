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
    static XmlNode Table(string rows)
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml("<Config>" + rows + "</Config>");
        return xml.SelectSingleNode("Config");
    }

    static string Write(string path, string text)
    {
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
            Assert.Contains("Row", ResManager.GetResouse<TextAsset>("OwnTestTable").text);
            GameObject first = ResManager.GetGameObj("OwnTestView"), second = ResManager.GetGameObj("OwnTestView");
            Assert.NotSame(first, second);
            Assert.Same(second.transform.Find("Box").gameObject, second.GetComponent<UIReference>().ObjectList[0]);
            Assert.Null(ResManager.GetGameObj("OwnTestMissing"));
        }
        finally
        {
            File.Delete(table);
            File.Delete(view);
        }
    }

    [Fact]
    public void UICenterOpensOnePanelAndDestroysThoseItMustNotKeep()
    {
        GameObject root = new GameObject("UI Root");
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        UICenter center = root.AddComponent<UICenter>();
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
        center.ChangePanel(UIPanelType.BallStoryUIPanel);
        Assert.False(kept.gameObject.activeSelf);
        Assert.True(story.gameObject.activeSelf);
        center.ChangePanel(UIPanelType.MyFriend);
        Assert.True(kept.gameObject.activeSelf);
        Assert.False(center.PanelDic.ContainsKey(UIPanelType.BallStoryUIPanel));
        root.SetActive(false);
        UnityEngine.Object.Destroy(root);
        UnityEngine.Object.Destroy(kept.gameObject);
        UnityHost.Engine.Frame();
        Assert.True(story == null);
    }

    [Fact]
    public void SoundManagerFollowsTheSoundAndMusicSwitches()
    {
        SoundConfig.Parse(Table("<S Id=\"1\" Res=\"bk\"/><S Id=\"7\" Res=\"btn\"/>"));
        SoundData.Instance.Init();
        GameObject go = new GameObject("Sound");
        SoundManager sound = go.AddComponent<SoundManager>();
        AudioSource music = go.GetComponent<AudioSource>();
        AudioClip btn = SoundData.Instance.Get(SoundType.Btn);
        try
        {
            LocalDataManager.IsMusicON = true;
            sound.PlayBack(SoundType.Bk);
            Assert.True(music.isPlaying);
            LocalDataManager.IsMusicON = false;
            UnityHost.Engine.Frame();
            Assert.False(music.isPlaying);
            LocalDataManager.IsMusicON = true;
            UnityHost.Engine.Frame();
            Assert.True(music.isPlaying);
            sound.PlayBack(SoundType.None);
            Assert.False(music.isPlaying);

            LocalDataManager.IsSoundON = false;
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
        HttpListener http = LocalHttp.Start(out string url);
        byte[] png = new Texture2D(4, 4).EncodeToPNG();
        http.BeginGetContext(r =>
        {
            HttpListenerContext ctx = http.EndGetContext(r);
            ctx.Response.OutputStream.Write(png, 0, png.Length);
            ctx.Response.Close();
        }, null);
        FieldInfo download = typeof(NetworkUpdater).GetField("mDownloadURL", BindingFlags.NonPublic | BindingFlags.Static);
        object old = download.GetValue(null);
        download.SetValue(null, url);
        GameObject go = new GameObject("Load");
        DXLoad load = go.AddComponent<DXLoad>();
        try
        {
            Texture2D first = null, again = null;
            load.DownLoadTexture("own-test.png", t => first = t);
            for (int i = 0; i < 300 && first == null; i++)
            {
                Thread.Sleep(10);
                UnityHost.Engine.Frame();
            }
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
        ChampinConfig.Parse(Table("<C Id=\"101\" Content=\"clear\"/><C Id=\"201\" Content=\"close\"/>"));
        TrendsConfig.Parse(Table("<T Id=\"101\" Content=\"{0} ate {1}\"/>"));
        TalkTool.Instance.Init();
        PlayerResultData first = new PlayerResultData { Wight = 300 };

        Assert.Equal("clear", TalkTool.Instance.GetRandomChampin(first, null));
        Assert.Equal("clear", TalkTool.Instance.GetRandomChampin(first, new PlayerResultData { Wight = 150 }));
        Assert.Equal("close", TalkTool.Instance.GetRandomChampin(first, new PlayerResultData { Wight = 151 }));

        usercmd.RetSystemMsg msg = new usercmd.RetSystemMsg { Type = usercmd.SystemMsgType.SMKilled };
        msg.Params.AddRange(new[] { "A", "B" });
        Assert.Equal("A ate B", TalkTool.Instance.GetRandomTrend(msg));
    }
}
