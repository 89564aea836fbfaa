/*
 * Personal-centre buttons: each enum member except Non calls the method of the same name on the
 * static PersonalCenterPanel after the base click sound.
 */
using UnityEngine;

public class PersonalCenterButton : BaseGameButton {
	public enum ButtonType
	{
		Non,
		PersonInfo,
		AccoutInfo,
		RaceRecord,
		Return,
		Setting,
		Honor,
        GiftRecord
    }
    /// <summary>
    /// Non, the default, has no case, so an unconfigured button only plays the sound.
    /// </summary>
    public ButtonType Button = ButtonType.Non;

    public static PersonalCenterPanel SelfPanel;

    public override void OnClick()
    {
        base.OnClick();    
        switch (Button)
        {
			case ButtonType.PersonInfo:
				SelfPanel.PersonInfo();
				break;
			case ButtonType.AccoutInfo:
                SelfPanel.AccoutInfo();
				break;
			case ButtonType.RaceRecord:
				SelfPanel.RaceRecord();
				break;
			case ButtonType.Return:
				SelfPanel.Return();
				break;
			case ButtonType.Setting :
				SelfPanel.Setting();
				break;
			case ButtonType.Honor :
                SelfPanel.Honor();
				break;
            case ButtonType.GiftRecord:
                SelfPanel.GiftRecord();
                break;
        }
    }
}
