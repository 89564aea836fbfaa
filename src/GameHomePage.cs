/*
 * Shows up to ten match records from UINetData, with an honor count and navigation buttons. Init
 * binds the panel once and builds the rows from one template row. OnSetMatchList stores the server
 * reply in UINetData and calls OnShow, which closes the other home pages, runs DoRefresh and
 * reveals the panel. DoRefresh reads UINetData and PersonalHomePage, so Init must run first and
 * that data must already be filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameHomePage
{
	/// <summary>
	/// Number of rows built in Init, and the most records DoRefresh displays.
	/// </summary>
	private const int Max_RaceRecord = 10;
	
    public GameObject m_gameObj;
	private OPLogicBase _OPLogicBase;
	
	private GameObject _btnGameData;
	private GameObject _btnHonoral;
	private GameObject _btnMatchList;
	private GameObject m_btnJoinGame;
	private GameObject m_btnWatchGame;
	private UILabel m_honoralNum;
	
	public List< MatchHomePageItem > m_lstMatchHomePageItem = new List< MatchHomePageItem >();
	public UIPlayTween m_startTween;
	
	/// <summary>
	/// Wires the tab and friend buttons found under the panel root that Init set; tab clicks hand
	/// navigation to PersonalHomePage.
	/// </summary>
	private void InitButton()
	{
		_btnGameData = _OPLogicBase.GetGameObject("xuanze_game");
		_btnHonoral = _OPLogicBase.GetGameObject("rongyu_game");
		_btnMatchList = _OPLogicBase.GetGameObject("jilu_game");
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
	
	/// <summary>
	/// The m_gameObj check limits the lookups and row creation to the first call, so later calls
	/// add no rows.
	/// </summary>
	public void Init()
	{
		_OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
		
		if(m_gameObj==null) {
			m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx3");
			_OPLogicBase.SetPanelRoot(m_gameObj);

			m_honoralNum = _OPLogicBase.GetUILabel("honoralnum");
			
			for(int i = 0; i < Max_RaceRecord; i ++)
			{
				MatchHomePageItem item = new MatchHomePageItem(_OPLogicBase);
				
				
				// Row 0 keeps the template object itself; row i is a clone moved -71.875·i on y,
				// so row 3 sits 215.625 below the template.
				if(i == 0)
				{
					
				}
				else
				{
					//posx,posy,index
					item.OnClone(0,-71.875f,i);
				}
				
				item.Init();
				m_lstMatchHomePageItem.Add(item);
			}

		    InitButton();
			m_startTween = m_gameObj.GetComponent<UIPlayTween>();
			m_startTween.resetOnPlay = true;
		}
	}
	
    /// <summary>
    /// The intro tween plays only when the panel was hidden before, so refreshing a page that is
    /// already visible does not replay it.
    /// </summary>
    public void OnShow()
	{
	    PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.GameMatchRecord);
		DoRefresh();
		
		bool isOn = m_gameObj.activeSelf;
	    m_gameObj.SetActive(true);
		if(!isOn)
			m_startTween.Play(true);
		
		PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameMatchRecord;
		
	}
	
    public void OnClose()
	{
		m_gameObj.SetActive(false);
	}
	
	int Compare(usercmd.RetMatchList.MatchData one, usercmd.RetMatchList.MatchData two)
	{
		return (int)(one.Time - two.Time);
	}
	
	public void DoRefresh()
	{
		// Join and watch show only when the open page belongs to another player than the local
		// one.
		m_btnJoinGame.SetActive(false);
		m_btnWatchGame.SetActive(false);
		if(LocalDataManager.ID != PersonalHomePage.m_playerID)
		{
			m_btnJoinGame.SetActive(true);
			m_btnWatchGame.SetActive(true);
		}
		
		PersonalHomePage.Instance.OnCheckSelfID();
		
		usercmd.RetHonorList honor = PersonalHomePage.Instance.m_isSelf?UINetData.Instance.Honor:UINetData.Instance.OtherHonor;

		if(honor == null)
		{
			m_honoralNum.text = string.Empty;
		}
		else
		{
			// A nonzero count is shown in parentheses, e.g. 3 honors give "(3)"; null or empty
			// honor data leaves the label blank.
			if(honor.Honors.Count > 0 )
			{
				m_honoralNum.text = "(" + honor.Honors.Count.ToString() + ")";
			}
			else
			{
				m_honoralNum.text = string.Empty;
			}
		}	
		
		
		// Every row is hidden first, so rows beyond a shorter or missing list stay hidden.
		for(int i = 0; i < Max_RaceRecord; i ++)
		{
			MatchHomePageItem item = m_lstMatchHomePageItem[i];
			item.m_obj.SetActive(false);
		}			
		
		if( UINetData.Instance.MatchList != null  && UINetData.Instance.MatchList.Datas != null)
		{
			// The rows show the last maxShowRecord records of the sorted list, the most recent ones.
			int maxShowRecord = Math.Min(UINetData.Instance.MatchList.Datas.Count,Max_RaceRecord);
			
			List<usercmd.RetMatchList.MatchData> matches = UINetData.Instance.MatchList.Datas;
			
			// Sorts UINetData's own list in place by ascending Time, so the newest records end up
			// last.
			matches.Sort(Compare);
			
			for(int i = 0; i < matches.Count; i ++)
			{
				if(i < Max_RaceRecord)
				{
					// With 15 records maxShowRecord is 10 and row i shows record 5+i; with 4
					// records rows 0 to 3 show records 0 to 3.
					usercmd.RetMatchList.MatchData matchdata = matches[matches.Count - maxShowRecord + i];
					
					MatchHomePageItem item = m_lstMatchHomePageItem[i];					
					
					item.m_obj.SetActive(true);

					// 昵称
					item.m_playeName.text = matchdata.NickName.ToString();
					// 蘑菇数量
					item.m_colorBean.text = matchdata.Money.ToString();
					// 时间
					item.m_dateTime.text = QQMath.FormatUnixTime(matchdata.Time.ToString());
					// 吃掉人数
					item.m_eatNum.text = matchdata.EatNum.ToString();
					// 存活时间
					item.m_lifeTime.text = QQMath.GetTime(matchdata.LiveTime);
					// 体重
					item.m_weight.text =QQMath.GetWight(matchdata.Weight);
					// 初始排名在第几
					item.m_rank.text = matchdata.Rank.ToString();	
					
					// PassIcon is used when it is set; otherwise the numeric Icon becomes the
					// texture name.
					string icon = matchdata.PassIcon;	
					if(string.IsNullOrEmpty(icon))
					{
						icon = matchdata.Icon.ToString();
					}
						
					_OPLogicBase.OnChangeUITexture(icon, item.m_playerPic);
					
                	// Replaces the date text set above: Time above 1000000000 goes through
                	// FormatUnixTime, smaller values through GetOldTime.
                	if(matchdata.Time > 1000000000)
					{
						item.m_dateTime.text = QQMath.FormatUnixTime(matchdata.Time.ToString());
					}
					else
					{
						item.m_dateTime.text = QQMath.GetOldTime(matchdata.Time);
					}
					
					// A zero money value shows "--" and hides the bean icon.
					item.m_colorBean.text = matchdata.Money==0?"--":matchdata.Money.ToString();					
					item.m_douObj.gameObject.SetActive(matchdata.Money==0?false:true);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the clones from index 1 up, leaving the template object at index 0 in the scene,
	/// then empties the list.
	/// </summary>
	private void OnClearList()
	{
		for(int i = 1; i< m_lstMatchHomePageItem.Count;i++)
		{
			UnityEngine.GameObject.Destroy(m_lstMatchHomePageItem[i].m_obj);
		}
		m_lstMatchHomePageItem.Clear();
	}
	

	/// <summary>
	/// Returns only when an error arrives with no message; otherwise the reply, even a null one,
	/// replaces UINetData.MatchList and the page is redrawn.
	/// </summary>
	public void OnSetMatchList(usercmd.RetMatchList msg, usercmd.RetErrorMsg err)
	{
		if(err!=null && msg == null)
			return ;
		
		UINetData.Instance.MatchList = msg;

		
		OnShow();
	}
}
