/*
 * Skill side effect that may give the attacker a one-anger buff. The attacker's anger must be
 * below its default maximum, and a roll must succeed against the level's debuff-table hit rate
 * plus the skill's expand rate.
 */
using UnityEngine;
using Game.Base;

public class SkillExpandAddOneAnger : AbstractSkillExpand
{
	public SkillExpandAddOneAnger(int skill_id, AbstractBattle battle, IBattleMonster attacker, IBattleMonster defencer) : base(skill_id, battle, attacker, defencer)
	{
	}

	public override bool Execute()
	{
		MonsterSkillsTable monsterSkillsTable = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(this.m_iSkillID);
		int skillLevel = this.m_cAttacker.GetSkillLevel(this.m_iSkillID);
		SkillDebuffTable skillDebuffTable = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable(8, skillLevel);

		// && short-circuits, so no random value is drawn when anger is already full, and the
		// seeded sequence does not advance.
		if (this.m_cAttacker.GetCrAnger() < this.m_cAttacker.GetDfMaxAnger() && this.IsActive(skillDebuffTable.HitRate + monsterSkillsTable.ExpandRate))
		{
			BuffAddOneAnger buff = new BuffAddOneAnger(1, 1, this.m_cAttacker.GetBattleID());
			this.m_cAttacker.AddBuff(buff);
			return true;
		}
		return false;
	}

	public override SkillExpandType GetExpandID()
	{
		return SkillExpandType.AddOneAnger;
	}
}
