/*
 * Settings pop-up buttons that forward to the static SettingPopPanel for the music and sound
 * toggles and the High, Middle and Low options.
 */
using UnityEngine;

public class SettingButton : BaseGameButton
{
	public enum ButtonType
	{
		Non,
		MusicToggle,
		SoundToggle,
		High,
		Middle,
		Low,
		Close
	}
	public ButtonType Button = ButtonType.Non;
	public static SettingPopPanel SelfPanel;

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
        // Close does not use SelfPanel; it asks UICenter to open the None pop-up type instead.
        case ButtonType.Close:
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			break;
		}
	}


}
