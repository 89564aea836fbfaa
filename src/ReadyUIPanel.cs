/*
 * Counts down 15 seconds on the ready screen, restarting on every Open. When the time runs out it
 * returns to the game name panel and drops the network connection.
 */
using UnityEngine;
using Multi;
using Config;
using Game;
using Config.ConfigObj;


public class ReadyUIPanel : BaseUIPanel
{
    private float OverTime = 15f; 

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.ReadyGame;
    }

    public override void Open()
    {
        base.Open();
        OverTime = 15f;
    }

    public override void Update()
    {
        OverTime -= Time.deltaTime;
        if (OverTime < 0)
        {
            UICenter.instance.ChangePanel(UIPanelType.GameName);
            OverTime = 15f;
            NetManager.instance.Disconnect(true);
        }
    }
}
