/*
 * Anger add-on: if the attacker is below its maximum anger and a chance check passes, it gives the
 * attacker a buff built with 2 and 1, and returns whether the buff was added.
 */
using Game.Base;

public class SkillExpandAddTwoAnger : AbstractSkillExpand
{
	public SkillExpandAddTwoAnger(int skill_id,
	                              AbstractBattle battle,
	                              IBattleMonster attacker,
	                              IBattleMonster defencer)
		:base(skill_id,
		      battle,
		      attacker,
		      defencer)
	{
	}

	public override bool Execute ()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.AddTwoAnger, skill_level);
		// At or above max anger the method returns false before the chance check is made.
		if (this.m_cAttacker.GetCrAnger() >= this.m_cAttacker.GetDfMaxAnger()) {
			return false;
		}
		// The chance is the table hit rate at this skill level plus the skill's own expand rate.
		if (!IsActive(skill_debuff_table.HitRate + table.ExpandRate)) {
			return false;
		}
		// Generate buff
		BuffAddTwoAnger b = new BuffAddTwoAnger(2, 1, this.m_cAttacker.GetBattleID());
		this.m_cAttacker.AddBuff(b);
		return true;
	}

	public override SkillExpandType GetExpandID ()
	{
		return SkillExpandType.AddTwoAnger;
	}
}
