/*
 * Debuff reported as DebuffType.Confused. Nothing here redirects attacks; the class only tags the
 * state and its remaining rounds.
 */
#region


#endregion

/// <summary>
/// debuff混乱，攻击自己怪物
/// </summary>
public class DebuffConfused : AbstractDebuff
{
    #region Override Functions
    public DebuffConfused(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.Confused;
    }
    #endregion
}
