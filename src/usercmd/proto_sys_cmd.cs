/*
 * Defines two protobuf-net contract enums: SystemMsgType, numbered 0 to 7, and TeamCmd, numbered 1
 * to 14. Each member's ProtoEnum attribute repeats its C# name and number, so the serialized
 * number and schema name stay matched to the member.
 */
namespace usercmd
{
  
  [ProtoBuf.ProtoContract(Name=@"SystemMsgType")]
  public enum SystemMsgType
  {
    
    /// <summary>
    /// SMNone holds value 0, the value a default-initialized C# field of this enum takes.
    /// </summary>
    [ProtoBuf.ProtoEnum(Name=@"SMNone", Value=0)]
    SMNone = 0,
          
    [ProtoBuf.ProtoEnum(Name=@"SMKilled", Value=1)]
    SMKilled = 1,
          
    [ProtoBuf.ProtoEnum(Name=@"SMEat", Value=2)]
    SMEat = 2,
          
    [ProtoBuf.ProtoEnum(Name=@"SMEat1", Value=3)]
    SMEat1 = 3,
          
    [ProtoBuf.ProtoEnum(Name=@"SMBreak", Value=4)]
    SMBreak = 4,
          
    [ProtoBuf.ProtoEnum(Name=@"SMFirst", Value=5)]
    SMFirst = 5,
          
    [ProtoBuf.ProtoEnum(Name=@"SMInTop", Value=6)]
    SMInTop = 6,
          
    /// <summary>
    /// Changing any Value alters the number protobuf-net writes for that member.
    /// </summary>
    [ProtoBuf.ProtoEnum(Name=@"SMBeBreak", Value=7)]
    SMBeBreak = 7
  }

  
  [ProtoBuf.ProtoContract(Name=@"TeamCmd")]
  public enum TeamCmd
  {
    
    /// <summary>
    /// TeamCmd has no member with value 0, so a default-initialized TeamCmd field holds a number
    /// that no named member matches.
    /// </summary>
    [ProtoBuf.ProtoEnum(Name=@"Login", Value=1)]
    Login = 1,
          
    [ProtoBuf.ProtoEnum(Name=@"FriendList", Value=2)]
    FriendList = 2,
          
    [ProtoBuf.ProtoEnum(Name=@"TeamInvite", Value=3)]
    TeamInvite = 3,
          
    [ProtoBuf.ProtoEnum(Name=@"DoInvite", Value=4)]
    DoInvite = 4,
          
    [ProtoBuf.ProtoEnum(Name=@"InviteList", Value=5)]
    InviteList = 5,
          
    [ProtoBuf.ProtoEnum(Name=@"StartGame", Value=6)]
    StartGame = 6,
          
    [ProtoBuf.ProtoEnum(Name=@"ChangeName", Value=7)]
    ChangeName = 7,
          
    [ProtoBuf.ProtoEnum(Name=@"DissTeam", Value=8)]
    DissTeam = 8,
          
    [ProtoBuf.ProtoEnum(Name=@"ErrorCmd", Value=9)]
    ErrorCmd = 9,
          
    [ProtoBuf.ProtoEnum(Name=@"HeartBeat", Value=10)]
    HeartBeat = 10,
          
    [ProtoBuf.ProtoEnum(Name=@"JoinTeam", Value=11)]
    JoinTeam = 11,
          
    [ProtoBuf.ProtoEnum(Name=@"SendNotice", Value=12)]
    SendNotice = 12,
          
    [ProtoBuf.ProtoEnum(Name=@"PushMsgCmd", Value=13)]
    PushMsgCmd = 13,
          
    [ProtoBuf.ProtoEnum(Name=@"TxtPrivChat", Value=14)]
    TxtPrivChat = 14
  }

}
