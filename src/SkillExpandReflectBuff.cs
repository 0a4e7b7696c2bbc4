/*
 * Reflect add-on: on a passing chance check, it gives the attacker a reflect buff for the table's
 * round count and returns true when the buff is added.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandReflectBuff : AbstractSkillExpand
{
	public SkillExpandReflectBuff(int skill_id,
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
		return SkillExpandType.Reflect;
	}

	public override bool Execute()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		// Uses the Reflect entry of the debuff table at the attacker's level of this skill.
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.Reflect, skill_level);
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
		{
			int iRound = skill_debuff_table.Round;
            List<BuffReflect> buffs = this.m_cAttacker.GetBuff<BuffReflect>(BuffType.Reflect);
            // If the attacker already has a reflect buff, the first one decides: a round count at
            // or above the new one returns false and changes nothing, and a smaller one is removed
            // and replaced.
            if (buffs.Count != 0)
            {
                BuffReflect buffReflect = buffs[0];
                if (buffReflect.GetRound() >= iRound)
                    return false;
                this.m_cAttacker.RemoveBuff(buffReflect);
            }
			BuffReflect b = new BuffReflect(iRound, this.m_cAttacker.GetBattleID());
			this.m_cAttacker.AddBuff(b);
			return true;
		}
		return false;
	}
}
