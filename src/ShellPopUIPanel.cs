/*
 * Shows the six levels of one shell group, curHID, as items side by side in a scroll view that
 * opens centred on curLevel. Each ShellPopItem builds its own model, stars, level name and daily
 * use text from the level table for its ID, which is the group times ten plus the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShellPopItem : BasePanel
{
	public int ID;
	public UILabel NameLable;
	public UILabel StateLable;
	public List<UISprite> Stars = new List<UISprite>();
	public GameObject ShellItem;
	
	public override void Awake ()
	{
		base.Awake ();
		
		UIReference r = GetComponent<UIReference>();
		
		if (r != null)
		{
			NameLable = r.ObjectList[5].GetComponent<UILabel>();
			
			StateLable = r.ObjectList[6].GetComponent<UILabel>();
			
			for (int i = 0; i < 5; i++)
			{
				Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
			}
		}
	}
	
	public void Refresh()
	{
		// The previous model is destroyed so each Refresh leaves a single model under the item.
		if(ShellItem != null)
			Destroy(ShellItem);
		
		// For ID 23 the group is 2 and the level is 3; maxlevel is the number of levels in group
		// 2.
		int maxlevel = Config.ConfigObj.ShopConfig.EquipLevelDic[ID / 10].Count;
		
		ShellItem = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(ID).Icon);
		ShellItem.transform.parent = transform;
		ShellItem.transform.localPosition = new Vector3(0,0, -60);
		ShellItem.transform.localScale = new Vector3(1000, 1000, 20);
		ShellItem.SetActive(true);
		
		int level = ID % 10;
		for (int i = 0; i < 5; i++)
		{
			Stars[i].spriteName = i < level - 1 ? "xing_2" : "xing_1";
		}
		// Below the top level the name uses text 1757 with the level; at the top level it uses
		// 1758.
		NameLable.text = level < maxlevel ? LanguageManager.GetLanguage("1757", level) : LanguageManager.GetLanguage(1758);
		int count = Config.ConfigObj.ShopConfig.EquipLevelDic[ID / 10][level].UseTimesByDay;
		// A positive daily count is appended to text 1807; zero or less appends text 1808 instead.
		if(count > 0)
		{
			StateLable.text = string.Format("{0}{1}", LanguageManager.GetLanguage("1807"), count);
		}
		else
		{
			StateLable.text = LanguageManager.GetLanguage("1807") + LanguageManager.GetLanguage("1808");
		}

        ShellItem.AddComponent<ShellControll>();
	}
}

public class ShellPopUIPanel : BaseUIPopPanel
{
	public static int curLevel;
	public static int curHID = 0;

    private GameObject Item;
	private UIPage curPage;
    private UIScrollView ScrollView;
    private Transform CenterRoot;
    private Transform GridTF;
    private UIPanel DragPanel;
    private List<ShellPopItem> ItemList = new List<ShellPopItem>();
	
	public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
			curPage = r.ObjectList[0].AddComponent<UIPage>();
            ScrollView = r.ObjectList[1].GetComponent<UIScrollView>();
			
			CenterRoot = r.ObjectList[2].transform;
			
			Item = r.ObjectList[3];
			Item.SetActive(false);
			
			for (int i = 0; i < 6; i++)
			{
				GameObject center = Instantiate(Item) as GameObject;
				center.transform.parent = CenterRoot;

				// Items sit 855 units apart on x, the same step Refresh uses to scroll.
				center.transform.localPosition = Vector3.right * 855 * i;
				center.transform.localScale = Vector3.one;
				center.SetActive(true);
				
				ItemList.Add(center.AddComponent<ShellPopItem>());
			}
			
			curPage.CheckPage(6,1,ScrollView.transform,900);
            r.ObjectList[5].AddComponent<CameraUITexture>().mCamera = r.ObjectList[4].GetComponent<Camera>();

            r.ObjectList[6].AddComponent<UIEventListener>().onClick = delegate(GameObject go)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                };
            GridTF = r.ObjectList[7].transform;
            DragPanel = ScrollView.GetComponent<UIPanel>();
        }
    }
	
	public override void Start()
    {
        base.Start();

        transform.localPosition = Vector3.forward * -40;
    }

    public override void Open()
    {
        base.Open();
        Refresh();
    }
	
    private void Refresh()
    {
		// With curLevel 2 the view moves to x -1710 and the clip offset to 1710, centring item
		// index 2, whose ID ends in 3; the clamp keeps the index within the six items.
		curLevel = Mathf.Clamp(curLevel,1,5);
		ScrollView.transform.localPosition = new Vector3(-855 * curLevel,10, 0);
		DragPanel.clipOffset = new Vector2(855 * curLevel,0);

		for (int i = 0; i < 6; i++)
		{
			// Item i shows level i + 1, so curHID 4 gives IDs 41 to 46.
			ItemList[i].ID = curHID * 10 + i + 1;
			ItemList[i].Refresh();
		}
    }

}
