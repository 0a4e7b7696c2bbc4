/*
 * Buff reported as BuffType.Harden; it holds only the base round count and the source battle ID.
 */
#region


#endregion

/// <summary>
/// 增加物理防御力
/// </summary>
public class BuffHarden : AbstractBuff
{
    #region Override Functions
    #endregion

    public BuffHarden(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override BuffType GetBuffType()
    {
        return BuffType.Harden;
    }
}
