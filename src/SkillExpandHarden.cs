/*
 * Harden add-on: on a passing chance check, it gives the attacker itself a harden buff lasting the
 * table's round count at its skill level.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandHarden : AbstractSkillExpand
{
	public SkillExpandHarden(int skill_id,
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
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)BuffType.Harden, skill_level);
		// The chance is the table hit rate plus the skill's expand rate.
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
		{
            int iRound = skill_debuff_table.Round;
            List<BuffHarden> buffs = this.m_cAttacker.GetBuff<BuffHarden>(BuffType.Harden);
            // Only the first harden buff is checked. If its round count is at least the new one,
            // false is returned and the buff stays; otherwise it is removed and swapped for the
            // new buff.
            if (buffs.Count != 0)
            {
                BuffHarden buffHarden = buffs[0];
                if (buffHarden.GetRound() >= iRound)
                    return false;
                this.m_cAttacker.RemoveBuff(buffHarden);
            }

			BuffHarden b = new BuffHarden(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
			this.m_cAttacker.AddBuff(b);
			return true;
		}
		return false;
	}

	public override SkillExpandType GetExpandID()
	{
		return SkillExpandType.Harden;
	}
}
