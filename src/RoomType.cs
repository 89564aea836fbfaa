/// <summary>
/// Three room kinds numbered 0 to 2, with Free as the default.
/// </summary>
public enum RoomType
{
	Free = 0,
	Team = 1,
	Flash = 2,
}
