/*
 * Shows up to three honor entries of the player whose home page is open, with an honor count, an
 * empty-list message and navigation buttons. Init binds the panel and builds the three items.
 * OnSetHonor and OnSetOtherHonor store the server reply for the local or the other player in
 * UINetData and call OnShow, which closes the other pages, runs DoRefresh and reveals the panel.
 * DoRefresh chooses which of the two lists to read from PersonalHomePage's m_isSelf after
 * OnCheckSelfID.
 */
using UnityEngine;
using System.Collections.Generic;

public class HonoralHomePage
{
	/// <summary>
	/// Number of items built in Init, and the most honors DoRefresh displays.
	/// </summary>
	private const int max_Count  = 3;
	
	public usercmd.RetDetailInfo m_info;
	private OPLogicBase _OPLogicBase;
	public ulong m_playerID;
	private usercmd.RetHonorList.HonorUser[] m_rawHonorsInfo;

    public GameObject m_gameObj;
	private GameObject _objProp;

	private GameObject _btnGameData;
	private GameObject _btnHonoral;
	private GameObject _btnMatchList;
	private GameObject m_btnJoinGame;
	private GameObject m_btnWatchGame;
	private UILabel m_textnull;
	public bool m_isSelf = true;
	
	public List<HonoralHomePageItem> m_lstHonoralItem = new List<HonoralHomePageItem>();
	public UIPlayTween m_startTween;
	
	UILabel m_honoralNum;
	
	void InitButton()
	{
		_btnGameData = _OPLogicBase.GetGameObject("xuanze_honoral");
		_btnHonoral = _OPLogicBase.GetGameObject("rongyu_honoral");
		_btnMatchList = _OPLogicBase.GetGameObject("jilu_honoral");
		m_btnJoinGame =  _OPLogicBase.GetGameObject("anniu2");
		m_btnWatchGame =  _OPLogicBase.GetGameObject("anniu1");
		
		UIEventListener.Get(m_btnJoinGame).onClick = OnJoinGame;
		UIEventListener.Get(m_btnWatchGame).onClick = OnWatchGame;
		
		UIEventListener.Get(_btnGameData).onClick = OnGameData;
		UIEventListener.Get(_btnHonoral).onClick = OnHonoral;
		UIEventListener.Get(_btnMatchList).onClick = OnMatch;
	}

	public void OnJoinGame(GameObject go)
	{
		NetworkUpdater.instance.LoginWithFriend(PersonalHomePage.m_playerID);
	}
	
	public void OnWatchGame(GameObject go)
	{
		NetworkUpdater.instance.LoginWatchFriend(PersonalHomePage.m_playerID);

	}	
	
	public void OnGameData(GameObject go)
	{
		PersonalHomePage.Instance.GotoMainHomePage();
	}
	
	public void OnHonoral(GameObject go)
	{
		PersonalHomePage.Instance.GotoHonoralPage();
	}	
	
	public void OnMatch(GameObject go)
	{
		PersonalHomePage.Instance.GotoHomeGamePage();
	}

	public void Init()
	{
		_OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
		
		if(m_gameObj==null) {
			m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx2");
			_OPLogicBase.SetPanelRoot(m_gameObj);
		}
		m_info = UINetData.Instance.SelfPlayerDetailInfo;
		m_honoralNum = _OPLogicBase.GetUILabel("honoralnum_1");
		m_textnull = _OPLogicBase.GetUILabel("textnull");
		
		for(int i = 0; i < max_Count; i ++)
		{
			HonoralHomePageItem item = new HonoralHomePageItem(_OPLogicBase);
			
			// Item 0 keeps the template; the others are clones at zero offset, because the UIGrid
			// repositioning at the end of DoRefresh lays them out.
			if(i == 0)
			{
				
			}
			else
			{
				item.OnClone(0,0,i);
			}
			
			item.Init();
			m_lstHonoralItem.Add(item);
		}
		
	    InitButton();
		m_startTween = m_gameObj.GetComponent<UIPlayTween>();
		m_startTween.resetOnPlay = true;
	}
	
     public void OnShow()
	{
	    PersonalHomePage.Instance.OnCloseAll (PersonalHomePage.HomePageType.GameHonoral);
		DoRefresh();
		
		bool isOn = m_gameObj.activeSelf;
	    m_gameObj.SetActive(true);
		if(!isOn)
			m_startTween.Play(true);
		
		PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameHonoral;
	}
	
    public void OnClose()
	{
		m_gameObj.SetActive(false);
	}
	
	public void DoRefresh()
	{
		
		m_btnJoinGame.SetActive(false);
		m_btnWatchGame.SetActive(false);
		if(LocalDataManager.ID != PersonalHomePage.m_playerID)
		{
			m_btnJoinGame.SetActive(true);
			m_btnWatchGame.SetActive(true);
		}

		// All items are hidden first, so entries beyond the list stay hidden, as do all of them
		// when the list is null.
		for(int i = 0; i < max_Count; i ++)
		{
			HonoralHomePageItem item = m_lstHonoralItem[i];
			item.m_obj.SetActive(false);
		}

		PersonalHomePage.Instance.OnCheckSelfID();
		m_isSelf = PersonalHomePage.Instance.m_isSelf;
		usercmd.RetHonorList honorList = m_isSelf?UINetData.Instance.Honor:UINetData.Instance.OtherHonor;
		
		// With no list yet the method stops here, leaving the count label and the empty-list
		// message as they were.
		if(honorList == null)
		{
			return ;
		}
		
		bool isNullInfo = false;
		m_textnull.gameObject.SetActive(false);
		
		m_rawHonorsInfo = honorList.Honors.ToArray();
		
		// 设置头衔数量
		if (m_rawHonorsInfo == null)
		{
			m_honoralNum.text = string.Empty; 
			isNullInfo = true;
			
		}
		else if (m_rawHonorsInfo.Length == 0)
		{
			// 没有头衔
			m_honoralNum.text = string.Empty; 
		}else
		{
			m_honoralNum.text = "(" + m_rawHonorsInfo.Length.ToString() + ")";
		}
		
		// An empty list shows the no-honor message from language entry 1640.
		if( m_rawHonorsInfo.Length== 0 )
		{
			isNullInfo = true;
		}
		
		if(isNullInfo)
		{
			m_textnull.gameObject.SetActive(true);
			m_textnull.text = LanguageManager.GetLanguage("1640");
		}
		
		// Fills at most three items from the start of the list; e.g. five honors show the first
		// three while the count reads "(5)".
		for(int i = 0; i < m_rawHonorsInfo.Length && i < max_Count;i ++)
		{
			usercmd.RetHonorList.HonorUser info = m_rawHonorsInfo[i];
			HonoralHomePageItem item = m_lstHonoralItem[i];
			item.m_obj.SetActive(true);
			item.m_season.text = string.Format(LanguageManager.GetLanguage("1635"), info.Season);
			// Ranks 1 to 100 show entry 118 followed by the number; any other rank shows entry
			// 1681.
			if(info.Rank > 0 && info.Rank <= 100)
			{
				item.m_rank2.text = LanguageManager.GetLanguage("118") + info.Rank;
			}
			else
			{
				item.m_rank2.text = LanguageManager.GetLanguage("1681");
			}
			
			item.m_rank.text = LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID((int)info.Level));

	        // A medal shows its icon and hides the level widget; without one, the icon is disabled
	        // and the level widget is placed under the icon's parent.
	        if(info.Medal > 0)
			{
			    item.OnShowLevel(info, null);
				item.m_icon.enabled = true;
			    item.m_icon.spriteName = Config.ConfigObj.HonorConfig.GetHonorIconByID((int)info.Medal);
			}
			else
			{
				item.OnShowLevel(info, item.m_icon.transform.parent);
				item.m_icon.enabled = false;
			}
		}
		
		// All items share the template's parent grid; hideInactive leaves hidden items out and
		// repositionNow lays out the shown ones again.
		UIGrid _grid = m_lstHonoralItem[0].m_obj.transform.parent.GetComponent<UIGrid>();
        _grid.hideInactive = true;
	    _grid.repositionNow = true;
	}

	void OnClearList()
	{
		
	}
	
	/// <summary>
	/// Returns only when an error arrives with no message; otherwise the other player's list is
	/// replaced, even by null, and the page is redrawn.
	/// </summary>
	public void OnSetOtherHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
	{
		if(err!=null && msg == null)
			return ;
		
		UINetData.Instance.OtherHonor = msg;

		
		OnShow();
		
	}
	
	public void OnSetHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
	{
		if(err!=null && msg == null)
			return ;
		
		UINetData.Instance.Honor = msg;
		
		
		OnShow();
	}

}
