/*
 * Debuff reported as DebuffType.Burn that stores a fixed damage value; the value does not change
 * as the rounds count down.
 */
#region


#endregion

/// <summary>
/// debuff灼热
/// </summary>
public class DebuffBurn : AbstractDebuff
{
    private int m_iDamage;

    #region Override Functions


    public DebuffBurn(int damage, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        m_iDamage = damage;
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Burn;
    }

    public int GetDamage()
    {
        return m_iDamage;
    }
    #endregion
}
