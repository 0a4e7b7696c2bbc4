/*
 * Queue entry that, after its delay, passes a debuff list, a damage amount and the defending
 * monster to a debuff-damage delegate. Nothing happens if the delegate is null.
 */
using System.Collections.Generic;

public class BattleDebuffDat : AbstractBattleActionQueueDat
{
    private List<AbstractDebuff> m_lstDebuff;
    private IBattleMonster m_cDefencer;

    public delegate void DebuffDamageDelegate(List<AbstractDebuff> lst_debuff,int damage, IBattleMonster defencer);

    private DebuffDamageDelegate m_delDamage;

    private int m_iDamage = 0;

    public BattleDebuffDat(List<AbstractDebuff> lst_debuff, IBattleMonster defencer, int damage, float delay, DebuffDamageDelegate del_damage)
        : base(delay)
    {
        // The damage is fixed when the entry is queued and is passed unchanged at trigger time.
        this.m_iDamage = damage;
        this.m_lstDebuff = lst_debuff;
        this.m_cDefencer = defencer;

        this.m_delDamage = del_damage;
    }

    protected override void OnTrigger()
    {
        if (this.m_delDamage != null)
        {
            this.m_delDamage(this.m_lstDebuff, this.m_iDamage, this.m_cDefencer);
        }
    }
}
