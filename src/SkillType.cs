/// <summary>
/// Kind of skill: Normal is 0, Special is 1.
/// </summary>
public enum SkillType
{
    Normal,
    Special
}
