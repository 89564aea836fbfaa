/// <summary>
/// Seven connection states numbered 0 to 6, with None as the default.
/// </summary>
public enum ServerState
{
    None = 0,
    LoginConnecting = 1,
    LoginConnected = 2,
    LoginDisconnect = 3,
    SubConnecting = 4,
    SubConnected = 5,
    SubDisConnect = 6,
}
