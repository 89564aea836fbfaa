/*
 * Shows a vertical ranking list. RankScrollViewTool turns the Grid/Item child into the grid's row
 * template, and each RankUserUIItem fills one row from a RankUserInfo. The base Awake calls
 * AddItemScript to build and initialise the template. The base Start then calls InitScript, which
 * sizes grid cells from the template's background. Setting Data on a row fills its labels and
 * sprites and starts an icon download; levels below 10000 also get a star rating and a level name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseItemData
{
    public ulong ID;
    public bool isSelf;
}
public class RankUserInfo : BaseItemData
{
    public uint Sex;
    public uint Icon;
    public string UserName;
    public uint Rank;
    public uint Add;
    public uint EatNum;
    public string PassIcon = string.Empty;
    /// <summary>
    /// This default of 10001 is not below 10000, so a row whose level is never set hides
    /// ObjectList[9] and shows no stars.
    /// </summary>
    public uint Level = 10001;
    public uint Scores;
}

public class RankScrollViewTool : ScrollViewTool {
    RankUserUIItem userItem;
    GameObject itemObj;
	int MaxFansNum = 200;
    public override void AddItemScript() {
		base.AddItemScript();
		itemObj = transform.Find("Grid/Item").gameObject;
		userItem = itemObj.AddComponent<RankUserUIItem>();
		userItem.Init();
        itemObj.AddComponent<CustomDragScrollView>();
    }

    /// <summary>
    /// This runs from Start, after AddItemScript ran in Awake, so itemObj and userItem are already
    /// set here.
    /// </summary>
    public override void InitScript()
    {
        base.InitScript();
		_customGrid.Item = itemObj;
		_customGrid.m_cellWidth = userItem.GetCellWidth();
		_customGrid.m_cellHeight = userItem.GetCellHeight();
	}
}

public class RankUserUIItem : BaseItem {
    public UISprite BK;
    public UISprite Sex;
    public UITexture NIcon;
    public UILabel Rank;
    public UILabel UserName;
    public UILabel AddNUm;
    public UILabel EatNum;

    List<UISprite> Stars = new List<UISprite>();
    private RankUserButton select;
    private UISprite Level;
    private UILabel LevelName;

    UIReference r;

    public static string bkTexSprite = "liebiao";
    public bool IsEven { set { BK.spriteName = value ? "haoyou2" : "haoyou3"; } }
    /// <summary>
    /// This must run before Data is assigned, because the setter uses every reference found here.
    /// UIReference slots are fixed: slot 0 is the level sprite and slot 8 the level name. Slots 1
    /// to 7, then 10 and 11, give nine stars in order, and the setter toggles slot 9.
    /// </summary>
    public override void Init()
    {
        select = NGUITools.AddMissingComponent<RankUserButton>(gameObject);
        select.Button = RankUserButton.ButtonType.Select;
        BK = transform.GetComponent<UISprite>();
        Sex = transform.Find("Sex").gameObject.GetComponent<UISprite>();
        NIcon = transform.Find("Icon").gameObject.GetComponent<UITexture>();
        Rank = transform.Find("Rank").gameObject.GetComponent<UILabel>();
        UserName = transform.Find("UserName").gameObject.GetComponent<UILabel>();
        AddNUm = transform.Find("AddNum").gameObject.GetComponent<UILabel>();
        EatNum = transform.Find("EatNum").gameObject.GetComponent<UILabel>();

        r = GetComponent<UIReference>();
        if (r != null)
        {
            Level = r.ObjectList[0].GetComponent<UISprite>();
            LevelName = r.ObjectList[8].GetComponent<UILabel>();
            LevelName.color = Color.white;
            for (int i = 1; i < 8; i++)
            {
                Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
            }
            Stars.Add(r.ObjectList[10].GetComponent<UISprite>());
            Stars.Add(r.ObjectList[11].GetComponent<UISprite>());
        }

    }
    public override BaseItemData Data
    {
        get
        {
            return base.Data;
        }

        set
        {
            base.Data = value;
            // The cast throws if the assigned data is not a RankUserInfo.
            RankUserInfo userData = (RankUserInfo)value;

            Sex.spriteName = ResNameTool.GetSex((int)userData.Sex);
            // A non-empty PassIcon is the texture key; otherwise the numeric Icon is turned into
            // text.
            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(userData.PassIcon) ? userData.PassIcon : userData.Icon.ToString(),
            (tex) =>
            {
                // A row given another player meanwhile keeps that player's icon.
                if (Data == value) NIcon.mainTexture = tex;
            });
            UserName.text = UICenter.Trim(userData.UserName);
            Rank.text = userData.Rank.ToString();
            // A zero count hides its label instead of showing 0.
            AddNUm.enabled = userData.Add != 0;
            AddNUm.text = userData.Add.ToString();
            EatNum.enabled = userData.EatNum != 0;
            EatNum.text = userData.EatNum.ToString();

            // This replaces whatever IsEven last set on the same background sprite.
            if (userData.isSelf)
                BK.spriteName = "liebiao1";
            else
                BK.spriteName = "liebiao2";
            select.SetId(userData.ID);
			if (userData.Level < 10000)
			{
				if (r != null)
				{
					r.ObjectList[9].SetActive(true);
					Level.spriteName = userData.Level.ToString();
					foreach (var item in Stars)
					{
						item.spriteName = "xing";
						item.gameObject.SetActive(false);
                    }
					// Example: Scores 2 and a level star count of 5 leave stars 0 and 1 as xing,
					// make stars 2 to 4 xing1 and hide the other four. LevelName then sits 18
					// units right of star 4, with y set to 0.
					if (userData.Level <= Config.ConfigObj.LevelConfig.Count)
					{
						int i = 0;
						foreach (var item in Stars)
						{
							item.gameObject.SetActive(i < (int)userData.Scores);
							++i;
                        }
						for (i = (int)userData.Scores; i < Config.ConfigObj.LevelConfig.GetCountByID((int)userData.Level); i++)
						{
							Stars[i].gameObject.SetActive(true);
							Stars[i].spriteName = "xing1";
						}
						Vector3 pos = Stars[Config.ConfigObj.LevelConfig.GetCountByID((int)userData.Level) - 1].transform.localPosition + Vector3.right * 18;
						pos.y = 0;
						LevelName.transform.localPosition = pos;
						if (userData.Level > 0)
						{
							LevelName.text = LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID((int)userData.Level));
						}
					}
					else
					{
						// A level above the configured count shows one star and the score as text;
						// for example, Scores 12 gives x12 followed by the level name.
						Stars[0].gameObject.SetActive(true);
						LevelName.transform.localPosition = Stars[0].transform.localPosition + Vector3.right * 20;
						LevelName.text = "x" + userData.Scores + " " + LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID((int)userData.Level));
					}
				}
			}
			else
			{
				if (r != null)
				{
					r.ObjectList[9].SetActive(false);
				}
			}

		}
    }


    public override int GetCellWidth()
    {
        if (this.BK == null)
        {
            return 0;
        }
        return this.BK.width;
    }

    public override int GetCellHeight()
    {
        if (this.BK == null)
        {
            return 0;
        }
        // The two extra units leave a gap between rows; before Init sets BK, both sizes are 0.
        return this.BK.height + 2;
    }
}
