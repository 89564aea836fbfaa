/*
 * Shows the end-of-round ranking. Awake builds ten fixed rows. Each Open refills the rows from
 * PlayerManager.ResultRankDatas, writes a champion headline from the top two results and picks the
 * button set. Attention and Praise send follow and star requests; the reply handlers animate the
 * row and record its index, so a row cannot be followed or praised again until the next refresh
 * clears the lists.
 */
using System.Collections.Generic;
using System;
public class GameResultRankPanel : BaseUIPanel
{
	#region data
	/// <summary>
	/// Results past the tenth are never shown.
	/// </summary>
	private const int MAX_ITEMNUM = 10;
	public ResultUIItem[] RankItem;
	public UILabel TopInfo;
	public UISprite FlagSprite;

	private SelfResultUIItem selfItem;
	private UIScrollView curScrollView;

	private GameResultRankButton RestartName;
	private GameResultRankButton OverRoom;
	private GameResultRankButton Share;


	List<int> Attenionlist = new List<int>();
	List<int> Praiselist = new List<int>();
	//点赞和关注的item
	private ResultUIItem resultItem;

	#endregion
	#region override method

	public override void Awake()
	{
		base.Awake();
		curPanel = UIPanelType.GameResultRank;
		GameResultRankButton.SelfPanel = this;
		addScript();
	}

	private void addScript()
	{
		RankItem = new ResultUIItem[MAX_ITEMNUM];
		for (int i = 0; i < MAX_ITEMNUM; i++) 
		{
			RankItem[i] = new ResultUIItem(transform,i);
		}
		curScrollView = transform.Find("Root/ScrollGroup/Scroll").GetComponent<UIScrollView>();
		//自己的item
		selfItem = new SelfResultUIItem(transform.Find("Root/Self"));

		RestartName = transform.Find("Root/Group/Restart").gameObject.AddComponent<GameResultRankButton>();
		RestartName.Button = GameResultRankButton.ButtonType.RestartGame;
		OverRoom = transform.Find("Root/Group/Over").gameObject.AddComponent<GameResultRankButton>();
		// The Over button is also bound to RestartGame, so both buttons leave the room.
		OverRoom.Button = GameResultRankButton.ButtonType.RestartGame;
		Share = transform.Find("Root/Group/Share").gameObject.AddComponent<GameResultRankButton>();
		Share.Button = GameResultRankButton.ButtonType.ShareGame;
		TopInfo = transform.Find("Root/WinInfo").GetComponent<UILabel>();
		FlagSprite = Get<UISprite>(Get(TopInfo.transform, "Flag"));
	
	}
						 
	public override void Open()
	{
		base.Open();
		RefreshPanel();
	}
	#endregion

	#region main action
	//刷新面板
	private void RefreshPanel()
	{
		PlayerResultData top1data = null;
		PlayerResultData top2data = null;
		// If the manager holds no self result, the first displayed row flagged isPlayer is used
		// instead.
		PlayerResultData selfdata = PlayerManager.instance.SelfPlayerResultData;

		Attenionlist.Clear();
		Praiselist.Clear();
		string CityandCountry = string.Empty;
		int rankCount = PlayerManager.instance.ResultRankDatas.Count;
		// Fourteen results give 10 rows. Three results fill rows 0 to 2 and clear rows 3 to 9 with
		// null.
		int  rowCount= Math.Min(rankCount, MAX_ITEMNUM);
		if (rankCount > 0)
		{
			top1data = PlayerManager.instance.ResultRankDatas[0];
			top2data = rankCount >= 2 ? PlayerManager.instance.ResultRankDatas[1] : null;
			CityandCountry = top1data.CountryId+" "+ top1data.CityId;
			string championKey = TalkTool.Instance.GetRandomChampin(top1data, top2data);
			// The numeric placeholder is always replaced. Both ids give country and city names, a
			// country alone gives the country name, and any other case, both zero included, looks
			// up the city only.
			if (top1data.CountryId > 0 && top1data.CityId > 0)
			{
				CityandCountry = LanguageManager.GetLanguage(QQMath.GetCountryName((int)top1data.CountryId))+LanguageManager.GetLanguage(QQMath.GetCityStr((int)top1data.CityId))+"";
			}
			else if(top1data.CountryId>0 && top1data.CityId ==0)
			{
				CityandCountry = LanguageManager.GetLanguage(QQMath.GetCountryName((int)top1data.CountryId));
			}
			else 
			{
				CityandCountry = LanguageManager.GetLanguage(QQMath.GetCityStr((int)top1data.CityId))+"";
			}
			// A champion in a team gets key "719" with the team name. Otherwise the key is the
			// random champion text TalkTool picks from the top two.
			if(top1data.TeamID>0)
			{			
				TopInfo.text = LanguageManager.GetLanguage("719",
				                                           CityandCountry, NGUIText.StripSymbols(top1data.CurName),LanguageManager.GetLanguage(top1data.TeamID.ToString()));
			}
			else
			{
				TopInfo.text = LanguageManager.GetLanguage(championKey, CityandCountry, NGUIText.StripSymbols(top1data.CurName));
			}

		}
		else
		{
			TopInfo.text = "...";
		}
		for (int i = 0; i < MAX_ITEMNUM; i++) 
		{
			if( rowCount> i)
			{	
				RankItem[i].SetRankData(PlayerManager.instance.ResultRankDatas[i]);
				if(PlayerManager.instance.ResultRankDatas[i].isPlayer&&selfdata==null)
				{
					selfdata = PlayerManager.instance.ResultRankDatas[i];
				}
			}
			else
			{
				RankItem[i].SetRankData(null);
			}
		}
		
		// A room that was not really the player's own shows only Over; otherwise Restart and Share
		// are shown.
		if(!PlayerManager.instance.EndRoomisRealSelf)
		{
			RestartName.gameObject.SetActive(false);
			Share.gameObject.SetActive(false);
			OverRoom.gameObject.SetActive(true);
		}else
		{
			OverRoom.gameObject.SetActive(false);
			RestartName.gameObject.SetActive(true);
			Share.gameObject.SetActive(true);
		
		}
		selfItem.SetRankData(selfdata);
		if (curScrollView != null)
		{
			curScrollView.ResetPosition();
		}
	}

	public void RestartGame()
	{
		PlayerManager.instance.LeaveRoom();
		NetworkUpdater.instance.OnIosComment();
	}

	public void ShareGame()
	{
		ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(true);
		ShareUIPopPanel.EndType = 1;
		UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
	}


	public void Attention(int _index)
	{

		if (RankItem.Length > _index && RankItem[_index].Data != null&&!Attenionlist.Contains(_index))
		{
			// Each reply animates and records the row it was asked for, even after a later tap.
			ResultUIItem item = RankItem[_index];
			NetworkUpdater.instance.HttpAddFollow(msg => { resultItem = item; AttentionAimation(msg); }, RankItem[_index].Data.ID);
		}
	}

	public void Praise(int _index)
	{
		Debuger.Log("Praise"+_index);
		if (RankItem.Length > _index && RankItem[_index].Data != null&&!Praiselist.Contains(_index))
		{
			ResultUIItem item = RankItem[_index];
			NetworkUpdater.instance.HttpAddStar(msg => { resultItem = item; PraiseAimation(msg); }, RankItem[_index].Data.ID);
		}
	}

	/// <summary>
	/// Only ErrorCodeOkay has an effect, so after any other code the row can be tapped again.
	/// </summary>
	private void AttentionAimation(usercmd.RetErrorMsg msg)
	{

		ResultCode result = (ResultCode)msg.RetCode;
		switch (result)
		{
			case ResultCode.ErrorCodeOkay:
				resultItem.PlayAttention();
				// Stores the row's rank label minus one; label "3" stores 2, which Attention then
				// compares with the tapped index.
				Attenionlist.Add(int.Parse(resultItem.Rank.text)-1);
				break;
		}
	}
	
	private void PraiseAimation(usercmd.RetErrorMsg msg)
	{

		Debuger. Log("PraiseAimation"+msg.RetCode);
		ResultCode result = (ResultCode)msg.RetCode;
		switch (result)
		{
			case ResultCode.ErrorCodeOkay:
				resultItem.PlayStar();
				Praiselist.Add(int.Parse(resultItem.Rank.text)-1);
				break;
		}
	}



	#endregion
}
