/*
 * Food ball drawn with the Normal circle type; having no Update, it never calls NetMoveing.
 */
using UnityEngine;

public class ControlFood : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Normal;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

}
