/*
 * Vampire add-on: if the attacker is below its maximum HP and a chance check passes, it adds a
 * buff to the attacker whose value comes from the damage passed in.
 */
using Game.Base;
using UnityEngine;

public class SkillExpandVampire : AbstractSkillExpand
{
    private int m_iDamage;
    public SkillExpandVampire(int skill_id,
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
        return SkillExpandType.Vampire;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.Vampire, skill_level);
        // At or above max HP, the method returns false and skips the chance check.
        if (this.m_cAttacker.GetCrHp() >= this.m_cAttacker.GetCrMaxHp())
        {
            return false;
        }

        if (!IsActive(skill_debuff_table.HitRate + table.ExpandRate))
            return false;
        int iDamage = this.m_iDamage;
        // The value is the damage times the negated rate, rounded up toward positive infinity;
        // with a rate of 0.3, damage 15 gives CeilToInt(-4.5) = -4.
        float fVampire = -BattleDefine.VAMPIRE_RATE;
        int i = Mathf.CeilToInt(iDamage * fVampire);
        BuffVampire b = new BuffVampire(i, 1, this.m_cAttacker.GetBattleID());
        this.m_cAttacker.AddBuff(b);
        return true;
    }
}
