/*
 * Buff tagged BuffType.AddOneAnger that keeps an anger amount alongside the base round count and
 * source ID.
 */
#region


#endregion

/// <summary>
/// buff每回合增加自己怒气
/// </summary>
public class BuffAddOneAnger : AbstractBuff
{
    /// <summary>
    /// Stored as given; the One in the class name does not fix the value.
    /// </summary>
    private int anger;

    #region Override Functions
    #endregion

    public BuffAddOneAnger(int anger, int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
        this.anger = anger;
    }


    public override BuffType GetBuffType()
    {
        return BuffType.AddOneAnger;
    }

    public int GetAnger()
    {
        return anger;
    }
}
