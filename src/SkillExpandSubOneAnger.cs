/*
 * Anger-drain add-on: when the defender has anger above 0 and a chance check passes, it adds a
 * debuff built with -1 and 1 to the defender and returns true.
 */
using Game.Base;

public class SkillExpandSubOneAnger : AbstractSkillExpand
{
	public SkillExpandSubOneAnger(int skill_id,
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
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.SubOneAnger, skill_level);
		// A defender at 0 anger or less returns false before the chance check is made.
		if (this.m_cDefencer.GetCrAnger() <= 0)
			return false;

		// The chance is the table hit rate plus the skill's expand rate.
		if (!IsActive(skill_debuff_table.HitRate + table.ExpandRate))
			return false;

		// Generate debuff
		DebuffSubOneAnger d = new DebuffSubOneAnger(-1, 1, this.m_cAttacker.GetBattleID());
		this.m_cDefencer.AddDebuff(d);
		return true;
	}

	public override SkillExpandType GetExpandID()
	{
		return SkillExpandType.SubOneAnger;
	}
}
