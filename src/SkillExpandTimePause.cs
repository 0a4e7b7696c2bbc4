/*
 * Time-pause add-on: it makes no chance check, so it always gives the defender a time-pause debuff
 * for the table's round count, unless one with an equal or higher count is already present.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandTimePause : AbstractSkillExpand
{
	public SkillExpandTimePause(int skill_id,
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
		return SkillExpandType.TimePause;
	}

	public override bool Execute()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.TimePause, skill_level);
		int iRound = skill_debuff_table.Round;
        List<DebuffTimePause> debuffs = this.m_cDefencer.GetDebuff<DebuffTimePause>(DebuffType.TimePause);
        // Example with a table Round of 2: an existing pause at 2 returns false; one at 1 is
        // removed and replaced; with none present, the new debuff is simply added.
        if (debuffs.Count != 0)
        {
            DebuffTimePause debuffTimePause = debuffs[0];
            if (debuffTimePause.GetRound() >= iRound)
                return false;
            this.m_cDefencer.RemoveDebuff(debuffTimePause);
        }
        DebuffTimePause b = new DebuffTimePause(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
        this.m_cDefencer.AddDebuff(b);
        // Returns true whenever a new debuff was added.
        return true;
    }
}
