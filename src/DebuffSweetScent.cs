/*
 * Debuff reported as DebuffType.SweetScent with no data of its own. This class carries out no
 * anger deduction itself.
 */
#region


#endregion

/// <summary>
/// debuff魅惑，幻惑敌人，消灭魅惑的9-12名异种时，将扣除目前魅惑怪物的怒气。
/// </summary>
public class DebuffSweetScent : AbstractDebuff
{
    #region Override Functions

    public DebuffSweetScent(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override DebuffType GetDebuffType()
    {
        return DebuffType.SweetScent;
    }

    #endregion
}
