/*
 * Maps a name to an icon id by keyword. Init loads each icon config entry's '|'-separated keywords
 * into keyDic, once. CheckIconWithName then returns the id of the first entry, in dictionary
 * order, whose keyword appears inside the lowercased name, or -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Config;
using Config.ConfigObj;

public class CheckIcon
{
    Dictionary<int, List<string>> keyDic = null;
    private CheckIcon()
    {
        keyDic = new Dictionary<int, List<string>>();
    }
    #region 单例
    static CheckIcon _instance = null;
    public static CheckIcon Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CheckIcon();
            }
            return _instance;
        }
    }
    #endregion

    public void Init()
    {
        var curDic = Config.ConfigObj.IconConfig.Get();
        if (curDic == null)
        {
            return;
        }
        foreach (var base_data_icon in curDic)
        {
            var curkeys = base_data_icon.Value.Key.Split('|');
            // Dictionary.Add throws on an id already present, so a second Init call fails at its
            // first entry.
            keyDic.Add(base_data_icon.Key, new List<string>(curkeys));
        }
    }
    public int CheckIconWithName(string pname)
    {
        if (string.IsNullOrEmpty(pname) || keyDic == null || keyDic.Count == 0)
        {
            return -1;
        }
        // Only the name is lowercased, so a keyword holding capitals never matches. Example:
        // keywords "cat|dog" and name "HotDog" give "hotdog", which contains "dog".
        pname = pname.ToLower();
        foreach (var curpair in keyDic)
        {
            if (CheckSingleIcon(curpair.Value, pname))
            {
                return curpair.Key;
            }
        }
        return -1;
    }
    bool CheckSingleIcon(List<string> curlist, string pname)
    {
        if (curlist == null || curlist.Count == 0)
        {
            return false;
        }
        foreach (var curkey in curlist)
        {
            if (pname.Contains(curkey))
            {
                return true;
            }
        }
        return false;
    }
}
