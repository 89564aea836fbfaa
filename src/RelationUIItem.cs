/*
 * Fills one row of the fans, followed and block lists from server records. The constructor finds
 * "Item_<index>" under the parent, attaches a RelationButton with the index, and replaces the Icon
 * sprite with a round UITexture. Each Set method hides Info for a null record. Otherwise it shows
 * Info and fills the avatar, trimmed account, sex sprite, a per-list sign text and the state text
 * from GetState.
 */
using System;
using Config;
using Config.ConfigObj;
using UnityEngine;

// 关系Item
public class RelationUIItem : BaseItemUI
{
    #region member
    public ulong ID;
    public UISprite Icon;
    public UITexture NIcon;
    public UILabel UserName;
    public UISprite Sex;
    public UILabel Sign;
    public UILabel State;

    /// <summary>
    /// Parent of all displayed widgets; hiding it empties the row while the clickable item itself
    /// stays active.
    /// </summary>
    public Transform Info;
    #endregion

    #region method
    public RelationUIItem(Transform parentTrans, int index)
    {
        Transform trans_Self = Get(parentTrans, "Item_" + index);
        RelationButton button = Add<RelationButton>(trans_Self.gameObject);
        button.Button = RelationButton.ButtonType.Doom;
        button.Index = index;
        Info = Get(trans_Self, "Info");
        Icon = Get<UISprite>(Get(Info, "Icon"));

        // Depth and width are copied before the sprite is destroyed, so the texture takes its
        // place with the same draw order and a square size equal to the old width.
        int depth = Icon.depth;
        int width = Icon.width;
        GameObject iconObj = Icon.gameObject;
        UnityEngine.Object.Destroy(Icon);
        NIcon = iconObj.AddComponent<UITexture>();
        NIcon.depth = depth;
        NIcon.width = NIcon.height = width;
        NIcon.shader = Shader.Find("Unlit/Transparent Colored Circle");

        UserName = Get<UILabel>(Get(Info, "UserName"));
        Sex = Get<UISprite>(Get(Info, "Sex"));
        Sign = Get<UILabel>(Get(Info, "StateInfo"));
        State = Get<UILabel>(Get(Info, "State"));
    }

    /// <summary>
    /// Maps a raw state number to text. Any value not listed here, including the team states, falls
    /// back to the same key as Offline.
    /// </summary>
    public string GetState(uint index)
    {
        string state = string.Empty;
        switch ((PlayerGameState)index)
        {
            case PlayerGameState.Offline://离线
                state = LanguageManager.GetLanguage("143");// 离线
                break;
            case PlayerGameState.Online://在线
                state = LanguageManager.GetLanguage("263");// 在线
                break;
            case PlayerGameState.Playing://游戏中
                state = LanguageManager.GetLanguage("142");// 游戏中
                break;
            case PlayerGameState.Watching://观战中
                state = LanguageManager.GetLanguage("111");// 观战中
                break;
            default:
                state = LanguageManager.GetLanguage("143");// 离线
                break;
        }
        return state;
    }

    //粉丝浏览
    public void SetFans(usercmd.RetFansList.FanUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);

        // Only the fans list stores the record's id in ID; the other two Set methods leave it
        // unchanged.
        ID = data.Id;
        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(data.PassIcon) ? data.Icon.ToString() : data.PassIcon, (tex) =>
        {
            NIcon.mainTexture = tex;
        });

        UserName.text = UICenter.Trim(data.Account);
        Sex.spriteName = ResNameTool.GetSex((int) data.Sex);
        // Fans rows show no sign text.
        Sign.text = string.Empty;
        State.text = GetState(data.State);
    }

    //关注浏览
    public void SetAttention(usercmd.RetFollowList.FollowUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);

        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(data.PassIcon) ? data.Icon.ToString() : data.PassIcon, (tex) =>
        {
            NIcon.mainTexture = tex;
        });

        UserName.text = UICenter.Trim(data.Account);
        Sex.spriteName = ResNameTool.GetSex((int) data.Sex);
        this.Sign.text = this.GetSign(data.Msg);
        State.text = GetState(data.State);
    }
    
    //黑名单浏览
    public void SetBlackList(usercmd.RetBlackList.BlackUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);

        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(data.PassIcon) ? data.Icon.ToString() : data.PassIcon, (tex) =>
        {
            NIcon.mainTexture = tex;
        });

        UserName.text = UICenter.Trim(data.Account);
        Sex.spriteName = ResNameTool.GetSex((int) data.Sex);
        // Block-list rows format BeEatNum into a language template for the sign line.
        Sign.text = LanguageManager.GetLanguage("185", data.BeEatNum + "");
        State.text = GetState(data.State);
    }

    #endregion

    /// <summary>
    /// Builds the follow-list sign from a message split on ':' and ','. The first field is a time
    /// passed to GetOldTime, and the second is a talk config id whose content becomes the template.
    /// An optional third field is passed as an extra argument. For example, "1500000000:3" formats
    /// talk 3's content with the formatted time, and "1500000000:3:abc" also passes "abc". Empty
    /// input, fewer than two fields, or a non-numeric id give an empty string.
    /// </summary>
    private string GetSign(string str)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;
        string[] strs = str.Split(':', ',');
        string sign = string.Empty;
        string content = string.Empty;
        if (strs != null && strs.Length >= 2)
        {
            int id = 0;
            if (int.TryParse(strs[1], out id))
            {
                content = ConfigManager.Instance.GetAttentionTalkConfig(int.Parse(strs[1])).Content;
                sign = QQMath.GetOldTime(uint.Parse(strs[0]));
                if (strs.Length == 2)
                {
                    sign = LanguageManager.GetLanguage(content, sign);
                }
                else
                {
                    sign = LanguageManager.GetLanguage(content, sign, strs[2]);
                }
            }
        }
        return sign;
    }
}
