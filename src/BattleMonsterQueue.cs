/// <summary>
/// FIFO queue of enemy battle monsters built on the non-generic System.Collections.Queue, so items
/// are stored as object and cast back to IBattleMonster when removed.
/// </summary>
public class BattleMonsterQueue
{
    // 攻击怪物队列
    private System.Collections.Queue m_queueEnemyBattleMonster;

    #region Public Functions

    public BattleMonsterQueue()
    {
        m_queueEnemyBattleMonster = new System.Collections.Queue();
    }

    public void EnQueueEnemyBattleMonsterQueue(IBattleMonster battle_monster)
    {
        if (m_queueEnemyBattleMonster == null)
        {
            m_queueEnemyBattleMonster = new System.Collections.Queue();
        }

        m_queueEnemyBattleMonster.Enqueue(battle_monster);
    }

    /// <summary>
    /// Returns null rather than throwing when the queue is empty, so callers can loop until null; a
    /// null entry that was enqueued looks the same.
    /// </summary>
    public IBattleMonster DequeueEnemyBattleMonsterQueue()
    {
        if (m_queueEnemyBattleMonster == null || m_queueEnemyBattleMonster.Count == 0)
        {
            return null;
        }

        return (IBattleMonster)m_queueEnemyBattleMonster.Dequeue();
    }

    public bool EnemyBattleMonsterQueueEmpty()
    {
        return m_queueEnemyBattleMonster.Count == 0;
    }

    /// <summary>
    /// Lets foreach run over this object through the GetEnumerator pattern, in enqueue order,
    /// without removing items.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        if (m_queueEnemyBattleMonster == null)
        {
            return null;
        }

        return m_queueEnemyBattleMonster.GetEnumerator();
    }

    #endregion
}
