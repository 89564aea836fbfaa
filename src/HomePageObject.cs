/*
 * Row items for the home pages, each driving one scene object and the widgets under it. Each
 * constructor looks up a named template object and points both m_obj and m_objBase at it. A caller
 * may then call OnClone, which instantiates a copy and makes m_obj that copy, and then Init, which
 * searches for child widgets inside m_obj. Followed in this order, an uncloned item binds to the
 * template and a cloned one to its own copy.
 */
using UnityEngine;

public class HomePageItem
{
	
}

/// <summary>
/// m_objBase is the template; m_obj is the object this item actually drives.
/// </summary>
public class CloneItemBase
{
	public GameObject m_obj;
	public GameObject m_objBase;
	
	public OPLogicBase m_opLogic;
	public virtual void Init()
	{
		
	}
	
	/// <summary>
	/// Clones the template under the same parent, names it template name plus index and places it
	/// at the template's local position plus (x·index, y·index, 0); e.g. x 0, y -71.875, index 2
	/// moves it 143.75 down. With no template it returns null and m_obj stays unchanged.
	/// </summary>
	public GameObject OnClone(float x,float y,int index)
	{
		if(m_objBase != null)
		{
			m_obj = UnityEngine.Object.Instantiate(m_objBase) as UnityEngine.GameObject; 
			m_obj.name = m_objBase.name + index;
			m_obj.transform.parent = m_objBase.transform.parent;
			
			UnityEngine.Vector3 addpos = new UnityEngine.Vector3(x*index,y*index,0);
			
			m_obj.transform.localPosition = m_objBase.transform.localPosition;
			m_obj.transform.localScale = m_objBase.transform.localScale;
			m_obj.transform.localPosition += addpos;
			return m_obj;
		}
		return null;
	}
	
	/// <summary>
	/// Like the overload above, but the x and y offsets are x·valueX and y·valueY, so index only
	/// sets the name; e.g. (170, -183, 2, 1) moves the copy 340 right and 183 down.
	/// </summary>
	public GameObject OnClone(float x,float y,float valueX,float valueY,int index)
	{
		if(m_objBase != null)
		{
			m_obj = UnityEngine.Object.Instantiate(m_objBase) as UnityEngine.GameObject; 
			m_obj.name = m_objBase.name + index;
			m_obj.transform.parent = m_objBase.transform.parent;
			m_obj.transform.localPosition = m_objBase.transform.localPosition;
			m_obj.transform.localScale = m_objBase.transform.localScale;
			UnityEngine.Vector3 addpos = new UnityEngine.Vector3(x*valueX,y*valueY,m_obj.transform.localPosition.z);
			m_obj.transform.localPosition += addpos;
			return m_obj;
		}
		return null;
	}
}

public class HonoralHomePageItem : CloneItemBase
{
	public UILabel m_season;
	public UILabel m_rank;
	public UISprite m_icon;
	public UILabel m_rank2;
	LevelBigItem m_level;
	public HonoralHomePageItem(OPLogicBase oplogic)
	{
		m_obj = oplogic.GetGameObject("Prototype");
		m_opLogic = new OPLogicBase(m_obj.name);
		m_objBase = m_obj;
	}
	
	/// <summary>
	/// Binds the season, rank, icon and second rank widgets inside m_obj, so after OnClone it finds
	/// the clone's widgets, not the template's.
	/// </summary>
	public override void Init()
	{
		base.Init();
		m_opLogic.SetPanelRoot(m_obj);
		m_season = m_opLogic.GetUILabel("Season");
		m_rank = m_opLogic.GetUILabel("Rank");
		m_icon = m_opLogic.GetUISprite("Icon");	
		m_rank2 = m_opLogic.GetUILabel("Rank2");	
	}
	
	/// <summary>
	/// With a medal, the level widget is hidden if it exists. Without one, it is created once under
	/// trans at (0,-10,0) and 0.4 scale, or shown again, and then filled with the level and score.
	/// trans is read only on first creation, so a null trans works when Medal is above zero.
	/// </summary>
	public void OnShowLevel(usercmd.RetHonorList.HonorUser info,Transform trans)
	{
		if(info.Medal > 0)
		{
		    if(m_level != null)
		        m_level.gameObject.SetActive(false);
		}
		else
		{
			if(m_level == null)
			{
				m_level = LevelBigItem.Create(trans);
			    m_level.transform.localPosition = new Vector3(0,-10,0);
                m_level.transform.localScale =  Vector3.one * 0.4f;
			}
			else
			    m_level.gameObject.SetActive(true);
			m_level.InitInfo((int)info.Level,(int)info.Scores);
		}
	
	}
}

public class MatchHomePageItem : CloneItemBase
{
	public UILabel m_playeName;
	public UITexture m_playerPic;
	public UILabel m_dateTime;
	public UILabel m_rank;
	public UILabel m_weight;
	public UILabel m_eatNum;
	public UILabel m_lifeTime;
	public UILabel m_colorBean;
	public GameObject m_douObj;
	public MatchHomePageItem(OPLogicBase oplogic)
	{
		m_obj = oplogic.GetGameObject("neirong");
		m_objBase = m_obj;
		
		m_opLogic = new OPLogicBase(m_obj.name);
	}

	
	public override void Init()
	{
		base.Init();
		m_opLogic.SetPanelRoot(m_obj);
		m_playeName = m_opLogic.GetUILabel("playername");
		m_playerPic = m_opLogic.GetUITexture("playerpic");
		m_dateTime = m_opLogic.GetUILabel("datetime");
		m_rank = m_opLogic.GetUILabel("rank");
		m_weight = m_opLogic.GetUILabel("weight");
		m_eatNum = m_opLogic.GetUILabel("eatnum");
		m_lifeTime = m_opLogic.GetUILabel("lifetime");
		m_colorBean = m_opLogic.GetUILabel("colorbean");
		m_douObj = m_opLogic.GetGameObject("UISprite_10");
	}
}

public class LoverHomePageItem : CloneItemBase
{
	public UILabel m_loveNum;
	public UITexture m_playerPic;
	public UILabel m_playerName;
	/// <summary>
	/// Player opened by OnClick; whoever fills the row must set it first.
	/// </summary>
	public ulong m_playerID;
	public GameObject m_objOnline;
	public GameObject m_btnObj;
	public LoverHomePageItem(OPLogicBase oplogic)
	{
		m_obj = oplogic.GetGameObject("loverobj");
		m_objBase = m_obj;
		
		m_opLogic = new OPLogicBase(m_obj.name);
	}

	public override void Init()
	{
		base.Init();
		m_opLogic.SetPanelRoot(m_obj);
		m_loveNum = m_opLogic.GetUILabel("lovernum");
		m_playerName = m_opLogic.GetUILabel("lovername");
		m_playerPic = m_opLogic.GetGameObject ("loverpic").GetComponent <UITexture>();
		m_objOnline = m_opLogic.GetGameObject("zhangt");
		InitButton();
	}
	
	public void InitButton()
	{
		UIEventListener.Get(m_playerPic.gameObject).onClick = OnClick;
	}
	
	public void OnClick(GameObject go)
	{
		PersonalHomePage.Instance.GotoOtherHomePage(m_playerID);
	}
	
	/// <summary>
	/// OnLine shows UISprite_14 and hides UISprite_15, and OffLine does the reverse; both look the
	/// children up on every call.
	/// </summary>
	public void OnLine()
	{
		GameObject spriteOn = m_objOnline.transform.FindChild("UISprite_14").gameObject;
		GameObject spriteOff = m_objOnline.transform.FindChild("UISprite_15").gameObject;
		spriteOn.SetActive(true);
		spriteOff.SetActive(false);
	}
	
	public void OffLine()
	{
		GameObject spriteOn = m_objOnline.transform.FindChild("UISprite_14").gameObject;
		GameObject spriteOff = m_objOnline.transform.FindChild("UISprite_15").gameObject;
		spriteOn.SetActive(false);
		spriteOff.SetActive(true);
	}	
}

public class FansHeadItem : CloneItemBase
{
	public UITexture m_fansPic;
	public GameObject m_objOnline;
	/// <summary>
	/// Player opened when the picture is clicked; it must be set before a click for the right page
	/// to open.
	/// </summary>
	public ulong m_playerID;
	public FansHeadItem(OPLogicBase oplogic)
	{
		m_obj = oplogic.GetGameObject("fanshead");
		m_objBase = m_obj;
		
		m_opLogic = new OPLogicBase(m_obj.name);
	}
	
	public override void Init()
	{
		 base.Init();
		m_opLogic.SetPanelRoot(m_obj);
		m_fansPic = m_opLogic.GetGameObject ("fanspic").GetComponent <UITexture>();
		m_objOnline = m_opLogic.GetGameObject("zhangt");
		
		UIEventListener.Get(m_fansPic.gameObject).onClick = OnClickLoverHost;
	}
	
	/// <summary>
	/// Same online toggle as the lover item, using the children zt_1 and zt_2.
	/// </summary>
	public void OnLine()
	{
		GameObject spriteOn = m_objOnline.transform.FindChild("zt_1").gameObject;
		GameObject spriteOff = m_objOnline.transform.FindChild("zt_2").gameObject;
		spriteOn.SetActive(true);
		spriteOff.SetActive(false);
	}
	
	public void OffLine()
	{
		GameObject spriteOn = m_objOnline.transform.FindChild("zt_1").gameObject;
		GameObject spriteOff = m_objOnline.transform.FindChild("zt_2").gameObject;
		spriteOn.SetActive(false);
		spriteOff.SetActive(true);
	}
	
	public void OnClickLoverHost(GameObject go)
	{
		PersonalHomePage.Instance.GotoOtherHomePage(m_playerID);	
	}
}
