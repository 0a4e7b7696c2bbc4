/*
 * Buff reported as BuffType.Combo; per its summary it is for display only, and it holds nothing
 * beyond the base fields.
 */
#region


#endregion

/// <summary>
/// 合击buff 仅为显示效果
/// </summary>
public class BuffCombo : AbstractBuff
{
    #region Override Functions

    public BuffCombo(int round, string attacker_battle_id) : base(round, attacker_battle_id)
    {
    }

    #endregion

    public override BuffType GetBuffType()
    {
        return BuffType.Combo;
    }
}
