/// <summary>
/// Values 2 and 4 are skipped. The numbers are explicit, so a new popup needs a number not already
/// in use.
/// </summary>
public enum UIPopPanelType
{
    None = 0,
    ChangeName = 1,
    WatchAccout = 3,
    NoWatch = 5,
    WaitNet = 6,
    SettingPanel = 7,
    ShareUIPanel = 8,
    BeInvidePanel = 9,
    InvidedPanel = 10,
    InvidingPanel = 11,
    LevelUpPanel = 12,
    ShareCoinPopTip = 13,
    PopMenuNotice = 14,
    SettingPanel817 =15,
    FindPasswordPopPanel = 16,
    RecyclePopPanel = 17,
    FlashStart = 18,
    ChangeHeadProp = 19,
    ComposePop=20,
    RewardPop = 21,
	
	FriendPop = 22,
	lt_zhuyebt = 23,
	lt_zhuyeliuyan = 24,
	ShellPopUIPanel = 25,
}
