/*
 * Debuff reported as DebuffType.Captivate with no data of its own beyond the remaining rounds and
 * source battle ID.
 */
#region


#endregion

/// <summary>
/// debuff 勾引
/// </summary>
public class DebuffCaptivate : AbstractDebuff
{
    #region Override Functions

    public DebuffCaptivate(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Captivate;
    }

    #endregion
}
