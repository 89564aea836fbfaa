/*
 * Ball drawn with the Protect circle type that only eases toward its network position each frame
 * and shows no labels.
 */
using UnityEngine;

public class ControlProtect : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Protect;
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

}
