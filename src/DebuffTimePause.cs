/*
 * Debuff reported as DebuffType.TimePause. It is a distinct type from DebuffStun even though its
 * summary likens their effects.
 */
#region


#endregion

/// <summary>
/// debuff时之停驻 效果和DebuffStun类型是一样的忽略时间之符的native方法
/// </summary>
public class DebuffTimePause : AbstractDebuff
{
    #region Override Functions

    public DebuffTimePause(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.TimePause;
    }

    #endregion
}
