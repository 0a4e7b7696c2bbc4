/*
 * Stun add-on: on a passing chance check, it stuns the defender for the table's round count at the
 * attacker's skill level. It swaps out a shorter existing stun and returns false if the existing
 * one is as long or longer.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandStun : AbstractSkillExpand
{
    public SkillExpandStun(int skill_id,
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
        return SkillExpandType.Stun;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Stun, skill_level);
        // The chance is the table hit rate plus the skill's expand rate.
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            int iRound = skill_debuff_table.Round;
            List<DebuffStun> debuffs = this.m_cDefencer.GetDebuff<DebuffStun>(DebuffType.Stun);
            if (debuffs.Count != 0)
            {
                DebuffStun debuffStun = debuffs[0];
                // Only debuffs[0] is compared. For example, a table Round of 1 against an existing
                // stun at 1 yields false, so repeated hits with the same count do not refresh it.
                if (debuffStun.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuffStun);
            }
            DebuffStun b = new DebuffStun(iRound, this.m_cAttacker.GetBattleID());
			this.m_cDefencer.AddDebuff(b);
            return true;
        }
        return false;
    }
}
