using UnityEngine;

/// <summary>
/// Stand-in for the crash-report glue: added when GameConfig "Bugly" is "1", and while it is on the
/// driver's object ConfigManager rethrows table errors. No crash reporting is done.
/// </summary>
public class BuglyScripts : MonoBehaviour
{
}
