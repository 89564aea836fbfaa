/// <summary>
/// Guide ids; the shell page's pager counts eTutorialStatus.BlendShellClick items, BlendShell to a
/// page, so BlendShell is not 0.
/// </summary>
public enum OpenUIType
{
    BlendShell = 1,
}
