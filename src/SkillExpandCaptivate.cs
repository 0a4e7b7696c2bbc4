/*
 * Captivate add-on: on a passing chance check, it gives the defender a captivate debuff lasting
 * the table's round count for the attacker's skill level. An existing captivate debuff is swapped
 * out only when the new count is larger.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandCaptivate : AbstractSkillExpand
{
    public SkillExpandCaptivate(int skill_id,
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
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Captivate, skill_level);
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            int iRound = skill_debuff_table.Round;
            List<DebuffCaptivate> debuffs = this.m_cDefencer.GetDebuff<DebuffCaptivate>(DebuffType.Captivate);
            // Only the first captivate debuff in the list is compared. For example, an existing 3
            // against a table Round of 3 returns false and keeps the old debuff, while an existing
            // 1 against 3 removes it and adds a fresh one.
            if (debuffs.Count != 0)
            {
                DebuffCaptivate debuff = debuffs[0];
                if (debuff.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuff);
            }
            DebuffCaptivate b = new DebuffCaptivate(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
        }
        return false;
    }

    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Captivate;
    }
}
