using UnityEngine;
using usercmd;

/// <summary>
/// HUD for a spectator: leave-watching and join-game buttons plus the voice mute toggle.
/// </summary>
public class ViewerInGameUIPanel : BaseInGameUIPanel
{
	public ViewerInGameUIPanel()
	{
	}

	public override void Awake ()
	{
		base.Awake ();
        curPanel = UIPanelType.ViewerInGame;
		ViewerInGameButton.SelfPanel = this;
	}

	public override void AddScript ()
	{
		base.AddScript ();
		//跳出观看
		ViewerInGameButton script1 = transform.Find ("Skills/ExitWatch").gameObject.AddComponent<ViewerInGameButton>();
		script1.Button = ViewerInGameButton.ButtonType.ExitWatch;

		//重新加入游戏
		ViewerInGameButton script2 = transform.Find ("Skills/JoinGame").gameObject.AddComponent<ViewerInGameButton>();
        script2.Button = ViewerInGameButton.ButtonType.JoinGame;

		// Tapping the talking indicator toggles mute.
		ViewerInGameButton script3 = Micing.AddComponent<ViewerInGameButton>();
		script3.Button = ViewerInGameButton.ButtonType.NotMic;

	} 
}
