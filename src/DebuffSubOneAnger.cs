/*
 * Debuff reported as DebuffType.SubOneAnger that keeps an anger amount alongside the base round
 * count and source ID.
 */
#region


#endregion

/// <summary>
/// debuff封魔
/// </summary>
public class DebuffSubOneAnger : AbstractDebuff
{
    /// <summary>
    /// Stored as given; the One in the class name does not fix the value.
    /// </summary>
    private int m_iAnger;

    #region Override Functions

    public DebuffSubOneAnger(int anger, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        m_iAnger = anger;
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.SubOneAnger;
    }

    public int GetAnger()
    {
        return m_iAnger;
    }

    #endregion
}
