/*
 * Debuff reported as DebuffType.SubTwoAnger that keeps an anger amount alongside the base round
 * count and source ID.
 */
#region


#endregion

/// <summary>
/// debuff力竭
/// </summary>
public class DebuffSubTwoAnger : AbstractDebuff
{
    /// <summary>
    /// Stored as given; the Two in the class name does not fix the value.
    /// </summary>
    private int m_iAnger;

    #region Override Functions

    public DebuffSubTwoAnger(int anger, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        m_iAnger = anger;
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.SubTwoAnger;
    }

    public int GetAnger()
    {
        return m_iAnger;
    }

    #endregion
}
