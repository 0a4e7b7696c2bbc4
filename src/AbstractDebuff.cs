/*
 * Base for round-limited harmful effects: it stores the remaining rounds and the battle ID of the
 * monster that applied it, and each subclass reports its own DebuffType.
 */
#region


#endregion

/// <summary>
/// 抽象类，用于计算减益效果
/// </summary>
public abstract class AbstractDebuff
{
    protected int m_iRoundNum;
    protected string m_strAttackerBattleID;

    #region Override Functions

    public abstract DebuffType GetDebuffType();

    public AbstractDebuff(int r, string attacker_battle_id)
    {
        m_iRoundNum = r;
        m_strAttackerBattleID = attacker_battle_id;
    }

    #endregion

    public void Update()
    {
        // Decrements with no floor, so the count can pass zero and go negative; callers judge
        // expiry through GetRound.
        m_iRoundNum--;
    }

    public int GetRound()
    {
        return m_iRoundNum;
    }

    public string GetAttackerBattleID()
    {
        return m_strAttackerBattleID;
    }
}
