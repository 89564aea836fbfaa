/*
 * Shows one page of the open player's lover list, ten rows at a time, with the total love count
 * and paging arrows. OnSetLoverList stores the server page in UINetData and requests the player's
 * detail info. OnGetHostPlayerInfo stores that reply in m_DetailInfo, sets the total and calls
 * OnShow, which runs DoRefresh. DoRefresh reads m_DetailInfo, so that reply has to arrive before
 * the page is drawn. The arrows change m_nCurPage and ask PersonalHomePage to reload the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoverHomepage
{
	
	private const int max_pageNum = 10;
	public GameObject m_gameObj;
	

	public GameObject m_objLeft;
	public GameObject m_objRight;
	public UILabel m_totalLoveNum;
	private UILabel m_loverpagenum;
	public int max_page_count;
	
	private OPLogicBase _OPLogicBase;
	private usercmd.RetLoveList _loveList;
	private GameObject m_btnloveback;
	private UILabel m_textLabel;
	private usercmd.RetDetailInfo m_DetailInfo;
	
	public int m_nPushPage = max_pageNum;
    public int m_nCurPage = 1;
    public int m_nShowPageNum = 1;
   
   	private List<LoverHomePageItem> m_lstLoverHomePageItem = new List<LoverHomePageItem>();
    private List<FansHeadItem> m_lstFansHeadItem = new List<FansHeadItem>();
    public UIPlayTween m_startTween;

	public void Init()
	{
		_OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
		
		if(m_gameObj==null) {
			m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy2");
          	_OPLogicBase.SetPanelRoot(m_gameObj);
			
			m_objLeft = _OPLogicBase.GetGameObject("fy_1");
			m_objRight = _OPLogicBase.GetGameObject("fy_2");
		    m_totalLoveNum = _OPLogicBase.GetUILabel("UILabel_26");
		    m_loverpagenum = _OPLogicBase.GetUILabel("loverpagenum");
			m_btnloveback = _OPLogicBase.GetGameObject("btnloverback");
			m_textLabel = _OPLogicBase.GetUILabel("wuerenLabel_1");
			
			m_startTween = m_gameObj.GetComponent<UIPlayTween>();
			m_startTween.resetOnPlay = true;

			UIEventListener.Get(m_btnloveback).onClick = OnClickBackMainPage;
			UIEventListener.Get(m_objLeft).onClick = OnClickLeft;
			UIEventListener.Get(m_objRight).onClick = OnClickRight;
			
			for(int i = 0; i < max_pageNum; i ++)
			{
				LoverHomePageItem item = new LoverHomePageItem(_OPLogicBase);
							
				// Rows form two lines of five: row 0 is the template, rows 1 to 4 move 170·i
				// right, and rows 5 to 9 move 170·(i-5) right and 183 down, so row 7 sits at (340,
				// -183).
				if(i == 0)
				{
					
				}
				else if(i > 4)
				{
					int index = i - 5;
					//posx,posy,index
					item.OnClone(170,-183,index,1,i);
				}
				else
				{
					//posx,posy,index
					item.OnClone(170,0,i,0,i);
				}
				
				item.Init();
				m_lstLoverHomePageItem.Add(item);
			}
			
			// Six fan heads, each clone placed 100·i left of the template.
			for(int i = 0; i < 6; i ++)
			{
				FansHeadItem item = new FansHeadItem(_OPLogicBase);
				if(i != 0)
				{
					//posx,posy,index
					item.OnClone(-100,0,i);
				}
				item.Init();
				m_lstFansHeadItem.Add(item);
			}
			
		}
	}
	
	/// <summary>
	/// The list is reloaded even when already on page 1; the right arrow reloads only when a later
	/// page exists, using max_page_count from the last DoRefresh.
	/// </summary>
	public void OnClickLeft(GameObject go)
	{
			if(m_nCurPage > 1)
			{
				m_nCurPage--;
			}
			
			PersonalHomePage.Instance.GotoLoverlistPage();
	}
	
	public void OnClickRight(GameObject go)
	{
		if(m_nCurPage < max_page_count)
		{
			m_nCurPage++;
			PersonalHomePage.Instance.GotoLoverlistPage();
		}
	}
	
	public void OnClickBackMainPage(GameObject go)
	{
		PersonalHomePage.Instance.GotoHostLovePage(PersonalHomePage.m_playerID);
	}
	
	public void OnShow()
	{
	    PersonalHomePage.Instance.OnCloseAll (PersonalHomePage.HomePageType.HostLoveList);
		DoRefresh();
		
		bool isOn = m_gameObj.activeSelf;
	    m_gameObj.SetActive(true);
		if(!isOn)
			m_startTween.Play(true);
		
		PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.HostLoveList;
		
	}
	
	/// <summary>
	/// Resets to page 1 so the next opening starts from the first page.
	/// </summary>
	public void OnClose()
	{
		for(int i = 0; i < m_lstFansHeadItem.Count; i ++)
		{
			FansHeadItem item = m_lstFansHeadItem[i];
			item.m_obj.SetActive(false);
		}
		
		if(m_gameObj!=null)
			m_gameObj.SetActive(false);
			
		m_nCurPage = 1;
	}
	
	public void DoRefresh()
	{
			m_nShowPageNum = (int)UINetData.Instance.LoveList.RowCount;
			max_page_count = 20;
			int rowCount = (int)UINetData.Instance.LoveList.RowCount;
			// The empty message depends on whether the open player is the local player (entry
			// 1813) or someone else (entry 1814).
			if(rowCount == 0)
			{
				string emptyText = string.Empty;
				if(m_DetailInfo.Id == LocalDataManager.ID )
				{
					emptyText = LanguageManager.GetLanguage("1813");
				}
				else
				{
					emptyText = LanguageManager.GetLanguage("1814");
				}
				
				m_textLabel.text = emptyText;
			}
			else
			{
				m_textLabel.text = string.Empty;
			}
		
			// The page count is rowCount divided by ten, rounded up, and at least 1: 23 rows give
			// 3 pages, 20 give 2, 0 gives 1.
			if (rowCount % max_pageNum != 0)
			{
				max_page_count = rowCount / max_pageNum + 1;
			}
			else
			{
				max_page_count = rowCount / max_pageNum;
			}
			
			
			if(max_page_count == 0)
			{
				max_page_count = 1;
			}
			
			// Shows the server's page number over the page count, e.g. "2/3".
			m_loverpagenum.text = UINetData.Instance.LoveList.PageNum.ToString() + "/"+ max_page_count.ToString();
			
			
			for(int i = 0; i < max_pageNum; i ++)
			{
				m_lstLoverHomePageItem[i].m_obj.SetActive(false);
			}
			
			
			// One row per entry of the current page; the ten rows allow at most ten entries.
			for(int i = 0; i < UINetData.Instance.LoveList.Data.Count; i ++)
			{
				usercmd.RetLoveList.LoveUser user = UINetData.Instance.LoveList.Data[i];
				LoverHomePageItem item = m_lstLoverHomePageItem[i];
				item.m_obj.SetActive(true);
				
			   	string icon = _OPLogicBase.GetIconName(user);
			
			   	_OPLogicBase.OnChangeUITexture(icon, item.m_playerPic);
				
				item.m_playerName.text = user.Account;
				item.m_loveNum.text = user.LoveNum.ToString();
				item.m_playerID = user.Id;
				
				// State 0 shows the offline sprite; any other value shows the online one.
				if(user.State == 0)
				{
					item.OffLine();
				}
				else
				{
					item.OnLine();
				}
			}
	}
	
	public void OnSetLoverList(usercmd.RetLoveList msg, usercmd.RetErrorMsg err)
	{
		if(err!=null && msg == null)
			return ;
		
		
		UINetData.Instance.LoveList = msg;
		_loveList = UINetData.Instance.LoveList;
		
		// The detail request carries OnGetHostPlayerInfo as its callback, which continues the
		// display.
		NetworkUpdater.instance.HttpReqDetailInfo(OnGetHostPlayerInfo, PersonalHomePage.m_playerID);
	}
   
	public void OnGetHostPlayerInfo(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
	{
		if(err!=null && msg == null)
			return ;
		
		m_DetailInfo = msg;
		
		// Only a positive total is printed; otherwise the label reads "0".
		if(m_DetailInfo.LoveNum > 0)
		{
			m_totalLoveNum.text = m_DetailInfo.LoveNum.ToString(); 
		}
		else
		{
			m_totalLoveNum.text = "0";
		}

		for(int i = 0; i < m_lstFansHeadItem.Count; i ++)
		{
			FansHeadItem item = m_lstFansHeadItem[i];
			item.m_obj.SetActive(false);
		}
		
		OnShow();
	}
}
