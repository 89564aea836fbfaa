/*
 * Protobuf message-type numbers, with each member's ProtoEnumAttribute repeating its name and
 * number. Values are unique and cover 1 to 97 except 78. Members are not declared in numeric
 * order, but every value is explicit, so reordering members changes no number.
 */
namespace usercmd
{
    using ProtoBuf;
    
    
    [global::ProtoBuf.ProtoContractAttribute(Name="MsgType")]
    public enum MsgType
    {
        
        /// <summary>
        /// Values start at 1, so default(MsgType), which is 0, matches no member.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="Login", Value=1)]
        Login = 1,
        
        /// <summary>
        /// Top through Rename take 2 to 12 in declaration order.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="Top", Value=2)]
        Top = 2,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddPlayer", Value=3)]
        AddPlayer = 3,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="RemovePlayer", Value=4)]
        RemovePlayer = 4,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Scene", Value=5)]
        Scene = 5,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Move", Value=6)]
        Move = 6,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Break", Value=7)]
        Break = 7,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Feed", Value=8)]
        Feed = 8,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ReLife", Value=9)]
        ReLife = 9,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Death", Value=10)]
        Death = 10,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="EndRoom", Value=11)]
        EndRoom = 11,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="Rename", Value=12)]
        Rename = 12,
        
        /// <summary>
        /// HeartBeat 16 skips 13 to 15, which are declared further down starting with DetailInfo.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="HeartBeat", Value=16)]
        HeartBeat = 16,
        
        /// <summary>
        /// SystemMsg 24 and ErrorMsg 25 leave 17 to 23 for the later block that starts at SetIcon.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="SystemMsg", Value=24)]
        SystemMsg = 24,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ErrorMsg", Value=25)]
        ErrorMsg = 25,
        
        /// <summary>
        /// BeWatched 35 through SpeakUser 38 skip 26 to 34, which are declared later starting with
        /// SetAccount.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="BeWatched", Value=35)]
        BeWatched = 35,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="VoiceInfo", Value=36)]
        VoiceInfo = 36,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ToSpeak", Value=37)]
        ToSpeak = 37,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SpeakUser", Value=38)]
        SpeakUser = 38,
        
        /// <summary>
        /// TeamRankList 40 leaves 39 for TeamAddr, which is declared later.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="TeamRankList", Value=40)]
        TeamRankList = 40,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="TeamMemPos", Value=41)]
        TeamMemPos = 41,
        
        /// <summary>
        /// Values 13 to 15 here fill the gap between Rename 12 and HeartBeat 16.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="DetailInfo", Value=13)]
        DetailInfo = 13,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="MatchList", Value=14)]
        MatchList = 14,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FillInfo", Value=15)]
        FillInfo = 15,
        
        /// <summary>
        /// Values 17 to 23 fill the gap between HeartBeat 16 and SystemMsg 24; AddFollow 19 and
        /// UnFollow 20 are adjacent.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetIcon", Value=17)]
        SetIcon = 17,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddStar", Value=18)]
        AddStar = 18,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddFollow", Value=19)]
        AddFollow = 19,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="UnFollow", Value=20)]
        UnFollow = 20,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FollowList", Value=21)]
        FollowList = 21,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FansList", Value=22)]
        FansList = 22,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="BlackList", Value=23)]
        BlackList = 23,
        
        /// <summary>
        /// Values 26 to 34 fill the gap between ErrorMsg 25 and BeWatched 35.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetAccount", Value=26)]
        SetAccount = 26,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetPasswd", Value=27)]
        SetPasswd = 27,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="RelationStat", Value=28)]
        RelationStat = 28,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetUserSign", Value=29)]
        SetUserSign = 29,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="CheckFollows", Value=30)]
        CheckFollows = 30,
        
        /// <summary>
        /// EatNumRank, FansNumRank and StarsNumRank take 31 to 33 in a row.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="EatNumRank", Value=31)]
        EatNumRank = 31,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FansNumRank", Value=32)]
        FansNumRank = 32,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="StarsNumRank", Value=33)]
        StarsNumRank = 33,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FriendIdList", Value=34)]
        FriendIdList = 34,
        
        /// <summary>
        /// TeamAddr 39 fills the single gap between SpeakUser 38 and TeamRankList 40.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="TeamAddr", Value=39)]
        TeamAddr = 39,
        
        /// <summary>
        /// From CheckTeam 42 onward, declaration order matches numeric order, and numbers rise by
        /// one except at 78.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="CheckTeam", Value=42)]
        CheckTeam = 42,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ShopList", Value=43)]
        ShopList = 43,
        
        /// <summary>
        /// Exc and Use pairs take adjacent numbers: effects 44 and 45, skins 46 and 47.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="ExcEffects", Value=44)]
        ExcEffects = 44,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="UseEffects", Value=45)]
        UseEffects = 45,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ExcSkins", Value=46)]
        ExcSkins = 46,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="UseSkins", Value=47)]
        UseSkins = 47,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AuthCode", Value=48)]
        AuthCode = 48,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="BindTel", Value=49)]
        BindTel = 49,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FindEMoney", Value=50)]
        FindEMoney = 50,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GLevelRank", Value=51)]
        GLevelRank = 51,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="HonorList", Value=52)]
        HonorList = 52,
        
        /// <summary>
        /// The six widget messages take 53 to 58 in a row.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="BuyWidget", Value=53)]
        BuyWidget = 53,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="UseWidget", Value=54)]
        UseWidget = 54,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="UnloadWidget", Value=55)]
        UnloadWidget = 55,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="PresentWidget", Value=56)]
        PresentWidget = 56,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="RecycleWidget", Value=57)]
        RecycleWidget = 57,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ActiveWidget", Value=58)]
        ActiveWidget = 58,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ViewMail", Value=59)]
        ViewMail = 59,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="WidgetShop", Value=60)]
        WidgetShop = 60,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GiftList", Value=61)]
        GiftList = 61,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="MailList", Value=62)]
        MailList = 62,
        
        /// <summary>
        /// QuickRankList, QuickDeath, EndQRoom and QuickTicket take 63 to 66, followed by
        /// TicketList 67 and BuyTicket 68.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="QuickRankList", Value=63)]
        QuickRankList = 63,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="QuickDeath", Value=64)]
        QuickDeath = 64,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="EndQRoom", Value=65)]
        EndQRoom = 65,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="QuickTicket", Value=66)]
        QuickTicket = 66,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="TicketList", Value=67)]
        TicketList = 67,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="BuyTicket", Value=68)]
        BuyTicket = 68,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetIconBox", Value=69)]
        SetIconBox = 69,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ComposeImage", Value=70)]
        ComposeImage = 70,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="OpenBox", Value=71)]
        OpenBox = 71,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="PlayerState", Value=72)]
        PlayerState = 72,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="FriendList", Value=73)]
        FriendList = 73,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="RecentContacts", Value=74)]
        RecentContacts = 74,
        
        /// <summary>
        /// AddContact 75 and DelContact 76 are adjacent.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddContact", Value=75)]
        AddContact = 75,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="DelContact", Value=76)]
        DelContact = 76,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddLove", Value=77)]
        AddLove = 77,
        
        /// <summary>
        /// AddAudience 79 follows AddLove 77, so 78 is the only number from 1 to 97 with no member.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddAudience", Value=79)]
        AddAudience = 79,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GetLoveList", Value=80)]
        GetLoveList = 80,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GetPhotoList", Value=81)]
        GetPhotoList = 81,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ShowPhoto", Value=82)]
        ShowPhoto = 82,
        
        /// <summary>
        /// Praise 83 and DelPraise 84 are adjacent, as are AddMsgStar 90 and DelMsgStar 91 further
        /// down.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="Praise", Value=83)]
        Praise = 83,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="DelPraise", Value=84)]
        DelPraise = 84,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="DelPhoto", Value=85)]
        DelPhoto = 85,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="RecentMessages", Value=86)]
        RecentMessages = 86,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="LeaveMessage", Value=87)]
        LeaveMessage = 87,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="ReplyMessage", Value=88)]
        ReplyMessage = 88,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="DelMessage", Value=89)]
        DelMessage = 89,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="AddMsgStar", Value=90)]
        AddMsgStar = 90,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="DelMsgStar", Value=91)]
        DelMsgStar = 91,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetUserPhotoSort", Value=92)]
        SetUserPhotoSort = 92,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GetNewMessages", Value=93)]
        GetNewMessages = 93,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="GetTopMessages", Value=94)]
        GetTopMessages = 94,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="CheckMessages", Value=95)]
        CheckMessages = 95,
        
        [global::ProtoBuf.ProtoEnumAttribute(Name="SetEmulator", Value=96)]
        SetEmulator = 96,
        
        /// <summary>
        /// LoveNumRank 97 is the highest value.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name="LoveNumRank", Value=97)]
        LoveNumRank = 97,
    }
}
