/*
 * Burn add-on: on a passing chance check, it puts a burn debuff on the defender sized from the
 * damage given at construction and returns true; otherwise it returns false.
 */
using Game.Base;
using UnityEngine;

public class SkillExpandBurn : AbstractSkillExpand
{
    /// <summary>
    /// Filled from the factory's damage argument, which defaults to 0.
    /// </summary>
    private int m_iDamage;
    public SkillExpandBurn(int skill_id,
                              AbstractBattle battle,
                              IBattleMonster attacker,
                              IBattleMonster defencer,
                        int damage)
        : base(skill_id,
              battle,
              attacker,
              defencer)
    {
        this.m_iDamage = damage;
    }

    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Burn;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Burn, skill_level);
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            // The burn value is 40% of the damage rounded up: 25 gives CeilToInt(10.0) = 10, and
            // 26 gives CeilToInt(10.4) = 11.
            float fRate = 0.4f;
            int i = Mathf.CeilToInt(this.m_iDamage * fRate);
            DebuffBurn d = new DebuffBurn(i, 1, this.m_cAttacker.GetBattleID());
			this.m_cDefencer.AddDebuff(d);
            return true;
        }
        return false;
    }
}
