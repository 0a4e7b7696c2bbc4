/*
 * Sleep add-on: on a passing chance check, it puts a sleep debuff on the defender for the table's
 * round count at the attacker's skill level.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandSleep : AbstractSkillExpand
{
	public SkillExpandSleep(int skill_id,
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
		return SkillExpandType.Sleep;
	}

	public override bool Execute()
	{
		MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
		int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Sleep, skill_level);
		// A failed chance check returns false without looking at the defender's debuffs.
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
		{
            int iRound = skill_debuff_table.Round;
            List<DebuffSleep> debuffs = this.m_cDefencer.GetDebuff<DebuffSleep>(DebuffType.Sleep);
            // A current sleep debuff blocks the new one when its round count is equal or higher,
            // and the method returns false; a shorter one is removed first so the fresh debuff
            // takes over.
            if (debuffs.Count != 0)
            {
                DebuffSleep debuffSleep = debuffs[0];
                if (debuffSleep.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuffSleep);
            }
            DebuffSleep b = new DebuffSleep(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
		}
		return false;
	}
}
