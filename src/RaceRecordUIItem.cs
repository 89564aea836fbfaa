// 战绩Item
using UnityEngine;

/// <summary>
/// Adds an avatar to the base record row. The constructor swaps the Icon sprite for a round
/// UITexture with the same depth and a square size equal to the sprite's width. SetRaceRecord
/// downloads the avatar into it after the base fill.
/// </summary>
public class RaceRecordUIItem : WatchRaceRecordUIITem
{
    #region member

    #endregion

    #region method
    public RaceRecordUIItem(Transform parentTrans, int index):base(parentTrans,index)
    {
        Icon = Get<UISprite>(Get(Info, "Icon"));

        //替换头像为Texture
        int depth = Icon.depth;
        int width = Icon.width;
        GameObject iconObj = Icon.gameObject;
        UnityEngine.Object.Destroy(Icon);
        NIcon = iconObj.AddComponent<UITexture>();
        NIcon.depth = depth;
        NIcon.width = NIcon.height = width;
        NIcon.shader = Shader.Find("Unlit/Transparent Colored Circle");
    }
    
    /// <summary>
    /// 设置战绩
    /// </summary>
    /// <param name="matchData"></param>
    public override void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        base.SetRaceRecord(matchData);

        // No download starts for a null record, which the base has already hidden.
        if (matchData != null)
            DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(matchData.PassIcon) ? matchData.Icon.ToString() : matchData.PassIcon, (tex) =>
            {
                NIcon.mainTexture = tex;
            });
    }
    #endregion
}
