/*
 * Ball drawn with the Player circle type that eases toward its network position each frame, shows
 * no labels and takes its icon from the owner's FoodIconID.
 */
using UnityEngine;

public class ControlStaticMove : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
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
        SelfDC.SetIconID(0, PlayerManager.instance.PlayerDic[playerid].FoodIconID);
    }
}
