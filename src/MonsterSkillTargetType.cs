/// <summary>
/// Target choice of a skill, cast from a skill row's tar_type.
/// </summary>
public enum MonsterSkillTargetType
{
    Enemy_Single,
    Enemy_Line_Front,
    Enemy_Line_Back,
    Enemy_Three,
    Enemy_All,
    Self_Single_Hp_Low,
    Enemy_Single_RandomSelf,
    Self_All
}
