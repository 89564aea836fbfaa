/*
 * Drives a paged relations screen with four tabs: follow list, fans, black list and praise. Each
 * tab has a header cell whose highlight and count come from UINetData.Instance.RelationStat, and
 * whose unread badge comes from LocalDataManager. Tab buttons send HTTP requests through
 * NetworkUpdater with PlayerHandle callbacks. The Draw methods redraw the header, choose between
 * the list and the empty-data text, and reset paging. Seven reusable rows show one page at a time:
 * follow and black lists are sliced from cached lists, while fans pages are requested from the
 * server page by page. curPage and totalPage are shared by the Draw methods, Next, Last, Updata
 * and Doom.
 */
using System;
using System.Linq;
using UnityEngine;
using usercmd;
using Random = UnityEngine.Random;

public class RelationPanel : BaseUIPanel
{
    /// <summary>
    /// Set in Awake so other code can reach the live panel; the last instance to wake replaces any
    /// earlier one.
    /// </summary>
    public static RelationPanel Instance;

    #region 分页
    private GameObject Info;
    
    private UISprite AttentionSpr;
    private UISprite FansSpr;
    private UISprite EnemySpr;
    private UISprite PraiseSpr;
    private UISprite AttentionArea;
    private UISprite FansArea;
    private UISprite EnemyArea;
    private UISprite PraiseArea;
    private UILabel AttentionName;
    private UILabel FansName;
    private UILabel EnemyName;
    private UILabel PraiseName;
    private UILabel AttentionNum;
    private UILabel FansNum;
    private UILabel EnemyNum;
    private UILabel PraiseNum;
    private UILabel AttentionMsgNum;
    private UILabel FansMsgNum;
    private UILabel EnemyMsgNum;
    private UILabel PraiseMsgNum;
    /// <summary>
    /// Prefixes that SetDoom joins with "1" for the selected tab or "0" otherwise to form sprite
    /// names; AreaName is shared by all four header backgrounds.
    /// </summary>
    public static readonly string AttentionString = "Attention_";
    public static readonly string FansString = "Fans_";
    public static readonly string EnemyString = "Enemy_";
    public static readonly string PraiseString = "Praise_";
    public static readonly string AreaName = "Cir_";
    private UILabel NoDatas;

    private UILabel Page;

    /// <summary>
    /// Page count for the current tab; it is set only when a Draw method finds data, so otherwise
    /// it keeps the previous tab's value.
    /// </summary>
    private int totalPage;
    /// <summary>
    /// One-based page index; a page covers list indexes (curPage - 1) * Max_ItemNum through that
    /// value plus Max_ItemNum - 1.
    /// </summary>
    private int curPage = 1;
    /// <summary>
    /// Static, so ReQuestData can read it through the class name; the tab handlers compare against
    /// it to skip reloading the tab already shown.
    /// </summary>
    public static RelationButton.ButtonType curButtonType = RelationButton.ButtonType.Attention;

    private RelationUIItem[] relationUIItems;
    /// <summary>
    /// Rows per page. The fans range in Updata and the first request in Fans hard-code 7 and 6, so
    /// those values must change together with this one.
    /// </summary>
    private int Max_ItemNum = 7;

    #endregion
    /// <summary>
    /// Registers the singleton and RelationButton's back-reference before AddScript wires up the
    /// buttons.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.PersonalCenter;
        RelationButton.SelfPanel = this;
        AddScript();
    }


    /// <summary>
    /// Each button child gets a RelationButton tagged with its action; header parts are read from
    /// Top/&lt;tab&gt;/ children and the rows from Info/ListGroup.
    /// </summary>
    public void AddScript()
    {
        
        Add<RelationButton>(Get("BottomRight/Return").gameObject).Button = RelationButton.ButtonType.Return;
        Add<RelationButton>(Get("Top/Attention").gameObject).Button = RelationButton.ButtonType.Attention;
        Add<RelationButton>(Get("Top/Fans").gameObject).Button = RelationButton.ButtonType.Fans;
        Add<RelationButton>(Get("Top/Enemy").gameObject).Button = RelationButton.ButtonType.Enemy;
        Add<RelationButton>(Get("Top/Praise").gameObject).Button = RelationButton.ButtonType.Praise;
        Add<RelationButton>(Get("Info/Last").gameObject).Button = RelationButton.ButtonType.Last;
        Add<RelationButton>(Get("Info/Next").gameObject).Button = RelationButton.ButtonType.Next;
        Add<RelationButton>(Get("BottomLeft/AddAttention").gameObject).Button = RelationButton.ButtonType.AddAttention;
        
        AttentionArea = Get<UISprite>(Get("Top/Attention"));
        FansArea = Get<UISprite>(Get("Top/Fans"));
        EnemyArea = Get<UISprite>(Get("Top/Enemy"));
        PraiseArea = Get<UISprite>(Get("Top/Praise"));

        AttentionSpr = Get<UISprite>(Get("Top/Attention/People"));
        FansSpr = Get<UISprite>(Get("Top/Fans/People"));
        EnemySpr = Get<UISprite>(Get("Top/Enemy/People"));
        PraiseSpr = Get<UISprite>(Get("Top/Praise/People"));

        AttentionName = Get<UILabel>(Get("Top/Attention/Title"));
        FansName = Get<UILabel>(Get("Top/Fans/Title"));
        EnemyName = Get<UILabel>(Get("Top/Enemy/Title"));
        PraiseName = Get<UILabel>(Get("Top/Praise/Title"));

        AttentionNum = Get<UILabel>(Get("Top/Attention/Num"));
        FansNum = Get<UILabel>(Get("Top/Fans/Num"));
        EnemyNum = Get<UILabel>(Get("Top/Enemy/Num"));
        PraiseNum = Get<UILabel>(Get("Top/Praise/Num"));

        AttentionMsgNum = Get<UILabel>(Get("Top/Attention/MessageNum"));
        FansMsgNum = Get<UILabel>(Get("Top/Fans/MessageNum"));
        EnemyMsgNum = Get<UILabel>(Get("Top/Enemy/MessageNum"));
        PraiseMsgNum = Get<UILabel>(Get("Top/Praise/MessageNum"));

        NoDatas = Get<UILabel>(Get("NoDatas"));
        Info = Get("Info").gameObject;
        Page = Get<UILabel>(Get(Info.transform, "Page"));
        // The rows are created once and reused for every tab and page; each one gets its index, so
        // Doom(index) can map a click back to a row.
        relationUIItems = new RelationUIItem[Max_ItemNum];
        Transform grid = Get(Info.transform, "ListGroup");
        for (int i = 0; i < Max_ItemNum; i++)
        {
            relationUIItems[i] = new RelationUIItem(grid,i);
        }
    }

    public override void Open()
    {
        base.Open();
        // Every opening lands on the follow tab at page 1, drawn from the cached follow list
        // without a new request.
        curButtonType = RelationButton.ButtonType.Non;
        DrawFollowList(true);
    }


    /// <summary>
    /// Shows or hides each tab's unread badge from the LocalDataManager counters; the Draw methods
    /// zero the current tab's counter first, so its own badge hides.
    /// </summary>
    private void CheckRad()
    {
        ChangeOneRad(AttentionMsgNum, LocalDataManager.AttentionNum);
        ChangeOneRad(FansMsgNum,LocalDataManager.FansNum);
        ChangeOneRad(EnemyMsgNum,LocalDataManager.EnemyNum);
        ChangeOneRad(PraiseMsgNum,LocalDataManager.PraiseNum);
    }

    /// <summary>
    /// A count of zero or less hides the badge; a null label is skipped.
    /// </summary>
    private void ChangeOneRad(UILabel label,int num)
    {
        if (label != null)
        {
            if (num > 0)
            {
                label.gameObject.SetActive(true);
                label.text = num.ToString();
            }
            else
            {
                label.gameObject.SetActive(false);
            }
        }      
    }

    /// <summary>
    /// Redraws all four header cells and highlights only the one that matches type; passing Non
    /// leaves all four unhighlighted.
    /// </summary>
    public void DoomTxt(RelationButton.ButtonType type)
    {
        SetDoom(AttentionNum, AttentionName, AttentionSpr, AttentionString, AttentionArea, LanguageManager.GetLanguage("167"), UINetData.Instance.RelationStat.FollowNum, type.Equals(RelationButton.ButtonType.Attention));

        SetDoom(FansNum, FansName, FansSpr, FansString, FansArea, LanguageManager.GetLanguage("169"), UINetData.Instance.RelationStat.FansNum, type.Equals(RelationButton.ButtonType.Fans));

        SetDoom(EnemyNum, EnemyName, EnemySpr, EnemyString, EnemyArea, LanguageManager.GetLanguage("183"), UINetData.Instance.RelationStat.BlackNum, type.Equals(RelationButton.ButtonType.Enemy));

        SetDoom(PraiseNum, PraiseName, PraiseSpr, PraiseString, PraiseArea, LanguageManager.GetLanguage("180"), UINetData.Instance.RelationStat.StarNum, type.Equals(RelationButton.ButtonType.Praise));
    }

    /// <summary>
    /// With doom true for the follow cell, area becomes "Cir_1" and sprite becomes "Attention_1",
    /// and the title and count are wrapped in the first NGUI colour tag; false gives "Cir_0",
    /// "Attention_0" and the second tag. [-] closes the colour.
    /// </summary>
    public void SetDoom(UILabel label,UILabel title,UISprite sprite,string namePre,UISprite area,string titleName,uint num,bool doom)
    {
        area.spriteName = AreaName + (doom ? "1" : "0");
        sprite.spriteName = namePre + (doom ? "1" : "0");
        title.text = doom ? "[859c72]" + titleName + "[-]" : "[bddba3]" + titleName + "[-]";
        label.text = doom ? "[859c72]" + num + "[-]" : "[bddba3]" + num + "[-]";
    }

    public void UpdateNum()
    {
        
    }

    /// <summary>
    /// Chooses the empty-list message for the tab; the praise text is formatted with the current
    /// star count, and any other type leaves the previous text in place.
    /// </summary>
    private void SetNoDatasText(RelationButton.ButtonType type)
    {
        switch (type)
        {
            case RelationButton.ButtonType.Attention:
                NoDatas.text =LanguageManager.GetLanguage("232");
                break;
            case RelationButton.ButtonType.Fans:
                NoDatas.text = LanguageManager.GetLanguage("233");
                break;
            case RelationButton.ButtonType.Enemy:
                NoDatas.text = LanguageManager.GetLanguage("234");
                break;
            case RelationButton.ButtonType.Praise:
                NoDatas.text = LanguageManager.GetLanguage("235",UINetData.Instance.RelationStat.StarNum.ToString());
                break;
        }
    }

    /// <summary>
    /// Switches between the list block (rows and page label) and the empty-data label, so exactly
    /// one of the two is shown.
    /// </summary>
    public void SetPage(RelationButton.ButtonType type, bool isHaveData)
    {
        if (!isHaveData)
        {
            Info.SetActive(false);
            NoDatas.gameObject.SetActive(true);
            SetNoDatasText(type);
        }
        else
        {
            Info.SetActive(true);
            NoDatas.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Produces text such as "2/3".
    /// </summary>
    private void SetPageText(int curPage,int totalPage)
    {
        Page.text = curPage + "/" + totalPage;
    }

    /// <summary>
    /// isUpdate false only refreshes the header and badges, as ReQuestData uses it; true also
    /// rebuilds the rows from UINetData.Instance.WorldFollowList.
    /// </summary>
    public void DrawFollowList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Attention;
        // Zeroing this counter before CheckRad hides this tab's badge.
        LocalDataManager.AttentionNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        if (isUpdate)
        {
            // A null list, null players or an empty players list all count as no data and show the
            // empty message.
            if (UINetData.Instance.WorldFollowList==null||UINetData.Instance.WorldFollowList.players==null||UINetData.Instance.WorldFollowList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Attention,false);
                return;
            }
            SetPage(RelationButton.ButtonType.Attention,true);
            curPage = 1;
            // Ceiling of Count / Max_ItemNum: 15 players give 14 / 7 + 1 = 3 pages, 14 give 2, and
            // 7 give 1.
            totalPage = (UINetData.Instance.WorldFollowList.players.Count - 1)/Max_ItemNum + 1;
            SetPageText(curPage,totalPage);
            UpdataFollowList(UINetData.Instance.WorldFollowList);
        }
    }

    /// <summary>
    /// Same flow as DrawFollowList, but FanList holds only the page the server returned, so the
    /// page count comes from the total fan count in RelationStat.
    /// </summary>
    public void DrawFansList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Fans;
        LocalDataManager.FansNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        if (isUpdate)
        {
            if (UINetData.Instance.FanList==null ||UINetData.Instance.FanList.players==null|| UINetData.Instance.FanList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Fans, false);
                return;
            }
            SetPage(RelationButton.ButtonType.Fans,true);
            curPage = 1;
            // FansNum is unsigned, so the subtraction happens before the cast; FansNum 20 gives 19
            // / 7 + 1 = 3 pages.
            totalPage = (int)(UINetData.Instance.RelationStat.FansNum-1) / Max_ItemNum + 1;
            SetPageText(curPage,totalPage);
            UpdataFansList(UINetData.Instance.FanList,null);
        }
    }

    /// <summary>
    /// Same flow as DrawFollowList, applied to the cached black list.
    /// </summary>
    public void DrawBlackList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Enemy;
        LocalDataManager.EnemyNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        if (isUpdate)
        {
            if (UINetData.Instance.BlackList==null||UINetData.Instance.BlackList.players==null|| UINetData.Instance.BlackList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Enemy,false);
                return;
            }
            SetPage(RelationButton.ButtonType.Fans,true);
            curPage = 1;
            totalPage = (UINetData.Instance.BlackList.players.Count - 1)/Max_ItemNum + 1;
            SetPageText(curPage,totalPage);
            UpdataBlackList(UINetData.Instance.BlackList);
        }
    }

    /// <summary>
    /// Fills the rows from this page's slice of the full list. With 15 players on page 3,
    /// leftDataNum is 15 - 14 = 1, so row 0 shows players[14] and rows 1 to 6 get null, which
    /// clears them.
    /// </summary>
    private void UpdataFollowList(RetFollowList datas)
    {
        int leftDataNum = datas.players.Count - (curPage - 1)*Max_ItemNum;
        int Num = Math.Min(leftDataNum, Max_ItemNum);
        for (int i = 0; i < Max_ItemNum; i++)
        {
            if(i < Num)
                relationUIItems[i].SetAttention(datas.players[i + (curPage - 1)*Max_ItemNum]);
            else
                relationUIItems[i].SetAttention(null);
        }
    }

    /// <summary>
    /// Praise has no list: it only highlights its header, clears its badge and always shows the
    /// empty text with the star count.
    /// </summary>
    private void DrawPraise()
    {
        curButtonType = RelationButton.ButtonType.Praise;
        DoomTxt(curButtonType); 
        LocalDataManager.PraiseNum = 0;
        CheckRad();
        SetPage(curButtonType,false);
    }

    /// <summary>
    /// Also used as the callback for fans page requests. An error message, a null list or an empty
    /// list leaves the rows as they were. The list is already the requested page, so indexing
    /// starts at 0 with no page offset.
    /// </summary>
    private void UpdataFansList(RetFansList datas,RetErrorMsg msg)
    {
        if (msg != null)
        {
            return;
        }

        if (datas != null && datas.players.Count > 0)
        {
            int leftDataNum = datas.players.Count;
            int Num = Math.Min(leftDataNum, Max_ItemNum);
            for (int i = 0; i < Max_ItemNum; i++)
            {
                if (i < Num)
                    relationUIItems[i].SetFans(datas.players[i]);
                else
                    relationUIItems[i].SetFans(null);
            }
        }
    }

    /// <summary>
    /// Same slicing as UpdataFollowList, applied to the black list.
    /// </summary>
    private void UpdataBlackList(RetBlackList datas)
    {
        int leftDataNum = datas.players.Count - (curPage - 1) * Max_ItemNum;
        int Num = Math.Min(leftDataNum, Max_ItemNum);
        for (int i = 0; i < Max_ItemNum; i++)
        {
            if (i < Num)
                relationUIItems[i].SetBlackList(datas.players[i + (curPage - 1) * Max_ItemNum]);
            else
                relationUIItems[i].SetBlackList(null);
        }
    }

    /// <summary>
    /// Runs after curPage changes. Follow and black lists redraw from cache, while fans asks the
    /// server for this page's range and UpdataFansList draws the reply; page 2 requests indexes 7
    /// to 13. Praise and Non do nothing.
    /// </summary>
    private void Updata(RelationButton.ButtonType type)
    {
        switch (type)
        {
         
            case RelationButton.ButtonType.Attention:
                UpdataFollowList(UINetData.Instance.WorldFollowList);
                break;
            case RelationButton.ButtonType.Fans:
                NetworkUpdater.instance.HttpReqFansList(UpdataFansList, (curPage - 1) * 7, (curPage - 1) * 7 + 6);
                break;
            case RelationButton.ButtonType.Enemy:
                UpdataBlackList(UINetData.Instance.BlackList);
                break;
        }
    }

    #region 关系按钮回调
    /// <summary>
    /// Clears the tab so the tab guards won't block the next visit, asks for fresh relation stats,
    /// then switches to the GameName panel.
    /// </summary>
    public void Return()
    {
        curButtonType = RelationButton.ButtonType.Non;
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }

    /// <summary>
    /// The popup's mode is a static field, so it is set before the popup opens.
    /// </summary>
    public void AddAttention()
    {
        ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.AddAttention;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
    }

    /// <summary>
    /// Advances only when a later page exists; the clamp keeps curPage within 0 to totalPage.
    /// </summary>
    public void Next()
    {
        if (curPage < totalPage && totalPage > 1)
        {
            curPage++;
            curPage = Mathf.Clamp(curPage,0,totalPage);
            SetPageText(curPage,totalPage);
            Updata(curButtonType);
        }
    }

    /// <summary>
    /// Moves back only from page 2 or later.
    /// </summary>
    public void Last()
    {
        if (curPage > 1 && totalPage > 1)
        {
            curPage--;
            curPage = Mathf.Clamp(curPage,0,totalPage);
            SetPageText(curPage,totalPage);
            Updata(curButtonType);
        }
    }

    /// <summary>
    /// These tab handlers ignore a click on the tab already shown. Attention, Enemy and Fans only
    /// send a request; drawing is left to the PlayerHandle callback they pass in.
    /// </summary>
    public void Praise()
    {
        if (curButtonType != RelationButton.ButtonType.Praise)
        {
            DrawPraise();    
        }
    }

    public void Enemy()
    {
        if (curButtonType != RelationButton.ButtonType.Enemy)
        {
            NetworkUpdater.instance.HttpReqBackList(PlayerHandle.Instance.OnBackList);
        }
    }

    public void Fans()
    {
        if (curButtonType != RelationButton.ButtonType.Fans)
        {
            // Requests the first fans page, indexes 0 to 6.
            NetworkUpdater.instance.HttpReqFansList(PlayerHandle.Instance.OnFansList, 0, 6);
        }
    }

    public void Attention()
    {
        if (curButtonType != RelationButton.ButtonType.Attention)
        {
            NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
        }
    }
    
    /// <summary>
    /// Maps a clicked row to a player and opens that player's home page popup. For follow and black
    /// lists the row becomes a list index (row 2 on page 3 is 2 + 14 = 16), and an index past the
    /// end of the list is ignored. Fans rows hold only this page, so the row's own ID is used.
    /// </summary>
    public void Doom(int index)
    {
        int trueIndex = 0;
        switch (curButtonType)
        {
            case RelationButton.ButtonType.Attention:
                trueIndex = index + (curPage - 1)*Max_ItemNum;
                if (trueIndex < UINetData.Instance.WorldFollowList.players.Count)
                {
                    PersonalHomePage.m_playerID = UINetData.Instance.WorldFollowList.players[trueIndex].Id;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
                break;
            case RelationButton.ButtonType.Fans:
                PersonalHomePage.m_playerID = relationUIItems[index].ID;
                UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                break;
            case RelationButton.ButtonType.Enemy:
                trueIndex = index + (curPage - 1)*Max_ItemNum;
                if (trueIndex < UINetData.Instance.BlackList.players.Count)
                {
                    PersonalHomePage.m_playerID = UINetData.Instance.BlackList.players[trueIndex].Id;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
                break;
        }
    }
    #endregion

    private void Select(ulong id)
    {
        WatchAccoutPopPanel.curWatchPalyer = id;
        WatchAccoutPopPanel.WatchAccout = WatchAccoutPopPanel.PopType.Relation;
        PersonalHomePage.m_playerID = id;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }

    /// <summary>
    /// Refreshes the current tab. The follow list is fetched again, while fans and black list only
    /// redraw the header and badges (isUpdate false) and leave the rows untouched; other tabs do
    /// nothing.
    /// </summary>
    public void ReQuestData()
    {
        switch (RelationPanel.curButtonType)
        {
            case RelationButton.ButtonType.Attention:
                NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
                break;
            case RelationButton.ButtonType.Fans:
                DrawFansList(false);
                break;
            case RelationButton.ButtonType.Enemy:
                DrawBlackList(false);
                break;
        }
    }
}
