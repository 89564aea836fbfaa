/*
 * Main-menu button that calls the matching method on the static GameNameUIPanel, chosen by the
 * Button value. The panel must be set before any click, and every member has an explicit number
 * from 1 to 11.
 */
using UnityEngine;

public class GameNameButton : BaseGameButton {

	public enum ButtonType
	{
		StartGame = 1,
		ChangeName = 2,
		PersonalCenter = 3,
		Relation = 4,
		Rank = 5,
		/// <summary>
		/// Free and Team have no case below, so those buttons only play the click sound.
		/// </summary>
		Free = 6,

        Team = 7,
        Invide = 8,
        Shop = 9,
        Flash = 10,
        Story=11,
	}
	public ButtonType Button = ButtonType.StartGame;
	public static GameNameUIPanel SelfPanel;
	public override void OnClick()
	{
		base.OnClick();
		switch (Button)
		{
		case ButtonType.StartGame:
			SelfPanel.StartGame();
			break;
		case ButtonType.ChangeName:
			SelfPanel.ChangeName();
			break;
		case ButtonType.PersonalCenter:
			SelfPanel.PersonalCenter();
			break;
		case ButtonType.Relation:
			SelfPanel.Relation();
			break;
		case ButtonType.Rank:
			SelfPanel.Rank();
			break;
        case ButtonType.Invide:
				SelfPanel.Invide();
			break;
        case ButtonType.Shop:
			   SelfPanel.Shop();
               break;
        // Flash and Story call FlashPanel and StoryPanel, whose names differ from the enum
        // members.
        case ButtonType.Flash:
			   SelfPanel.FlashPanel();
			break;
        case ButtonType.Story:
			   SelfPanel.StoryPanel();
			break;
		}
	}

}
