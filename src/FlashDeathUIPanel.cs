using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flash-mode death screen: who ate the player, the hearts left and the relife countdown, after
/// which the player comes back while a heart is left. Exit leaves the room.
/// </summary>
public class FlashDeathUIPanel : BaseUIPanel
{
    public static uint RelifeCd;

    private UILabel killLabel;
    private UILabel timeLabel;
    private UILabel heartLabel;
    private List<UISprite> hearts = new List<UISprite>();
    private float relifeTime;
    private bool waiting;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashDeath;
        // Slots: 0 killer label, 1 countdown label, 2 heart count label, 3 exit button, 4 on the hearts.
        killLabel = ref_obj.Get<UILabel>(0);
        timeLabel = ref_obj.Get<UILabel>(1);
        heartLabel = ref_obj.Get<UILabel>(2);
        UIEventListener.Get(ref_obj.ObjectList[3]).onClick = Exit;
        for (int i = 4; i < ref_obj.ObjectList.Count; i++)
        {
            hearts.Add(ref_obj.Get<UISprite>(i));
        }
    }

    public override void Open()
    {
        base.Open();
        killLabel.text = LanguageManager.GetLanguage("112", PlayerManager.instance.EatedName);
        UICenter.RefreshHeartCount(hearts, heartLabel, PlayerManager.HeartCount, true);
        relifeTime = Time.time + RelifeCd;
        waiting = PlayerManager.HeartCount > 0;
        timeLabel.text = waiting ? RelifeCd.ToString() : string.Empty;
    }

    public override void Update()
    {
        if (!waiting) return;
        float left = relifeTime - Time.time;
        timeLabel.text = Mathf.CeilToInt(Mathf.Max(left, 0f)).ToString();
        if (left <= 0f)
        {
            waiting = false;
            NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
        }
    }

    private void Exit(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn);
        waiting = false;
        PlayerManager.instance.LeaveRoom();
    }
}
