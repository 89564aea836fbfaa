/// <summary>
/// Five follow relations numbered 0 to 4, with None as 0.
/// </summary>
public enum FollowType
{
    None = 0,
    MeFollowYou = 1,
    YoFollowMe = 2,
    MeAndYou = 3,
    NotFollow = 4,
}
