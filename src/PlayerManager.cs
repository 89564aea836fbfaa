/*
 * Keeps the client-side state of one match: the balls in view, the local player's own balls, the
 * player roster, rankings and end-of-match results. Server messages come in through UpdateScene
 * and the other handler methods. Balls owned by someone else are staged in PreBallDic and
 * PreBallList, and Update spawns at most six of them per frame into BallDic, while the player's
 * own balls spawn at once. Ball objects come from NewBall, which reuses objects pooled in the
 * static EatedBallDic, and DestroyBall returns them there. Each frame Update also sends joystick
 * moves, recomputes the score and checks for stalls, while GameStart, gameOver and cleanRoom reset
 * the shared state between matches.
 */
using LitJson;
using Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class PlayerManager : MonoBehaviour {

	/// <summary>
	/// Number of skill sends SelfPlayerEvent allows in one window; after that it drops presses
	/// until one second has passed since the window started.
	/// </summary>
	private const int MaxSkillCount = 10;

	/// <summary>
	/// Set in Awake. NewBall parents every newly created ball under this instance's transform.
	/// </summary>
	public static PlayerManager instance { get; private set; }
	/// <summary>
	/// Built in EndRoom from endroom.UserSelf; null when that message has no self entry.
	/// </summary>
	public PlayerResultData SelfPlayerResultData;
	public uint RoomID;
	public uint TeamID;
	/// <summary>
	/// Ids of balls owned by SelfPlayerID, added in AddBall and removed in DestroyBall.
	/// GetSelfPlayerScore and GetPlayerView index BallDic with these ids without checking, so each
	/// id must also be a key there.
	/// </summary>
	public List<uint> SelfPlayers = new List<uint>();
	public List<MsgPlayer> TopPlayers = new List<MsgPlayer>();
	public Dictionary<uint, ControlBase> BallDic = new Dictionary<uint, ControlBase>();
	/// <summary>
	/// PreBallDic and PreBallList hold the same staged messages: the dictionary gives lookup by id,
	/// and the list gives the order AddBallUpdate spawns in. Every add or remove has to touch both.
	/// </summary>
	public Dictionary<uint, MsgBall> PreBallDic = new Dictionary<uint, MsgBall>();
	public List<MsgBall> PreBallList = new List<MsgBall>();
	public List<PlayerResultData> ResultRankDatas = new List<PlayerResultData>();
	public Dictionary<ulong, PlayerBase> PlayerDic = new Dictionary<ulong, PlayerBase>();
	public List<ulong> TeamMemberList = new List<ulong>();//队友列表
	public List<ulong> FriendList = new List<ulong>();//好友列表
	/// <summary>
	/// Zero means no self player is known; isRealSelf then reports true.
	/// </summary>
	public ulong SelfPlayerID = 0;
	public int selfplayerid;
	/// <summary>
	/// Static pool of hidden ball objects per ControlType, filled by DestroyBall and drained by
	/// NewBall. GameStart and gameOver leave it untouched, so pooled objects carry over between
	/// matches.
	/// </summary>
	public static Dictionary<ControlType, Queue<ControlBase>> EatedBallDic = new Dictionary<ControlType, Queue<ControlBase>>();
	/// <summary>
	/// Highest own score seen this match, truncated to a whole number by GetSelfPlayerScore and
	/// raised by Death from the server's maxScore.
	/// </summary>
	public ulong MaxWight = 0;
	public int MaxEat = 0;
	/// <summary>
	/// Best (lowest) rank reached. Starting at 10000 means the first real rank reported replaces
	/// it.
	/// </summary>
	public int MaxTop = 10000;
	public string EatedName = string.Empty;
	public uint AliveTime = 0;
	public float StartTime = 0;
	/// <summary>
	/// RoomTime is the remaining time last sent by the server, and SrcRoomTime is the
	/// realtimeSinceStartup at which that value last changed. GetLastTime counts down from the
	/// pair.
	/// </summary>
	public uint RoomTime = 0;
	public uint ViewerNum;
	public float SrcRoomTime = 0;

	public RoomType curRoomType;
	public RetSystemMsg systemMsg;
	public RetMatchList matchList;
	public List<RetMatchList.MatchData> raceRecords = new List<RetMatchList.MatchData>();//比赛记录
	public RetRelationStat RelationStat;
	public uint oldLevel;
	public uint oldStars;
	public uint Level;
	public uint Stars;
	/// <summary>
	/// True when either id is still 0. Otherwise it compares the match's self id with the logged-in
	/// account, so watching someone else's game gives false. Every read logs both ids.
	/// </summary>
	public bool isRealSelf
	{
		get
		{
			Debuger.Log("SelfPlayerID  " + SelfPlayerID);
			Debuger.Log("LocalDataManager.ID  " + LocalDataManager.ID);
			if (SelfPlayerID != 0 && LocalDataManager.ID != 0)
			{
				return SelfPlayerID == LocalDataManager.ID;
			}
			return true;
		}
	}

	public float netTime;
	public DateTime syncTime;
	public uint netFrame;

	/// <summary>
	/// Cleared by EndRoom once a full match has ended.
	/// </summary>
	public static bool IsNew = true;//第一局

	/// <summary>
	/// Stall threshold in seconds, read from the "BugTime" config entry in Start. At 0
	/// CheckingBugTime never reports.
	/// </summary>
	public float CheckBugTime = 0f;

	public float CurScore;
	/// <summary>
	/// Scratch values that GetPlayerView overwrites on every call.
	/// </summary>
	float posup, posdown, posleft, posright;
	float radius;
	Vector3 pos;
	int count;

	/// <summary>
	/// timeoffset collects frame time since the last move was sent. lastMsgTime is when the last
	/// system talk popup was shown.
	/// </summary>
	private float timeoffset, lastMsgTime;


	ControlBase addedBall;
	int ballcount;
	/// <summary>
	/// Number of skill sends in the current window, whose start time is sendSkillTime.
	/// </summary>
	int curSkillCount = 0;

	float lastSendSkillTime = 0;

	static public Color TeamColor = Color.green;
	public bool EndRoomisRealSelf = true;
	System.DateTime sendSkillTime = DateTime.Now;
	public System.DateTime GameStartTime = DateTime.MinValue;
	public static int lastHeartCount = 0;
	static int curHeartCount = 0;
	/// <summary>
	/// Assigning copies the previous count into lastHeartCount first. Setting the same value twice
	/// therefore leaves both equal.
	/// </summary>
	public static int HeartCount
	{
		get
		{
			return curHeartCount;
		}
		set
		{
			lastHeartCount = curHeartCount;
			curHeartCount = value;
		}
	}

	int SendBugCount = 0;
	float lastSendBugTime = 0;

	#region 机器人检测
	/// <summary>
	/// Countdown of one-second accelerometer samples, and the distinct encoded readings collected
	/// so far, used by GetAccelerationValue.
	/// </summary>
	int checkAccelerationTime = 30;
	List<float> accelerationList = new List<float>();
	#endregion

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Starts the endless unload loop once, for the life of this component.
		StartCoroutine(xClear());
		if (Config.ConfigObj.GameConfig.Get("BugTime") != null)
		{
			// float.Parse throws if the config value is not a number.
			CheckBugTime = float.Parse(Config.ConfigObj.GameConfig.Get("BugTime").Config);
		}
	}

	/// <summary>
	/// Resets the match state before a new game. The collections are replaced with new instances,
	/// not just cleared, so code still holding the old ones keeps their old contents. The send and
	/// receive times go back to -100, which keeps CheckingBugTime off until both have real times.
	/// </summary>
	public void GameStart()
	{
		SoundManager.instance.setAllVol(1);
		cleanRoom();
		RoomID = 0;
		TeamID = 0;
		SelfPlayers = new List<uint>();
		TopPlayers = new List<MsgPlayer>();
		BallDic = new Dictionary<uint, ControlBase>();
		PreBallDic = new Dictionary<uint, MsgBall>();
		PreBallList = new List<MsgBall>();
		PlayerDic = new Dictionary<ulong, PlayerBase>();
		TeamMemberList = new List<ulong>();
		ResultRankDatas = new List<PlayerResultData>();
		raceRecords = new List<RetMatchList.MatchData>();
		SelfPlayerID = 0;
		MaxTop = 1000;
		MaxWight = 0;
		MaxEat = 0;
		MaxTop = 10000;
		EatedName = string.Empty;
		AliveTime = 0;
		RoomTime = 0;
		SrcRoomTime = 0;
		JostickDir = Vector3.zero;
		systemMsg = null;
		matchList = null;
		RelationStat = null;
		Level = 0;
		Stars = 0;
		oldLevel = 0;
		oldStars = 0;
		SendBugCount = 0;

		lastSendTime = -100;
		lastReciveTime = -100;
	}

	/// <summary>
	/// Waits 0.1 s, resets through gameOver, and unloads assets after the frame ends.
	/// </summary>
	public IEnumerator GameOver(bool endnet = true)
	{
		yield return new WaitForSeconds(0.1f);
		gameOver(endnet);
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// With endnet true it also forgets the self id, the top list, the roster and the team list.
	/// With false these survive, so the same players can be shown again.
	/// </summary>
	private void gameOver(bool endnet = true)
	{
		cleanRoom();
		RoomID = 0;
		TeamID = 0;
		MaxTop = 10000;
		MaxWight = 0;
		MaxEat = 0;
		EatedName = string.Empty;
		AliveTime = 0;
		RoomTime = 0;
		SrcRoomTime = 0;
		systemMsg = null;
		matchList = null;
		RelationStat = null;
		Level = 0;
		Stars = 0;
		oldLevel = 0;
		oldStars = 0;
		lastSendTime = -100;
		lastReciveTime = -100;
		SendBugCount = 0;
		if (endnet)
		{
			SelfPlayerID = 0;
			TopPlayers.Clear();
			PlayerDic.Clear();
			TeamMemberList.Clear();
		}
		JostickDir = Vector3.zero;
	}

	/// <summary>
	/// The game objects in BallDic are destroyed outright rather than pooled. Loom.Clear drops any
	/// actions still waiting for the main thread.
	/// </summary>
	private void cleanRoom()
	{
		Loom.Clear();
		Destroys(BallDic);
		SelfPlayers.Clear();
		BallDic.Clear();
		PreBallDic.Clear();
		PreBallList.Clear();
		ResultRankDatas.Clear();
		raceRecords.Clear();
		PopMessageUIItem.HideStayShow();
		UINetData.Instance.Clear();
	}

	#region 获得玩家当前的分数

	/// <summary>
	/// Sums the scores of all own balls and raises MaxWight. For example, balls at 12.5 and 7.3
	/// give 19.8, and MaxWight becomes 19.
	/// </summary>
	public float GetSelfPlayerScore()
	{
		CurScore = 0;
		foreach (var id in SelfPlayers)
		{
			CurScore += BallDic[id].SelfDC.Score;
		}
		if (CurScore > MaxWight)
		{
			MaxWight = (ulong)CurScore;
		}
		return CurScore;
	}
	#endregion

	//视野缩放计算方式：监控所有自身小球

	public Vector4 GetPlayerView()
	{
		switch (SelfPlayers.Count)
		{
			case 0:
				return new Vector4(0, 0, 0, 0);
			case 1:
				pos = BallDic[SelfPlayers[0]].SelfTF.position;
				return new Vector4(pos.x, pos.y, SelfPlayers.Count, BallDic[SelfPlayers[0]].SelfDC.Radius);
			default:
				posup = -1000;
				posdown = 1000;
				posleft = 1000;
				posright = -1000;
				radius = 0;
				foreach (var id in SelfPlayers)
				{
					radius = BallDic[id].SelfDC.Radius;
					pos = BallDic[id].SelfTF.position;
					if (pos.y + radius > posup)
					{
						posup = pos.y + radius;
					}
					if (pos.y - radius < posdown)
					{
						posdown = pos.y - radius;
					}
					if (pos.x + radius > posright)
					{
						posright = pos.x + radius;
					}
					if (pos.x - radius < posleft)
					{
						posleft = pos.x - radius;
					}
				}
				return new Vector4((posright - posleft) * 0.5f + posleft,
					(posup - posdown) * 0.5f + posdown, SelfPlayers.Count,
					Mathf.Max(posup - posdown, (posright - posleft) * Screen.height / Screen.width) * 0.5f);
		}
	}

	/// <summary>
	/// Spawns the first min(6, count) staged balls, walking from the highest of those indices down
	/// to 0 so the removals do not shift entries still to be read. With 10 staged, indices 5 to 0
	/// spawn and four stay for later frames.
	/// </summary>
	private void AddBallUpdate()
	{
		count = Mathf.Min(6, PreBallList.Count);
		while (count-- > 0)
		{
			var msg = PreBallList[count];
			AddBall(msg);
			PreBallDic.Remove(msg.id);
			PreBallList.RemoveAt(count);
		}
	}
	/// <summary>
	/// Every 30 s, if the current panel is GameName, it waits 2 s more, then unloads unused assets
	/// and forces a collection.
	/// </summary>
	IEnumerator xClear()
	{
		while (true)
		{
			yield return new WaitForSeconds(30);
			if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
			{
				yield return new WaitForSeconds(2);
				Resources.UnloadUnusedAssets();
				GC.Collect();
				Debuger.Log("------------------UnloadUnusedAssets--------------");
			}
		}
	}

	/// <summary>
	/// Staged balls spawn before the move is sent and before the score is summed, so this frame's
	/// score includes them.
	/// </summary>
	void Update()
	{
		AddBallUpdate();

		SendMove();
		GetSelfPlayerScore();
		CheckingBugTime();
	}
	Vector3 JostickDir = Vector3.zero;
	Vector3 lastJostickDir = Vector3.zero;
	float lastSendTime = -100;
	float lastReciveTime = -100;
	/// <summary>
	/// Only records the direction; SendMove decides whether and when to send it.
	/// </summary>
	public void Move(Vector3 direction)
	{
		JostickDir = direction;
	}

	/// <summary>
	/// Sends when the length changes by more than 0.1, or the direction turns over 10 degrees while
	/// nonzero, and no more often than every 0.05 s. For example, going from (1,0,0) to
	/// (0.95,0.3,0) barely changes the length but turns about 17.5 degrees, so it is sent. A change
	/// blocked by the 0.05 s gate is checked again on later frames against lastJostickDir, so it is
	/// not lost.
	/// </summary>
	public void SendMove()
	{
		if (SelfPlayers.Count > 0)
		{
			if (Mathf.Abs(JostickDir.magnitude - lastJostickDir.magnitude) > 0.1f ||
				(Vector3.Angle(lastJostickDir, JostickDir) > 10 && JostickDir.magnitude > 0))
			{
				if (timeoffset > 0.05f)
				{
					timeoffset = 0;
					NetworkUpdater.instance.MsgMove(JostickDir);
					lastJostickDir = JostickDir;
					lastSendTime = Time.time;
				}
			}
		}
		timeoffset += Time.deltaTime;
	}

	/// <summary>
	/// Reports a stall when the last move sent is more than CheckBugTime seconds newer than the
	/// last scene received, at least 15 s after StartTime. For example, with a threshold of 3, a
	/// send at 40.0 and a scene at 36.5 gives 3.5 and triggers SendBug.
	/// </summary>
	void CheckingBugTime()
	{
		if (CheckBugTime > 0 && (Time.time - StartTime > 15) && SelfPlayers.Count > 0 && lastSendTime > 0 && lastReciveTime > 0 && lastSendTime - lastReciveTime > CheckBugTime)
		{
			SendBug();
		}
	}

	public void UpdateSystemMsg(RetSystemMsg msg)
	{
		// Shows at most one popup per 0.618 s, and only while the player has balls; skipped
		// messages are dropped.
		if (Time.time - lastMsgTime > 0.618f && SelfPlayers.Count > 0)
		{
			string msgStr = TalkTool.Instance.GetRandomTrend(msg);
			Loom.QueueOnMainThread(() =>
			{
				PopMessageUIItem.ShowTalk(msgStr);
			});
			lastMsgTime = Time.time;
		}
	}

	/// <summary>
	/// Ranks are 1-based in list order. If self is third, MaxTop drops to 3 unless it is already
	/// lower.
	/// </summary>
	public void UpdateTopPlayers(MsgTop top)
	{
		TopPlayers = top.players;

		// SrcRoomTime moves only when the server's end time changes, so GetLastTime keeps counting
		// down between identical updates.
		if (RoomTime != top.EndTime)
		{
			SrcRoomTime = Time.realtimeSinceStartup;
		}
		RoomTime = top.EndTime;
		ViewerNum = top.WatchNum;

		int i = 1;
		foreach (var p in top.players)
		{
			if (p.id == SelfPlayerID && i < MaxTop)
			{
				MaxTop = i;
			}
			++i;
		}
	}

	/// <summary>
	/// Turns the team ranking into MsgPlayer rows named "team(count)", with the own TeamID in
	/// TeamColor. MaxTop follows the rank of the self player's team, found through PlayerDic.
	/// </summary>
	public void UpdateTopPlayers(RetTeamRankList top)
	{
		TopPlayers = new List<MsgPlayer>();
		if (RoomTime != top.EndTime)
		{
			SrcRoomTime = Time.realtimeSinceStartup;
		}
		RoomTime = top.EndTime;
		ViewerNum = top.WatchNum;

		int i = 1;
		PlayerBase player = null;
		PlayerDic.TryGetValue(SelfPlayerID, out player);
		foreach (var p in top.Teams)
		{
			if (player != null && p.Tname == player.TeamNameID && i < MaxTop)
			{
				MaxTop = i;
			}
			MsgPlayer msg = new MsgPlayer();

			if (TeamID == p.Tname)
			{
				//本人的队伍的队名变色
				msg.name = (NGUIText.EncodeColor(LanguageManager.GetLanguage(p.Tname.ToString()), TeamColor) + string.Format("({0})", p.Num));
			}
			else
			{
				msg.name = (LanguageManager.GetLanguage(p.Tname.ToString()) + string.Format("({0})", p.Num));
			}

			TopPlayers.Add(msg);
			++i;
		}
	}

	/// <summary>
	/// Builds rows with names and life counts from the quick-mode list. HeartCount takes the self
	/// life count, and the viewer count is zeroed.
	/// </summary>
	public void UpdateTopPlayers(RetQuickRankList top)
	{
		TopPlayers = new List<MsgPlayer>();
		if (RoomTime != top.EndTime)
		{
			SrcRoomTime = Time.realtimeSinceStartup;
		}
		RoomTime = top.EndTime;
		HeartCount = (int)top.LifeNum;
		ViewerNum = 0;
		int i = 1;
		foreach (var p in top.Users)
		{
			if (p.Id == SelfPlayerID && i < MaxTop)
			{
				MaxTop = i;
			}
			MsgPlayer msg = new MsgPlayer();

			msg.name = p.Name;
			msg.LifeNum = p.Num;

			TopPlayers.Add(msg);
			++i;
		}
	}

	/// <summary>
	/// Own balls spawn at once, so SelfPlayers and the camera view update without waiting for
	/// AddBallUpdate. Other balls are staged once; an id already staged or spawned is ignored.
	/// </summary>
	public void AddPreBall(MsgBall ball)
	{
		if (ball.own == SelfPlayerID)
		{
			AddBall(ball);
			return;
		}
		else
		{
			if (!PreBallDic.ContainsKey(ball.id) && !BallDic.ContainsKey(ball.id))
			{
				PreBallDic.Add(ball.id, ball);
				PreBallList.Add(ball);
			}
		}
	}

	/// <summary>
	/// A duplicate id is logged and ignored. Food gets a fixed score of 100 hundredths and a random
	/// colour from 0 to 254, moving statics get 1400, and unknown types create nothing. The object
	/// is activated only after BallInfo is set.
	/// </summary>
	public void AddBall(MsgBall ball)
	{
		if (BallDic.ContainsKey(ball.id))
		{
			Debuger.Log("AddBallXXXXXXXXXXXXXXXXXXXXX ID=id" + ball.id);
			return;
		}
		addedBall = null;
		switch ((DrawCircle.DrawType)ball.type)
		{
			case DrawCircle.DrawType.Normal:
				addedBall = NewBall<ControlFood>(ControlType.controlFood);
				ball.score = 100;
				ball.color = (uint)UnityEngine.Random.Range(0, 255);
				break;
			case DrawCircle.DrawType.Protect:
				addedBall = NewBall<ControlProtect>(ControlType.controlProtect);
				break;
			case DrawCircle.DrawType.Player:
				if (ball.own == SelfPlayerID)
				{
					addedBall = NewBall<ControlPlayer>(ControlType.controlPlayer);
					SelfPlayers.Add(ball.id);
					Debuger.Log("---------------------------" + ball.id + "     " + ball.own);

				}
				else
				{
					addedBall = NewBall<ControlPlayerNpc>(ControlType.controlPlayerNpc);
				}
				break;
			case DrawCircle.DrawType.NormalMove:
				addedBall = NewBall<ControlStaticMove>(ControlType.controlStaticMove);
				ball.score = 1400;
				break;
			default:
				break;
		}
		if (addedBall != null)
		{
			addedBall.BallInfo = ball;
			addedBall.gameObject.SetActive(true);
			BallDic.Add(ball.id, addedBall);
		}
	}

	/// <summary>
	/// New ids create a PlayerBase. Known ids have their lives, name and object list refreshed.
	/// </summary>
	public void AddPlayer(MsgPlayer player)
	{
		if (!PlayerDic.ContainsKey(player.id))
		{
			PlayerBase p = new PlayerBase(player);
			PlayerDic.Add(p.ID, p);
		}
		else
		{
			PlayerDic[player.id].LifeNum = (int)player.LifeNum;
			PlayerDic[player.id].Rename(player.name);
			PlayerDic[player.id].HandleObjectlist(player.Objects);
		}
	}

	/// <summary>
	/// Ball ids are collected first and removed afterwards, because RemoveBall changes BallDic and
	/// PreBallList, which cannot change while they are being enumerated. Only other players'
	/// spawned player balls and staged player-type messages are removed.
	/// </summary>
	public void RemovePlayer(ulong pid)
	{
		if (PlayerDic.ContainsKey(pid))
		{
			PlayerDic.Remove(pid);
		}
		var list = new List<uint>();
		foreach (var ball in BallDic.Values)
		{
			if (ball.PlayerID == pid && ball.curControlType == ControlType.controlPlayerNpc)
			{
				list.Add(ball.ID);
			}
		}
		foreach (var msg in PreBallList)
		{
			if (msg.own == pid && msg.type == (int)DrawCircle.DrawType.Player)
			{
				list.Add(msg.id);
			}
		}
		foreach (var id in list)
		{
			RemoveBall(id, 0);
		}
	}

	/// <summary>
	/// nx and ny are the next position, so the speed is their difference from x and y, and a next
	/// position of 0,0 means stop. A staged message gets the new position too, so it spawns where
	/// the ball is now.
	/// </summary>
	public void MoveBall(BallMove move, float offset = 0)
	{
		if (BallDic.ContainsKey(move.id))
		{
			BallDic[move.id].SetNetMovePos(GameData.ToVec3(move.x, move.y));
			if (move.nx == 0 && move.ny == 0)
			{
				BallDic[move.id].SetNetSpeed(Vector3.zero);
			}
			else
			{
				BallDic[move.id].SetNetSpeed(GameData.ToVec3(move.nx - move.x, move.ny - move.y));
			}
			BallDic[move.id].SetNetOffsetPos(offset);
		}
		if (PreBallDic.ContainsKey(move.id))
		{
			MsgBall ball = PreBallDic[move.id];
			ball.x = move.x;
			ball.y = move.y;
			ball.nx = move.nx;
			ball.ny = move.ny;
			PreBallDic[move.id] = ball;
		}
	}

	/// <summary>
	/// Spawned balls hold scores in display units, and staged messages hold hundredths. A staged
	/// target at 2500 adds 25 to a spawned source, and a staged source gets the 2500 back. An id
	/// found in neither adds 0.
	/// </summary>
	public void EatBall(BallEat eat)
	{
		float targetscore = 0;
		bool isPlayer = false;
		bool isSelf = false;
		if (BallDic.ContainsKey(eat.target))
		{
			isPlayer = BallDic[eat.target].SelfDC.curDrawType == DrawCircle.DrawType.Player;
			isSelf = BallDic[eat.target].PlayerID == SelfPlayerID;
			targetscore = BallDic[eat.target].SelfDC.Score;
		}
		else if (PreBallDic.ContainsKey(eat.target))
		{
			isPlayer = PreBallDic[eat.target].type == (int)DrawCircle.DrawType.Player;
			targetscore = PreBallDic[eat.target].score / 100f;
		}
		if (BallDic.ContainsKey(eat.source))
		{
			BallDic[eat.source].SelfDC.SetScore(BallDic[eat.source].SelfDC.Score + targetscore, true);

			//播放声音
			if (BallDic[eat.source].SelfDC.curDrawType == DrawCircle.DrawType.Player && isPlayer)
			{
				if (BallDic[eat.source].PlayerID == SelfPlayerID)
				{
					if (isSelf)
					{
						SoundManager.instance.PlayEvent(SoundType.Combine, false, 1f);
					}
					else
					{
						SoundManager.instance.PlayEvent(SoundType.Eat, false, 1f);
					}
				}
				else if (isSelf)
				{
					SoundManager.instance.PlayEvent(SoundType.BeEat, false, 1f);
				}
			}
		}
		else if (PreBallDic.ContainsKey(eat.source))
		{
			PreBallDic[eat.source].score += (uint)(targetscore * 100);
		}

		// Passing the source lets DestroyBall animate the eaten food moving into it.
		RemoveBall(eat.target, eat.source);
	}

	/// <summary>
	/// With the default sid of 0, the source is null unless a ball with id 0 exists, so the ball is
	/// removed at once.
	/// </summary>
	private void RemoveBall(uint id, uint sid = 0)
	{
		if (BallDic.ContainsKey(id))
		{
			DestroyBall(BallDic[id], BallDic.ContainsKey(sid) ? BallDic[sid] : null);
		}
		else if (PreBallDic.ContainsKey(id))
		{
			PreBallList.Remove(PreBallDic[id]);
			PreBallDic.Remove(id);
		}
	}

	/// <summary>
	/// Scores arrive in hundredths. The return value is always 0.
	/// </summary>
	public float UpdateBallScore(BallScore bs)
	{
		if (BallDic.ContainsKey(bs.id))
		{
			BallDic[bs.id].SelfDC.SetScore(bs.score / 100f, true);
		}
		if (PreBallDic.ContainsKey(bs.id))
		{
			PreBallDic[bs.id].score = bs.score;
		}
		return 0f;
	}

	/// <summary>
	/// Adds run first so that scores, eats and moves in the same message find the new balls,
	/// whether spawned or staged. Each list is walked from last to first.
	/// </summary>
	public void UpdateScene(MsgScene scene)
	{
		lastReciveTime = Time.time;
		ballcount = scene.adds.Count;
		while (ballcount-- > 0)
		{
			AddPreBall(scene.adds[ballcount]);
		}
		ballcount = scene.score.Count;
		while (ballcount-- > 0)
		{
			UpdateBallScore(scene.score[ballcount]);
		}
		ballcount = scene.eats.Count;
		while (ballcount-- > 0)
		{
			EatBall(scene.eats[ballcount]);
		}
		ballcount = scene.moves.Count;
		while (ballcount-- > 0)
		{
			MoveBall(scene.moves[ballcount]);
		}
		ballcount = scene.removes.Count;
		while (ballcount-- > 0)
		{
			RemoveBall(scene.removes[ballcount]);
		}
	}

	/// <summary>
	/// The list is rebuilt each time and keeps only players already in PlayerDic.
	/// </summary>
	public void UpdateTeamMember(RetTeamMemPos poslist)
	{
		TeamMemberList.Clear();
		foreach (var pos in poslist.Mems)
		{
			if (PlayerDic.ContainsKey(pos.Id))
			{
				PlayerDic[pos.Id].Pos = GameData.ToVec3(pos.X, pos.Y);
				TeamMemberList.Add(pos.Id);
			}
		}
	}

	/// <summary>
	/// Only state 1 has an effect: it sets SuperEndTime to now plus LTime and calls ShowSuperMan on
	/// that player's active player balls.
	/// </summary>
	public void UpdatePlayerState(RetPlayerState state)
	{
		if (PlayerDic.ContainsKey(state.Id) && state.State == 1)
		{
			PlayerDic[state.Id].SuperEndTime = Time.time + state.LTime;
		}
		foreach (var ball in BallDic.Values)
		{
			if (ball.PlayerID == state.Id && ball.SelfDC.curDrawType == DrawCircle.DrawType.Player && ball.SelfGO.activeInHierarchy)
			{
				switch (state.State)
				{
					case 1:
						ball.ShowSuperMan();
						break;
					default:
						break;
				}
			}
		}
	}

	/// <summary>
	/// Only own balls whose objects are active react.
	/// </summary>
	public void OnMsgBreak()
	{
		foreach (var id in SelfPlayers)
		{
			if (BallDic.ContainsKey(id))
			{
				if (BallDic[id].SelfGO.activeInHierarchy)
				{
					BallDic[id].OnBreak();
				}
			}
		}
	}

	public void OnMsgFeed()
	{
		foreach (var id in SelfPlayers)
		{
			if (BallDic.ContainsKey(id))
			{
				if (BallDic[id].SelfGO.activeInHierarchy)
				{
					BallDic[id].OnFeed();
				}
			}
		}
	}

	public void Rename(MsgRename rename)
	{
		if (PlayerDic.ContainsKey(rename.id))
		{
			PlayerDic[rename.id].Rename(rename.name);
		}
	}

	/// <summary>
	/// PlayerDic must already hold SelfPlayerID, or the rename throws. The room is cleared before
	/// the isRealSelf check, so a watcher also starts from an empty room; netTime converts
	/// milliseconds to seconds.
	/// </summary>
	public void Relife(MsgRelife relife)
	{
		StartTime = Time.time;
		netFrame = relife.frame;
		netTime = relife.time / 1000f;
		syncTime = System.DateTime.Now;
		PlayerDic[SelfPlayerID].Rename(relife.name);
		cleanRoom();
		if (!isRealSelf)
		{
			return;
		}
		Debuger.Log("Relife1");
		UICenter.instance.ChangePanel(UIPanelType.PlayerInGame);
		Debuger.Log("Relife2");
		SoundManager.instance.PlayBack(SoundType.Bk);
		Debuger.Log("Relife3");
		if (LocalDataManager.IsTalkON)
		{
			Debuger.Log("Relife3.5");
			MicPhoneCenter.instance.RegisterMic();
		}
		Debuger.Log("Relife4");
	}

	/// <summary>
	/// Returns before touching death when the viewer is not the real self, which is why ReadyGameOK
	/// can pass null. Otherwise it builds a single result row from the best rank, weight and kill
	/// count.
	/// </summary>
	public void Death(MsgDeath death)
	{
		if (!isRealSelf)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("255"), PopMessageUIItem.PopType.Success, true);
			return;
		}

		SoundManager.instance.PlayBack(SoundType.None);

		if (death.top != 0)
		{
			MaxTop = (int)death.top;
		}

		if (MaxWight < death.maxScore)
		{
			MaxWight = death.maxScore;
		}
		EatedName = death.killName;
		MaxEat = (int)death.killNum;
		AliveTime = death.liveTime;
		SelfPlayers.Clear();
		ResultRankDatas.Clear();
		PlayerResultData playerResultData = new PlayerResultData();
		playerResultData.Rank = (uint)MaxTop;
		playerResultData.Wight = (uint)MaxWight;
		playerResultData.eatNum = (uint)MaxEat;
		playerResultData.isPlayer = true;
		ResultRankDatas.Add(playerResultData);
		UINetData.Instance.MaxEat = MaxEat;
		UINetData.Instance.MaxTop = MaxTop;
		UINetData.Instance.MaxWight = MaxWight;

		UICenter.instance.ChangePanel(UIPanelType.GameResult);

		MicPhoneCenter.instance.DegisterMic();
	}

	/// <summary>
	/// The killer name and lives are stored even for a watcher. Only the real self goes to the
	/// FlashDeath panel with the revive delay.
	/// </summary>
	public void QuickDeath(RetQuickDeath death)
	{
		EatedName = death.KillName;
		HeartCount = (int)death.LifeNum;
		if (!isRealSelf)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("255"), PopMessageUIItem.PopType.Success, true);
			return;
		}

		SoundManager.instance.PlayBack(SoundType.None);

		FlashDeathUIPanel.RelifeCd = death.RelifeCd;

		MicPhoneCenter.instance.DegisterMic();

		UICenter.instance.ChangePanel(UIPanelType.FlashDeath);
	}

	/// <summary>
	/// The stats and the self id are copied before gameOver, because gameOver zeroes them.
	/// isRealSelf is also saved first, since once SelfPlayerID is 0 it would always report true.
	/// </summary>
	public void EndRoom(MsgEndRoom endroom)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		ulong selfid = SelfPlayerID;
		EndRoomisRealSelf = isRealSelf;
		UINetData.Instance.MaxEat = MaxEat;
		UINetData.Instance.MaxTop = MaxTop;
		UINetData.Instance.MaxWight = MaxWight;
		gameOver(true);

		SelfPlayerResultData = GetPlayerResultData(endroom.UserSelf, 0);
		UINetData.Instance.EndTop = SelfPlayerResultData != null ? (int)SelfPlayerResultData.Rank : 0;
		int i = 1;
		string followList = string.Empty;

		// Every id except self is added to followList, comma-separated. An empty list opens the
		// rank panel at once; otherwise the follow check runs first, and SetEndAttention opens it
		// afterwards.
		foreach (var p in endroom.players)
		{
			PlayerResultData resultData = GetPlayerResultData(p, i);
			if (selfid == p.Id)
			{
				resultData.isPlayer = true;
			}
			else
			{
				followList += resultData.ID.ToString() + ",";
			}

			if (SelfPlayerResultData != null && SelfPlayerResultData.ID == resultData.ID)
			{
				SelfPlayerResultData.Rank = resultData.Rank;
			}

			ResultRankDatas.Add(resultData);
			++i;
		}

		IsNew = false;
		SoundManager.instance.PlayBack(SoundType.None);
		SoundManager.instance.PlayEvent(SoundType.End, true, 1f);

		oldLevel = endroom.OldLevel;
		oldStars = endroom.OldScores;
		Level = endroom.Level;
		Stars = endroom.Scores;

		if (EndRoomisRealSelf)
		{
			// Queued with a 0.5 s delay; the popup opens only when the level or stars changed.
			Loom.QueueOnMainThread(() =>
			{
				if (Level != oldLevel || Stars != oldStars)
				{
					UICenter.instance.OpenPopPanel(UIPopPanelType.LevelUpPanel);
				}
			}, 0.5f);
		}

		if (string.IsNullOrEmpty(followList))
		{
			UICenter.instance.ChangePanel(UIPanelType.GameResultRank);
		}
		else
		{
			NetworkUpdater.instance.HttpCheckFollows(PlayerHandle.Instance.CheckFollows, followList.TrimEnd(','));
		}
		MicPhoneCenter.instance.DegisterMic();
	}

	/// <summary>
	/// Returns null for a null entry. Location holds the country in the high 16 bits and the city
	/// in the low 16, so 0x00560003 gives country 0x56 and city 3.
	/// </summary>
	private PlayerResultData GetPlayerResultData(EndPlayer p, int i)
	{
		PlayerResultData playerResultData = null;

		if (p != null)
		{
			playerResultData = new PlayerResultData();
			playerResultData.TeamID = p.TName;
			playerResultData.ID = p.Id;
			playerResultData.UserName = p.UName;
			playerResultData.CurName = p.Name;
			playerResultData.Rank = p.Rank;
			playerResultData.Wight = p.Score;
			playerResultData.douNum = p.Money;
			playerResultData.CountryId = (p.Location >> 16);
			playerResultData.CityId = p.Location & 0xffff;
			playerResultData.Sex = p.Sex;
			playerResultData.Icon = p.Icon;
			playerResultData.Sex = p.Sex;
			playerResultData.Icon = p.Icon;
			playerResultData.PassIcon = p.PassIcon;
			playerResultData.eatNum = p.KillNum;
		}
		return playerResultData;
	}

	/// <summary>
	/// MaxWight is handed to UINetData before gameOver resets it.
	/// </summary>
	public void EndQRoom(RetEndQRoom endroom)
	{
		EndRoomisRealSelf = isRealSelf;
		AliveTime = endroom.LifeTime;
		HeartCount = (int)endroom.LifeNum;
		UINetData.Instance.FlashResult = endroom;
		FlashOverUIPanel.RewardList = endroom.Reward;
		SoundManager.instance.PlayBack(SoundType.None);
		SoundManager.instance.PlayEvent(SoundType.End, true, 1f);
		MicPhoneCenter.instance.DegisterMic();
		UICenter.instance.ChangePanel(UIPanelType.FlashOver);
		UINetData.Instance.MaxWight = MaxWight;
		gameOver(true);
	}

	/// <summary>
	/// The watcher data is always stored. The popup appears only for the real self, and not when
	/// the watcher is the same account.
	/// </summary>
	public void AddWatcher(RetAddWatcher msg)
	{
		UINetData.Instance.AddWatcher = msg;
		if (!string.IsNullOrEmpty(msg.Name))
		{
			if (isRealSelf)
			{
				if (msg.Id != LocalDataManager.ID)
				{
					PopMessageUIItem.Show(LanguageManager.GetLanguage("256", msg.Name), PopMessageUIItem.PopType.Success, false);
				}
			}
		}
	}

	/// <summary>
	/// Showing schedules a hide after 90% of time, so 5 s hides after 4.5 s. Hiding also clears
	/// TalkingPlayerID. Moving statics are left out.
	/// </summary>
	public void ShowBallMic(bool show, ulong playerid, float time = 0)
	{
		foreach (var ball in BallDic.Values)
		{
			if (ball.PlayerID == playerid && ball.curControlType != ControlType.controlStaticMove)
			{
				ball.ShowMic(show);
			}
		}
		if (show)
		{
			StartCoroutine(delayHideBallMic(time * 0.9f, playerid));
		}
		else
		{
			MicPhoneCenter.instance.TalkingPlayerID = 0;
		}
	}

	IEnumerator delayHideBallMic(float time, ulong playerid)
	{
		yield return new WaitForSeconds(time);
		ShowBallMic(false, playerid);
	}

	public void JoinFriendGame()
	{
		NetworkUpdater.instance.LoginWithFriend(SelfPlayerID);
	}

	public void JoinFriendGameOK()
	{
		SoundManager.instance.PlayBack(SoundType.None);
	}

	/// <summary>
	/// Disconnects, stops the mic, and fully resets with endnet true.
	/// </summary>
	public void OverRoom()
	{
		NetManager.instance.Disconnect(true);
		MicPhoneCenter.instance.DegisterMic();
		gameOver(true);
		SoundManager.instance.PlayBack(SoundType.None);
	}
	/// <summary>
	/// Returns to the panel and popup that ReadyGame recorded before the match.
	/// </summary>
	public void LeaveRoom()
	{
		OverRoom();
		switch (UICenter.instance.BeforeInGamePanel)
		{
			case UIPanelType.Rank:
				UICenter.instance.ChangePanel(UIPanelType.Rank);
				break;
			default:
				NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
				UICenter.instance.ChangePanel(UIPanelType.GameName);
				break;
		}
		switch (UICenter.instance.BeforePopInGamePanel)
		{
			case UIPopPanelType.WatchAccout:
				if (UICenter.instance.BeforeInGamePanel == UIPanelType.Rank)
				{
					UICenter.instance.OpenPopPanel(UIPopPanelType.WatchAccout);
				}
				break;
			case UIPopPanelType.InvidedPanel:
				UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Sends need at least 0.06 s between them, and at most 10 fit in one window. On the 11th press
	/// within a second of sendSkillTime the press is dropped; after that second the count restarts
	/// at 1 and a new window begins.
	/// </summary>
	public void SelfPlayerEvent(PlayerInGameButton.ButtonType button)
	{
		if (SelfPlayers.Count > 0 && Time.time - lastSendSkillTime > 0.06f)
		{
			if (curSkillCount >= MaxSkillCount)
			{
				if ((DateTime.Now - sendSkillTime).TotalSeconds < 1)
				{
					return;
				}
				curSkillCount = 0;
				sendSkillTime = DateTime.Now;
			}
			curSkillCount++;
			switch (button)
			{
				case PlayerInGameButton.ButtonType.Devide:
					SendDevide(JostickDir);
					break;
				case PlayerInGameButton.ButtonType.Spit:
					SendSpit(JostickDir);
					break;
				default:
					break;
			}
			lastSendSkillTime = Time.time;
		}
	}

	private void SendDevide(Vector3 direction)
	{
		MsgBreak msgBreak = new MsgBreak();
		NetworkUpdater.instance.MsgBreak(msgBreak);
	}

	private void SendSpit(Vector3 direction)
	{
		MsgFeed msgFeed = new MsgFeed();
		NetworkUpdater.instance.MsgFeed(msgFeed);
	}

	private void Destroys(Dictionary<uint, ControlBase> dic)
	{
		foreach (var ball in dic.Values)
		{
			Destroy(ball.SelfGO);
		}
	}

	private void Destroys(List<ControlBase> list)
	{
		foreach (var ball in list)
		{
			Destroy(ball.gameObject);
		}
	}

	/// <summary>
	/// A pooled object is reused when its type has one, since each ControlType is always created
	/// with the same T in AddBall. Otherwise the "BallItem" template is loaded once and
	/// deactivated, so copies start inactive with zero scale until AddBall activates them.
	/// </summary>
	public T NewBall<T>(ControlType type) where T : ControlBase
	{
		T ball = null;
		if (EatedBallDic.ContainsKey(type) && EatedBallDic[type].Count > 0)
		{
			ball = (T)EatedBallDic[type].Dequeue();
		}
		else
		{
			if (Item == null)
			{
				Item = ResManager.GetResouse<GameObject>("BallItem");
				Item.SetActive(false);
			}
			go = GameObject.Instantiate(Item) as GameObject;
			go.AddComponent<DrawCircle>();
			go.name = typeof(T).Name;
			go.transform.parent = instance.transform;
			go.transform.localScale = Vector3.zero;
			ball = go.AddComponent<T>();
			ball.curControlType = type;
		}
		return ball;
	}

	GameObject Item;
	GameObject go;

	/// <summary>
	/// The action unregisters the ball, hides it and pools it. It runs at once unless food is being
	/// eaten by a known source while the camera size is 25 or less; then it runs after DeathMove,
	/// and the ball stays in BallDic until then.
	/// </summary>
	public void DestroyBall(ControlBase ball, ControlBase sourse = null)
	{
		Action action = () =>
		{
			if (ball.PlayerID == SelfPlayerID)
			{
				SelfPlayers.Remove(ball.ID);
			}
			if (BallDic.ContainsKey(ball.ID))
			{
				BallDic.Remove(ball.ID);
			}
			ball.SelfTF.localScale = Vector3.zero;
			ball.SelfGO.SetActive(false);
			if (EatedBallDic.ContainsKey(ball.curControlType))
			{
				EatedBallDic[ball.curControlType].Enqueue(ball);
			}
			else
			{
				EatedBallDic[ball.curControlType] = new Queue<ControlBase>();
				EatedBallDic[ball.curControlType].Enqueue(ball);
			}
		};
		if (sourse == null ||
			ball.SelfDC.curDrawType != DrawCircle.DrawType.Normal ||
			CameraFollow.selfCamera.orthographicSize > 25)
		{
			action();
		}
		else
		{
			ball.StartCoroutine(ball.DeathMove(sourse.SelfTF, action));
		}
	}

	#region 游戏时间计算
	/// <summary>
	/// Remaining seconds, floored at 0. With RoomTime 300 and 42.7 s elapsed, use_time is 42 and
	/// 258 is returned.
	/// </summary>
	public uint GetLastTime()
	{
		uint use_time = (uint)(Time.realtimeSinceStartup - SrcRoomTime);
		return RoomTime <= use_time ? 0 : (RoomTime - use_time);
	}
	#endregion

	/// <summary>
	/// Saves the current panel and popup so LeaveRoom can go back to them.
	/// </summary>
	public void ReadyGame()
	{
		UICenter.instance.BeforeInGamePanel = UICenter.instance.CurUIPanel;
		UICenter.instance.BeforePopInGamePanel = UICenter.instance.CurUIPopPanel;
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		UICenter.instance.ChangePanel(UIPanelType.ReadyGame);
	}

	/// <summary>
	/// A watcher whose target has no balls gets the death screen path through Death(null), which
	/// returns early in that case.
	/// </summary>
	public void ReadyGameOK()
	{
		if (isRealSelf)
		{
			UICenter.instance.ChangePanel(UIPanelType.PlayerInGame);
		}
		else
		{
			UICenter.instance.ChangePanel(UIPanelType.ViewerInGame);
			if (SelfPlayers.Count == 0)
			{
				Death(null);
			}
		}

		SoundManager.instance.PlayBack(SoundType.Bk);

		CheckEmulator();
	}

	/// <summary>
	/// The list is cleared first, so it stays empty if the request fails.
	/// </summary>
	public void HttpGetFriendList()
	{
		//从云服务器上获得好友列表
		FriendList.Clear();
		NetworkUpdater.instance.HttpRetFriendsList(OnHttpGetFriendList);
	}

	private void OnHttpGetFriendList(RetFriendIdList list, RetErrorMsg msg)
	{
		if (msg == null)
		{
			FriendList = list.Players;
		}
		else
		{
			Debuger.Log("OnHttpGetFriendList ERR");
		}
	}

	/// <summary>
	/// Pairs the n-th non-self row with Follows[n], matching the order followList was built in
	/// EndRoom. A row whose id does not match is left unchanged.
	/// </summary>
	public void SetEndAttention()
	{
		if (UINetData.Instance.CheckFollows != null && UINetData.Instance.CheckFollows.Follows.Count > 0)
		{
			int curFollowIndex = 0;
			for (int i = 0; i < ResultRankDatas.Count; i++)
			{
				if (!ResultRankDatas[i].isPlayer)
				{
					if (ResultRankDatas[i].ID == UINetData.Instance.CheckFollows.Follows[curFollowIndex].Id)
					{
						ResultRankDatas[i].IsAttention = UINetData.Instance.CheckFollows.Follows[curFollowIndex].IsFollow;
					}
					++curFollowIndex;
				}
			}
		}

		UICenter.instance.ChangePanel(UIPanelType.GameResultRank);

	}

	/// <summary>
	/// At most three reports per match, since the count is reset in GameStart and gameOver, with at
	/// least 60 s between them. The text arguments are URL-escaped first.
	/// </summary>
	void SendBug()
	{
		if (SendBugCount < 3 && (Time.time - lastSendBugTime > 60))
		{
			StartCoroutine(HttpBugRequest(LocalDataManager.ID, Uri.EscapeDataString(LocalDataManager.PlayerAccount), RoomID, Uri.EscapeDataString(SystemInfo.deviceModel), Application.platform, Uri.EscapeDataString(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G"), curRoomType, Uri.EscapeDataString(QQMath.GetCountTime(GetLastTime())), SelfPlayers.Count,
					CurScore, (DateTime.Now - GameStartTime).TotalSeconds, SendBugCount + 1));
			SendBugCount++;
			lastSendBugTime = Time.time;
		}
	}

	/// <summary>
	/// Joins the arguments with commas and no trailing comma, so (5, "a", 7) becomes "5,a,7". The
	/// response text and error are only logged.
	/// </summary>
	private IEnumerator HttpBugRequest(params object[] args)
	{
		string url = NetworkUpdater.LoginServer + "/report?type=1&params=";

		int i = 0;
		for (int length = args.Length - 1; i < length; i++)
		{
			url += args[i] + ",";
		}
		url += args[i];

		WWW www = new WWW(url);
		Debuger.Log("[卡顿反馈]" + www.url);
		yield return www;
		if (www.text != null)
		{
			Debuger.Log("[卡顿反馈]" + www.text);
		}
		if (www.error != null)
		{
			Debuger.Log("[卡顿反馈]" + www.error);
		}
	}

	/// <summary>
	/// Sampling runs only while the emulator flag is still 0.
	/// </summary>
	public void CheckEmulator()
	{
		if (LocalDataManager.IsEmulator == 0)
		{
			StartCoroutine(GetAccelerationValue());
		}
	}

	IEnumerator GetAccelerationValue()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// Each axis is scaled by 10, shifted by 10 and weighted 400, 20 and 1 to give one
			// number per reading. For example, (0,0,-1) gives 10*400 + 10*20 + 0 = 4200.
			var acceleration = ((Input.acceleration.x * 10 + 10) * 400 + (Input.acceleration.y * 10 + 10) * 20 + (Input.acceleration.z * 10 + 10));
			if (accelerationList.IndexOf(acceleration) == -1)
			{
				accelerationList.Add(acceleration);
			}
			checkAccelerationTime--;
			// More than five distinct readings set the flag locally and stop sampling.
			if (accelerationList.Count > 5)
			{
				LocalDataManager.IsEmulator = 1;
				yield break;
			}
			// After about 31 one-second samples with 5 or fewer distinct readings, the server is
			// told via SetEmulator; the flag is set locally only when the server answers with
			// ErrorCodeOkay.
			if (checkAccelerationTime < 0)
			{
				if (accelerationList.Count <= 5)
				{
					NetworkUpdater.instance.SetEmulator((err) =>
					{
						if ((ResultCode)err.RetCode == ResultCode.ErrorCodeOkay)
						{
							LocalDataManager.IsEmulator = 1;
						}
					});
				}
				yield break;
			}
		}
	}
}
