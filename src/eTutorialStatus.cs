/// <summary>
/// Guide steps.
/// </summary>
public enum eTutorialStatus
{
    BlendShellClick = 1,
}
