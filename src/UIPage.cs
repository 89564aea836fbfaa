/*
 * Lays out one page-indicator dot per page, centred in a row, and moves an arrow onto the dot of
 * the page a scroll view is showing. The public CheckPage stores the scroll view, builds the dots
 * and hides the indicator when there is only one page. After that, Update tracks the scroll
 * position every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPage : MonoBehaviour
{
	private UIReference r;
	public GameObject PageRoot;
	private Transform PageArrow;
	private List<UISprite> PageList = new List<UISprite> ();
	/// <summary>
	/// Expects UIReference.ObjectList to hold the page root, a template dot sprite and the arrow at
	/// indexes 0, 1 and 2.
	/// </summary>
	private void Awake()
	{
		r = GetComponent<UIReference>();
		PageRoot = r.ObjectList[0];
		PageList.Add (r.ObjectList [1].GetComponent<UISprite> ());
		PageArrow = r.ObjectList [2].transform;
	}
	int CheckPage(int count,int per)
	{
		// Ceiling division: 7 items at 3 per page give 2 + 1 = 3 pages; fewer than 2 pages returns
		// 1 and leaves the dots untouched.
		int pages = count/per+(count%per>0?1:0);
		if (pages < 2)
			return 1;
		foreach (UISprite dot in PageList)
		{
			dot.enabled = true;
		}
		// New dots are cloned from the first dot under the same parent, while surplus dots are
		// kept but disabled.
		if (PageList.Count < pages)
		{
			for (int i = PageList.Count; i < pages; i++)
			{
				PageList.Add ((Instantiate (PageList[0].gameObject) as GameObject).GetComponent<UISprite>());
				PageList [i].transform.parent = PageList [0].transform.parent;
                PageList[i].transform.localScale = Vector3.one;
			}
		}
		else if(pages<PageList.Count)
		{
			for (int i = pages; i < PageList.Count; i++)
			{
				PageList [i].enabled = false;
			}
		}
		// Dots sit 30 apart, centred on 0, so 3 pages give -30, 0 and 30.
		int start = -(pages-1)*15;
		for (int i = 0; i < pages; i++)
		{
			PageList [i].transform.localPosition = Vector3.right * (start +i * 30);
		}
		return pages;
	}
	Transform curScrollView = null;
	float Width = 1100;
	public void CheckPage(int count,int per,Transform scrollview,float width = 1100)
	{
		curScrollView = scrollview;
		gameObject.SetActive (CheckPage (count, per)>1);
		// Width is stored after the layout, and Update reads it from the next frame on.
		Width = width;

	}
	private void Update()
	{
		if (curScrollView != null)
		{
			// The page index is the scroll offset plus 200, divided by Width and rounded: x =
			// -1000 with Width 1100 gives 1200/1100 ≈ 1.09, so dot 1; the clamp keeps the index
			// inside the dot list.
			int i = Mathf.RoundToInt ((Mathf.Abs (curScrollView.localPosition.x) + 200) / Width);
			i = Mathf.Clamp (i, 0, PageList.Count - 1);
			PageArrow.localPosition = PageList [i].transform.localPosition;
		}
	}
}
