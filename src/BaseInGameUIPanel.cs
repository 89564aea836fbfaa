/*
 * Drives the in-game HUD shared by the player and viewer in-game panels: the score or weight, the
 * room countdown, the rank list with viewer count, the microphone status, and the teammate
 * direction arrows. Awake stores the singleton and calls the virtual AddScript, which binds the
 * widgets by hierarchy path and by UIReference index. Open sets up the layout for the current room
 * type. Update refreshes text at most about every 0.1 seconds, but checks the mic and the arrows
 * every frame. TeamDic maps teammate ids to arrow instances; Close destroys them, so a reopened
 * panel builds fresh arrows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using usercmd;
using System.Linq;
using MessagePb;

public class BaseInGameUIPanel : BaseUIPanel
{
    
    #region UI挂载
    public UILabel WightTip;
    public UILabel SelfWight;
    public UILabel RoomTime;
    public PlayerRankAndViewer playerRankAndViewer;
    public UILabel MicingName;
    public GameObject Micing;
    public GameObject NotMic;
    public GameObject ArrowItem;
    public GameObject ArrowRoot;
    public GameObject WightRoot;
    public GameObject FlashRoot;
    public List<UISprite> HeartList=new List<UISprite>();
    public UILabel HeartLable;
    public UILabel RankLable;
    public GameObject AddFx;
    public GameObject MinFx;
    #endregion

    #region 各个window公用变量
    public UIReference r;
    float time;
    #endregion

    /// <summary>
    /// Teammate id to that teammate's arrow instance; entries are created and removed by
    /// TeamPosUpdate and cleared by Close.
    /// </summary>
    Dictionary<ulong, Transform> TeamDic = new Dictionary<ulong, Transform>();
    /// <summary>
    /// Output of GetUIPos for the teammate being processed; it is reset to true before each
    /// teammate.
    /// </summary>
    bool ArrowisShow = true;
    public BaseInGameUIPanel()
    {
    }

    public static BaseInGameUIPanel instance { get; private set; }
    /// <summary>
    /// AddScript is virtual, so a subclass override runs here inside base.Awake, before the
    /// subclass's own Awake body continues.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        instance = this;
        AddScript();
    }

    /// <summary>
    /// 组件脚本挂载 
    /// UI控件通知类挂载
    /// </summary>
    public virtual void AddScript()
    {
        // Each Find path must exist in the prefab, or the GetComponent or gameObject access fails.
        WightRoot = transform.Find("Info/Sprite").gameObject;
        SelfWight = transform.Find("Info/Sprite/SelfWight").GetComponent<UILabel>();
        WightTip = transform.Find("Info/Sprite/UILabel_1").GetComponent<UILabel>();
        Micing = transform.Find("Info/Micing").gameObject;
        NotMic = transform.Find("Info/Micing/Not").gameObject;
        MicingName =transform.Find("Info/Micing/MicingName").GetComponent<UILabel>();
        RankLable = transform.Find("Info/Rank/UILabel_3").GetComponent<UILabel>();
        RoomTime = transform.Find("Info/Count").GetComponent<UILabel>();
        
        playerRankAndViewer = new PlayerRankAndViewer(transform);

        // Without a UIReference, ArrowRoot stays null, and Open and TeamPosUpdate skip all arrow
        // work.
        r = GetComponent<UIReference>();
        if (r != null)
        {
            // The list is indexed by position. Index 0 is the arrow template and its parent is the
            // arrow container. Index 3 is the flash root, 4 to 6 are the three heart sprites, 7 is
            // the heart label, 8 is the minus effect and 9 is the plus effect.
            ArrowItem = r.ObjectList[0];
            ArrowRoot = r.ObjectList[0].transform.parent.gameObject;
            FlashRoot = r.ObjectList[3];
            for (int i = 4; i < 7; i++)
			{
                HeartList.Add(r.ObjectList[i].GetComponent<UISprite>());
			}
            HeartLable = r.ObjectList[7].GetComponent<UILabel>(); 
            AddFx = r.ObjectList[9];
            MinFx = r.ObjectList[8];
        }
    }

    public override void Start()
    {
        base.Start();
        SelfWight.text = "0";
    }

    /// <summary>
    /// 界面打开时调用
    /// </summary>
    public override void Open()
    {
        base.Open();
        Micing.SetActive(false);
        // The mute marker reflects the saved talk setting each time the panel opens.
        NotMic.SetActive(!LocalDataManager.IsTalkON);
        // Free and Team show the weight block and differ only in tip text and arrow visibility.
        // Flash swaps the weight block for the heart block and enables the per-rank heart counts.
        switch (PlayerManager.instance.curRoomType)
        {
            case RoomType.Free:
                WightTip.text = LanguageManager.GetLanguage("133");
                if (ArrowRoot != null)
                {
                    ArrowRoot.SetActive(false);
                }
                WightRoot.SetActive(true);
                FlashRoot.SetActive(false);
                RankLable.text = LanguageManager.GetLanguage("134");
                playerRankAndViewer.ShowHideHeart(false);
                break;
            case RoomType.Team:
                WightTip.text = LanguageManager.GetLanguage("726");
                if (ArrowRoot != null)
                {
                    ArrowRoot.SetActive(true);
                }
                WightRoot.SetActive(true);
                FlashRoot.SetActive(false);
                RankLable.text = LanguageManager.GetLanguage("134");
                playerRankAndViewer.ShowHideHeart(false);
                break;
            case RoomType.Flash:
                WightRoot.SetActive(false);
                FlashRoot.SetActive(true);
                RankLable.text = LanguageManager.GetLanguage("1688");
                // The last argument of 0 means the first refresh has no previous count to compare
                // against.
                UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.HeartCount,true, 0);
                playerRankAndViewer.ShowHideHeart(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 界面关闭时调用
    /// </summary>
    public override void Close()
    {
        base.Close();
        // The arrow objects are owned by this panel, so they are destroyed rather than only
        // hidden.
        foreach (Transform t in TeamDic.Values)
        {
            Destroy(t.gameObject);
        }
        TeamDic.Clear();
    }
    
    /// <summary>
    /// 界面逻辑控制
    /// </summary>
    public override void Update()
    {
        base.Update();
        // Text refresh is throttled. time accumulates deltaTime, and once it passes 0.1 the work
        // runs and time restarts from 0.
        if(time>0.1f)
        { 
            time=0;
            if (PlayerManager.instance.curRoomType == RoomType.Free)
            {
                // Free rooms format the score through QQMath.GetWight. Other rooms truncate it:
                // 12.7 shows as "12".
                SelfWight.text = QQMath.GetWight(PlayerManager.instance.CurScore);
            }
            else
            {
                SelfWight.text = ((int)PlayerManager.instance.CurScore).ToString();
            }
            RoomTime.text = QQMath.GetCountTime(PlayerManager.instance.GetLastTime());
            playerRankAndViewer.Update(PlayerManager.instance.TopPlayers,PlayerManager.instance.ViewerNum);
            if (PlayerManager.instance.curRoomType == RoomType.Flash)
            {
                // Passing lastHeartCount lets the refresh compare against the previous tick and
                // play AddFx or MinFx. lastHeartCount is then updated so the next tick compares
                // against this one.
                UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.HeartCount,true, PlayerManager.lastHeartCount, AddFx, MinFx);
                PlayerManager.lastHeartCount = PlayerManager.HeartCount;
            }
        }
        time+=Time.deltaTime;
        if (MicPhoneCenter.instance.isTalking)
        {
            // The name and position are set only when the indicator turns on, not every frame
            // while someone talks.
            if (!Micing.activeInHierarchy)
            {
                Micing.SetActive(true);
                MicingName.text = MicPhoneCenter.instance.TalkingPlayerName;
                // Shifts left by half of 28 plus the name width to centre the indicator. A
                // 100-pixel name gives x = -64.
                Micing.transform.localPosition = new Vector3(-(28 + MicingName.width) * 0.5f,250, 0);
            }
        }
        else
        {
            if (Micing.activeInHierarchy)
            {
                Micing.SetActive(false);
            }
        }
        TeamPosUpdate();
	}

    public void TeamPosUpdate()
    {
        // Runs only in Team rooms that have an arrow container. Every id in TeamMemberList must
        // also be a key of PlayerDic.
        if (PlayerManager.instance.curRoomType == RoomType.Team)
        {
            if (ArrowRoot != null)
            {
                foreach (ulong id in PlayerManager.instance.TeamMemberList)
                {
                    ArrowisShow = true;
                    if (!TeamDic.ContainsKey(id))
                    {
                        // A new arrow snaps straight to its target. Existing arrows below are
                        // eased toward it instead.
                        GameObject item = Instantiate(ArrowItem) as GameObject;
                        item.transform.parent = ArrowRoot.transform;
                        TeamDic.Add(id, item.transform);
                        TeamDic[id].localScale = Vector3.one;
                        TeamDic[id].position = GetUIPos(PlayerManager.instance.PlayerDic[id].Pos, ref ArrowisShow);
                        // Rotating from Vector3.right to the arrow's local position points it
                        // outward from the container's origin toward the teammate's side.
                        TeamDic[id].rotation = Quaternion.FromToRotation(Vector3.right, TeamDic[id].localPosition);
                    }
                    else
                    {
                        // A lerp factor of deltaTime times 12 closes most of the gap within a
                        // fraction of a second while smoothing jitter.
                        TeamDic[id].position = Vector3.Lerp(TeamDic[id].position, GetUIPos(PlayerManager.instance.PlayerDic[id].Pos, ref ArrowisShow), Time.deltaTime * 12);
                        TeamDic[id].rotation = Quaternion.Lerp(TeamDic[id].rotation, Quaternion.FromToRotation(Vector3.right, TeamDic[id].localPosition), Time.deltaTime * 12);
                    }
                    // GetUIPos has set ArrowisShow. The active state is toggled only when it
                    // differs, to avoid redundant SetActive calls.
                    if (!ArrowisShow)
                    {
                        if (TeamDic[id].gameObject.activeInHierarchy)
                        {
                            TeamDic[id].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (!TeamDic[id].gameObject.activeInHierarchy)
                        {
                            TeamDic[id].gameObject.SetActive(true);
                        }
                    }
                }
                // A count mismatch means someone left the team. One stale arrow is removed per
                // frame, and the break is required because removing from TeamDic while enumerating
                // its keys would throw.
                if (TeamDic.Count != PlayerManager.instance.TeamMemberList.Count)
                {
                    foreach (ulong id in TeamDic.Keys)
                    {
                        if (!PlayerManager.instance.TeamMemberList.Contains(id))
                        {
                            Destroy(TeamDic[id].gameObject);
                            TeamDic.Remove(id);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reused buffer for GetUIPos.
    /// </summary>
    Vector3 view;
    /// <summary>
    /// Converts a world position into the UI camera's world space. The viewport coordinates are
    /// first clamped to 0.025 to 0.975 so the arrow stays near the screen edge, and z is zeroed.
    /// </summary>
    Vector3 GetUIPos(Vector3 pos,ref bool isshow)
    {
        view = CameraFollow.selfCamera.WorldToViewportPoint(pos);
        view.x = Mathf.Clamp(view.x, 0.025f, 0.975f);
        view.y = Mathf.Clamp(view.y, 0.025f, 0.975f);
        view.z = 0;
        // The arrow is hidden when GameData.InRange accepts both clamped coordinates, and shown
        // otherwise.
        if(GameData.InRange(view.x,0.025f,0.975f) && GameData.InRange(view.y,0.025f,0.975f))
        {
            isshow = false;
        }
        else
        {
            isshow = true;
        }
        return UICenter.instance.SelfCamera.ViewportToWorldPoint(view);
    }
    /// <summary>
    /// Toggles the rank list through PlayerRankAndViewer, and does nothing if AddScript has not
    /// created it.
    /// </summary>
    public void Hide()
    {
        if (playerRankAndViewer == null)
        {
            return;
        }
        playerRankAndViewer.ClickHide();
    }

    /// <summary>
    /// Mute toggling is ignored while recording. The current visibility of NotMic decides the
    /// direction: it updates the saved setting, registers or deregisters the mic, and flips the
    /// marker.
    /// </summary>
    public void NotTalk()
    { 
        if(!MicPhoneCenter.instance.isRecord)
        {
            if (!NotMic.activeInHierarchy)
            {
                LocalDataManager.IsTalkON = false;
                MicPhoneCenter.instance.DegisterMic();
                NotMic.SetActive(true);
            }
            else
            {
                LocalDataManager.IsTalkON = true;
                MicPhoneCenter.instance.RegisterMic();
                NotMic.SetActive(false);
            }
        }
        
    }
}
