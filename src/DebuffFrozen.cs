/*
 * Debuff reported as DebuffType.Frozen; it holds only the base round count and the source battle
 * ID.
 */
#region


#endregion

/// <summary>
/// debuff冰冻
/// </summary>
public class DebuffFrozen : AbstractDebuff
{
    #region Override Functions
    public DebuffFrozen(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Frozen;
    }

    #endregion
}
