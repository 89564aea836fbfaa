/*
 * Shows pooled toast messages under the UI root. Get reuses an item from OldItems, or instantiates
 * the PopItem prefab, then sets text, background, width and a tween finish callback named by
 * string. Show stacks regular toasts in Items, and ShowTalk keeps at most MAX_TALK_NUM bubbles in
 * TalkQueue. When a tween finishes, OnFinished or OnFinshedTalk hides the item and queues it in
 * OldItems for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopMessageUIItem : BaseUIItem
{
	private static int MAX_TALK_NUM=2;
	public static List<PopMessageUIItem> Items = new List<PopMessageUIItem>();
	public static Queue<PopMessageUIItem> TalkQueue = new Queue<PopMessageUIItem>();
	public static Queue<PopMessageUIItem> OldItems=new Queue<PopMessageUIItem>();

	public UISprite back;
	public UILabel Text;
	public UIPlayTween PlayTween;
	public UIPanel Panel;
	public PopType popType=PopType.Non;

	public override void Start ()
	{
		base.Start ();
	}

	public void OnFinished ()
	{
		Items.Remove(this);
		SelfGO.SetActive(false);
		OldItems.Enqueue(this);
	}
    /// <summary>
    /// Hides the oldest queued bubble rather than necessarily the item whose tween just ended.
    /// </summary>
    public void OnFinshedTalk()
    {
        var item =TalkQueue.Dequeue ();
        item.SelfGO.SetActive(false);
		OldItems.Enqueue(item);
    }
	/// <summary>
	/// Enables and plays every listed toast's tween, including stay toasts whose tween was left
	/// disabled, so they finish and reach OnFinished.
	/// </summary>
	public static void HideStayShow()
    {
        for(int i = 0;i < Items.Count; i++)
        {
			Items[i].PlayTween.enabled = true;
			Items[i].PlayTween.Play(true);
        }
    }
    public static void Show(string text, PopType type = PopType.Success, bool stay = false)
    {
		Debuger.Log(text);
		PopMessageUIItem item = Get(text, new Vector3(  0 , 150, -100), type, "OnFinished", stay);
        if(item == null)
        {
            return;
        }
        switch(type)
        {
            case PopType.Success: item.Text.color = new Color(0.52f, 0.61f, 0.45f); break;
            case PopType.Warning: item.Text.color = new Color(1, 0, 0); break;
        }
        // Pushes each existing toast up 55 units so the new one takes the base position (0, 150).
        for (int i = 0; i < Items.Count; i++)
		{
			Items[i].SelfTF.localPosition += Vector3.up * 55;
		}
		Items.Add(item);
    }
	public static void ShowTalk( string text )
	{
		PopMessageUIItem item = Get(text,Vector3.down * 280, PopType.Talk,"OnFinshedTalk", false);
		if(item==null)return;
		item.Text.color=Color.yellow;
		// When the cap is reached, the oldest bubble is destroyed rather than returned to the
		// pool.
		if(TalkQueue.Count >= MAX_TALK_NUM){
			var first=TalkQueue.Dequeue();
			Object.Destroy(first.SelfGO);
		}
		foreach(var v in TalkQueue){
			v.SelfTF.localPosition += Vector3.up * 55;
		}
		TalkQueue.Enqueue(item);
	}

	public static PopMessageUIItem Get( string text, Vector3 pos,PopType popType, string OnFinshedFunc, bool stay=false)
	{
		PopMessageUIItem item=null;
		if(OldItems.Count > 0) {
			item = OldItems.Dequeue();
			// Makes a reused tween restart from its beginning instead of its finished pose.
			item.PlayTween.resetIfDisabled = true;
			item.PlayTween.resetOnPlay = true;
			item.SelfGO.SetActive(true);
		} else {
			GameObject itemObj = Object.Instantiate(Resources.Load("UIPrefab/PopItem")) as GameObject;
			item = itemObj.AddComponent<PopMessageUIItem>();
			item.Text = itemObj.transform.Find("Label").GetComponent<UILabel>();
			item.back = itemObj.transform.Find("Back").GetComponent<UISprite>();
			item.popType = popType;
			item.PlayTween = itemObj.GetComponent<UIPlayTween>();
			item.Panel = itemObj.GetComponent<UIPanel>();
			item.Panel.sortingOrder = 3200;
			item.Panel.startingRenderQueue = 3200;
		}
		if(item==null){
			return null;
		}
		item.Panel.alpha = 1;
		
		// A stay toast gets a disabled, unplayed tween, so it stays until HideStayShow plays it.
		item.PlayTween.enabled = !stay;
		item.PlayTween.onFinished.Clear();
		// The callback is bound by method name, so OnFinshedFunc must name a method on
		// PopMessageUIItem.
		item.PlayTween.onFinished.Add(new EventDelegate(item, OnFinshedFunc));
		if(!stay)
        {
            item.PlayTween.Play(true);
        }
		switch(popType)
		{
	
		case PopType.Talk:
			item.back.spriteName="bantouheidi";
			break;
        default:
            item.back.spriteName="tishi";
            break;
		}
		item.SelfTF.parent = UICenter.instance.Root;
		item.SelfTF.localPosition = pos;
		item.SelfTF.localScale = Vector3.one;
		item.Text.text = text;
		// Width is characters × font size + 60, clamped to 200..Screen.width. For example, 10
		// characters at size 24 give 300.
		int length=text.Length * item.Text.fontSize+60;
		length=Mathf.Clamp(length,200,Screen.width);
		item.back.width=length;
		return item;
	}
	public enum PopType
	{
		Non=1,
		Warning,
		Success,
		Talk
	}
}
