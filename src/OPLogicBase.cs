/*
 * Finds UI objects by name beneath a panel root and caches them for each instance. The constructor
 * finds the root with a depth-first search under the scene object named UI Root. Later lookups
 * check the name cache first, fall back to the same search under the root, and store each hit.
 * Typed helpers wrap that lookup to fetch UI components, and a few helpers build icon names and
 * location text.
 */
using System.Collections.Generic;
using UnityEngine;

public class OPLogicBase
{
    public GameObject m_gameObj; //获取面板的根对象

    /// <summary>
    /// Name-to-object cache; only GetGameObject adds to it, and only after a successful search,
    /// while SetPanelRoot empties it.
    /// </summary>
    private Dictionary<string, GameObject> _objDic = new Dictionary<string, GameObject>(); //obj对象

    //用_objDic判断是否存在相同对象名，存在就报错。
    public OPLogicBase(string name)
    {
        m_gameObj = GetPanelRoot(name); //获取名字为name的对象物体
    }

    //赋值面板UI根节点
    public void SetPanelRoot(GameObject objRoot)
    {
        // Replacing the root clears _objDic, so names are looked up again under the new root.
        m_gameObj = objRoot; //获取类内部对象。
        _objDic.Clear();
    }

    //添加到列表，管理
    private void _OnCheckInit(string name, GameObject obj)
    {
        // Only a cache miss reaches here. The key can still exist when its cached object was
        // destroyed, because Unity's null check treats a destroyed object as null; that entry is
        // replaced.
        if (_objDic.ContainsKey(name) && _objDic[name] != null) //包含这个name字符串
        {
            Debug.LogError("[OPLogicBase:] : the same uigameobject named == " + name);
            return;
        }
        _objDic[name] = obj; //没有包含就添加一组对象
    }

    //使用字符串，获取对象。
    public GameObject OnGetGameObjectByDic(string name)
    {
        if (_objDic.ContainsKey(name))
        {
            return _objDic[name];
        }
        return null;
    }

    //获取对象，对象类型， 使用字符串获取。
    public GameObject GetGameObject(string childName)
    {
        // Cache first, then search: a name not yet cached is searched for under m_gameObj and a
        // hit is stored, so a second call for the same name skips the walk. A miss is not cached,
        // so it searches again on every call.
        GameObject gameobj = OnGetGameObjectByDic(childName); //根据字符获取对象
        if (gameobj != null)
        {
            return gameobj;
        }

        gameobj = GetGameObject(m_gameObj, childName); //不符合条件，再查找？

        if (gameobj != null)
        {
            _OnCheckInit(childName, gameobj);
        }
        return gameobj;
    }

    //获取体格对象，通过一个对象，和名字
    public static GameObject GetGameObject(GameObject obj, string childName)
    {
        // Pre-order depth-first search: the object itself is tested before its children, and
        // children in sibling order, so the first match wins and an object whose own name equals
        // childName returns itself.
        if (obj == null)
        {
            return null;
        }

        if (obj.name == childName)
        {
            return obj;
        }

        //递归查找
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform childTrs = obj.transform.GetChild(i);

            GameObject childObj = GetGameObject(childTrs.gameObject, childName); //递归查找子物体
            if (childObj != null)
            {
                return childObj;
            }
        }
        return null;
    }

    //获取名字为name的对象物体
    public static GameObject GetPanelRoot(string name)
    {
        //找到名为”UI Root“的对象，返回
        GameObject UIRoot = GameObject.Find("UI Root");

        // Without a UI Root object in the scene the panel root is null, and every later search
        // under it finds nothing.
        if (UIRoot != null)
        {
            return GetGameObject(UIRoot, name); //获得"UI Root"的子物体，（名字为第二参数）
        }

        return null; //没找到就返回null
    }

    /// <summary>
    /// Returns null both when no object has that name and when the object has no UILabel; the
    /// sprite and texture getters below follow the same pattern.
    /// </summary>
    public UILabel GetUILabel(string name)
    {
        GameObject obj = GetGameObject(name);
        if (obj != null)
        {
            UILabel label = obj.GetComponent<UILabel>(); //查找名为name的对象绑定的UILabel组件
            if (label != null)
            {
                return label;
            }
        }
        return null;
    }

    public UISprite GetUISprite(string name)
    {
        GameObject obj = GetGameObject(name);
        if (obj != null)
        {
            UISprite uisprite = obj.GetComponent<UISprite>();
            if (uisprite != null)
            {
                return uisprite;
            }
        }
        return null;
    }

    public UITexture GetUITexture(string childname)
    {
        GameObject obj = GetGameObject(childname);
        if (obj != null)
        {
            UITexture uiTexture = obj.GetComponent<UITexture>();
            if (uiTexture != null)
            {
                return uiTexture;
            }
        }
        return null;
    }

    public void OnChangeUITexture(string strIcon ,UITexture icon)
    {
        // The texture is assigned inside the callback passed to DownLoadTexture, not when this
        // method returns.
        DXLoad.instance.DownLoadTexture(strIcon , (Texture2D tex) => {
            icon.mainTexture = tex;
        });
    }

    public string GetIconName(usercmd.RetLoveList.LoveUser user)
    {
        // A non-empty PassIcon takes precedence over the numeric Icon, which is returned as its
        // decimal text.
        if (!string.IsNullOrEmpty(user.PassIcon))
        {
            return user.PassIcon;
        }
        else
        {
            return user.Icon.ToString();
        }
    }

    public string GetPlayerAddr(uint location)
    {
        // location packs the country id in its high 16 bits and the city id in its low 16 bits;
        // 0x00050003 gives country 5 and city 3, and the two localized names are joined with no
        // separator.
        uint countryid = location >> 16;
        uint cityid = location & 0xFFFF;
        string country = QQMath.GetCountryName((int)countryid);
        string city = QQMath.GetCityStr((int)cityid);

        return LanguageManager.GetLanguage(country) + LanguageManager.GetLanguage(city);
    }
}
