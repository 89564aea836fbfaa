/// <summary>
/// Eleven sound kinds numbered 0 to 10, with None as the default.
/// </summary>
public enum SoundType
{
    None = 0,
    Bk = 1,
    BeEat = 2,
    End = 3,
    SelfSpilt = 4,
    OtherSpilt = 5,
    Pop = 6,
    Btn = 7,
    Logo = 8,
    Combine = 9,
    Eat = 10,
}
