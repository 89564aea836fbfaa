/// <summary>
/// Ten login-flow states numbered 0 to 9 in order, None being 0.
/// </summary>
public enum FlowState
{
    None = 0,
    LoginingState = 1,
    LoginRequestState = 2,
    LoginRequestFinished = 3,
    AddRoleState = 4,
    ChoseRoleState = 5,
    RequestAuth = 6,
    RequestAuthed = 7,
    AuthKeyState = 8,
    LoginOK = 9,
}
