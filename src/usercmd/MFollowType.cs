/*
 * Six protobuf enum values from 1 to 6, each attribute repeating its member's name and number.
 */
namespace usercmd
{
    using ProtoBuf;
    
    
    [global::ProtoBuf.ProtoContractAttribute(Name="MFollowType")]
    public enum MFollowType
    {
        
        /// <summary>
        /// With no member at 0, default(MFollowType) matches no named value.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="Killed", Value=1)]
        Killed = 1,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="InTopList", Value=2)]
        InTopList = 2,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="EatMuch", Value=3)]
        EatMuch = 3,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="BeEat", Value=4)]
        BeEat = 4,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="MaxWeight", Value=5)]
        MaxWeight = 5,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Play", Value=6)]
        Play = 6,
    }
}
