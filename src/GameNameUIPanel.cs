/*
 * Runs the game's name-entry screen. It wires each button to a GameNameButton role, fills the
 * server popup from ServerConfig and pings every server so its label shows latency. It saves the
 * chosen server in LocalDataManager and points NetworkUpdater at it. It also blocks team and flash
 * features when the server's res string lacks their flags, and keeps the relation and
 * personal-center badges up to date. Awake must run before Open, because Open uses PInfo and the
 * buttons. SetPopList fills config, which ChangeServer, PingToSever, StartGame, Invide and
 * FlashPanel all read by the popup's current data key.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;
public class GameNameUIPanel : BaseGameNameUIPanel
{
	#region data
	/// <summary>
	/// Each item's display text is in items and its server config key is in itemData, with both at
	/// the same index; ServerCheck and NetSever.ID rely on that shared index.
	/// </summary>
	public UIPopupList popList;
	private GameObject redObj;
	private GameObject PersonredObj;
	private UILabel redNum;
	private Transform Box;
	private GameObject PInfo;
	//邀请
	private GameObject InvideButton;
	private GameObject FlashButton;
	private UISprite InvideSprite;
	private UISprite FlashSprite;
	private UITexture PlayerIcon;
	private UILabel PlayerName;
	/// <summary>
	/// Set by SetPopList. While it is null, the openteam and openflash checks in StartGame, Invide
	/// and FlashPanel are skipped.
	/// </summary>
	Dictionary<string, Config.ConfigObj.ServerConfig> config;
	/// <summary>
	/// Result of one server ping: Key is the config key, ID is its index in the popup, delay is the
	/// scaled elapsed time, and Best is 1 only when the server answered "1".
	/// </summary>
	private class NetSever
	{
		public string Key;
		public int ID;
		public int delay;
		public int Best;

		public NetSever(string key,int id, int time,int best)
		{
			Key = key;
			ID = id;
			delay = time;
			Best = best;
		}
	}
	#endregion

	#region override method
	public static GameNameUIPanel instance = null;
	/// <summary>
	/// Wires the widgets, then builds the server list, and only then registers the PlayerHandle
	/// callbacks. Those callbacks are plain assignments, so they replace any handler set earlier.
	/// </summary>
	public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPanelType.GameName;
        GameNameButton.SelfPanel = this;

        // The indexed path reads ObjectList entries up to 19, so the check for more than one entry
        // does not guarantee those indices exist. The else branch looks children up by path
        // instead, and leaves the player widgets unset.
        if (ref_obj != null && ref_obj.ObjectList.Count>1)
        {           
            Box = ref_obj.ObjectList[4].transform;
            PInfo = ref_obj.ObjectList[5];
            popList = ref_obj.ObjectList[6].GetComponent<UIPopupList>();
            ref_obj.ObjectList[7].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.StartGame;
            ref_obj.ObjectList[8].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.ChangeName;
            GameNameButton invide = ref_obj.ObjectList[9].AddComponent<GameNameButton>();
            invide.Button = GameNameButton.ButtonType.Invide;
            InvideButton = invide.gameObject;
            InvideButton.SetActive(true);

            GameNameButton flash = ref_obj.ObjectList[16].AddComponent<GameNameButton>();
            flash.Button = GameNameButton.ButtonType.Flash;
            FlashButton = flash.gameObject;
            FlashButton.SetActive(true);

            InvideSprite = InvideButton.GetComponent<UISprite>();
            FlashSprite = FlashButton.GetComponent<UISprite>();
            ref_obj.ObjectList[10].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.PersonalCenter;
            ref_obj.ObjectList[11].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Relation;
            ref_obj.ObjectList[12].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Rank;
            ref_obj.ObjectList[1].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Shop;
            redObj = ref_obj.ObjectList[13];
            PersonredObj = ref_obj.ObjectList[15];
            redNum = ref_obj.ObjectList[14].GetComponent<UILabel>();
            // All five eye animations run at 6 frames per second on scaled time and differ only in
            // sprite name prefix.
            MyUISpriteAnimation animRed = Get("Box/Widgets/Red/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
            animRed.framesPerSecond = 6;
            animRed.unscaledDeltaTime = false;
            animRed.namePrefix = "hong";

            MyUISpriteAnimation animWater = Get("Box/Widgets/Water/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
            animWater.framesPerSecond = 6;
            animWater.unscaledDeltaTime = false;
            animWater.namePrefix = "Lan";

            MyUISpriteAnimation animBlue = Get("Box/Widgets/Blue/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
            animBlue.framesPerSecond = 6;
            animBlue.unscaledDeltaTime = false;
            animBlue.namePrefix = "Zi";

            MyUISpriteAnimation animLightRed = Get("Box/Widgets/LightRed/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
            animLightRed.framesPerSecond = 6;
            animLightRed.unscaledDeltaTime = false;
            animLightRed.namePrefix = "fen";

            MyUISpriteAnimation animYellow = Get("Box/Widgets/Yellow/Eye").gameObject.AddComponent<MyUISpriteAnimation>();
            animYellow.framesPerSecond = 6;
            animYellow.unscaledDeltaTime = false;
            animYellow.namePrefix = "huang";

            // The timer, initialised with an interval of 2, flips every eye animation on each
            // tick. It rewinds the ones it stops, so the eyes alternate between a playing phase
            // and a still phase that starts on the first frame.
            Timer blinkTimer=(Get("Box/Widgets").gameObject.AddComponent<Timer>());
            blinkTimer.Initialize(2, delegate()
            {
                animRed.enabled = !animRed.enabled;
                if (!animRed.enabled)
                {
                    animRed.ResetToBeginning();
                }
                
                animWater.enabled = !animWater.enabled;
                if (!animWater.enabled)
                {
                    animWater.ResetToBeginning();
                }

                animBlue.enabled = !animBlue.enabled;
                if (!animBlue.enabled)
                {
                    animBlue.ResetToBeginning();
                }

                animLightRed.enabled = !animLightRed.enabled;
                if (!animLightRed.enabled)
                {
                    animLightRed.ResetToBeginning();
                }

                animYellow.enabled = !animYellow.enabled;
                if (!animYellow.enabled)
                {
                    animYellow.ResetToBeginning();
                }
            });
            blinkTimer.Go();
            PlayerIcon = ref_obj.ObjectList[19].GetComponent<UITexture>();
            PlayerName = ref_obj.ObjectList[18].GetComponent<UILabel>();
            ref_obj.ObjectList[18].transform.parent.gameObject.AddComponent<UIEventListener>().onClick+=PlayerInfoClick;
            // Called with null first to hide the name group and clear the icon until detail info
            // arrives through the event subscribed next.
            PlayerInfo(null);
            UINetData.Instance.OnSelfPlayerDetailInfoRefresh += PlayerInfo;
            ref_obj.ObjectList[17].AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Story;
        }
        else
        {
            // On this path the Shop button and the eye animations are not set up.
            Box = transform.Find("Box");
            PInfo = transform.Find("Anchor").gameObject;
            popList = Get<UIPopupList>(Get("Box/Sever"));
            transform.Find("Box/StartGame").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.StartGame;
            transform.Find("Box/ChangeName").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.ChangeName;
            GameNameButton invide = transform.Find("Box/Invide").gameObject.AddComponent<GameNameButton>();
            invide.Button = GameNameButton.ButtonType.Invide;
            InvideButton = invide.gameObject;
            InvideButton.SetActive(true);
            GameNameButton flash = transform.Find("Box/Flash").gameObject.AddComponent<GameNameButton>();
            flash.Button = GameNameButton.ButtonType.Flash;
            FlashButton = flash.gameObject;
            FlashButton.SetActive(true);
            InvideSprite = InvideButton.GetComponent<UISprite>();
            FlashSprite = FlashButton.GetComponent<UISprite>();
            transform.Find("Anchor/PersonalCenter").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.PersonalCenter;
            transform.Find("Anchor/Relation").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Relation;
            transform.Find("Anchor/Rank").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Rank;
            redObj = Get("Anchor/Relation/Red").gameObject;
            redNum = Get<UILabel>(Get(redObj.transform, ("UILabel")));
            PersonredObj = Get("Anchor/PersonalCenter/Red").gameObject;
            transform.Find("Anchor/Story").gameObject.AddComponent<GameNameButton>().Button = GameNameButton.ButtonType.Story;
        }
        
        // Must come after popList has been found on either path, since SetPopList writes into it.
        SetPopList();  
        PlayerHandle.Instance.OnRelationInGameName = CheckRedNum;
        PlayerHandle.Instance.OnSelfDetailInfo = CheckPersonRedNum;
    }

    /// <summary>
    /// Returns early and leaves the popup untouched when there is no config. Otherwise it adds each
    /// key with its localized label as text and the key as data. It selects the saved server if it
    /// is still configured, or else the first key in dictionary order. The change handler is added
    /// after that initial assignment, so the assignment does not reach ChangeServer through it.
    /// </summary>
    private void SetPopList()
    {
        config = ConfigObj.ServerConfig.Get();
        if (config == null || config.Count == 0) return;
        popList.Clear();
        Dictionary<string, ConfigObj.ServerConfig>.KeyCollection keys = config.Keys;
        foreach (var item in keys)
        {
            popList.AddItem(LanguageManager.GetLanguage(item), item);
        }
        if (config.ContainsKey(LocalDataManager.Server))
        {
            popList.value = LanguageManager.GetLanguage(LocalDataManager.Server);
        }
        else
        {
            List<string> keyList = new List<string>(keys);
            popList.value = LanguageManager.GetLanguage(keyList[0]);
        }
        popList.onChange.Add(new EventDelegate(ChangeServer));
    }

    /// <summary>
    /// Switching to a different server saves it, refreshes the URLs and requests the logo again.
    /// Choosing the same server does none of this. The log line prints LoginServer before the
    /// switch.
    /// </summary>
    void ChangeServer()
    {
        if (config != null && popList.data != null)
        {
            Debuger.Log("ChangeServer:"+NetworkUpdater.LoginServer);
        }
        if (popList.data != null && !LocalDataManager.Server.Equals(popList.data))
        {

            LocalDataManager.Server = (string)popList.data;
            NetworkUpdater.RefreshSeverUrl(LocalDataManager.Server);
            NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
        }
        // Greys the invite and flash buttons per server. For example, res containing "openteam"
        // but not "openflash" gives the invite sprite bg_yuanlv and the flash sprite bg_yuanlvg.
        if (config != null && popList.data != null && config.ContainsKey((string)popList.data))
        {
            InvideSprite.spriteName = config[(string)popList.data].res.Contains("openteam") ? "bg_yuanlv" : "bg_yuanlvg";
            FlashSprite.spriteName = config[(string)popList.data].res.Contains("openflash") ? "bg_yuanlv" : "bg_yuanlvg";
        }      
    }

    /// <summary>
    /// 服务器检测
    /// </summary>
    void ServerCheck()
    {
        // StartCoroutine cannot run coroutines on an inactive GameObject, so the check is skipped
        // while the panel is hidden.
        if (!gameObject.activeInHierarchy) return;
        // The selection is captured before any label changes. popList.value holds display text,
        // and rewriting items[ID] would otherwise leave the selection pointing at the old text.
        string old = (string)popList.data;
        Action<NetSever> showPing = (ns) =>
        {
            string title = LanguageManager.GetLanguage(ns.Key);
            // Grades latency as 0 under 50, 1 under 300, else 2. A server that did not answer "1"
            // drops one grade, clamped at 2. For example, delay 120 with Best 0 goes from 1 to 2
            // and is shown red.
            int WellIndex = 0;
            if (ns.delay < 50)
            {
                WellIndex = 0;
            }
            else if (ns.delay < 300)
            {
                WellIndex = 1;
            }
            else
            {
                WellIndex = 2;
            }
            if (ns.Best == 0)
            {
                WellIndex = Mathf.Clamp(WellIndex + 1, 0, 2);
            }
            switch (WellIndex)
            {
                case 0: title += "[00FF00]●[-]"; break;
                case 1: title += "[FFFF00]●[-]"; break;
                case 2: title += "[FF0000]●[-]"; break;
            }
            // The grade becomes a language key offset from 279, so grades 0, 1 and 2 look up
            // "279", "280" and "281".
            WellIndex = 279 + WellIndex;
            popList.items[ns.ID] = title + ns.delay + "MS(" + LanguageManager.GetLanguage(WellIndex.ToString()) + ")";
            // A result for the saved server reselects it under its new text. Failing that, a
            // result for the item selected before the check reselects that item.
            if (LocalDataManager.Server.Equals(popList.itemData[ns.ID]))
            {
                popList.value = popList.items[ns.ID];
            }
            else if (popList.itemData[ns.ID].Equals(old))
            {
                popList.value = popList.items[ns.ID];
            }
            
        }; 
        // i matches each key's index in items, because SetPopList added text and data in pairs.
        int i = 0;
        foreach (string key in popList.itemData)
        {
            StartCoroutine(PingToSever(i,key,showPing));
            i++;
        }       
    }


    /// <summary>
    /// Starts waiting at the end of the frame, then staggers each request by its index times the
    /// frame time; for example, id 3 at 0.016 waits about 0.048. The reported delay is the elapsed
    /// wall-clock milliseconds divided by 7, so 700 ms becomes 100. When no server is saved yet,
    /// the first server to answer "1" is adopted, and later answers see a non-empty Server and skip
    /// this.
    /// </summary>
    IEnumerator PingToSever(int id, string key, Action<NetSever> showPing)
    {
        
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(id*Time.deltaTime);
        DateTime startTime = DateTime.Now;
        int best = 0;
        WWW wsever = new WWW(NetworkUpdater.GetCheckDelayURL(config[key].login));
        yield return wsever;
        if (wsever.error == null && wsever.text!=null && wsever.text.Equals("1"))
        {
            best = 1;
            if (LocalDataManager.Server.Length == 0)
            {
                LocalDataManager.Server = key;
                NetworkUpdater.RefreshSeverUrl(key);
                NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
            }

        }
        if (showPing != null)
        {
            showPing(new NetSever(key,id, (int)((DateTime.Now - startTime).TotalMilliseconds / 7), best));
        }
    }
    #endregion

    #region main action

    /// <summary>
    /// On a first game it hides the player info, invite and flash buttons, then fills the name
    /// field and refreshes both badges. The server check and the self-detail request are queued on
    /// the main thread with a 1.2 delay.
    /// </summary>
    public override void Open()
    {
        if (LocalDataManager.IsFirstGame)
        {
            PInfo.SetActive(false);
            InvideButton.SetActive(false);
            FlashButton.SetActive(false);
        }
        else
        {
            PInfo.SetActive(true);
            InvideButton.SetActive(true);
            FlashButton.SetActive(true);
        }
        base.Open();
        inputlabel.value = LocalDataManager.PlayerName;
        inputErrorLabel.text = string.Empty;

        CheckRedNum();     
        CheckPersonRedNum();


        Loom.QueueOnMainThread(() =>
        {
            ServerCheck();
            NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.SelfDetailInfo);
        }, 1.2f);
    }

    /// <summary>
    /// Sums attention, fans, enemy and praise counts; for example, 2, 0, 1 and 0 show the badge
    /// with "3". A sum of zero hides it.
    /// </summary>
    public void CheckRedNum()
    {
        int count = LocalDataManager.AttentionNum + LocalDataManager.FansNum + LocalDataManager.EnemyNum + LocalDataManager.PraiseNum;
        
        if (count > 0)
        {
            redObj.SetActive(true);
            redNum.text = count.ToString();
        }
        else
        {
            redObj.SetActive(false);
        }
    }

    /// <summary>
    /// Takes the upper 16 bits of Location. The badge shows only when they equal 156 and the
    /// account is not bound; for example, Location 0x009C0001 gives 156. Without detail info the
    /// badge is hidden.
    /// </summary>
    public void CheckPersonRedNum()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {

            uint PictureId = UINetData.Instance.SelfPlayerDetailInfo.Location >> 16;
            PersonredObj.SetActive(PictureId == 156u && !UINetData.Instance.SelfPlayerDetailInfo.IsBind);
        }
        else
        {
            PersonredObj.SetActive(false);
        }
    }
    //个人资料界面
    public void PersonalCenter()
    {
        NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.DetailInfo);
    }

    //战友界面
    public void Relation()
    {
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelation, true);
        Debuger.Log("---------Relation-----------");
    }

    //排行榜界面
    public void Rank()
    {
        NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankListGameName, 1);
    }

    public override void StartGame()
    {
        // Team starts are refused when the selected server's res lacks "openteam". The popup data
        // key indexes config here.
        if (LoginType == RoomType.Team && config != null && !config[(string)popList.data].res.Contains("openteam"))
        {			
            PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success);
            return;
        }
        base.StartGame();
    }

    /// <summary>
    /// Needs openteam on the selected server and a logged-in team connection. Without the
    /// connection it starts connecting, shows a message and returns, so the player must tap again.
    /// Once the open-time check passes, the typed name is saved only if CheckName accepts it,
    /// possibly changing it through ref, and the invite panel opens in non-invited mode.
    /// </summary>
    public void Invide()
    {
        if (config != null && !config[(string)popList.data].res.Contains("openteam"))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success);
			return;
        }
        if (!NetManager.instanceTeam.isConnectedLoginOK)
		{
			NetworkUpdater.instance.ConnectTeamSever();
			PopMessageUIItem.Show(LanguageManager.GetLanguage("721"),PopMessageUIItem.PopType.Success);
			return;
		}

        NetworkUpdater.instance.CheckTeamSeverOpenTime(true, () =>
        {
            if (!NetworkUpdater.isTeamSeverOpen)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success);
            }
            else
            {
                string name = inputlabel.value;

                if (UICenter.CheckName(ref name))
                {
                    LocalDataManager.PlayerName = name;
                }

                InvidedPanel.isInvide = false;
                UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
            }
        });
    }

    public void Shop()
    {
        UICenter.instance.ChangePanel(UIPanelType.ShopUIPanel);
    }

    public void ControllAnim()
    {

    }
    /// <summary>
    /// Needs openflash on the server and the player's max level to reach FlashUnlockLevel, which
    /// defaults to 2. With no detail info the level counts as 1, so the player is refused. For
    /// example, a required level of 3 with MaxLevel 2 shows the level message.
    /// </summary>
    public void FlashPanel()
    {
        if (config != null && !config[(string)popList.data].res.Contains("openflash"))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1747"), PopMessageUIItem.PopType.Success);
            return;
        }

        ConfigObj.GameConfig gc = ConfigObj.GameConfig.Get("FlashUnlockLevel");

        int needLevel = 2;
        if (gc != null)
        {
            needLevel = int.Parse(gc.Config);
        }
        usercmd.RetDetailInfo info = UINetData.Instance.SelfPlayerDetailInfo;
        int playLevel = 1;
        if (info != null)
        {
            playLevel = (int)info.MaxLevel;
        }
        Debuger.Log("----->>>needLevel  " + needLevel + "--->> playLevel" + playLevel);
        if (playLevel < needLevel)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1741", LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetNameByID(needLevel))), PopMessageUIItem.PopType.Success);
            return;
        }
        // Every ticket reply is passed to PlayerHandle first. A ticket already playing logs
        // straight into flash. A positive OpenTime only shows a wait message. Otherwise the
        // ticket's return code is handed to the FlashStart pop panel.
        NetworkUpdater.instance.RetQuickTicket((ticket, msg) =>
        {
            PlayerHandle.Instance.OnRetQuickTicket(ticket, msg);
            if (msg == null && ticket != null)
            {
                if (ticket.Playing)
                {
                    NetworkUpdater.instance.LoginFlash(0);
                }
                else
                {

                    if (ticket.OpenTime > 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1748", QQMath.GetDefualtTime((int)ticket.OpenTime)), PopMessageUIItem.PopType.Success);
                        return;
                    }
                    FlashStartUIPopPanel.ErrCode = ticket.RetCode;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.FlashStart);
                }
            }
        });
    }


    public void StoryPanel()
    {
		Debug.Log("---->>Story");
		UICenter.instance.ChangePanel(UIPanelType.BallStoryUIPanel);
    }

    /// <summary>
    /// Points the home page at the local player's ID before opening it.
    /// </summary>
    public void PlayerInfoClick(GameObject go)
    {
        PersonalHomePage.m_playerID = LocalDataManager.ID;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }

    /// <summary>
    /// Also runs from the detail-refresh event. It prefers NewIcon, then PassIcon, then the numeric
    /// Icon as the download URL, and sets the texture when the download calls back. Null info hides
    /// the group and clears both fields.
    /// </summary>
    public void PlayerInfo(usercmd.RetDetailInfo info)
    {
        if (info != null)
        {
            PlayerName.transform.parent.gameObject.SetActive(true);
            PlayerName.text = info.Account;
            string url = !string.IsNullOrEmpty(info.NewIcon) ? info.NewIcon : (!string.IsNullOrEmpty(info.PassIcon) ? info.PassIcon:info.Icon.ToString());

            DXLoad.instance.DownLoadTexture(url, (tex) =>
            {
                PlayerIcon.mainTexture = tex;
            }
            );
            
            

            
        }
        else
        {
            PlayerName.transform.parent.gameObject.SetActive(false);
            PlayerName.text = string.Empty;
            PlayerIcon.mainTexture = null;
        }

    }




    #endregion
}
