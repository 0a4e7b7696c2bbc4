/*
 * Buff with no data of its own beyond the base round count and source battle ID, reported as
 * BuffType.Clean.
 */
#region


#endregion

/// <summary>
/// 清除骂骂效果
/// </summary>
public class BuffClean : AbstractBuff
{
    #region Override Functions

    public BuffClean(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }

    #endregion

    public override BuffType GetBuffType()
    {
        return BuffType.Clean;
    }
}
