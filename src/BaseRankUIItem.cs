/*
 * Binds one row of rank widgets found under a transform's "Info" child and fills them from a
 * PlayerResultData. Init finds labels and sprites by child name, replaces the Icon sprite with a
 * circle-shaded UITexture and builds a CountryAndCityItem. SetRankData then writes a player's
 * values into those widgets and downloads the avatar asynchronously, or hides Info when given
 * null. The constructor taking an index skips Init, so a subclass using it must call Init itself
 * before SetRankData touches the widgets.
 */
using UnityEngine;

public class BaseRankUIItem
{
    public Transform Info;
    public UISprite Sex;
    public UILabel Rank;
    public UISprite Icon;
	public UITexture NIcon;
    public UILabel Role;
    public UILabel CurName;
    public UILabel Wight;
    public UILabel EatNum;
    public UILabel DouNum;
    private PlayerResultData _data;
    public CountryAndCityItem coutntryItem;

    /// <summary>
    /// Leaves every widget field null. ResultUIItem uses this overload and then calls Init with its
    /// own child transform.
    /// </summary>
    public BaseRankUIItem(Transform parentTrans,int index)
    {
        _data = null;
    }

    public BaseRankUIItem(Transform parentTrans)
    {
        Init(parentTrans);
    }

    public PlayerResultData Data
    {
        get { return _data; }
        set { _data = value; }
    }

    /// <summary>
    /// Returns early with all widgets left null when the parent or its "Info" child is missing.
    /// </summary>
    protected virtual void Init(Transform parentTrans)
    {
        if(parentTrans == null)
        {
            return;
        }

        Info = parentTrans.Find("Info");
        if(Info == null)
        {  
            return;
        }
        
        // These lookups search only direct children of Info by name. The Find helper used for the
        // flag and city searches the whole subtree, including inactive objects.
        Sex = Info.Find("Sex").GetComponent<UISprite>();
        Rank = Info.Find("Rank").GetComponent<UILabel>();
        Icon = Info.Find("Icon").GetComponent<UISprite>();
		Debuger.Log("111111111111111111111");
		// Swaps the sprite for a UITexture on the same GameObject so a downloaded picture can be
		// shown. Depth is kept, and the old width is used as a square size.
		if(Icon!=null){
			int depth=Icon.depth;
			int cellSize=Icon.width;
			GameObject go=Icon.gameObject;
			GameObject.Destroy(Icon);
			NIcon=go.AddComponent<UITexture>();
			NIcon.depth=depth;
			NIcon.width=cellSize;
			NIcon.height=cellSize;
			NIcon.shader= Shader.Find("Unlit/Transparent Colored Circle");
			NIcon.transform.localPosition=new Vector3(-400,0,0);
		}
        Role = Info.Find("UserName").GetComponent<UILabel>();
	if(Role != null) {
		Role.overflowMethod = UILabel.Overflow.ClampContent;
		Role.width = 200;
	}
        CurName = Info.Find("Name").GetComponent<UILabel>();
        Wight = Info.Find("Wight").GetComponent<UILabel>();
        EatNum = Info.Find("EatNum").GetComponent<UILabel>();
        DouNum = Info.Find("DouNum").GetComponent<UILabel>();
        var coutryflag = Find(Info, "ChinaFlag").GetComponent<UISprite>(); 
        var coutrycity = Find(Info, "City").GetComponent<UILabel>(); 
        coutntryItem = new CountryAndCityItem();
        coutntryItem.Set(coutryflag, coutrycity);
    }

    public virtual void SetRankData(PlayerResultData data)
    {
        _data = data;
        if (data != null)
        {
			// Uses PassIcon when it is non-empty, otherwise the numeric Icon converted to a
			// string.
			DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon) ? data.PassIcon : data.Icon.ToString(), (tex)=>
			                                {
				// A row given other data meanwhile keeps that player's icon.
				if(_data == data) NIcon.mainTexture=tex;
			});	
			// Fixes the avatar at 60×60, overriding the size copied from the sprite in Init.
			NIcon.width=NIcon.height=60;

            // A rank of 0 is shown as "--" instead of a number.
            if (data.Rank == 0)
            {
                Rank.text = "--";
            }
            else
            {
                Rank.text = data.Rank.ToString();
            }
            // Writes the trimmed name back into the data object, so the caller's PlayerResultData
            // is changed too.
            data.UserName = UICenter.Trim(data.UserName);
            CurName.text = data.UserName;
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            // A positive TeamID is looked up as a language key and put in brackets before CurName.
            // For example, TeamID 5 looks up key "5" and gives "[text]CurName".
            Role.text = data.TeamID > 0 ? string.Format("[{0}]{1}", LanguageManager.GetLanguage(data.TeamID + ""), data.CurName) : data.CurName;
            coutntryItem.Rend(data.CountryId, data.CityId);
            Wight.text = QQMath.GetWight(data.Wight);
            EatNum.text = data.eatNum.ToString();
            DouNum.text = data.douNum.ToString();
            Info.gameObject.SetActive(true);
        }
        else
        {
            Info.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Walks every Transform under trans (trans included, inactive ones too) and returns the first
    /// whose name matches, or null when none does.
    /// </summary>
    public Transform Find(Transform trans, string fname)
    {
        Transform[] objs = trans.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in objs)
        {
            if (obj.name == fname)
            {
                return obj;
            }
        }
        return null;
    }
}
