/*
 * Debuff reported as DebuffType.Poison. The damage field starts at 0, but the constructor always
 * overwrites it with the value passed in.
 */
#region


#endregion

/// <summary>
/// debuff中毒
/// </summary>
public class DebuffPoison : AbstractDebuff
{
    private int damage = 0;

    #region Override Functions
    public DebuffPoison(int damage, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        this.damage = damage;
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Poison;
    }

    public int GetDamage()
    {
        return damage;
    }
    #endregion
}
