/*
 * Routes clicks to the static InvidingPanel: Close calls ToClose and Send calls ToInvide, while
 * Check has an empty case and only plays the click sound.
 */
using UnityEngine;

public class InvidingButton : BaseGameButton {

    public static InvidingPanel SelfPanel;
    public enum ButtonType
    {
        Close = 0,
        Check = 1,
        Send=2
    }
    public ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;
            case ButtonType.Check:
                break;
            case ButtonType.Send:
                SelfPanel.ToInvide();
                break;
        }
    }
}
