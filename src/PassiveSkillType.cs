/// <summary>
/// Passive skill kinds; 7 is skipped, so MeleeAttackedEffect is 8.
/// </summary>
public enum PassiveSkillType
{
    None,
    DebuffImmune,
    TypeAttackWeaken,
    TypeAttackImmune,
    CritImmune,
    DamageUp,
    TypeAttackHeal,
    MeleeAttackedEffect = 8
}
