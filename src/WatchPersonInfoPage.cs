/*
 * Shows a profile card for either the local player or another player, chosen by Initialize before
 * Open. RefreshUI reads the matching detail info cached in UINetData and switches between the
 * editable and read-only parts. It then fills the icon, location, name, sign, statistics, icon
 * frame and level badges. For the local player, the sign input submits through SetSign, which
 * checks the text and sends it with NetworkUpdater; on success OnSetSign copies it into the cached
 * self info.
 */
using System;
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;
using usercmd;
using Game;

public class WatchPersonInfoPage : BaseUIPanel
{
    #region 变量
    GameObject context;

    private UITexture Icon;
    private UISprite ChinaFlag;
    private UILabel City;
    private UISprite Sex;
    private UILabel UserName;
    private UILabel UserTalk;
    private UILabel AttentionNum;
    private UILabel FansNum;
    private UILabel PraiseNum;
    private UILabel DouNums;
    private UILabel TotalTime;
    private UILabel WinTime;
    private UILabel TotalEatNum;
    private UILabel MaxWight;
    private UILabel MaxEatNum;
    private CountryAndCityItem countryItem;


    private UIReference r;
    private LevelItem Level;
    private LevelItem MaxLevel;

    /// <summary>
    /// True selects the editable self layout; it is read on every RefreshUI.
    /// </summary>
    private bool m_isSelf;
    private Transform m_transSocial;
    private Transform m_transName;
    private Transform m_transChangeHeadSculpture;
    private UISprite m_spMoodBG;
    private UITexture IconBox;

    private UIInput TalkInput;

    /// <summary>
    /// Kept so ShowLevelTips can read the level after a refresh; it stays null until RefreshUI
    /// finds data.
    /// </summary>
    private RetDetailInfo detailInfo;

    #endregion


    /// <summary>
    /// AddScript must run first, because the click hook needs m_transChangeHeadSculpture.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        AddScript();
        UIEventListener.Get(m_transChangeHeadSculpture.gameObject).onClick += Change;
    }

    private void Destroy()
    {
        UIEventListener.Get(m_transChangeHeadSculpture.gameObject).onClick -= Change;
    }

    #region 脚本
    public void AddScript()
    {
        Icon = Get<UITexture>(Get("Icon"));
        ChinaFlag = Get<UISprite>(Get("ChinaFlag"));
        City = Get<UILabel>(Get("City"));
        countryItem = new CountryAndCityItem();
        countryItem.Set(ChinaFlag, City);
        Sex = Get<UISprite>(Get("Name/Sex"));
        UserName = Get<UILabel>(Get("Name/UserName"));
        UserTalk = Get<UILabel>(Get("Name/Message"));
        AttentionNum = Get<UILabel>(Get("Social/Attention"));
        FansNum = Get<UILabel>(Get("Social/Fans"));
        PraiseNum = Get<UILabel>(Get("Social/Praise"));
        DouNums = Get<UILabel>(Get("DouNum"));
        TotalTime = Get<UILabel>(Get("GameTime"));
        WinTime = Get<UILabel>(Get("WinNum"));
        TotalEatNum = Get<UILabel>(Get("EatNum"));
        MaxWight = Get<UILabel>(Get("MaxWight"));
        MaxEatNum = Get<UILabel>(Get("MaxEatNum"));

        // Slot 0 of UIReference.ObjectList gets the current level badge and slot 1 the best level
        // badge; an optional slot 2 opens the level tips on click. Without a UIReference neither
        // badge exists, and RefreshUI skips them.
        r = GetComponent<UIReference>();
        if (r != null)
        {
            Level = r.ObjectList[0].AddComponent<LevelItem>();
            MaxLevel = r.ObjectList[1].AddComponent<LevelItem>();
            if (r.ObjectList.Count > 2)
            {
                r.ObjectList[2].AddComponent<UIEventListener>().onClick = ShowLevelTips;
            }
        }
 
        m_transSocial = Get("Social");
        m_transName = Get("Name");
        m_transChangeHeadSculpture = Get("ChangeIcon");
        m_spMoodBG = Get<UISprite>(Get(m_transName, "bg"));

        TalkInput = Get<UIInput>(Get("Name/MessageInput"));
        IconBox = Get<UITexture>(Get("BoxIcon"));
    }
    #endregion
    
    /// <summary>
    /// Must be called before Open or RefreshUI; the flag carries over between openings.
    /// </summary>
    public void Initialize(bool is_self)
    {
        m_isSelf = is_self;
    }

    public override void Open()
    {
        base.Open();
        RefreshUI();
    }

    public void RefreshUI()
    {
        // The layout switch runs before the null check, so the self or other parts are correct
        // even before any data has arrived.
        detailInfo = m_isSelf ? UINetData.Instance.SelfPlayerDetailInfo : UINetData.Instance.OtherPlayerDetailInfo;
        //Set Form
        if (m_isSelf)
        {
            m_transSocial.gameObject.SetActive(false);
            m_transChangeHeadSculpture.gameObject.SetActive(true);
            m_spMoodBG.enabled = true;
        }
        else
        {
            m_transSocial.gameObject.SetActive(true);
            m_transChangeHeadSculpture.gameObject.SetActive(false);
            m_spMoodBG.enabled = false;
        }
        if (detailInfo == null) { return; }
        //Set Icon
        SetIcon(detailInfo, Icon);

        //Set CountryAndCity
        uint country = detailInfo.Location >> 16;
        // Location packs the country into the upper 16 bits and the city into the lower 16:
        // 0x00050003 gives country 5 and city 3.
        uint city = detailInfo.Location & 65535;
        countryItem.Rend(country, city);
        //Set UserName
        UserName.text = UICenter.Trim(detailInfo.Account);
        //Set Sex
        Sex.spriteName = ResNameTool.GetSex((int)detailInfo.Sex);
        //Set Sign
        if (m_isSelf)
        {
            // onSubmit is cleared before the handler is added, so repeated refreshes keep only one
            // SetSign handler.
            EventDelegate del = new EventDelegate(SetSign);
            TalkInput.onSubmit.Clear();
            TalkInput.onSubmit.Add(del);
            // An empty sign shows a default text, both in the input and in the read-only label.
            TalkInput.value = string.IsNullOrEmpty(detailInfo.Sign) ? LanguageManager.GetLanguage("189") : detailInfo.Sign;
        }
        else
        {
            UserTalk.text = string.IsNullOrEmpty(detailInfo.Sign) ? LanguageManager.GetLanguage("189") : detailInfo.Sign;
        }
        DouNums.text = detailInfo.Money.ToString();
        TotalTime.text = detailInfo.PlayNum.ToString();
        WinTime.text = detailInfo.FirstNum.ToString();
        TotalEatNum.text = detailInfo.EatNum.ToString();
        MaxWight.text = QQMath.GetWight(detailInfo.MaxWeight);
        MaxEatNum.text = detailInfo.KillNum.ToString();
        AttentionNum.text = detailInfo.FollowNum.ToString();
        FansNum.text = detailInfo.FansNum.ToString();
        PraiseNum.text = detailInfo.StarNum.ToString();
        // The frame is hidden when IconBox is 0, but its texture is still looked up.
        IconBox.enabled = detailInfo.IconBox != 0;
        IconBox.mainTexture = ResManager.GetResouse<Texture2D>(ConfigObj.HonorConfig.GetCircleIconByID((int)detailInfo.IconBox));
        // The badges exist only if AddScript found a UIReference.
        if (r != null)
        {
            Level.SetInfo((int) detailInfo.Level, (int) detailInfo.Scores);
            MaxLevel.SetInfo((int)detailInfo.MaxLevel, (int)detailInfo.MaxScores);
        }
    }

    #region 脚本回调
    public void ShowLevelTips(GameObject go)
    {
        if (detailInfo != null)
        {
            HowTipsItem.instance.Show(LanguageManager.GetLanguage("1659"), LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetTipsByID((int)detailInfo.Level)));
        }
    }

    public void Change(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeHeadProp);
    }

    /// <summary>
    /// Empty text shows a warning and stops; text that fails unsafeconfig.CheckTextSafe shows a
    /// different warning. Only text that passes both checks is sent, with OnSetSign as the
    /// callback.
    /// </summary>
    public void SetSign()
    {
        if (string.IsNullOrEmpty(TalkInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Warning);
            return;
        }
        if (!unsafeconfig.CheckTextSafe(TalkInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Warning);
        }
        else
        {
            NetworkUpdater.instance.HttpReqSetUserSign(OnSetSign, TalkInput.value);
        }
    }

    /// <summary>
    /// Only ErrorCodeOkay is handled: the cached self sign is updated from the input and a success
    /// message shows. Any other code leaves everything as it was.
    /// </summary>
    private void OnSetSign(RetErrorMsg msg)
    {
        Debug.Log("OnSetSign"+msg.RetCode);
        ResultCode code = (ResultCode)msg.RetCode;
        switch (code)
        {
            case ResultCode.ErrorCodeOkay:
                Debug.Log("111, " + TalkInput.value);
                UINetData.Instance.SelfPlayerDetailInfo.Sign = TalkInput.value;
                Debug.Log(UINetData.Instance.SelfPlayerDetailInfo.Sign);
                PopMessageUIItem.Show(LanguageManager.GetLanguage("245"), PopMessageUIItem.PopType.Success);
                break;
        }
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// Uses the first non-empty value of NewIcon and PassIcon, else the numeric Icon as text, and
    /// downloads it. The texture is assigned in the callback, so it can arrive after RefreshUI
    /// returns; a null info or icon does nothing.
    /// </summary>
    public static void SetIcon(RetDetailInfo info, UITexture icon)
    {
		if(info != null && icon != null)
		{
			string icon_url = (!string.IsNullOrEmpty(info.NewIcon)) ? info.NewIcon : (!string.IsNullOrEmpty(info.PassIcon)) ? info.PassIcon : info.Icon.ToString();
			
			DXLoad.instance.DownLoadTexture(icon_url, tex =>
			{
				icon.mainTexture = tex;
			});
		}
    }
    #endregion
}
