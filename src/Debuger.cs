using UnityEngine;

/// <summary>
/// The game's log, switched by EnableLog (GameLogTool turns it on).
/// </summary>
public static class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object msg)
    {
        if (EnableLog) Debug.Log(msg);
    }

    public static void LogWarning(object msg)
    {
        if (EnableLog) Debug.LogWarning(msg);
    }
}
