/*
 * Holds a battle's pending delayed actions (monster hits, buff damage and debuff damage) in one
 * list. Each Add method wraps its arguments in the matching entry type. update advances every
 * entry and drops the ones that have fired, and IsEmpty reports when none are left.
 */
using System.Collections.Generic;

public class BattleAttackQueue
{
    private List<AbstractBattleActionQueueDat> m_lstQueueDats;

    public BattleAttackQueue()
    {
        this.m_lstQueueDats = new List<AbstractBattleActionQueueDat>();
    }

    public void AddDebuffDamage(List<AbstractDebuff> lst_debuff, int damage, IBattleMonster defencer, BattleDebuffDat.DebuffDamageDelegate del, float delay)
    {
        BattleDebuffDat hit_data = new BattleDebuffDat(lst_debuff, defencer, damage, delay, del);
        this.m_lstQueueDats.Add(hit_data);
    }

    public void AddBuffDamage(List<AbstractBuff> lst_buff, IBattleMonster attacker, BattleBuffDat.BuffDamageDelegate del, float delay)
    {
        BattleBuffDat hit_data = new BattleBuffDat(lst_buff, attacker, delay, del);
        this.m_lstQueueDats.Add(hit_data);
    }

    public void AddMonsterAttack(RoundHitState hit_state, int defencer_index, int hit_index, BattleAttackDat.DamageDelegate del, float delay)
    {
        // The entry's constructor takes the hit index before the defender index, so the arguments
        // are reordered here.
        BattleAttackDat hit_data = new BattleAttackDat(hit_state, hit_index, defencer_index, delay, del);
        this.m_lstQueueDats.Add(hit_data);
    }

    public void update()
    {
        // Walking backwards keeps removal from shifting the entries still to visit. Any entry
        // appended during the loop sits above i and is first updated on the next call.
        for (int i = this.m_lstQueueDats.Count - 1; i >= 0; i--)
        {
            AbstractBattleActionQueueDat dat = this.m_lstQueueDats[i];
            dat.Update();
            if (dat.IsFinish())
            {
                this.m_lstQueueDats.Remove(dat);
            }
        }
    }

    public bool IsEmpty()
    {
        return this.m_lstQueueDats.Count == 0;
    }
}
