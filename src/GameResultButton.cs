/*
 * End-of-game buttons that restart, share or exit, each forwarded to the static GameResultUIPanel
 * after the base click sound.
 */
using UnityEngine;

public class GameResultButton : BaseGameButton {
	
	public enum ButtonType
	{
		RestartGame = 1,
		ShareGame = 2,
		Exit = 3,
	}
	public ButtonType Button = ButtonType.RestartGame;
	public static GameResultUIPanel SelfPanel;
	
	public override void OnClick()
	{
		base.OnClick();
		switch (Button)
		{
		case ButtonType.RestartGame:
			SelfPanel.RestartGame();
			break;
		case ButtonType.ShareGame:
			SelfPanel.ShareGame();
			break;
		case ButtonType.Exit:
			SelfPanel.Exit();
			break;
		}
	}
}
