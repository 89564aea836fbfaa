/*
 * Non-player ball drawn like a player. It eases toward the network position each frame but has no
 * direction arrow. Its label, effect, equipment, invincibility and mic refresh goes to Loom's
 * main-thread queue instead of running inside OnEnable.
 */
using UnityEngine;

public class ControlPlayerNpc : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Deferred, so a ball disabled by the time this runs is skipped; its next OnEnable queues
        // this again.
        Loom.QueueOnMainThread(() =>
        {
                    if (!SelfGO.activeInHierarchy)
                    {
                        return;
                    }
                    // Same label rule as ControlPlayer: skipped for IconID 70 or an unknown owner.
                    if (PlayerManager.instance.PlayerDic.ContainsKey(this.PlayerID) && PlayerManager.instance.PlayerDic[this.PlayerID].IconID != 70)
                    {
                        ShowName();
                        ShowHand();
                        ShowLocal();
                    }
                    ShowEffect();
                    ShowTW();
                    ShowEquip();
                    ShowSuperMan();
                    ShowMic(MicPhoneCenter.instance.TalkingPlayerID == this.PlayerID);
        });
    }

    protected override void Start()
    {
        base.Start();
    }

    protected void Update()
    {
        NetMoveing();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void SetPlayer(ulong playerid, string pname)
    {
        base.SetPlayer(playerid, pname);
        // base.SetPlayer ensures the entry exists before it is indexed.
        SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID, 0);
    }
}
