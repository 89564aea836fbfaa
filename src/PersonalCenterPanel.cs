/*
 * Runs the personal centre as five tabs, each with a PersonalCenterButton, a label and a page.
 * DoomTxt records the chosen tab in the static curButtonType, underlines that tab's label and
 * opens its page while closing the other four. The handlers for race record, personal info, honor
 * and gift record send a network request with a PlayerHandle callback only when their tab is not
 * already current, and do not call DoomTxt themselves; AccoutInfo switches at once. Open always
 * returns to the personal info tab and refreshes the account marker.
 */
using System;

using UnityEngine;

public class PersonalCenterPanel : BaseUIPanel 
{
    /// <summary>
    /// Static, so the chosen tab outlives any one instance; the handlers compare against it to skip
    /// a request for the tab already shown.
    /// </summary>
    public static PersonalCenterButton.ButtonType curButtonType = PersonalCenterButton.ButtonType.PersonInfo;
    public static PersonalCenterPanel instance;

	//txt button
	private UILabel personalData;
	private UILabel account;
	private UILabel raceRecord;
	private UILabel honor;
    private UILabel giftRecord;

    private WatchPersonInfoPage perInfoPage;
    public WatchPersonInfoPage PerInfoPage
    {
        get { return perInfoPage; }
    }
	private AccountInfoPage accountInfoPage;

	private RaceRecordPage raceRecordPage;

	private HonorPage honorPage;  

    private GiftRecordPage giftRecordPage;

    private GameObject PersonAccountRed;

	public override void Awake()
	{		
		base.Awake();
        instance = this;
        curPanel = UIPanelType.PersonalCenter;
        // Gives the buttons a static route back to this panel.
        PersonalCenterButton.SelfPanel = this;
		AddScript();		
	}

	public void AddScript()
	{
		GameObject bottom = Get("BottomRight").gameObject;
		// Each button carries a ButtonType; for the five tabs the same object also supplies the
		// label that DoomTxt underlines.
		this.Add<PersonalCenterButton>(Get(bottom.transform,"Return").gameObject).Button = PersonalCenterButton.ButtonType.Return;
		this.Add<PersonalCenterButton>(Get(bottom.transform,"Set").gameObject).Button = PersonalCenterButton.ButtonType.Setting;

		GameObject top = Get("TopLeft").gameObject;
		this.Add<PersonalCenterButton>(Get(top.transform,"PersonalData").gameObject).Button = PersonalCenterButton.ButtonType.PersonInfo;
		personalData = this.Get<UILabel>(Get(top.transform,"PersonalData").gameObject);

		this.Add<PersonalCenterButton>(Get(top.transform,"RaceRecord").gameObject).Button = PersonalCenterButton.ButtonType.RaceRecord;
		raceRecord = this.Get<UILabel>(Get(top.transform,"RaceRecord").gameObject);

		this.Add<PersonalCenterButton>(Get(top.transform,"Account").gameObject).Button = PersonalCenterButton.ButtonType.AccoutInfo;
		account = this.Get<UILabel>(Get(top.transform,"Account").gameObject);

		this.Add<PersonalCenterButton>(Get(top.transform,"Honor").gameObject).Button = PersonalCenterButton.ButtonType.Honor;
		honor = this.Get<UILabel>(Get(top.transform,"Honor").gameObject);

        this.Add<PersonalCenterButton>(Get(top.transform, "GiftRecord").gameObject).Button = PersonalCenterButton.ButtonType.GiftRecord;
        giftRecord = this.Get<UILabel>(Get(top.transform, "GiftRecord").gameObject);

        PersonAccountRed = Get(top.transform, "Account/AccountRed").gameObject;

		GameObject perInfo = Get("PersonalData").gameObject;
        perInfoPage = this.Add<WatchPersonInfoPage>(Get(perInfo.transform,"Context"));
        // True makes the page show the local player's own details.
        perInfoPage.Initialize(true);
	
		GameObject RaceRecord = Get("RaceRecord").gameObject;
		raceRecordPage = this.Add<RaceRecordPage>(Get(RaceRecord.transform,"Context"));
		 
		GameObject Account = Get("Account").gameObject;
		accountInfoPage = this.Add<AccountInfoPage>(Get(Account.transform,"Context"));
        
		GameObject Honor = Get("Honor").gameObject;
		// The honor and gift pages are added on the whole section rather than a Context child, and
		// both are told to show the local player's data.
		honorPage = this.Add<HonorPage>(Honor.transform);
        honorPage.IsSelf = true;

        GameObject GiftRecord = Get("GiftRecord").gameObject;
        giftRecordPage = this.Add<GiftRecordPage>(GiftRecord.transform);
        giftRecordPage.IsSelf = true;
	}

    //用下画线区分按钮
	public void DoomTxt(PersonalCenterButton.ButtonType type)
	{
        curButtonType = type;
		// Language keys give each label's text; only the label whose type matches is wrapped, so
		// with Honor selected only the honor label reads [u]text[/u].
		SetDoom(personalData, LanguageManager.GetLanguage ("109"),type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
		SetDoom(raceRecord, LanguageManager.GetLanguage ("220") ,type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
		SetDoom(account, LanguageManager.GetLanguage ("223"),type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));
		SetDoom(honor, LanguageManager.GetLanguage ("1634"),type.Equals(PersonalCenterButton.ButtonType.Honor));
        SetDoom(giftRecord, LanguageManager.GetLanguage("1743"), type.Equals(PersonalCenterButton.ButtonType.GiftRecord));


		// Pages are toggled in the same order as the labels; a type matching none of the five tabs
		// closes them all.
		SetDoom(perInfoPage, type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
		SetDoom(raceRecordPage,type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
		SetDoom(accountInfoPage,type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));
		SetDoom(honorPage,type.Equals(PersonalCenterButton.ButtonType.Honor));
        SetDoom(giftRecordPage, type.Equals(PersonalCenterButton.ButtonType.GiftRecord));
	}

	public void SetDoom(UILabel label,string name,bool doom)
	{
        // NGUI's [u] tag underlines the text; unselected labels get plain text back, which clears
        // any earlier underline.
        label.text = doom ? "[u]" + name + "[/u]" : name;
	}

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
		DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
        RedInit();
	}

    public void Return()
	{
        // Sends the relation state with false before switching to the GameName panel.
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
		UICenter.instance.ChangePanel(UIPanelType.GameName);
	}
	
	public void RaceRecord()
	{
        if (curButtonType != PersonalCenterButton.ButtonType.RaceRecord)
        {
            NetworkUpdater.instance.HttpReqMatchlist(PlayerHandle.Instance.RunMatchList);
        }
	}

	public void AccoutInfo()
	{
        if (curButtonType != PersonalCenterButton.ButtonType.AccoutInfo)
        {
            // Account info needs no request, so the tab switch happens here directly.
            DoomTxt(PersonalCenterButton.ButtonType.AccoutInfo);
        }
	}

	public void PersonInfo()
	{
        if (curButtonType != PersonalCenterButton.ButtonType.PersonInfo)
        {
            NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.DetailInfoInPersion);
        }
	}

	public void Setting()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.SettingPanel817);
		Debuger.Log("Setting");
	}

	public void Honor()
	{
        if (curButtonType != PersonalCenterButton.ButtonType.Honor)
		{
            NetworkUpdater.instance.RetHonorList(PlayerHandle.Instance.Honor, LocalDataManager.ID);
		}
	}

    public void GiftRecord()
    {
        if (curButtonType != PersonalCenterButton.ButtonType.GiftRecord)
        {
           NetworkUpdater.instance.RequestGiftsInfo(PlayerHandle.Instance.GiftRecord, LocalDataManager.ID);
        }
    }


    public void RedInit()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {
            // The upper 16 bits of Location give the value compared below; the marker shows only
            // when it equals 156 and the account is not bound.
            uint country = UINetData.Instance.SelfPlayerDetailInfo.Location >> 16;
            PersonAccountRed.SetActive(country == 156 && UINetData.Instance.SelfPlayerDetailInfo.IsBind == false);
        }
        else
        {
            // With no detail info loaded yet, the marker is hidden.
            PersonAccountRed.SetActive(false);
        }
    }

}
