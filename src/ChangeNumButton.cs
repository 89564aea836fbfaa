/*
 * Dispatches clicks to the static ChangeNamePopPanel for closing, finishing, visitor entry and
 * password recovery.
 */
using UnityEngine;

public class ChangeNumButton : BaseGameButton
{
	public static ChangeNamePopPanel SelfPanel;
	public enum ButtonType
	{
		Non,
		Close,
		Finish,
		Visitor,
		FindPassword
	}
	public ButtonType Button = ButtonType.Non;
	
	public override void OnClick()
	{
		base.OnClick();
		switch (Button)
		{
		case ButtonType.Close:
            // While ChangeNamePopPanel.ForceOpen is true, the Close button is ignored, so the
            // panel stays open until that flag is cleared.
            if (!ChangeNamePopPanel.ForceOpen)
            {
                SelfPanel.ClosePanel();
            }
			break;
		case ButtonType.Finish:
			SelfPanel.Finish();
			break;
		case ButtonType.Visitor:
			SelfPanel.Visitor();
			break;
		case ButtonType.FindPassword:
			SelfPanel.FindPassword();
			break;
		}
	}
}
