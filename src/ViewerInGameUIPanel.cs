/*
 * Adapts the in-game HUD for spectators. It registers the panel with ViewerInGameButton and
 * attaches its buttons for leaving the watch, rejoining the game, and the mute toggle on the mic
 * indicator.
 */
using UnityEngine;
using usercmd;

public class ViewerInGameUIPanel : BaseInGameUIPanel
{
	public ViewerInGameUIPanel()
	{
	}

	public override void Awake ()
	{
		base.Awake ();
        // As in the player panel, AddScript has already run inside base.Awake by this point.
        curPanel = UIPanelType.ViewerInGame;
		ViewerInGameButton.SelfPanel = this;
	}

	public override void AddScript ()
	{
		base.AddScript ();
		//跳出观看
		ViewerInGameButton exitWatchButton = transform.Find ("Skills/ExitWatch").gameObject.AddComponent<ViewerInGameButton>();
		exitWatchButton.Button = ViewerInGameButton.ButtonType.ExitWatch;

		//重新加入游戏
		ViewerInGameButton joinGameButton = transform.Find ("Skills/JoinGame").gameObject.AddComponent<ViewerInGameButton>();
        joinGameButton.Button = ViewerInGameButton.ButtonType.JoinGame;

		ViewerInGameButton notMicButton = Micing.AddComponent<ViewerInGameButton>();
		notMicButton.Button = ViewerInGameButton.ButtonType.NotMic;

	} 
}
