/*
 * Work-up add-on: on a passing chance check, it gives the attacker itself a work-up buff for the
 * table's round count at its skill level.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandWorkUp : AbstractSkillExpand
{
	public SkillExpandWorkUp(int skill_id,
	                         AbstractBattle battle,
	                         IBattleMonster attacker,
	                         IBattleMonster defencer)
		: base(skill_id,
		       battle,
		       attacker,
		       defencer)
	{
	}

	public override bool Execute()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		// Uses the WorkUp row of the debuff table.
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.WorkUp, skill_level);
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
		{
			int iRound = skill_debuff_table.Round;
            List<BuffWorkUp> buffs = this.m_cAttacker.GetBuff<BuffWorkUp>(BuffType.WorkUp);
            // Only the first work-up buff is compared. If it lasts at least as long, false is
            // returned and nothing changes; otherwise it is removed and the new buff is added.
            if (buffs.Count != 0)
            {
                BuffWorkUp buffWorkUp = buffs[0];
                if (buffWorkUp.GetRound() >= iRound)
                    return false;
                this.m_cAttacker.RemoveBuff(buffWorkUp);
            }

			BuffWorkUp b = new BuffWorkUp(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
			this.m_cAttacker.AddBuff(b);
			return true;
		}
		return false;
	}

	public override SkillExpandType GetExpandID()
	{
		return SkillExpandType.WorkUp;
	}
}
