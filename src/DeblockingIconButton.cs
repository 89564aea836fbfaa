/*
 * Only Return acts, calling Return on the static DeblockingIconPanel; Non clicks just play the
 * sound.
 */
using UnityEngine;

public class DeblockingIconButton : BaseGameButton
{
	public static DeblockingIconPanel SelfPanel;
	public enum ButtonType
	{
		Non,
		Return
	}
	public ButtonType Button = ButtonType.Non;
	
	public override void OnClick()
	{
		base.OnClick();
		switch(Button)
		{
		case ButtonType.Return:
			SelfPanel.Return();
			break;
		}
		
	}

}
