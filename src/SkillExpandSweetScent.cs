/*
 * Sweet scent add-on: on a passing chance check, it places a sweet scent debuff on the defender
 * for the table's round count at the attacker's skill level, replacing a shorter one already
 * there.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandSweetScent : AbstractSkillExpand
{
	public SkillExpandSweetScent(int skill_id,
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
		// Reads the SweetScent row of the debuff table at that level.
		SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.SweetScent, skill_level);
		if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
		{
            int iRound = skill_debuff_table.Round;
            List<DebuffSweetScent> debuffs = this.m_cDefencer.GetDebuff<DebuffSweetScent>(DebuffType.SweetScent);
            // When the defender already has one, the first debuff's round count is compared: an
            // equal or greater count returns false and keeps it, and a smaller one is removed
            // before the new debuff is added.
            if (debuffs.Count != 0)
            {
                DebuffSweetScent debuffSweetScent = debuffs[0];
                if (debuffSweetScent.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuffSweetScent);
            }
            DebuffSweetScent b = new DebuffSweetScent(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
        }
		return false;
	}

	public override SkillExpandType GetExpandID()
	{
		return SkillExpandType.SweetScent;
	}
}
