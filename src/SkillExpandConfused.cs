/*
 * Confusion add-on: on a passing chance check, it gives the defender a confused debuff whose round
 * count comes from the debuff table at the attacker's skill level. It refuses when the defender
 * already holds one with an equal or longer count, and otherwise replaces it.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandConfused : AbstractSkillExpand
{
    public SkillExpandConfused(int skill_id,       
                              AbstractBattle battle,
                              IBattleMonster attacker,
                              IBattleMonster defencer)
        :base(skill_id,
              battle,
              attacker,
              defencer)
    {
    }
    
    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Confused;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Confused, skill_level);
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            int iRound = skill_debuff_table.Round;
            List<DebuffConfused> debuffs = this.m_cDefencer.GetDebuff<DebuffConfused>(DebuffType.Confused);
            if (debuffs.Count != 0)
            {
                // Only the first confused debuff is looked at; for example, an existing 2 against
                // a table value of 3 is removed and replaced, while an existing 3 against 3 gives
                // false.
                DebuffConfused debuff = debuffs[0];
                if (debuff.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuff);
            }
            DebuffConfused b = new DebuffConfused(iRound, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
        }
        return false;
    }
}
