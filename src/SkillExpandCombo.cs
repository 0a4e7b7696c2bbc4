/*
 * Combo add-on: on a passing chance check, it adds a combo buff built with 1 to the attacker
 * itself and returns true; otherwise it returns false.
 */
using Game.Base;

public class SkillExpandCombo : AbstractSkillExpand
{
    public SkillExpandCombo(int skill_id,
                              AbstractBattle battle,
                              IBattleMonster attacker,
                              IBattleMonster defencer)
        : base(skill_id,
              battle,
              attacker,
              defencer)
    {
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.Combo, skill_level);
        // The chance is the Combo table hit rate at the attacker's level for this skill plus the
        // skill's expand rate.
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            BuffCombo b = new BuffCombo(1, m_cAttacker.GetBattleID());
            this.m_cAttacker.AddBuff(b);
            return true;
        }
        return false;
    }

    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Combo;
    }
}
