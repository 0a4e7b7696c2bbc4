/*
 * Queue entry that, once its delay passes, hands a buff list and the attacking monster to a
 * buff-damage delegate. A null delegate makes the trigger a no-op.
 */
using System.Collections.Generic;

public class BattleBuffDat : AbstractBattleActionQueueDat
{
    private List<AbstractBuff> m_lstBuff;
    private IBattleMonster m_cAttacker;

    public delegate void BuffDamageDelegate(List<AbstractBuff> lst_buff, IBattleMonster attacker);

    private BuffDamageDelegate m_delDamage;

    public BattleBuffDat(List<AbstractBuff> lst_buff, IBattleMonster attacker, float delay, BuffDamageDelegate del_damage)
        : base(delay)
    {
        // The list is kept by reference, so any changes made to it before the trigger are what the
        // delegate sees.
        this.m_lstBuff = lst_buff;
        this.m_cAttacker = attacker;

        this.m_delDamage = del_damage;
    }

    protected override void OnTrigger()
    {
        if (this.m_delDamage != null)
        {
            this.m_delDamage(this.m_lstBuff, this.m_cAttacker);
        }
    }
}
