/*
 * Debuff reported as DebuffType.Sleep; it holds only the base round count and the source battle
 * ID.
 */
#region


#endregion

/// <summary>
/// debuff昏睡
/// </summary>
public class DebuffSleep : AbstractDebuff
{
    #region Override Functions

    public DebuffSleep(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Sleep;
    }

    #endregion
}
