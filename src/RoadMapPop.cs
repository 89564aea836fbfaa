/*
 * Shows a drill-down path through an item recipe: a row of up to five breadcrumb icons, the
 * selected ingredient with its parent, and the ingredient row for that ingredient's recipe, with a
 * button that composes it. curIDList holds the path and curRootIDList holds the parent of each
 * entry. Clicking an ingredient with a recipe goes one level deeper, and clicking a breadcrumb
 * cuts the path back. Redraws go through ComposePop.instance.Refresh, which ends by calling
 * Refresh here, and the compose effects play on ComposePop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadItem : MonoBehaviour
{
	public UIEventListener Listener;
    public UITexture Icon;
	public UISprite Back;
	/// <summary>
	/// Set by RoadMapPage right after AddComponent; Start then copies it into the icon's name,
	/// which RoadClick parses.
	/// </summary>
	public int curIndex;
	public void Awake()
	{
		UIReference r = GetComponent<UIReference>();

        Icon = r.ObjectList[0].GetComponent<UITexture>();

        Listener = r.ObjectList[0].AddComponent<UIEventListener>();
        // Collider so the icon receives clicks.
        r.ObjectList[0].AddComponent<BoxCollider>().size = new Vector3(100, 100, 0);

		Back = GetComponent<UISprite>();
	}

	public void Start()
	{
		Icon.name = curIndex.ToString();
	}

	public void SetInfo(int id,int index)
    {
        // Only the entry whose curIndex equals index, the last one of the path, gets the highlight
        // colour.
        Back.color = index == curIndex ? new Color (92f / 255f,232f / 255f,49f / 255f) : new Color(247f / 255f,254f / 255f,223f / 255f);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(id).Icon);
    }
}


public class RoadMapPage : BasePanel
{
	/// <summary>
	/// curRootIDList[k] is the item whose recipe contains curIDList[k], so both lists stay the same
	/// length.
	/// </summary>
	public List<int> curRootIDList = new List<int>();
	public List<int> curIDList = new List<int>();
	// 条目
	private List<RoadItem> RoadList = new List<RoadItem>();
	private ComposeItem curCompose;
	// 合成条目
	private List<ComposePopCItem> CItemList = new List<ComposePopCItem>();

	private GameObject mCombineBtnObj;

	private bool shopOk = true;

    // 当前是否在播放合成开始后的特效
    private bool isPlayFx;

	// 固有方法
	public override void Awake()
	{
		base.Awake();
		UIReference r = GetComponent<UIReference>();
		
		for (int i = 0; i < 5; i++)
		{
			RoadList.Add(r.ObjectList[i].AddComponent<RoadItem>());
			RoadList[i].Listener.onClick = RoadClick;
			RoadList[i].curIndex = i;
		}
		curCompose = r.ObjectList[5].AddComponent<ComposeItem>();
		for (int i = 6; i < 9; i++)
		{
			CItemList.Add(r.ObjectList[i].AddComponent<ComposePopCItem>());
		}
		foreach (ComposePopCItem c in CItemList)
		{
			foreach (ComposeItem item in c.ItemList)
			{
				item.Listenner.onClick = EquipClick;
			}
		}

		mCombineBtnObj = r.ObjectList[9];
		mCombineBtnObj.AddComponent<UIEventListener>().onClick = UpClick;
        r.ObjectList[10].AddComponent<UIEventListener>().onClick = BackClick;
    }
	
	public override void Open()
	{
		base.Open();

		mCombineBtnObj.SetActive(true);
        isPlayFx = false;

		Refresh();
    }

	public override void Close()
	{
		base.Close();
        shopOk = true;
		
		// With both lists empty, Refresh returns early until EquipClick fills them again.
		curRootIDList.Clear();
		curIDList.Clear();

        if (isPlayFx)
        {
            mCombineBtnObj.SetActive(true);
            ComposePop.instance.ResetFxNode();
            ComposePop.instance.Refresh();
            shopOk = true;

            isPlayFx = false;
        }
	}

	/// <summary>
	/// For the path [A, B], entries 0 and 1 are shown with entry 1 highlighted, curCompose shows B
	/// against its parent, and the row for B's recipe size is refreshed with B.
	/// </summary>
	public void Refresh()
	{
		int count = curIDList.Count;
		if(count <= 0)
			return;
		for (int i = 0; i < RoadList.Count; i++)
		{
			if (i < curIDList.Count)
			{
				RoadList[i].gameObject.SetActive(true);
				RoadList[i].SetInfo(curIDList[i], count - 1);
			}
			else
			{
				RoadList[i].gameObject.SetActive(false);
			}
		}
		curCompose.SetInfo(curRootIDList[count - 1], curIDList[count - 1]);
		
		foreach(ComposePopCItem c in CItemList)
		{
			c.gameObject.SetActive(false);
		}
		// CItemList indexes 0 to 2 serve recipes of 2 to 4 ingredients.
		CItemList[Config.ConfigObj.ShopConfig.getEquip(curIDList[count - 1]).Formula.Count - 2].gameObject.SetActive(true);
		CItemList[Config.ConfigObj.ShopConfig.getEquip(curIDList[count - 1]).Formula.Count - 2].Refresh(curIDList[count - 1]);
	}
	
	public void RoadClick(GameObject go)
	{
		int index = 0;
		// Clicking entry 1 of a four-entry path removes entries 2 and 3 from both lists; a click
		// on the last of the five entries is ignored.
		if(int.TryParse(go.name, out index) && index < (RoadList.Count - 1))
		{
			curIDList.RemoveRange(index+1, curIDList.Count - index-1);
			curRootIDList.RemoveRange(index+1, curRootIDList.Count - index-1);
			
			ComposePop.instance.Refresh();
		}
	}
	
	public void EquipClick(GameObject go)
	{
		int id;
        if(int.TryParse(go.name, out id))
		{
			if(Config.ConfigObj.ShopConfig.getEquip(id).Formula.Count > 0)
			{
				// The current last entry becomes the parent of the new one.
				curRootIDList.Add(curIDList[curIDList.Count-1]);
				curIDList.Add(id);
				ComposePop.instance.Refresh();
			}
			else
			{
				EquipInfoTips.instance.Show(id);
			}
		}
	}
	
	public void UpClick(GameObject go)
	{
        if (!shopOk)
            return;

        if (ShopUIPanel.instance.CheckComposePercent(curIDList[curIDList.Count - 1]) >= 1f)
        {
            shopOk = false;

			NetworkUpdater.instance.RetComposeImage(UpOk, curIDList[curIDList.Count - 1]);
		}
		else
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage(1736), PopMessageUIItem.PopType.Success);
		}
	}
 
    public void BackClick(GameObject go)
    {
        Close();
    }

	public void UpOk(usercmd.RetErrorMsg msg)
	{
		// On success, the lock is released and the effect started only when the StateChanged
		// callback runs.
		if (msg.RetCode == 0)
		{
            ShopUIPanel.instance.StateChanged(msg, () =>
            {
                // 解除锁定
                shopOk = true;
                isPlayFx = true;
                ComposePop.instance.ShowNodeFx(1);
                mCombineBtnObj.SetActive(false);
                StartCoroutine(UpOkEvent());
            });
		}
        else
        {
            shopOk = true;
        }
    }

    IEnumerator UpOkEvent()
    {
        // After 1.6 seconds ComposePop redraws with the new counts, and after another 0.7 seconds
        // the effect is hidden.
        yield return new WaitForSeconds(1.6f);

        ComposePop.instance.Refresh();

        yield return new WaitForSeconds(0.7f);

        ComposePop.instance.ResetFxNode();

        mCombineBtnObj.SetActive(true);

        PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
        // When curCompose reports enough, the path steps back one level: [A, B] with parents [r,
        // A] becomes [A] with [r]. From [A] the id list empties, the parent stays, and Close
        // clears both.
        if (curCompose.isEnough)
        {
            if (curIDList.Count > 0)
            {
                curIDList.RemoveAt(curIDList.Count - 1);
            }
            if (curIDList.Count > 0)
            {
                curRootIDList.RemoveAt(curRootIDList.Count - 1);
            }
            if (curIDList.Count > 0)
            {
                ComposePop.instance.Refresh();
            }
            else
            {
                Close();
            }
        }

        isPlayFx = false;
    }
}
