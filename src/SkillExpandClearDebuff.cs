/*
 * Clear add-on: on a passing chance check, it removes the defender's debuffs and returns true, but
 * only if the defender has at least one.
 */
using Game.Base;

public class SkillExpandClearDebuff : AbstractSkillExpand
{
	public SkillExpandClearDebuff(int skill_id,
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
		return SkillExpandType.ClearDebuff;
	}

	public override bool Execute()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.Clean, skill_level);
		// The chance, taken from the table's Clean entry, is checked first; a defender with zero
		// debuffs returns false even when the check passes.
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate) && m_cDefencer.GetTotalDebuffCount() != 0)
		{
			this.m_cDefencer.ClearDebuff();
			return true;
		}
		return false;
	}
}
