/*
 * Drives a leaderboard panel. On Awake it tags child objects with RankButton values and caches
 * labels, sprites and localized tab strings. Button handlers then change two pieces of state, the
 * board kind (menuIndex) and the period (dataIndex), and send a ranking request through
 * NetworkUpdater. UpdatePage redraws from whatever lists UINetData currently holds: it restyles
 * the selected board and period, clears the scroll list and adds one row per player, ranked by
 * list position. Switching handlers return early when the chosen value is already selected, so a
 * repeat click sends no request.
 */
using UnityEngine;

public class RankPanel : BaseUIPanel {
    /// <summary>
    /// Assigned in Awake so other code can reach the live panel.
    /// </summary>
    public static RankPanel Instance;
    private UILabel EatNumLab;
    private UILabel FansLab;
    private UILabel PraiseLab;

    private UILabel RankPeopleLab;
    private UILabel RankPeopleAddLab;

    private UILabel DayLab;
    private UILabel WeekLab;
    private UILabel MonthLab;
    private UILabel CurrentLab;
    private UILabel HistoryLab;

    private UISprite DaySprite;
    private UISprite WeekSprite;
    private UISprite MonthSprite;
    private UISprite CurrentSprite;
    private UISprite HistorySprite;

    private GameObject noRank;

    /// <summary>
    /// Filled in AddScript from the language table and empty until then.
    /// </summary>
    public static string EatStr = string.Empty;
    public static string FansStr = string.Empty;
    public static string PraiseStr = string.Empty;

    public static string DayStr = string.Empty;
    public static string WeekStr = string.Empty;
    public static string MonthStr = string.Empty;
    public static string CurrentStr = string.Empty;
    public static string HistoryStr = string.Empty;

    /// <summary>
    /// Sprite name prefix; SetDoom appends 1 for the selected tab and 2 for the others.
    /// </summary>
    public static string DoomStrt = "liebiao";

    public enum MenuType
    {
        /// <summary>
        /// DoomTxt converts these values to RankButton.ButtonType by adding 1, so Eat, Fans and
        /// Season must each stay one below their button counterparts.
        /// </summary>
        Eat = 0,
        Fans = 1,
        Season = 2
    }

    public enum DataType
    {
        Day = 0,
        Week = 1,
        Month = 2,

        Current = 3,
        /// <summary>
        /// History is 5, so the Season request argument (int)dataIndex - 2 is 3 for History and 1
        /// for Current; comparisons against Current split Day, Week and Month from the season tabs.
        /// </summary>
        History = 5
    }
    /// <summary>
    /// Both start at their zero values, Eat and Day, and Reset returns them there.
    /// </summary>
    private MenuType menuIndex;
    private DataType dataIndex;
    private RankScrollViewTool rankTool;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.Rank;

        // Set before AddScript attaches any RankButton component.
        RankButton.SelfPanel = this;
        RankUserButton.SelfPanel = this;

        AddScript();
    }
    public void AddScript() {
        RankPeopleLab = Get<UILabel>(Get("Group/Group_8/UILabel_18"));
        RankPeopleAddLab = Get<UILabel>(Get("Group/Group_8/UILabel_17"));

        // Each choice object gets a RankButton tagged with a ButtonType, and the label on the same
        // object is cached so it can be underlined.
        Add<RankButton>(Get("Group/Return").gameObject).Button = RankButton.ButtonType.Return;
        GameObject gb = Get("Choice/EatNum").gameObject;
        EatNumLab = Get<UILabel>(gb);
        Add<RankButton>(gb).Button = RankButton.ButtonType.Eat;
       

        gb = Get("Choice/Fans").gameObject;
        FansLab = Get<UILabel>(gb);
        Add<RankButton>(gb).Button = RankButton.ButtonType.Fans;

        gb = Get("Choice/Praise").gameObject;
        PraiseLab = Get<UILabel>(gb);
        Add<RankButton>(gb).Button = RankButton.ButtonType.Season;

        // Each period tab caches its background sprite and its child Label so SetDoom can restyle
        // both.
        gb = Get("Group/Data/Day").gameObject;
        Add<RankButton>(gb).Button = RankButton.ButtonType.Day;
        DaySprite = Get<UISprite>(gb);
        DayLab = Get<UILabel>(Get(gb.transform, "Label"));

        gb = Get("Group/Data/Week").gameObject;
        Add<RankButton>(gb).Button = RankButton.ButtonType.Week;
        WeekSprite = Get<UISprite>(gb);
        WeekLab = Get<UILabel>(Get(gb.transform, "Label"));
        gb = Get("Group/Data/Month").gameObject;
        Add<RankButton>(gb).Button = RankButton.ButtonType.Month;
        MonthSprite = Get<UISprite>(gb);
        MonthLab = Get<UILabel>(Get(gb.transform, "Label"));

        gb = Get("Group/Data/CurLevel").gameObject;
        Add<RankButton>(gb).Button = RankButton.ButtonType.Current;
        CurrentSprite = Get<UISprite>(gb);
        CurrentLab = Get<UILabel>(Get(gb.transform, "Label"));

        gb = Get("Group/Data/HesLevel").gameObject;
        Add<RankButton>(gb).Button = RankButton.ButtonType.History;
        HistorySprite = Get<UISprite>(gb);
        HistoryLab = Get<UILabel>(Get(gb.transform, "Label"));


        // The scroll view component is added at runtime, once per Awake.
        rankTool = transform.Find("Group/ScrollView").gameObject.AddComponent<RankScrollViewTool>();

        noRank = Get("Group/ContextBK/Label").gameObject;

        EatStr = LanguageManager.GetLanguage("183");
        FansStr = LanguageManager.GetLanguage("169");
        PraiseStr = LanguageManager.GetLanguage("175");

        

        // Period names are upper-cased once here; board names keep their case and are only
        // underlined.
        DayStr = LanguageManager.GetLanguage("264").ToUpper();
        WeekStr = LanguageManager.GetLanguage("265").ToUpper();
        MonthStr = LanguageManager.GetLanguage("266").ToUpper();
        CurrentStr = LanguageManager.GetLanguage("1647").ToUpper();
        HistoryStr = LanguageManager.GetLanguage("1648").ToUpper();
       
    }

    public void DoomTxt(RankPanel.MenuType menuType)
    {
        menuIndex = menuType;
        // Example: MenuType.Fans (1) becomes ButtonType value 2, which must equal ButtonType.Fans
        // for the Fans label to be underlined.
        RankButton.ButtonType buttype = (RankButton.ButtonType)((int)menuType + 1);
        SetDoom(EatNumLab, EatStr, buttype.Equals(RankButton.ButtonType.Eat));
        SetDoom(FansLab, FansStr, buttype.Equals(RankButton.ButtonType.Fans));
        SetDoom(PraiseLab, PraiseStr, buttype.Equals(RankButton.ButtonType.Season));
    }

    public void DoomDataText(RankPanel.DataType datatype)
    {
		// The last argument picks which tab group is visible. Values below Current show
		// Day/Week/Month, and Current or above shows Current/History.
		SetDoom(DaySprite, DayLab, DayStr, datatype == DataType.Day,datatype<DataType.Current);
		SetDoom(WeekSprite, WeekLab, WeekStr, datatype == DataType.Week,datatype<DataType.Current);
		SetDoom(MonthSprite, MonthLab, MonthStr, datatype == DataType.Month,datatype<DataType.Current);
		SetDoom(CurrentSprite, CurrentLab, CurrentStr, datatype == DataType.Current,datatype>=DataType.Current);
		SetDoom(HistorySprite, HistoryLab, HistoryStr, datatype == DataType.History,datatype>=DataType.Current);

        // Trace: Day or Week leave both header labels on; Month hides the increase label; Current
        // and History turn it back on and hide RankPeopleLab instead, whose text UpdatePage does
        // not set for the Season board.
        if (datatype == DataType.Month)
        {
            RankPeopleAddLab.enabled = false;
        }
        else
        {
            RankPeopleAddLab.enabled = true;
        }

        if (datatype == DataType.Current || datatype == DataType.History)
        {
            RankPeopleAddLab.enabled = true;
            RankPeopleLab.enabled = false;
        }
        else
        {
            RankPeopleLab.enabled = true;
        }
    }

    public void SetDoom(UILabel label,string name,bool doom)
    {
        // [u]...[/u] is NGUI underline markup; an unselected label gets the plain name, which
        // clears any earlier underline.
        label.text = doom ? "[u]" + name+"[/u]" : name;
    }

    public void SetDoom(UISprite sprite,UILabel label, string name, bool doom,bool show)
    {
        // Hidden tabs skip the styling below and keep their last sprite and text.
        sprite.gameObject.SetActive(show);
        if (show)
        {
            sprite.spriteName = DoomStrt + (doom ?"1":"2");
            // NGUI color markup: white for the selected tab, [bddba3] for the rest, and [-] ends
            // the color.
            label.text = doom ? "[ffffff]" + name + "[-]" : "[bddba3]" + name + "[-]";
        }
    }
    public void Reset()
    {
        // Returns to the Eat board and Day period without sending a request; the queued
        // UpdatePage, run through Loom with a 0.3 argument, redraws from the lists already stored
        // in UINetData.
        menuIndex = MenuType.Eat;
        dataIndex = DataType.Day;
        Loom.QueueOnMainThread(() =>
        {
            UpdatePage();
        }, 0.3f);
    }
    public override void Open()
    {
        base.Open();
    }

    public  void Eat()
    {
        // Only a change of board sends a request, and it also resets the period to Day. The
        // argument is (int)dataIndex + 1, so Day sends 1, Week 2 and Month 3. The panel is not
        // redrawn here.
        if (menuIndex != MenuType.Eat)
        {
            menuIndex = MenuType.Eat;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)dataIndex + 1);
        }
    }

    public  void Fans()
    {
       
        if (menuIndex != MenuType.Fans)
        {
            menuIndex = MenuType.Fans;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)dataIndex + 1);
        }
    }

    public  void Season()
    {
        // The season board only shows the Current and History tabs, so it starts on Current;
        // (int)dataIndex - 2 sends 1 for Current and 3 for History.
        if (menuIndex != MenuType.Season)
        {
            menuIndex = MenuType.Season;
            dataIndex = DataType.Current;
            NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, (int)dataIndex- 2);
        }
    }


    public void Day()
    {
        // Reclicking the selected period does nothing; otherwise the request goes to whichever
        // board menuIndex names.
        if (dataIndex != DataType.Day)
        {
            dataIndex = DataType.Day;
            HttpRankList();
        }
        
    }

    public void Week()
    {
        if (dataIndex != DataType.Week)
        {
            dataIndex = DataType.Week;
            HttpRankList();
        }
        
    }

    public void Month()
    {
        if (dataIndex != DataType.Month)
        {
            dataIndex = DataType.Month;
            HttpRankList();
        }
        
    }

    public void Current()
    {
        if (dataIndex != DataType.Current)
        {
            dataIndex = DataType.Current;
            HttpRankList();
        }
        
    }

    public void History()
    {
        if (dataIndex != DataType.History)
        {
            dataIndex = DataType.History;
            HttpRankList();
        }
       
    }
    private void HttpRankList()
    {
        // Uses the same argument mapping as Eat, Fans and Season, applied to the current menuIndex
        // and dataIndex.
        if (menuIndex == RankPanel.MenuType.Eat)
        {
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == RankPanel.MenuType.Fans)
        {
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == RankPanel.MenuType.Season)
        {
            NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, (int)dataIndex - 2);
        }
    }

    public  void Return()
    {
        // Sends a relation request with false before switching back to the GameName panel.
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }

    public void Select(ulong id)
    {
        // The chosen player id is written to the popup's and the home page's static fields, and
        // PopType.Rank is set, before the popup opens.
        WatchAccoutPopPanel.curWatchPalyer = id;
        WatchAccoutPopPanel.WatchAccout = WatchAccoutPopPanel.PopType.Rank;
        PersonalHomePage.m_playerID = id;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }

    /// <summary>
    /// 更新滑动列表
    /// </summary>
    public void UpdatePage()
    {
        // Styling runs first, so the tabs reflect the state even when the list comes back empty.
        DoomTxt(menuIndex);
        DoomDataText(dataIndex);
        // The list is cleared before every fill, so rows never pile up across boards.
        rankTool.Clear();
        if (menuIndex == MenuType.Eat)
        {
            RankPeopleLab.text = LanguageManager.GetLanguage("1678");
            RankPeopleAddLab.text = LanguageManager.GetLanguage("209");
            UpdateEat();
        }
        else if (menuIndex == MenuType.Fans)
        {
            RankPeopleLab.text = LanguageManager.GetLanguage("277");
            RankPeopleAddLab.text = LanguageManager.GetLanguage("209");
            UpdateFans();
        }
        else if (menuIndex == MenuType.Season)
        {
            // Season sets only the increase label, because DoomDataText hides RankPeopleLab for
            // Current and History.
            RankPeopleAddLab.text = LanguageManager.GetLanguage("175");
            UpdateLevel();
        }

    }

    /// <summary>
    /// 吃货排行
    /// </summary>
    private void UpdateEat()
    {
        // A null list, null Players or zero players all show the empty-board label instead of the
        // scroll view.
        if (UINetData.Instance.EatNumList != null && UINetData.Instance.EatNumList.Players!=null && UINetData.Instance.EatNumList.Players.Count>0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetEatNumRankList.EatUser user = null;
            for (int i = 0; i < UINetData.Instance.EatNumList.Players.Count; i++) {
                user = UINetData.Instance.EatNumList.Players[i];
                // The local player's weekly place is recorded only while viewing Week and only
                // when that player is in the list; otherwise MyWeekRank keeps its previous value.
                if (dataIndex == DataType.Week && user.Id == LocalDataManager.ID)
                {
                    LocalDataManager.MyWeekRank = i + 1;
                }
                // Rank is the list index plus one, so the order received decides placement: index
                // 0 shows as rank 1.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id==LocalDataManager.ID,
                    Sex=user.Sex,
                    Icon = user.Icon,
					PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncEatNum,
                    EatNum = user.AllEatNum,


                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// 球迷排行
    /// </summary>
    private void UpdateFans()
    {
        if (UINetData.Instance.FanNumList != null && UINetData.Instance.FanNumList.Players != null && UINetData.Instance.FanNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetFansNumRankList.FansUser user = null;
            for (int i = 0; i < UINetData.Instance.FanNumList.Players.Count; i++)
            {
                user = UINetData.Instance.FanNumList.Players[i];
                // Fan counts reuse the Add and EatNum fields of RankUserInfo.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
					PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncFanNum,
                    EatNum = user.AllFanNum,


                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// 球星排行
    /// </summary>
    private void UpdateStar()
    {
        // Same layout as UpdateEat, with star counts placed in Add and EatNum.
        if (UINetData.Instance.StarNumList != null && UINetData.Instance.StarNumList.Players != null && UINetData.Instance.StarNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetStarsNumRankList.StarsUser user = null;
            for (int i = 0; i < UINetData.Instance.StarNumList.Players.Count; i++)
            {
                user = UINetData.Instance.StarNumList.Players[i];
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
					PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncStarNum,
                    EatNum = user.AllStarNum,


                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }


    /// <summary>
    /// 等级排行
    /// </summary>
    private void UpdateLevel()
    {
        if (UINetData.Instance.LevelRankList != null && UINetData.Instance.LevelRankList.Players != null && UINetData.Instance.LevelRankList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetGLevelRankList.LevelUser user = null;
            for (int i = 0; i < UINetData.Instance.LevelRankList.Players.Count; i++)
            {
                user = UINetData.Instance.LevelRankList.Players[i];
                // Level rows fill Level and Scores (taken from Stars) instead of Add and EatNum.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
					PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Level = user.Level,
                    Scores = user.Stars,


                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }
}
