/*
 * Dispatches clicks for the static BeInvidePanel. Close calls ToClose, while Start only shows a
 * success pop-up with localized text and makes no panel call.
 */
using UnityEngine;

public class BeInvideButton : BaseGameButton {

    public static BeInvidePanel SelfPanel;
    public enum ButtonType
    {
        Close = 0,
        Start = 1, 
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
            case ButtonType.Start:
                PopMessageUIItem.Show(LanguageManager.GetLanguage("725"),PopMessageUIItem.PopType.Success);
                break;
        }
    }
}
