/*
 * Seal add-on: on a passing chance check, it gives the defender a seal debuff whose length is the
 * table's round count at the attacker's skill level, unless a seal already on it lasts as long or
 * longer.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandSeal : AbstractSkillExpand
{
    public SkillExpandSeal(int skill_id,
                              AbstractBattle battle,
                              IBattleMonster attacker,
                              IBattleMonster defencer)
        : base(skill_id,
              battle,
              attacker,
              defencer)
    {
    }

    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Seal;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Seal, skill_level);
        // The chance equals the table hit rate plus the skill's expand rate.
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            int iRound = skill_debuff_table.Round;
            List<DebuffSeal> debuffs = this.m_cDefencer.GetDebuff<DebuffSeal>(DebuffType.Seal);
            // Example with a table Round of 2: with no seal present, one is added; an existing
            // seal at 1 is removed and replaced; one at 2 or more makes the method return false.
            if (debuffs.Count != 0)
            {
                DebuffSeal debuffSeal = debuffs[0];
                if (debuffSeal.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuffSeal);
            }
            DebuffSeal b = new DebuffSeal(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
        }
        return false;
    }
}
