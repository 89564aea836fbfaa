using System.Collections.Generic;
using Config.ConfigObj;

/// <summary>
/// Picks the champion line and the room's trend lines at random from their tables. Rows are grouped
/// by Id / 100: champion group 1 is a clear win (no runner-up, or at least twice its weight) and 2 a
/// close one; a trend's group is its SystemMsgType.
/// </summary>
public class TalkTool
{
    private static TalkTool _instance;
    private readonly System.Random random = new System.Random();
    private Dictionary<int, List<string>> champins = new Dictionary<int, List<string>>();
    private Dictionary<int, List<string>> trends = new Dictionary<int, List<string>>();

    public static TalkTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TalkTool();
            }
            return _instance;
        }
    }

    public void Init()
    {
        champins.Clear();
        trends.Clear();
        if (ChampinConfig.Get() != null)
        {
            foreach (ChampinConfig c in ChampinConfig.Get().Values) Add(champins, c.Id, c.Content);
        }
        if (TrendsConfig.Get() != null)
        {
            foreach (TrendsConfig t in TrendsConfig.Get().Values) Add(trends, t.Id, t.Content);
        }
    }

    private static void Add(Dictionary<int, List<string>> groups, int id, string content)
    {
        List<string> list;
        if (!groups.TryGetValue(id / 100, out list))
        {
            groups[id / 100] = list = new List<string>();
        }
        list.Add(content);
    }

    // Trends come from the network thread, so the shared random is locked.
    private string Pick(Dictionary<int, List<string>> groups, int group)
    {
        List<string> list;
        if (!groups.TryGetValue(group, out list))
        {
            return string.Empty;
        }
        lock (random)
        {
            return list[random.Next(list.Count)];
        }
    }

    /// <summary>
    /// A language key; its text takes {0} the place and {1} the winner's name.
    /// </summary>
    public string GetRandomChampin(PlayerResultData first, PlayerResultData second)
    {
        return Pick(champins, second == null || first.Wight >= 2 * second.Wight ? 1 : 2);
    }

    /// <summary>
    /// The text shown for a system message, its names filled in.
    /// </summary>
    public string GetRandomTrend(usercmd.RetSystemMsg msg)
    {
        return LanguageManager.GetLanguage(Pick(trends, (int)msg.Type), msg.Params.ToArray());
    }
}
