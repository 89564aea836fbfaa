/*
 * Forwards clicks to the static ChangeHeadProp and passes its own Button value to the icon and
 * honor-circle handlers. None matches no case.
 */
using UnityEngine;

public class ChangeHeadButton : BaseGameButton {
    public static ChangeHeadProp SelfPanel;
    public enum ButtonType
    {
        None,
		ChangeIcon,
		ChangeHonorCircle,
		CloseHeadPanel
    }
    /// <summary>
    /// Defaults to ChangeIcon rather than None, so an unset button still reaches the icon handler.
    /// </summary>
    public ButtonType Button = ButtonType.ChangeIcon;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
			case ButtonType.ChangeIcon:
				SelfPanel.OnChangeIcon(Button);
				break;
			case ButtonType.ChangeHonorCircle:
				SelfPanel.OnChangeHonorCircle(Button);
				break;
			case ButtonType.CloseHeadPanel:
				SelfPanel.OnCloseHeadPanel();
				break;
        }
    }
}
