/*
 * Buff reported as BuffType.Reflect that holds no reflect amount; the class enforces no early
 * removal and tracks only its round count.
 */
#region


#endregion

/// <summary>
/// buff反弹 反弹一定伤害，一定时间内没有被攻击则buff消失
/// </summary>
public class BuffReflect : AbstractBuff
{
    #region Override Functions

    public BuffReflect(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }


    public override BuffType GetBuffType()
    {
        return BuffType.Reflect;
    }

    #endregion
}
