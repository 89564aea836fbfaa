/*
 * Routes Close, Start and Invide clicks to ToClose, ToStart and ToInvide on the static
 * InvidedPanel, which must be assigned before the first click.
 */
using UnityEngine;

public class InvidedButton : BaseGameButton
{

    public static InvidedPanel SelfPanel;
    public enum ButtonType
    {
        Close = 0,
        Start = 1,
        Invide = 2,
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
            case ButtonType.Invide:
                SelfPanel.ToInvide();
                break;
            case ButtonType.Start:
                SelfPanel.ToStart();
                break;
        }
    }
}
