/*
 * Receives decoded server replies for login, social stats, follow and fan lists, rankings and
 * profile views, stores each in the shared UINetData singleton, then refreshes or switches the
 * matching UI panel. Each handler takes the reply and an error object. Most return early only when
 * an error arrives without a reply, while the relation-stat handlers return on any error or on a
 * missing reply. Login chains calls: OnRecordIDAndAccountLogo records the account, then requests
 * relation stats and self detail info, whose replies come back through handlers here. Two Action
 * fields let other code run a step after particular replies.
 */
using System;
using UnityEngine;

public class PlayerHandle
{

    /// <summary>
    /// Invoked by SelfDetailInfo after the self detail reply is stored, then cleared, so each
    /// assignment runs at most once.
    /// </summary>
    public Action OnSelfDetailInfo;
    /// <summary>
    /// Invoked by RequestRelationInGameName after each relation-stat reply and never cleared here,
    /// so it fires again on every later reply.
    /// </summary>
    public Action OnRelationInGameName;
    private PlayerHandle() { }

    private static PlayerHandle _instance = null;
    /// <summary>
    /// 实例
    /// </summary>
    /// <returns></returns>
    public static PlayerHandle Instance
    {
        get
        {
            // Created lazily on first access; the constructor is private, so this property is the
            // only way to obtain an instance.
            if (_instance == null)
            {
                _instance = new PlayerHandle();
            }

            return _instance;
        }
    }

    #region 第一遍注册信息

    //对注册返回的信息进行解析保存
    public void OnRecordIDAndAccount(usercmd.RetLoginMsg msg, usercmd.RetErrorMsg err)
    {

        //第一次因为名字已经注册过了 就不用保存返回的信息了
        if (err != null && msg == null)
        {
            // Logs the error code and records nothing; this path is taken only when an error
            // arrives without a reply.
            Debuger.Log(err.RetCode.ToString());
         

            return;
        }

        //记录ID
        LocalDataManager.ID = msg.Id;
        //记录账号
        LocalDataManager.PlayerAccount = msg.Account;
        //如果是登录
        if (NetworkUpdater.LogoPassword.Length > 0)
        {
            // A non-empty pending login password is copied into the stored password and both
            // pending login fields are emptied, so AddAccount below saves it and a later reply
            // skips this step.
            LocalDataManager.PlayerPassword = NetworkUpdater.LogoPassword;
            NetworkUpdater.LogoAccount = string.Empty;
            NetworkUpdater.LogoPassword = string.Empty;
        }

        //添加账号信息
        LocalDataManager.AddAccount(msg.Id.ToString(), LocalDataManager.PlayerAccount, LocalDataManager.PlayerPassword);
        //连接组队服
        NetworkUpdater.instance.ConnectTeamSever();
        NetworkUpdater.instance.CheckTeamSeverOpenTime(false);
        Debuger.Log("Account:" + msg.Account);

        ShareTool.Instance.QRInit();
       
        if (msg.Reward != null)
        {
            SeaconRewoardPanel.instance.Show(msg.Reward);

        }
        //保存设置
        PlayerPrefs.Save();
      
    }

    //对返回的社交服务器的信息的解析及保存
    public void RequestRelationStarGame(usercmd.RetRelationStat msg)
    {
        //这里请求主界面玩家数据
        UINetData.Instance.RelationStat = msg;

        // Server values are increments added to the local totals rather than replacing them:
        // FansNum 10 with FansAddNum 3 becomes 13. Each unsigned increment is cast to int before
        // adding.
        LocalDataManager.AttentionNum += (int)msg.FollowAddNum;
        LocalDataManager.FansNum += (int)msg.FansAddNum;
        LocalDataManager.EnemyNum += (int)msg.BlackAddNum;
        LocalDataManager.PraiseNum += (int)msg.StarAddNum;
    }

    //登录后第一次进入游戏
    public void OnRecordIDAndAccountLogo(usercmd.RetLoginMsg msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        // The login reply is passed on unchanged, so ID, account and reward handling finish before
        // the two follow-up requests below are sent.
        this.OnRecordIDAndAccount(msg, err);
        // The relation-stat reply returns through RequestRelationInGameNameLogo and the self
        // detail reply through SelfDetailInfo, which also runs any pending OnSelfDetailInfo
        // action.
        NetworkUpdater.instance.HttpReRelationStat(RequestRelationInGameNameLogo, true);
        NetworkUpdater.instance.HttpReqDetailInfoSelf(SelfDetailInfo);


    }

    public void RequestRelationInGameNameLogo(usercmd.RetRelationStat msg, usercmd.RetErrorMsg err)
    {
        // Unlike most handlers here, relation-stat replies are dropped on any error or on a
        // missing message.
        if (err != null || msg == null)
        {
            return;
        }
        RequestRelationStarGame(msg);



    }

    #endregion

    #region 第二遍注册操作

    //进入个人中心
    public void DetailInfo(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        // The reply is stored as the player's own detail before ChangePanel, so it is in place
        // when the personal center opens.
        UINetData.Instance.SelfPlayerDetailInfo = msg;
        UICenter.instance.ChangePanel(UIPanelType.PersonalCenter);
    }

    //用于返回社交服务器 然后进入社交界面
    public void RequestRelation(usercmd.RetRelationStat msg, usercmd.RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        //请求关注列表去即可
        RequestRelationStarGame(msg);
        // The follow list is requested only after the counters are updated; its reply goes to
        // FollowList, which sorts it and opens the relation panel.
        NetworkUpdater.instance.HttpReqFollowList(FollowList);
    }

    //关注列表
    public void FollowList(usercmd.RetFollowList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.WorldFollowList = msg;
        // The stored list is sorted in place with the follow-user Compare below before the
        // relation panel opens.
        UINetData.Instance.WorldFollowList.players.Sort(Compare);
        UICenter.instance.ChangePanel(UIPanelType.Relation);
    }

    #endregion

    #region 请求排行榜

    public void RequestEatNumRankListGameName(usercmd.RetEatNumRankList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.EatNumList = msg;

        UICenter.instance.ChangePanel(UIPanelType.Rank);
        // Reset runs only when a rank panel instance exists after the change.
        if (RankPanel.Instance != null)
        {
            RankPanel.Instance.Reset();
        }
    }

    #endregion

    #region 刷新信息

    public void SelfDetailInfo(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.SelfPlayerDetailInfo = msg;
    
        if (this.OnSelfDetailInfo != null)
        {
            this.OnSelfDetailInfo();
            this.OnSelfDetailInfo = null;
        }
    }

    #endregion
    #region PersionCenter
    #region 个人详细信息
    public void DetailInfoInPersion(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.SelfPlayerDetailInfo = msg;
        // Stores into the same field as SelfDetailInfo but redraws the personal info tab of the
        // open personal center instead of changing panels.
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
    }
    #endregion

    #region 比赛纪录
    public void RunMatchList(usercmd.RetMatchList msg, usercmd.RetErrorMsg err)
    {

        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.MatchList = msg;
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.RaceRecord);
    }
    #endregion

    #region 成就分享
    public void Honor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
    {

        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.Honor = msg;
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.Honor);
    }
    #endregion

    #region 礼物纪录
    public void GiftRecord(usercmd.RetGiftList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.Gift = msg;
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.GiftRecord);
    }
    #endregion

    #endregion


    #region 刷新关注列表
    public void RequestRelationRetrunAddAttention(usercmd.RetRelationStat msg, usercmd.RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        RequestRelationStarGame(msg);
        // After the counters are updated from the new stat, the relation panel requests its data
        // again.
        RelationPanel.Instance.ReQuestData();

    }
    #region 关注排序
    /// <summary>
    /// Follow-list order: when both users share a State and both have a non-empty Msg, they sort
    /// ascending by the number before the first comma in Msg; otherwise by State, highest first.
    /// Example: Msg "300,a" sorts before "1200,b" at equal State, and State 2 sorts before State 1.
    /// Equal States where either Msg is empty compare as equal.
    /// </summary>
    private int Compare(usercmd.RetFollowList.FollowUser one, usercmd.RetFollowList.FollowUser two)
    {
        if(two.State==one.State&&!string.IsNullOrEmpty(one.Msg)&&!string.IsNullOrEmpty(two.Msg))

            return UInt64.Parse(one.Msg.Split(',')[0]).CompareTo(UInt64.Parse(two.Msg.Split(',')[0]));
        else
            return (int)two.State - (int)one.State;
    }
    #endregion
    //强制刷新
    public void OnFollowList(usercmd.RetFollowList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        // Same storage and sort as FollowList, but redraws the already open relation panel instead
        // of switching to it.
        UINetData.Instance.WorldFollowList = msg;
        UINetData.Instance.WorldFollowList.players.Sort(Compare);
        RelationPanel.Instance.DrawFollowList(true);
    }

    #region 粉丝排序
    /// <summary>
    /// Fans are ordered by State alone, highest first: State 3 comes before State 1.
    /// </summary>
    private int Compare(usercmd.RetFansList.FanUser one, usercmd.RetFansList.FanUser two)
    {
        return (int)two.State - (int)one.State;
    }
    #endregion
    //强制刷新
    public void OnFansList(usercmd.RetFansList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.FanList = msg;
        UINetData.Instance.FanList.players.Sort(Compare);
        RelationPanel.Instance.DrawFansList(true);
    }

    //强制刷新
    public void OnBackList(usercmd.RetBlackList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        // The black list is stored unsorted, unlike the follow and fan lists.
        UINetData.Instance.BlackList = msg;
        RelationPanel.Instance.DrawBlackList(true);
    }



    //查看玩家
    public void OnRequsetOtherPersonInfoPop(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {

        if (err != null && msg == null)
        {

            return;
        }

        UINetData.Instance.OtherPlayerDetailInfo = msg;

        //点击了其他玩家的详细信息，下次就要查看的是其他玩家
        PersonalHomePage.m_playerID = msg.Id;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }

    //查看玩家排行
    public void OnRequsetRaceRecord(usercmd.RetMatchList msg, usercmd.RetErrorMsg err)
    {
        // Any error returns; a missing list still proceeds after the warning, so MatchList becomes
        // null and the race record tab is redrawn with it.
        if (err != null)
        {
            return;
        }

        if (msg == null)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("239"), PopMessageUIItem.PopType.Warning);
        }

        UINetData.Instance.MatchList = msg;

        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.RaceRecord);
    }

    //查看玩家详细信息
    public void OnRequsetOtherPersonInfo(usercmd.RetDetailInfo msg, usercmd.RetErrorMsg err)
    {

        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.OtherPlayerDetailInfo = msg;

        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.PersonInfo);
        WatchAccoutPopPanel.Instance.RefreshAttent();
    }

    //关注玩家从详细信息预览中 
    public void OnAttention(usercmd.RetErrorMsg msg)
    {
        // Only a successful reply changes the cached follow flag.
        if (msg != null && (ResultCode)msg.RetCode == ResultCode.ErrorCodeOkay)
        {
            // Sets the flag on the cached other-player detail that the info handlers above store,
            // then refreshes the popup from it.
            UINetData.Instance.OtherPlayerDetailInfo.IsFollow = true;

            WatchAccoutPopPanel.Instance.RefreshAttent();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("240"), PopMessageUIItem.PopType.Success);
        }
    }

    //取消关注玩家
    public void OnCancelAttention(usercmd.RetErrorMsg msg)
    {
        // Mirror of OnAttention: only a success code clears the follow flag; a null or failed
        // reply changes nothing and shows no message.
        if (msg != null && (ResultCode)msg.RetCode == ResultCode.ErrorCodeOkay)
        {
            UINetData.Instance.OtherPlayerDetailInfo.IsFollow = false;
            WatchAccoutPopPanel.Instance.RefreshAttent();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("243"), PopMessageUIItem.PopType.Success);
        }
    }

    /// <summary>
    /// 用于第二次请求的时候 刷新主界面的数据
    /// </summary>
    public void RequestRelationInGameName(usercmd.RetRelationStat msg, usercmd.RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        RequestRelationStarGame(msg);
        if (this.OnRelationInGameName != null)
        {
            this.OnRelationInGameName();
        }
    }

    //服务器检测 策划添加 -> 2016/8/1
    public void CheckFollows(usercmd.RetCheckFollows msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.CheckFollows = msg; 

        PlayerManager.instance.SetEndAttention();
    }

    #endregion

    #region 更新排行信息

    //请求玩家成长值列表
    public void RequestEatNumRankList(usercmd.RetEatNumRankList msg, usercmd.RetErrorMsg err)
    {
        // Each rank-list handler stores its own list and calls UpdatePage on the open rank panel,
        // unlike RequestEatNumRankListGameName, which first switches to the rank panel and resets
        // it.
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.EatNumList = msg;
        
        RankPanel.Instance.UpdatePage();
    }

    //请求玩家粉丝数目列表
    public void RequestFanNumRankList(usercmd.RetFansNumRankList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.FanNumList = msg;

        RankPanel.Instance.UpdatePage();
    }

    //请求玩家赞次数目列表
    public void RequestStarNumRankList(usercmd.RetStarsNumRankList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.StarNumList = msg;

        RankPanel.Instance.UpdatePage();
    }

    public void RequestLevelRankList(usercmd.RetGLevelRankList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.LevelRankList = msg;

        RankPanel.Instance.UpdatePage();
    }
    #endregion

    #region 获得其他玩家成就信息

    public void OtherHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
    {

        if (err != null && msg == null)
        {
            return;
        }

        UINetData.Instance.OtherHonor = msg;
        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.Honor);
    }
    #endregion

    #region 获取其他玩家的礼物纪录
    public void OtherGiftRecord(usercmd.RetGiftList msg, usercmd.RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.OtherGift = msg;
        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.GiftRecord);
    }
    #endregion

    #region 获取闪电邀请券 
    public void OnRetQuickTicket(usercmd.RetQuickTicket ticket, usercmd.RetErrorMsg msg)
    {
        // The ticket count changes only when there is no error and a ticket reply; the unsigned
        // count is cast to int.
        if (msg == null && ticket != null)
        {
            UINetData.Instance.TicketCount = (int)ticket.TicketNum;
        }
      

    }
    #endregion
    #region 返回个人首页生涯信息

    public void PersonalHome(usercmd.RetRelationStat stat, usercmd.RetErrorMsg msg)
    {
        // Stores the stat reply without touching the local counters that RequestRelationStarGame
        // increments, then refreshes the personal home page.
        if (msg == null && stat != null)
        {
            UINetData.Instance.RelationStat = stat;
            PersonalHomePage.Instance.SetStat();
        }

    }
    #endregion
}
