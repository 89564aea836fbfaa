/*
 * Routes a click on an account-info button to the shared AccountInfoPage. The Button value set on
 * this instance picks which page method runs, so the static SelfPanel must be assigned before any
 * click.
 */
using UnityEngine;

public class AccountInfoButton : BaseGameButton
{

    public static AccountInfoPage SelfPanel;
    public enum ButtonType
    {
        Non,
        Sex_Man,
        Sex_Woman,
        Draw_Area,
        Finish = 6
    }
    /// <summary>
    /// Non is the default and has no case below, so an unset button only plays the base click
    /// sound.
    /// </summary>
    public ButtonType Button = ButtonType.Non;
    int _index;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Sex_Man:
                SelfPanel.SelectMan();
                break;
            case ButtonType.Sex_Woman:
                SelfPanel.SelectWoman();
                break;
            case ButtonType.Draw_Area:
                SelfPanel.DrawArea();
                break;
            case ButtonType.Finish:
                SelfPanel.Finish();
                break;
        }
    }
}
