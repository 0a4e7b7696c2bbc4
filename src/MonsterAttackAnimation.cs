/// <summary>
/// Animation a skill uses, read from a skill row's ani field.
/// </summary>
public enum MonsterAttackAnimation
{
    NormalAttack,
    SpcAttack
}
