/*
 * Debuff reported as DebuffType.Seal; the class itself blocks nothing and only tags the state for
 * its rounds.
 */
#region


#endregion

/// <summary>
/// debuff物理封印，不能进行任何物理攻击
/// </summary>
public class DebuffSeal : AbstractDebuff
{
    #region Override Functions

    public DebuffSeal(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Seal;
    }

    #endregion
}
