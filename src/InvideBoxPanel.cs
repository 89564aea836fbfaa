/*
 * Popup that shows a team invite and closes itself after 60 seconds. Open(RetTeamInvite) stores
 * the invite and shows the leader's name. Yes and No close the box and answer through ReqDoInvite
 * with the leader id: option 1 on accept, which leaves the room and opens BeInvidePanel, and
 * option 2 on decline.
 */
using UnityEngine;
using usercmd;

public class InvideBoxPanel : BasePanel {

	public UILabel Title;

	private RetTeamInvite curinvide;

	private float time = 60;
	
	private static InvideBoxPanel _instance = null;
	
	/// <summary>
	/// The panel object is loaded, added and parented under the UI root the first time it is
	/// requested, then reused.
	/// </summary>
	public static InvideBoxPanel instance {
		get{
			if(_instance == null)
			{
				GameObject go = ResManager.GetGameObj("InvideBoxPanel");
				
				_instance = go.AddComponent<InvideBoxPanel>();
				
				go.transform.parent = UICenter.instance.Root;
				
				go.transform.localPosition = Vector3.zero;
				
				go.transform.localScale = Vector3.one;
			}
			return _instance;
		}
		
	}
	
	public override void Awake ()
	{
		base.Awake();
		UIReference r = GetComponent<UIReference>();
		
		Title = r.ObjectList[2].GetComponent<UILabel>();
		
		r.ObjectList[0].GetComponent<UIEventListener>().onClick = Yes;
		
		r.ObjectList[1].GetComponent<UIEventListener>().onClick = No;
	}
	
	public void Open(RetTeamInvite invide)
	{
		base.Open();
		
		// Each opening restarts the 60 second countdown that Update checks.
		time = 60;
		
		curinvide = invide;
		
		Title.text = LanguageManager.GetLanguage ("712",invide.LeaderName + "\n" );
	}
	
	public override void Open ()
	{
		base.Open ();
		
		time = 60;
	}
	
	public override void Close ()
	{
		base.Close ();
	}
	
	public override void Update ()
	{
		base.Update ();
		// The check comes before the decrement, so the box closes on the frame after time drops
		// below zero.
		if (time < 0) {
			Close();		
		}
		
		time -= Time.deltaTime;
	}
	
	public void Yes(GameObject go)
	{
		Debuger.Log("Yes");
		
		Close();
		
		// The room and panel changes happen only in the callback.
		NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId,()=>{
			PlayerManager.instance.OverRoom();
			
			UICenter.instance.ChangePanel(UIPanelType.GameName);
			
			UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
			
		},1);
	}
	
	public void No(GameObject go)
	{
		Debuger.Log("No");
		
		Close();

		NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId,()=>{
		},2);
	}
}
