/*
 * Anger-drain add-on: when the defender's current anger is above 0 and a chance check passes, it
 * adds a debuff built with -2 and 1 to the defender.
 */
using Game.Base;

public class SkillExpandSubTwoAnger : AbstractSkillExpand
{
	public SkillExpandSubTwoAnger(int skill_id,
	                              AbstractBattle battle,
	                              IBattleMonster attacker,
	                              IBattleMonster defencer)
		: base(skill_id,
		       battle,
		       attacker,
		       defencer)
	{
	}

	public override bool Execute ()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.SubTwoAnger, skill_level);
		// Zero or negative anger ends the method with false, so the chance check is skipped.
		if (this.m_cDefencer.GetCrAnger() <= 0)
			return false;
		// The chance adds the table hit rate for this skill level to the skill's expand rate.
		if (!IsActive(skill_debuff_table.HitRate + table.ExpandRate))
			return false;

		// Generate debuff
		DebuffSubTwoAnger d = new DebuffSubTwoAnger(-2, 1, this.m_cAttacker.GetBattleID());
		this.m_cDefencer.AddDebuff(d);
		return true;
	}

	public override SkillExpandType GetExpandID ()
	{
		return SkillExpandType.SubTwoAnger;
	}
}
