/*
 * Runs the popup for viewing another player, whose id is the static curWatchPalyer that every
 * request here uses. Awake registers the panel as Instance and as WatchAccoutButton.SelfPanel.
 * AddScript then attaches a WatchAccoutButton to each control and builds the four tab pages.
 * curActivePage tracks the open tab: each Requset method does nothing when its page is already
 * active. Otherwise it marks the page active and sends an HTTP request with a callback on
 * PlayerHandle. Open and ClosePanel reset curActivePage to Non, so the next tab request always
 * runs.
 */
using System;
using usercmd;
using UnityEngine;

public class WatchAccoutPopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Id of the player being viewed; this class reads it but never assigns it.
    /// </summary>
    public static ulong curWatchPalyer = 0;
    /// <summary>
    /// Tells where the popup was opened from; only Relation changes what ClosePanel does.
    /// </summary>
    public static PopType WatchAccout = PopType.Non;

    UILabel personalData;
    UILabel account;
    UILabel raceRecord;
    UILabel giftRecord;

    WatchPersonInfoPage perInfoPage;
    WatchRaceRecordPage raceReconrdPage;
    HonorPage honorPage;
    UILabel AttentionLab;
    UISprite AttentionSprite;
    WatchAccoutButton AttentionBtn;

    PageType curActivePage= PageType.Non;
    string peronalDataStr = string.Empty;
    string raceRecordStr = string.Empty;
    string honorStr = string.Empty;
    string giftRecordStr = string.Empty;
    GiftRecordPage giftRecordPage;

    UILabel m_lbHonor;
    UILabel m_lbGiftRecord;
    public enum PopType
    {
        Non,
        Relation,
        Rank
    }
    public enum PageType
    {
        Non,
        Personal,
        Record,
        Honor,
        GiftRecord
    }

    public static WatchAccoutPopPanel Instance = null;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        WatchAccoutButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        // Each button type is handled by WatchAccoutButton, which reaches back to this panel
        // through SelfPanel.
        Add<WatchAccoutButton>(Get("Collider").gameObject).Button = WatchAccoutButton.ButtonType.Close;
        Add<WatchAccoutButton>(Get("Group/JoinGame").gameObject).Button = WatchAccoutButton.ButtonType.Join;
        Add<WatchAccoutButton>(Get("Group/Watch").gameObject).Button = WatchAccoutButton.ButtonType.Watch;
        Add<WatchAccoutButton>(Get("Group/Present").gameObject).Button = WatchAccoutButton.ButtonType.Present;
        AttentionLab = Get<UILabel>(Get("Group/Attention/UILabel_25"));
        AttentionSprite = Get<UISprite>(Get("Group/Attention"));
        // The attention button gets no type here; RefreshAttent sets it to Attention or
        // CancelAttention from the follow state.
        AttentionBtn = Add<WatchAccoutButton>(Get("Group/Attention").gameObject);

        //个人资料
        GameObject go = Get("Group/PersionalData").gameObject;
        perInfoPage = Add<WatchPersonInfoPage>(Get(go.transform,"Context"));
        perInfoPage.Initialize(false);
        Add<WatchAccoutButton>(go).Button = WatchAccoutButton.ButtonType.PersonInfo;
        personalData = Get<UILabel>(go);
        peronalDataStr = LanguageManager.GetLanguage("109");

        //战绩记录
        go = Get("Group/RaceRecord").gameObject;
        raceReconrdPage = Add<WatchRaceRecordPage>(Get(go.transform,"Context"));
        Add<WatchAccoutButton>(Get("Group/RaceRecord").gameObject).Button = WatchAccoutButton.ButtonType.RaceRecord;
        raceRecord = Get<UILabel>(go);
        raceRecordStr = LanguageManager.GetLanguage("220");

        //荣誉
        Add<WatchAccoutButton>(Get("Group/Honor").gameObject).Button = WatchAccoutButton.ButtonType.Honor;
        m_lbHonor = Get<UILabel>(Get("Group/Honor"));
        honorStr = LanguageManager.GetLanguage("1634");
        honorPage = Add<HonorPage>(Get("Group/Honor/Honor"));
        // Marks the honor page as showing another player's honors rather than the local player's.
        honorPage.IsSelf = false;

        //赠送记录
        Add<WatchAccoutButton>(Get("Group/GiftRecord").gameObject).Button = WatchAccoutButton.ButtonType.GiftRecord;
        m_lbGiftRecord = Get<UILabel>(Get("Group/GiftRecord"));
        giftRecordStr = LanguageManager.GetLanguage("1743");
        giftRecordPage = Add<GiftRecordPage>(Get("Group/GiftRecord/GiftRecord"));        
    }

    public void DoomTxt(WatchAccoutButton.ButtonType type)
    {
        // Only the matching tab gets NGUI [u] underline markup and has its page opened. The other
        // labels show plain text and their pages close. A type that is none of the four closes all
        // pages.
        SetDoom(personalData, peronalDataStr, type.Equals(WatchAccoutButton.ButtonType.PersonInfo));
        SetDoom(raceRecord, raceRecordStr, type.Equals(WatchAccoutButton.ButtonType.RaceRecord));
        SetDoom(m_lbHonor, honorStr, type.Equals(WatchAccoutButton.ButtonType.Honor));
        SetDoom(m_lbGiftRecord, giftRecordStr, type.Equals(WatchAccoutButton.ButtonType.GiftRecord));

        SetDoom(perInfoPage, type.Equals(WatchAccoutButton.ButtonType.PersonInfo));
        SetDoom(raceReconrdPage, type.Equals(WatchAccoutButton.ButtonType.RaceRecord));
        SetDoom(honorPage, type.Equals(WatchAccoutButton.ButtonType.Honor));
        SetDoom(giftRecordPage, type.Equals(WatchAccoutButton.ButtonType.GiftRecord));
    }

    public void SetDoom(UILabel label,string name,bool doom)
    {
        label.text = doom?"[u]" + name + "[/u]" : name;
    }

    /// <summary>
    /// Every page passed here must derive from BaseUIPanel, so the four tab pages share the
    /// Open/Close switch.
    /// </summary>
    public void SetDoom(BaseUIPanel panel,bool doom)
    {
        if (doom)
        {
            panel.Open();
        }
        else
        {
            panel.Close();
        }
    }

    public override void Open()
    {
        base.Open();
        curActivePage = PageType.Non;
        // Passing false shows the personal tab from detail info already held in UINetData, without
        // sending a request.
        RequsetPersonInfo(false);
    }

    public void ClosePanel()
    {
        curActivePage = PageType.Non;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        // Closing a popup that was opened from the relation list also refreshes relation status
        // through HttpReRelationStat.
        if(WatchAccout == PopType.Relation)
        {
            NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationRetrunAddAttention, true);
        }
    }

    public void RequsetPersonInfo(bool isUpdate)
    {
        if(curActivePage != PageType.Personal)
        {
            curActivePage = PageType.Personal;
            // With false, the tab switches at once and the follow button is redrawn. With true,
            // only HttpReqDetailInfo is sent, and the tab is not redrawn here.
            if(!isUpdate)
            {
                DoomTxt(WatchAccoutButton.ButtonType.PersonInfo);
                RefreshAttent();
            }
            else
            {
                NetworkUpdater.instance.HttpReqDetailInfo(PlayerHandle.Instance.OnRequsetOtherPersonInfo, WatchAccoutPopPanel.curWatchPalyer);
            }
        }
    }

    public void RequsetRaceRecord()
    {
        if(curActivePage != PageType.Record)
        {
            // Marked before the response arrives, so a repeat click while waiting sends no second
            // request.
            curActivePage = PageType.Record;
            NetworkUpdater.instance.HttpReqMatchlist(PlayerHandle.Instance.OnRequsetRaceRecord, WatchAccoutPopPanel.curWatchPalyer);
        }
    }

    public void RequsetHonor()
    {
        if (curActivePage != PageType.Honor)
        {
            curActivePage = PageType.Honor;
            NetworkUpdater.instance.RetHonorList(PlayerHandle.Instance.OtherHonor, WatchAccoutPopPanel.curWatchPalyer);
        }
    }

    public void PresentBtn()
    {
        // The popup is cleared first, then the watched id is handed to ShopUIPanel, then the shop
        // panel is shown.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        ShopUIPanel.CurPresentPlayer = WatchAccoutPopPanel.curWatchPalyer;
        UICenter.instance.ChangePanel(UIPanelType.ShopUIPanel);
    }

    public void RefreshAttent()
    {
        // When already following, the button becomes an unfollow button with red text; otherwise
        // it becomes a follow button with green text. The sprite and text change to match.
        if(UINetData.Instance.OtherPlayerDetailInfo.IsFollow)
        {
            AttentionSprite.spriteName = "xiazai";
            AttentionLab.text = LanguageManager.GetLanguage("168");
            AttentionLab.color = new Color32(191, 69, 69, 255);
            AttentionBtn.Button = WatchAccoutButton.ButtonType.CancelAttention;
        }
        else
        {
            AttentionSprite.spriteName = "jiagz";
            AttentionLab.text = LanguageManager.GetLanguage("167");
            AttentionLab.color  = new Color32(35, 105, 32, 255);
            AttentionBtn.Button = WatchAccoutButton.ButtonType.Attention;
        }
    }

    public void Attention()
    {
        // Sends nothing when already following, so a follow request only goes out from the
        // unfollowed state.
        if (UINetData.Instance.OtherPlayerDetailInfo.IsFollow)
        {
            return;
        }
        NetworkUpdater.instance.HttpAddFollow(PlayerHandle.Instance.OnAttention, WatchAccoutPopPanel.curWatchPalyer);
    }

    public void CancelAttention()
    {
        // The same guard in reverse: unfollow is only sent while IsFollow is true.
        if (!UINetData.Instance.OtherPlayerDetailInfo.IsFollow)
        {
            return;
        }
        NetworkUpdater.instance.HttpUnFollow(PlayerHandle.Instance.OnCancelAttention, WatchAccoutPopPanel.curWatchPalyer);
    }

    public void JoinGame()
    {
        NetworkUpdater.instance.LoginWithFriend(curWatchPalyer);
    }

    public void Watch()
    {
        NetworkUpdater.instance.LoginWatchFriend(curWatchPalyer);
    }

    public void RequsetGiftRecord()
    {
        if (curActivePage != PageType.GiftRecord)
        {
            curActivePage = PageType.GiftRecord;
            NetworkUpdater.instance.RequestGiftsInfo(PlayerHandle.Instance.OtherGiftRecord, WatchAccoutPopPanel.curWatchPalyer);
        }
    }
}
