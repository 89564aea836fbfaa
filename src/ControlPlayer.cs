/*
 * Ball for a player, drawn with the Player circle type. On every enable it refreshes its icon,
 * labels, mic, effects, equipment and invincibility from the owner's PlayerBase. Each frame it
 * eases toward the network position and turns a direction arrow toward its velocity.
 */
using UnityEngine;

public class ControlPlayer : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Name, friend and location labels are skipped for owners whose IconID is 70 or who have
        // no entry.
        if (PlayerManager.instance.PlayerDic.ContainsKey(this.PlayerID) && PlayerManager.instance.PlayerDic[this.PlayerID].IconID != 70)
        {
            ShowName();
            ShowHand();
            ShowLocal();
        }
        ShowMic(MicPhoneCenter.instance.TalkingPlayerID == this.PlayerID);
        ShowEffect();
        ShowTW();
        ShowEquip();
        ShowSuperMan();

        // The arrow is created once and kept across re-enables; it is destroyed only with the
        // ball.
        if (BallArrow == null)
        {
            BallArrow = ResManager.GetGameObj("BallArrow").transform;
            BallArrow.parent = SelfTF;
            BallArrow.localPosition = Vector3.zero;
            BallArrow.localRotation = Quaternion.identity;
            BallArrow.localScale = Vector3.one;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected void Update()
    {
        NetMoveing();
        ArrowUpdate();
    }

    Transform BallArrow;

    protected void ArrowUpdate()
    {
        // Below a speed of about 0.03 the arrow keeps its last heading; it is never hidden here.
        if (BallArrow != null && NetVelocity.sqrMagnitude > 0.001f)
        {
            if (!BallArrow.gameObject.activeInHierarchy)
            {
                BallArrow.gameObject.SetActive(true);
            }
            // Rotates from the +x axis toward the velocity direction, closing 12 × deltaTime of
            // the remaining angle each frame.
            BallArrow.localRotation = Quaternion.Lerp(BallArrow.localRotation, Quaternion.FromToRotation(Vector3.right, NetVelocity), Time.deltaTime * 12f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BallArrow != null)
        {
            GameObject.Destroy(BallArrow.gameObject);
        }
    }

    public override void SetPlayer(ulong playerid, string pname)
    {
        base.SetPlayer(playerid, pname);
        // PlayerDic is indexed directly because base.SetPlayer guarantees an entry.
        SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID, 0);
    }
}
