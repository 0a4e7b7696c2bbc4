/*
 * Debuff reported as DebuffType.Reflect that carries a damage amount. It shares a name with
 * BuffReflect but is a separate type with its own enum value.
 */
#region


#endregion

/// <summary>
/// debuff反弹 反弹一定伤害
/// </summary>
public class DebuffReflect : AbstractDebuff
{
    private int damage;

    #region Override Functions

    public DebuffReflect(int damage, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        this.damage = damage;
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Reflect;
    }

    public int GetDamage()
    {
        return damage;
    }
    #endregion
}
