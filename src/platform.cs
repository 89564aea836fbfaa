using UnityEngine;

/// <summary>
/// The device's platform name sent with the login (device) and signed with it: URL-safe.
/// </summary>
public static class platform
{
    public static string platformString { get { return Application.platform.ToString(); } }
}
