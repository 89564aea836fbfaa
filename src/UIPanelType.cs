/// <summary>
/// Value 2 is skipped. The numbers are explicit, so a new panel needs a number not already taken.
/// </summary>
public enum UIPanelType
{
    None = 0,
    
    GameLogo = 1,
    GameName = 3,
    PersonalCenter = 4,
    Relation = 5,
    Rank = 6,
    PersonInfo = 7,
    ComPleteInfo=8,
    DeblockingIcon=9,
    ChangeIcon=10,
    UserRegister= 11,
    MyFriend = 12,
    ReadyGame = 13,

    PlayerInGame = 14,
    ViewerInGame = 15,

    GameResult = 16,
    GameResultRank =17,
    NewGuidePanel = 18,

    ShopUIPanel = 19,
    FlashDeath = 20,
    FlashOver = 21,
    TicketPanel=22,
    BallStoryUIPanel = 23,
    ChatUIPanel = 24,
}
