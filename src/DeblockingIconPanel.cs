/*
 * Panel for the DeblockingIcon state. On Awake it registers itself with DeblockingIconButton and
 * wires the child named Return as a return button, and Return switches to GameName.
 */
using UnityEngine;

public class DeblockingIconPanel : BaseUIPanel{
    
    UISprite Icon;

	public override void Awake()
	{
		base.Awake();
		curPanel = UIPanelType.DeblockingIcon;
		DeblockingIconButton.SelfPanel = this;
		AddScript();
	}
	
    public void AddScript()
    {
        DeblockingIconButton Return = transform.Find("Return").gameObject.AddComponent<DeblockingIconButton>();
        Return.Button = DeblockingIconButton.ButtonType.Return;

        Icon = gameObject.AddComponent<UISprite>();
    }

    public void Return()
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }

}
