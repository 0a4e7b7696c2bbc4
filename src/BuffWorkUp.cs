/*
 * Buff reported as BuffType.WorkUp; it holds only the base round count and the source battle ID.
 */
#region


#endregion

/// <summary>
/// 增加魔法防御力
/// </summary>
public class BuffWorkUp : AbstractBuff
{
    #region Override Functions

    public BuffWorkUp(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override BuffType GetBuffType()
    {
        return BuffType.WorkUp;
    }

    #endregion
}
