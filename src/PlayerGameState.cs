/// <summary>
/// Six uint states with implicit values, from Offline 0 to TeamInv 5.
/// </summary>
public enum PlayerGameState : uint
{
	Offline = 0,
	Online,
	Playing,
	Watching,
	Team,
	TeamInv,
}
