/*
 * Shows the members of a team invite as a list of rows and lets the player leave it. Awake binds
 * widgets from the UIReference object list and keeps one InvidedItem as the template row. Open
 * clears the rows and title, then asks NetworkUpdater for the invite list. RefreshPanel fills the
 * rows from a member list and records the leader's id. ToClose asks for confirmation, and OnClose
 * then sends ReqDoInvite with option 2 for that leader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using usercmd;
using Config;

public class BeInvidePanel : BaseUIPopPanel {

	public List<InvidedItem> ItemList = new List<InvidedItem>();
	
	public InvidedItem Item;
	public UILabel Title;

	public ulong laederID;
	
	private float  time = 3.0f;
	
	public override void Awake ()
	{
		base.Awake ();
		UIReference r = GetComponent<UIReference>();
		
		// The template is also row 0 of ItemList, so the first member reuses it and every later
		// row is a clone of it.
		Item = r.ObjectList[3].AddComponent<InvidedItem>();

		// Toggling active then inactive makes Unity run the new component's Awake even if the
		// object started inactive, and leaves the template hidden.
		Item.SelfGO.SetActive(true);
		Item.SelfGO.SetActive(false);


		ItemList.Add(Item);
		
		// Buttons reach the panel through this static, so they act on the most recently awakened
		// panel.
		BeInvideButton.SelfPanel = this;
		
		r.ObjectList[0].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Close;
		Title = r.ObjectList[2].GetComponent<UILabel>();
		Title.text = "";
		if (transform.FindChild("Back2") != null)
		{
			Transform t = transform.FindChild("Back2");
			if(t.GetComponent<BoxCollider>() == null)
				t.gameObject.AddComponent<BoxCollider>();
			if(t.GetComponent<UISprite>() != null)
			{
				t.GetComponent<UISprite>().autoResizeBoxCollider = true;
				t.GetComponent<UISprite>().ResizeCollider();
			}
		}
		
		 
		if (transform.FindChild("Buttom/Start") != null)
		{
			transform.FindChild("Buttom/Start").gameObject.AddComponent<BeInvideButton>().Button =BeInvideButton.ButtonType.Start;
		}
		r.ObjectList[4].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Close;
	}
	
	public override void Open ()
	{
		base.Open ();
		
		time = 0.0f;
		
		Title.text = "";
		
		// An empty list hides every row before the reply arrives, so members from an earlier
		// opening do not stay visible.
		RefreshPanel(new List<RetTeamInviteList.MemberData>());
		
		//发送刷新包
		NetworkUpdater.instance.ReqTeamInviteList();
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public void RefreshPanel(List<RetTeamInviteList.MemberData> list)
	{
		foreach(InvidedItem item in ItemList)
		{
			item.SelfGO.SetActive(false);
		}
		
		int i = 0;
		foreach(RetTeamInviteList.MemberData memdata in list)
		{
			if(i >= ItemList.Count)
			{
				// Rows are cloned on demand and never destroyed; surplus rows are only hidden by
				// the first loop.
				GameObject go = GameObject.Instantiate(Item.SelfGO) as GameObject;
				
				InvidedItem item = go.GetComponent<InvidedItem>();
				
				item.SelfTF.parent = Item.SelfTF.parent;
				
				// Each clone sits 60 units below the previous one, e.g. row 2 at y = -120.
				item.SelfTF.localPosition = Vector3.up * -60 * i;
				item.SelfTF.localScale = Vector3.one;
				
				ItemList.Add(item);
			}
			
			ItemList[i].SelfGO.SetActive(true);
			
			ItemList[i].SetInfo(i,memdata);
			
			//记录领头者的ID
			
			if(memdata.IsLeader )
			{
				// laederID changes only when a leader is in the list, otherwise it keeps its
				// earlier value.
				laederID = memdata.Id;
				
				
				// For example, 3 members give the suffix "(3/5)". With no leader in the list the
				// title stays empty.
				Title.text = LanguageManager.GetLanguage("713",memdata.Account) + string.Format("({0}/{1})",list.Count,5) ;
			}
			
			i ++;
		}
	}

 
	
	public void ToClose()
	{
		// OnClose is passed as the message box callback rather than being called directly.
		MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("718"),OnClose);	
	}
	
	public void OnClose()
	{
		
		NetworkUpdater.instance.ReqDoInvite(laederID,()=>{
			UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			
		},2);
	}
}
