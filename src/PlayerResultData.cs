/*
 * Holds one player entry's team number, IDs, names, location, icon, rank and counters as a
 * serializable plain record with no behaviour.
 */
using System;

/// <summary>
/// 好友定义
/// </summary>
[Serializable]
public class PlayerResultData
{
    public uint TeamID;        //队伍编号
    public UInt64 ID;
    public string UserName;
    public string CurName;
    public UInt32 CountryId;
    public UInt32 CityId;
    public UInt32 Sex;
    public UInt32 Icon;
    public string PassIcon;
    public UInt32 Rank;
    public UInt64 TotalWight;
    public UInt64 Wight;
    public UInt32 eatNum;
    public UInt32 douNum;
    public bool IsAttention;//是否关注
    public bool isPlayer;
}
