/*
 * Buff reported as BuffType.Vampire that keeps a damage value next to the base round count;
 * GetDamage returns that value unchanged.
 */
#region


#endregion

/// <summary>
/// buff吸血
/// </summary>
public class BuffVampire : AbstractBuff
{
    private int damage;

    #region Override Functions
    #endregion

    public BuffVampire(int damage, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        this.damage = damage;
    }


    public override BuffType GetBuffType()
    {
        return BuffType.Vampire;
    }

    public int GetDamage()
    {
        return damage;
    }
}
