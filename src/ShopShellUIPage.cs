/*
 * Builds the shell shop page: Awake clones a hidden template once per key in EquipLevelDic, places
 * the clones side by side and gives each its shell group ID. Open resets scrolling and refreshes
 * every card before checking the tutorial step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopShellUIPage : BasePanel
{
	public UIScrollView ScrollView;
	public GameObject Item;

	public List<ShopShellItem> list = new List<ShopShellItem>();

	public override void Awake()
	{
		base.Awake();

		UIReference uiRef = GetComponent<UIReference>();

		if (uiRef != null)
		{
			Item = uiRef.ObjectList[0];
			Item.SetActive(false);
			ScrollView = Item.transform.parent.GetComponent<UIScrollView>();
		}

		int index = 0;

		foreach (int key in Config.ConfigObj.ShopConfig.EquipLevelDic.Keys)
		{
			GameObject itemGo = UnityEngine.Object.Instantiate(Item) as GameObject;
			itemGo.transform.parent = uiRef.ObjectList[1].transform;
			// Each card sits 1136 units right of the previous one, e.g. the third at x 2272.
			itemGo.transform.localPosition = Vector3.right * 1136 * index;
			itemGo.transform.localScale = Vector3.one;
			itemGo.SetActive(true);

			list.Add(itemGo.AddComponent<ShopShellItem>());

			// curHID must be set here, since ShopShellItem.Refresh looks up config by it.
			list[index].curHID = key;

			index++;
		}

		uiRef.ObjectList[2].AddComponent<UIEventListener>().onClick = TipsClick;
	}

	public override void Open()
	{
		base.Open();
		ScrollView.ResetPosition();
		Refresh();

		//检查引导
		ShopUIPanel.instance.curUIPage.CheckPage((int)eTutorialStatus.BlendShellClick, (int)OpenUIType.BlendShell, ScrollView.transform, 1100);
	}

	public void Refresh()
	{
		foreach (ShopShellItem item in list)
		{
			item.Refresh();
		}
	}

	public void TipsClick(GameObject go)
	{
		HowTipsItem.instance.Show(LanguageManager.GetLanguage(1721), LanguageManager.GetLanguage(1756));
	}
}
