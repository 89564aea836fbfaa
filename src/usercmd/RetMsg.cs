/*
 * Declares the protobuf-net message contracts used on the wire. Each class derives from
 * Extensible, so fields a reader has no member for are kept and written back when the object is
 * serialized again. Nested classes are the element or sub-message types of the class that holds
 * them. Decoding leaves absent numbers at zero and absent bools false, absent strings at their ""
 * initializer, absent lists empty and absent sub-messages null. Classes with no members have an
 * empty body, so only the msgNo mapped to them in MessageData tells them apart.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace usercmd
{
  // Contracts of the room, team and /msg replies. Field numbers run from 1 in declaration order;
  // the GameServer stand-in uses these same classes, so append fields rather than renumber.
  [ProtoContract(Name=@"MsgLogin")]
  public partial class MsgLogin : Extensible
  {
    /// <summary>
    /// Both strings start as "", never null, so reading key or name from a message that omitted
    /// them yields an empty string.
    /// </summary>
    [ProtoMember(1)] public string key { get; set; } = "";
    [ProtoMember(2)] public string name { get; set; } = "";
  }

  [ProtoContract(Name=@"ClientHeartBeat")]
  public partial class ClientHeartBeat : Extensible { }

  [ProtoContract(Name=@"MsgEndRoom")]
  public partial class MsgEndRoom : Extensible
  {
    /// <summary>
    /// A sub-message with no initializer, so it stays null when the body lacks field 1; read it
    /// only after a null check.
    /// </summary>
    [ProtoMember(1)] public EndPlayer UserSelf { get; set; }
    /// <summary>
    /// Getter-only: protobuf-net adds each decoded element to this existing list, which is why it
    /// is created up front and never replaced. A reply with no players leaves it empty.
    /// </summary>
    [ProtoMember(2)] public List<EndPlayer> players { get; } = new List<EndPlayer>();
    /// <summary>
    /// Unsigned and zero by default, so an absent field and a real zero decode alike; the Old pair
    /// and the Level/Scores pair are separate fields, and nothing here keeps them consistent.
    /// </summary>
    [ProtoMember(3)] public uint OldLevel { get; set; }
    [ProtoMember(4)] public uint OldScores { get; set; }
    [ProtoMember(5)] public uint Level { get; set; }
    [ProtoMember(6)] public uint Scores { get; set; }
  }

  [ProtoContract(Name=@"RetSystemMsg")]
  public partial class RetSystemMsg : Extensible
  {
    /// <summary>
    /// Sent as the enum's integer value; GetRandomTrend casts it to int and uses it as the trend
    /// group, so the TrendsConfig rows for a type need Id / 100 equal to that value, e.g. Id 305
    /// for type 3.
    /// </summary>
    [ProtoMember(1)] public SystemMsgType Type { get; set; }
    /// <summary>
    /// Passed, as an array in list order, as the arguments of LanguageManager.GetLanguage in
    /// GetRandomTrend.
    /// </summary>
    [ProtoMember(2)] public List<string> Params { get; } = new List<string>();
  }

  [ProtoContract(Name=@"RetErrorMsg")]
  public partial class RetErrorMsg : Extensible
  {
    /// <summary>
    /// RetCode and Params are both single unsigned values; unlike RetSystemMsg, this reply carries
    /// one numeric parameter, not a list of strings.
    /// </summary>
    [ProtoMember(1)] public uint RetCode { get; set; }
    [ProtoMember(2)] public uint Params { get; set; }
  }

  [ProtoContract(Name=@"RetAddWatcher")]
  public partial class RetAddWatcher : Extensible
  {
    /// <summary>
    /// This Id is 64-bit unsigned, like the Id, UId, ToId, FromId and LeaderId fields of the other
    /// user records here; narrowing it to int or uint drops high bits.
    /// </summary>
    [ProtoMember(1)] public ulong Id { get; set; }
    [ProtoMember(2)] public string Name { get; set; } = "";
    [ProtoMember(3)] public uint Num { get; set; }
  }

  [ProtoContract(Name=@"RetVoiceInfo")]
  public partial class RetVoiceInfo : Extensible
  {
    /// <summary>
    /// Address is a bare string with no parsing done here; RoomId is a uint, the same type
    /// ReqJoinTeamGame sends.
    /// </summary>
    [ProtoMember(1)] public string Address { get; set; } = "";
    [ProtoMember(2)] public uint RoomId { get; set; }
  }

  [ProtoContract(Name=@"ReqToSpeak")]
  public partial class ReqToSpeak : Extensible { }

  [ProtoContract(Name=@"RetToSpeak")]
  public partial class RetToSpeak : Extensible
  {
    [ProtoMember(1)] public uint RetCode { get; set; }
    [ProtoMember(2)] public uint Time { get; set; }
    [ProtoMember(3)] public uint Money { get; set; }
  }

  [ProtoContract(Name=@"RetSpeakUser")]
  public partial class RetSpeakUser : Extensible
  {
    [ProtoMember(1)] public ulong Id { get; set; }
    [ProtoMember(2)] public string Name { get; set; } = "";
    [ProtoMember(3)] public uint NeedTm { get; set; }
    [ProtoMember(4)] public uint TotalTm { get; set; }
  }

  [ProtoContract(Name=@"RetTeamRankList")]
  public partial class RetTeamRankList : Extensible
  {
    /// <summary>
    /// Each TeamData entry decodes into a new RetTeamRankList.TeamData added to this list in wire
    /// order; EndTime and WatchNum follow as single values.
    /// </summary>
    [ProtoMember(1)] public List<TeamData> Teams { get; } = new List<TeamData>();
    [ProtoMember(2)] public uint EndTime { get; set; }
    [ProtoMember(3)] public uint WatchNum { get; set; }
    [ProtoContract(Name=@"TeamData")]
    public partial class TeamData : Extensible
    {
      /// <summary>
      /// Tname is a uint, so the team is carried as a number.
      /// </summary>
      [ProtoMember(1)] public uint Tname { get; set; }
      [ProtoMember(2)] public uint Num { get; set; }
    }
  }

  [ProtoContract(Name=@"RetTeamMemPos")]
  public partial class RetTeamMemPos : Extensible
  {
    /// <summary>
    /// One MemPos per member, in the order received; entries repeating an Id are kept as separate
    /// elements, since nothing here merges them.
    /// </summary>
    [ProtoMember(1)] public List<MemPos> Mems { get; } = new List<MemPos>();
    [ProtoContract(Name=@"MemPos")]
    public partial class MemPos : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      /// <summary>
      /// X and Y are signed int with protobuf-net's default encoding, so a negative coordinate is
      /// sent as a ten-byte varint rather than zigzag; both are zero when absent.
      /// </summary>
      [ProtoMember(2)] public int X { get; set; }
      [ProtoMember(3)] public int Y { get; set; }
    }
  }

  [ProtoContract(Name=@"RetQuickRankList")]
  public partial class RetQuickRankList : Extensible
  {
    /// <summary>
    /// Users keep their wire order; LifeNum and EndTime are single values for the whole reply, not
    /// per user.
    /// </summary>
    [ProtoMember(1)] public List<QuickUser> Users { get; } = new List<QuickUser>();
    [ProtoMember(2)] public uint EndTime { get; set; }
    [ProtoMember(3)] public uint LifeNum { get; set; }
    [ProtoContract(Name=@"QuickUser")]
    public partial class QuickUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Name { get; set; } = "";
      [ProtoMember(3)] public uint Num { get; set; }
    }
  }

  [ProtoContract(Name=@"RetQuickDeath")]
  public partial class RetQuickDeath : Extensible
  {
    [ProtoMember(1)] public string KillName { get; set; } = "";
    [ProtoMember(2)] public uint LifeNum { get; set; }
    [ProtoMember(3)] public uint RelifeCd { get; set; }
  }

  [ProtoContract(Name=@"ReqEndQRoom")]
  public partial class ReqEndQRoom : Extensible { }

  [ProtoContract(Name=@"RetEndQRoom")]
  public partial class RetEndQRoom : Extensible
  {
    [ProtoMember(1)] public uint LifeTime { get; set; }
    [ProtoMember(2)] public uint LifeNum { get; set; }
    /// <summary>
    /// Each entry is RetEndQRoom.SReward with Id and Num; RetLoginMsg also nests a contract named
    /// SReward with other fields. Both still decode correctly because the wire carries only field
    /// numbers, never contract names.
    /// </summary>
    [ProtoMember(3)] public List<SReward> Reward { get; } = new List<SReward>();
    [ProtoContract(Name=@"SReward")]
    public partial class SReward : Extensible
    {
      /// <summary>
      /// Id here is a uint, unlike the ulong user ids; every entry on the wire is added, including
      /// one with both fields zero.
      /// </summary>
      [ProtoMember(1)] public uint Id { get; set; }
      [ProtoMember(2)] public uint Num { get; set; }
    }
  }

  [ProtoContract(Name=@"RetPlayerState")]
  public partial class RetPlayerState : Extensible
  {
    [ProtoMember(1)] public ulong Id { get; set; }
    [ProtoMember(2)] public uint State { get; set; }
    [ProtoMember(3)] public uint LTime { get; set; }
  }

  [ProtoContract(Name=@"ReqTeamLogin")]
  public partial class ReqTeamLogin : Extensible
  {
    /// <summary>
    /// Same two strings as MsgLogin but in the order Name then Key, so field 1 means the name here
    /// and the key there; bytes of one decoded as the other would swap them.
    /// </summary>
    [ProtoMember(1)] public string Name { get; set; } = "";
    [ProtoMember(2)] public string Key { get; set; } = "";
  }

  [ProtoContract(Name=@"RetTeamLogin")]
  public partial class RetTeamLogin : Extensible
  {
    [ProtoMember(1)] public uint RemTime { get; set; }
  }

  [ProtoContract(Name=@"ReqOnlineFriendList")]
  public partial class ReqOnlineFriendList : Extensible { }

  [ProtoContract(Name=@"RetOnlineFriendList")]
  public partial class RetOnlineFriendList : Extensible
  {
    /// <summary>
    /// FriendData, FollowUser, FanUser and BlackUser share fields 1 to 6 (Id, Account, Icon,
    /// PassIcon, Sex, State); FollowUser adds Msg and BlackUser adds BeEatNum as field 7.
    /// </summary>
    [ProtoMember(1)] public List<FriendData> Players { get; } = new List<FriendData>();
    [ProtoContract(Name=@"FriendData")]
    public partial class FriendData : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      /// <summary>
      /// The icon is sent both as the uint Icon and the string PassIcon; the two fields are
      /// independent and either may be zero or "".
      /// </summary>
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint State { get; set; }
    }
  }

  [ProtoContract(Name=@"ReqTeamInvite")]
  public partial class ReqTeamInvite : Extensible
  {
    /// <summary>
    /// No IsPacked is set, so protobuf-net writes one field-1 entry per id; an empty list writes
    /// nothing at all.
    /// </summary>
    [ProtoMember(1)] public List<ulong> Ids { get; } = new List<ulong>();
  }

  [ProtoContract(Name=@"RetTeamInvite")]
  public partial class RetTeamInvite : Extensible
  {
    /// <summary>
    /// LeaderId has the same ulong type as ReqDoInvite.LeaderId, so the id from this reply can be
    /// copied into the answer unchanged.
    /// </summary>
    [ProtoMember(1)] public ulong LeaderId { get; set; }
    [ProtoMember(2)] public string LeaderName { get; set; } = "";
  }

  [ProtoContract(Name=@"ReqDoInvite")]
  public partial class ReqDoInvite : Extensible
  {
    [ProtoMember(1)] public ulong LeaderId { get; set; }
    /// <summary>
    /// Options is a plain uint; no values are defined for it in this contract.
    /// </summary>
    [ProtoMember(2)] public uint Options { get; set; }
  }

  [ProtoContract(Name=@"RetDoInvite")]
  public partial class RetDoInvite : Extensible
  {
    [ProtoMember(1)] public uint RetCode { get; set; }
  }

  [ProtoContract(Name=@"ReqTeamInviteList")]
  public partial class ReqTeamInviteList : Extensible { }

  [ProtoContract(Name=@"RetTeamInviteList")]
  public partial class RetTeamInviteList : Extensible
  {
    [ProtoMember(1)] public List<MemberData> Players { get; } = new List<MemberData>();
    [ProtoContract(Name=@"MemberData")]
    public partial class MemberData : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public string Name { get; set; } = "";
      [ProtoMember(4)] public uint Icon { get; set; }
      [ProtoMember(5)] public string PassIcon { get; set; } = "";
      [ProtoMember(6)] public uint Sex { get; set; }
      /// <summary>
      /// MemberData is the only member record here with both Account and Name, and IsLeader is
      /// false when absent, so a list may contain no leader at all.
      /// </summary>
      [ProtoMember(7)] public bool IsLeader { get; set; }
    }
  }

  [ProtoContract(Name=@"ReqStartGame")]
  public partial class ReqStartGame : Extensible { }

  [ProtoContract(Name=@"RetStartGame")]
  public partial class RetStartGame : Extensible
  {
    /// <summary>
    /// Address and Key, both strings at fields 1 and 2, have the same layout as RetTeamAddr, so one
    /// body decodes into either class alike.
    /// </summary>
    [ProtoMember(1)] public string Address { get; set; } = "";
    [ProtoMember(2)] public string Key { get; set; } = "";
  }

  [ProtoContract(Name=@"ReqChangeName")]
  public partial class ReqChangeName : Extensible
  {
    [ProtoMember(1)] public string Name { get; set; } = "";
  }

  [ProtoContract(Name=@"RetChangeName")]
  public partial class RetChangeName : Extensible
  {
    [ProtoMember(1)] public uint RetCode { get; set; }
  }

  [ProtoContract(Name=@"RetDissolveTeam")]
  public partial class RetDissolveTeam : Extensible { }

  [ProtoContract(Name=@"RetErrorCmd")]
  public partial class RetErrorCmd : Extensible
  {
    [ProtoMember(1)] public uint RetCode { get; set; }
  }

  [ProtoContract(Name=@"ReqHeartBeat")]
  public partial class ReqHeartBeat : Extensible { }

  [ProtoContract(Name=@"ReqJoinTeamGame")]
  public partial class ReqJoinTeamGame : Extensible
  {
    /// <summary>
    /// RoomId is a uint like RetVoiceInfo.RoomId, so that value fits here without conversion.
    /// </summary>
    [ProtoMember(1)] public uint RoomId { get; set; }
  }

  [ProtoContract(Name=@"RetSendNotice")]
  public partial class RetSendNotice : Extensible
  {
    [ProtoMember(1)] public uint LastTm { get; set; }
  }

  [ProtoContract(Name=@"ReqTxtPrivChat")]
  public partial class ReqTxtPrivChat : Extensible
  {
    /// <summary>
    /// ToId here and FromId in RetTxtPrivChat are both field 1 as ulong, with Msg as the field 2
    /// string in each.
    /// </summary>
    [ProtoMember(1)] public ulong ToId { get; set; }
    [ProtoMember(2)] public string Msg { get; set; } = "";
  }

  [ProtoContract(Name=@"RetTxtPrivChat")]
  public partial class RetTxtPrivChat : Extensible
  {
    [ProtoMember(1)] public ulong FromId { get; set; }
    [ProtoMember(2)] public string Msg { get; set; } = "";
  }

  [ProtoContract(Name=@"RetLoginMsg")]
  public partial class RetLoginMsg : Extensible
  {
    [ProtoMember(1)] public ulong Id { get; set; }
    [ProtoMember(2)] public string Account { get; set; } = "";
    /// <summary>
    /// Reward is a nested SReward sub-message with no initializer, so it is null when the login
    /// reply omits field 3.
    /// </summary>
    [ProtoMember(3)] public SReward Reward { get; set; }
    [ProtoContract(Name=@"SReward")]
    public partial class SReward : Extensible
    {
      /// <summary>
      /// Seven unsigned fields, all zero when absent; OldLevel/OldScores and NewLevel/NewScores are
      /// separate fields, so any before-and-after comparison is done by the reader.
      /// </summary>
      [ProtoMember(1)] public uint OldLevel { get; set; }
      [ProtoMember(2)] public uint OldScores { get; set; }
      [ProtoMember(3)] public uint NewLevel { get; set; }
      [ProtoMember(4)] public uint NewScores { get; set; }
      [ProtoMember(5)] public uint Medal { get; set; }
      [ProtoMember(6)] public uint IconBox { get; set; }
      [ProtoMember(7)] public uint EMoney { get; set; }
    }
  }

  [ProtoContract(Name=@"RetDetailInfo")]
  public partial class RetDetailInfo : Extensible
  {
    [ProtoMember(1)] public ulong Id { get; set; }
    [ProtoMember(2)] public string Account { get; set; } = "";
    [ProtoMember(3)] public uint Sex { get; set; }
    [ProtoMember(4)] public uint Age { get; set; }
    [ProtoMember(5)] public uint Icon { get; set; }
    [ProtoMember(6)] public string PassIcon { get; set; } = "";
    [ProtoMember(7)] public string NewIcon { get; set; } = "";
    [ProtoMember(8)] public uint IconBox { get; set; }
    /// <summary>
    /// IBoxList is a repeated uint kept in wire order; IconBox, a single uint, is a separate field
    /// and is not checked against it.
    /// </summary>
    [ProtoMember(9)] public List<uint> IBoxList { get; } = new List<uint>();
    [ProtoMember(10)] public uint Location { get; set; }
    /// <summary>
    /// These bools decode as false when absent, so a reply that omits one cannot be told apart from
    /// one that sends false.
    /// </summary>
    [ProtoMember(11)] public bool ShowPos { get; set; }
    [ProtoMember(12)] public bool IsBind { get; set; }
    [ProtoMember(13)] public bool CanModify { get; set; }
    [ProtoMember(14)] public bool IsFollow { get; set; }
    [ProtoMember(15)] public string Sign { get; set; } = "";
    [ProtoMember(16)] public uint Level { get; set; }
    [ProtoMember(17)] public uint Scores { get; set; }
    [ProtoMember(18)] public uint MaxLevel { get; set; }
    [ProtoMember(19)] public uint MaxScores { get; set; }
    [ProtoMember(20)] public uint MaxWeight { get; set; }
    [ProtoMember(21)] public uint Money { get; set; }
    [ProtoMember(22)] public uint PlayNum { get; set; }
    [ProtoMember(23)] public uint FirstNum { get; set; }
    [ProtoMember(24)] public uint EatNum { get; set; }
    [ProtoMember(25)] public uint KillNum { get; set; }
    [ProtoMember(26)] public uint FansNum { get; set; }
    [ProtoMember(27)] public uint FollowNum { get; set; }
    [ProtoMember(28)] public uint StarNum { get; set; }
    [ProtoMember(29)] public uint LoveNum { get; set; }
    [ProtoMember(30)] public uint LoveUseNum { get; set; }
    [ProtoMember(31)] public uint AudienceNum { get; set; }
    /// <summary>
    /// AudienceUrl is the only string among the audience fields; AudienceNum and AudienceTime stay
    /// zero when absent.
    /// </summary>
    [ProtoMember(32)] public string AudienceUrl { get; set; } = "";
    [ProtoMember(33)] public uint AudienceTime { get; set; }
    [ProtoMember(34)] public uint OLState { get; set; }
  }

  [ProtoContract(Name=@"RetMatchList")]
  public partial class RetMatchList : Extensible
  {
    /// <summary>
    /// One MatchData per row, in wire order; NickName is its only name field, where the other user
    /// records here use Account.
    /// </summary>
    [ProtoMember(1)] public List<MatchData> Datas { get; } = new List<MatchData>();
    [ProtoContract(Name=@"MatchData")]
    public partial class MatchData : Extensible
    {
      [ProtoMember(1)] public string NickName { get; set; } = "";
      [ProtoMember(2)] public uint Icon { get; set; }
      [ProtoMember(3)] public string PassIcon { get; set; } = "";
      [ProtoMember(4)] public uint Rank { get; set; }
      [ProtoMember(5)] public uint Money { get; set; }
      [ProtoMember(6)] public uint EatNum { get; set; }
      /// <summary>
      /// Weight, LiveTime and Time are raw uints; no unit or scaling is applied in this contract.
      /// </summary>
      [ProtoMember(7)] public uint Weight { get; set; }
      [ProtoMember(8)] public uint LiveTime { get; set; }
      [ProtoMember(9)] public uint Time { get; set; }
    }
  }

  [ProtoContract(Name=@"RetRelationStat")]
  public partial class RetRelationStat : Extensible
  {
    /// <summary>
    /// Nine independent counters; the Add variants are separate fields, not computed from the
    /// totals, so the two can differ.
    /// </summary>
    [ProtoMember(1)] public uint FollowNum { get; set; }
    [ProtoMember(2)] public uint FansNum { get; set; }
    [ProtoMember(3)] public uint BlackNum { get; set; }
    [ProtoMember(4)] public uint StarNum { get; set; }
    [ProtoMember(5)] public uint FollowAddNum { get; set; }
    [ProtoMember(6)] public uint FansAddNum { get; set; }
    [ProtoMember(7)] public uint BlackAddNum { get; set; }
    [ProtoMember(8)] public uint StarAddNum { get; set; }
    [ProtoMember(9)] public uint MsgAddNum { get; set; }
  }

  [ProtoContract(Name=@"RetFollowList")]
  public partial class RetFollowList : Extensible
  {
    [ProtoMember(1)] public List<FollowUser> players { get; } = new List<FollowUser>();
    [ProtoContract(Name=@"FollowUser")]
    public partial class FollowUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint State { get; set; }
      [ProtoMember(7)] public string Msg { get; set; } = "";
    }
  }

  [ProtoContract(Name=@"RetFansList")]
  public partial class RetFansList : Extensible
  {
    [ProtoMember(1)] public List<FanUser> players { get; } = new List<FanUser>();
    [ProtoContract(Name=@"FanUser")]
    public partial class FanUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint State { get; set; }
    }
  }

  [ProtoContract(Name=@"RetBlackList")]
  public partial class RetBlackList : Extensible
  {
    [ProtoMember(1)] public List<BlackUser> players { get; } = new List<BlackUser>();
    [ProtoContract(Name=@"BlackUser")]
    public partial class BlackUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint State { get; set; }
      /// <summary>
      /// BeEatNum is field 7, the only field BlackUser has beyond the shared six.
      /// </summary>
      [ProtoMember(7)] public uint BeEatNum { get; set; }
    }
  }

  [ProtoContract(Name=@"RetCheckFollows")]
  public partial class RetCheckFollows : Extensible
  {
    [ProtoMember(1)] public List<FollowState> Follows { get; } = new List<FollowState>();
    [ProtoContract(Name=@"FollowState")]
    public partial class FollowState : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      /// <summary>
      /// Each FollowState pairs an Id with its flag; an Id whose IsFollow is false still appears as
      /// an entry, decoded with the flag false.
      /// </summary>
      [ProtoMember(2)] public bool IsFollow { get; set; }
    }
  }

  [ProtoContract(Name=@"RetFriendIdList")]
  public partial class RetFriendIdList : Extensible
  {
    /// <summary>
    /// Players holds bare ulong ids, not records; protobuf-net reads them whether the sender packed
    /// them or not.
    /// </summary>
    [ProtoMember(1)] public List<ulong> Players { get; } = new List<ulong>();
  }

  [ProtoContract(Name=@"RetEatNumRankList")]
  public partial class RetEatNumRankList : Extensible
  {
    [ProtoMember(1)] public List<EatUser> Players { get; } = new List<EatUser>();
    [ProtoContract(Name=@"EatUser")]
    public partial class EatUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      /// <summary>
      /// RetEatNumRankList, RetFansNumRankList, RetStarsNumRankList, RetGLevelRankList and
      /// RetLoveNumRankList use the same fields 1 to 5 and two uints as 6 and 7; only the names of
      /// fields 6 and 7 differ.
      /// </summary>
      [ProtoMember(6)] public uint AllEatNum { get; set; }
      [ProtoMember(7)] public uint IncEatNum { get; set; }
    }
  }

  [ProtoContract(Name=@"RetFansNumRankList")]
  public partial class RetFansNumRankList : Extensible
  {
    [ProtoMember(1)] public List<FansUser> Players { get; } = new List<FansUser>();
    [ProtoContract(Name=@"FansUser")]
    public partial class FansUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint AllFanNum { get; set; }
      [ProtoMember(7)] public uint IncFanNum { get; set; }
    }
  }

  [ProtoContract(Name=@"RetStarsNumRankList")]
  public partial class RetStarsNumRankList : Extensible
  {
    [ProtoMember(1)] public List<StarsUser> Players { get; } = new List<StarsUser>();
    [ProtoContract(Name=@"StarsUser")]
    public partial class StarsUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint AllStarNum { get; set; }
      [ProtoMember(7)] public uint IncStarNum { get; set; }
    }
  }

  [ProtoContract(Name=@"RetGLevelRankList")]
  public partial class RetGLevelRankList : Extensible
  {
    [ProtoMember(1)] public List<LevelUser> Players { get; } = new List<LevelUser>();
    [ProtoContract(Name=@"LevelUser")]
    public partial class LevelUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint Level { get; set; }
      [ProtoMember(7)] public uint Stars { get; set; }
    }
  }

  [ProtoContract(Name=@"RetLoveNumRankList")]
  public partial class RetLoveNumRankList : Extensible
  {
    /// <summary>
    /// This LoveUser has Sex at 5 and two counts; the contract also named LoveUser in RetLoveList
    /// puts LoveNum at 5 and State at 6, so the two are not interchangeable even though their names
    /// match.
    /// </summary>
    [ProtoMember(1)] public List<LoveUser> Players { get; } = new List<LoveUser>();
    [ProtoContract(Name=@"LoveUser")]
    public partial class LoveUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint Sex { get; set; }
      [ProtoMember(6)] public uint AllLoveNum { get; set; }
      [ProtoMember(7)] public uint IncLoveNum { get; set; }
    }
  }

  [ProtoContract(Name=@"RetTeamAddr")]
  public partial class RetTeamAddr : Extensible
  {
    [ProtoMember(1)] public string Address { get; set; } = "";
    [ProtoMember(2)] public string Key { get; set; } = "";
  }

  [ProtoContract(Name=@"ReqCheckTeam")]
  public partial class ReqCheckTeam : Extensible
  {
    /// <summary>
    /// OpenTime is a signed int, as in RetQuickTicket, while most numbers here are uint; a negative
    /// value is encoded as a ten-byte varint.
    /// </summary>
    [ProtoMember(1)] public int OpenTime { get; set; }
  }

  [ProtoContract(Name=@"RetHonorList")]
  public partial class RetHonorList : Extensible
  {
    [ProtoMember(1)] public List<HonorUser> Honors { get; } = new List<HonorUser>();
    [ProtoContract(Name=@"HonorUser")]
    public partial class HonorUser : Extensible
    {
      /// <summary>
      /// One HonorUser per entry in wire order; all five fields are uint and zero when absent.
      /// </summary>
      [ProtoMember(1)] public uint Season { get; set; }
      [ProtoMember(2)] public uint Medal { get; set; }
      [ProtoMember(3)] public uint Level { get; set; }
      [ProtoMember(4)] public uint Scores { get; set; }
      [ProtoMember(5)] public uint Rank { get; set; }
    }
  }

  [ProtoContract(Name=@"RetWidgetShop")]
  public partial class RetWidgetShop : Extensible
  {
    [ProtoMember(1)] public uint Money { get; set; }
    [ProtoMember(2)] public uint EMoney { get; set; }
    [ProtoMember(3)] public uint DEMoney { get; set; }
    [ProtoMember(4)] public uint HEMoney { get; set; }
    /// <summary>
    /// Objects follows four separate balances; each WidNode gives an Id with Num, RNum, State and
    /// Cd, all uint.
    /// </summary>
    [ProtoMember(5)] public List<WidNode> Objects { get; } = new List<WidNode>();
    [ProtoContract(Name=@"WidNode")]
    public partial class WidNode : Extensible
    {
      [ProtoMember(1)] public uint Id { get; set; }
      [ProtoMember(2)] public uint Num { get; set; }
      [ProtoMember(3)] public uint RNum { get; set; }
      [ProtoMember(4)] public uint State { get; set; }
      [ProtoMember(5)] public uint Cd { get; set; }
    }
  }

  [ProtoContract(Name=@"RetGiftList")]
  public partial class RetGiftList : Extensible
  {
    [ProtoMember(1)] public List<GiftNode> Gifts { get; } = new List<GiftNode>();
    [ProtoContract(Name=@"GiftNode")]
    public partial class GiftNode : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Time { get; set; }
      [ProtoMember(4)] public uint WidgetId { get; set; }
    }
  }

  [ProtoContract(Name=@"RetQuickTicket")]
  public partial class RetQuickTicket : Extensible
  {
    [ProtoMember(1)] public bool Playing { get; set; }
    /// <summary>
    /// Playing, OpenTime, RetCode and TicketNum all come from one reply; OpenTime is signed,
    /// RetCode and TicketNum unsigned, Playing a bool.
    /// </summary>
    [ProtoMember(2)] public int OpenTime { get; set; }
    [ProtoMember(3)] public uint RetCode { get; set; }
    [ProtoMember(4)] public uint TicketNum { get; set; }
  }

  [ProtoContract(Name=@"RetTicketList")]
  public partial class RetTicketList : Extensible
  {
    [ProtoMember(1)] public uint TicketNum { get; set; }
    [ProtoMember(2)] public uint EMoney { get; set; }
    /// <summary>
    /// TicketNum is its own field, not the sum of Tickets, so the two can disagree.
    /// </summary>
    [ProtoMember(3)] public List<TicketNode> Tickets { get; } = new List<TicketNode>();
    [ProtoContract(Name=@"TicketNode")]
    public partial class TicketNode : Extensible
    {
      [ProtoMember(1)] public uint Id { get; set; }
      [ProtoMember(2)] public uint Num { get; set; }
    }
  }

  [ProtoContract(Name=@"RetOpenBox")]
  public partial class RetOpenBox : Extensible
  {
    /// <summary>
    /// Each BoxObj is an Id and Num pair with the same field numbers and types as
    /// RetEndQRoom.SReward and RetTicketList.TicketNode, but they are distinct contracts.
    /// </summary>
    [ProtoMember(1)] public List<BoxObj> Objs { get; } = new List<BoxObj>();
    [ProtoContract(Name=@"BoxObj")]
    public partial class BoxObj : Extensible
    {
      [ProtoMember(1)] public uint Id { get; set; }
      [ProtoMember(2)] public uint Num { get; set; }
    }
  }

  [ProtoContract(Name=@"RetLoveList")]
  public partial class RetLoveList : Extensible
  {
    [ProtoMember(1)] public List<LoveUser> Data { get; } = new List<LoveUser>();
    /// <summary>
    /// PageNum and RowCount sit beside the Data list; Data.Count is not checked against RowCount.
    /// </summary>
    [ProtoMember(2)] public uint PageNum { get; set; }
    [ProtoMember(3)] public uint RowCount { get; set; }
    [ProtoContract(Name=@"LoveUser")]
    public partial class LoveUser : Extensible
    {
      [ProtoMember(1)] public ulong Id { get; set; }
      [ProtoMember(2)] public string Account { get; set; } = "";
      [ProtoMember(3)] public uint Icon { get; set; }
      [ProtoMember(4)] public string PassIcon { get; set; } = "";
      [ProtoMember(5)] public uint LoveNum { get; set; }
      [ProtoMember(6)] public uint State { get; set; }
    }
  }

  [ProtoContract(Name=@"RetRecentMessages")]
  public partial class RetRecentMessages : Extensible
  {
    /// <summary>
    /// RetRecentMessages, RetNewMessages and RetGetTopMessages have the same two fields, each a
    /// list of the shared RecentMessage type and a MsgNum that is sent on its own rather than
    /// derived from Datas.Count.
    /// </summary>
    [ProtoMember(1)] public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
    [ProtoMember(2)] public uint MsgNum { get; set; }
  }

  [ProtoContract(Name=@"RetNewMessages")]
  public partial class RetNewMessages : Extensible
  {
    [ProtoMember(1)] public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
    [ProtoMember(2)] public uint MsgNum { get; set; }
  }

  [ProtoContract(Name=@"RetGetTopMessages")]
  public partial class RetGetTopMessages : Extensible
  {
    [ProtoMember(1)] public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
    [ProtoMember(2)] public uint MsgNum { get; set; }
  }

  [ProtoContract(Name=@"RecentMessage")]
  public partial class RecentMessage : Extensible
  {
    /// <summary>
    /// MId is a string id, not a number, while UId is a ulong user id; RMId, RAcc and RText are ""
    /// when absent.
    /// </summary>
    [ProtoMember(1)] public string MId { get; set; } = "";
    [ProtoMember(2)] public ulong UId { get; set; }
    [ProtoMember(3)] public string Account { get; set; } = "";
    [ProtoMember(4)] public uint Sex { get; set; }
    [ProtoMember(5)] public uint Icon { get; set; }
    [ProtoMember(6)] public string PassIcon { get; set; } = "";
    [ProtoMember(7)] public string Text { get; set; } = "";
    [ProtoMember(8)] public uint Time { get; set; }
    [ProtoMember(9)] public uint Stars { get; set; }
    [ProtoMember(10)] public bool CanStar { get; set; }
    [ProtoMember(11)] public string RMId { get; set; } = "";
    [ProtoMember(12)] public string RAcc { get; set; } = "";
    [ProtoMember(13)] public string RText { get; set; } = "";
  }

  [ProtoContract(Name=@"RetPhotoList")]
  public partial class RetPhotoList : Extensible
  {
    [ProtoMember(1)] public List<PhotoInfo> Data { get; } = new List<PhotoInfo>();
    [ProtoContract(Name=@"PhotoInfo")]
    public partial class PhotoInfo : Extensible
    {
      /// <summary>
      /// Id is a string here, so photo ids are compared as text; Thumb198 and UploadUrl are "" when
      /// absent.
      /// </summary>
      [ProtoMember(1)] public string Id { get; set; } = "";
      [ProtoMember(2)] public string Thumb198 { get; set; } = "";
      [ProtoMember(3)] public string UploadUrl { get; set; } = "";
      [ProtoMember(4)] public uint State { get; set; }
      [ProtoMember(5)] public bool IsShow { get; set; }
      [ProtoMember(6)] public bool IsPraise { get; set; }
      [ProtoMember(7)] public uint LaudNum { get; set; }
      /// <summary>
      /// LaudNum and ShowNum are unsigned counts, zero when absent; IsShow and IsPraise decode
      /// false when absent.
      /// </summary>
      [ProtoMember(8)] public uint ShowNum { get; set; }
    }
  }

  [ProtoContract(Name=@"ReqMailList")]
  public partial class ReqMailList : Extensible { }

  [ProtoContract(Name=@"RetRecentContacts")]
  public partial class RetRecentContacts : Extensible { }

  [ProtoContract(Name=@"RetFriendList")]
  public partial class RetFriendList : Extensible { }

  [ProtoContract(Name=@"RetDelMessages")]
  public partial class RetDelMessages : Extensible { }
}
