/*
 * Debuff reported as DebuffType.Stun; it holds only the base round count and the source battle ID.
 */
#region


#endregion

/// <summary>
/// debuff定身，不能进行任何操作
/// </summary>
public class DebuffStun : AbstractDebuff
{
    #region Override Functions

    public DebuffStun(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Stun;
    }

    #endregion
}
