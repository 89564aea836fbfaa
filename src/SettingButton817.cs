/*
 * Routes clicks on the settings popup's buttons. Each button carries a ButtonType, and OnClick
 * runs the base click handling, then calls the matching method on the shared static SelfPanel.
 * Close is the exception: it asks UICenter to open no popup. Non has no case and does nothing
 * beyond the base click.
 */
using RedefineDef;
using UI.Root;
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class SettingButton817 : BaseGameButton
{
    public enum ButtonType
    {
        Non,
        MusicToggle,
        SoundToggle,
        High,
        Middle,
        Low,
        Close,
        OrdinarySetting,
        OperationSetting,
        BtnLeft,
        BtnRight,
    }

    /// <summary>
    /// Assigned from outside; it must be set before any button other than Close or Non is clicked.
    /// </summary>
    public static SettingPopPanel817 SelfPanel;

    public ButtonType Button;

    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.MusicToggle:
                SelfPanel.MusicToggle();
                break;
            case ButtonType.SoundToggle:
                SelfPanel.SoundToggle();
                break;
            case ButtonType.High:
                SelfPanel.High();
                break;
            case ButtonType.Middle:
                SelfPanel.Middle();
                break;
            case ButtonType.Low:
                SelfPanel.Low();
                break;
            case ButtonType.Close:
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                break;
            case ButtonType.OrdinarySetting:
                SelfPanel.TranslateOrdinary();
                break;
            case ButtonType.OperationSetting:
                SelfPanel.TranslateOperation();

                // Operation settings are built lazily. The tab switch runs first, then
                // initialization, only while the panel's flag reports it has not yet happened.
                if (!SelfPanel.BOperationInitialized)
                {
                    SelfPanel.InitializeOperation();
                }

                break;
            case ButtonType.BtnLeft:
                SelfPanel.BtnLeftToggle();
                break;
            case ButtonType.BtnRight:
                SelfPanel.BtnRightToggle();
                break;
        }
    }
}
