/// <summary>
/// Card quality; Null is -1, so White starts at 0.
/// </summary>
public enum MonsterCardQuality
{
    Null = -1,
    White,
    Green,
    Blue,
    Purple,
    Pink,
    Golden
}
