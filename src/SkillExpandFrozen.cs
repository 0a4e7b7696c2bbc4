/*
 * Freeze add-on: on a passing chance check, it sets the defender's current anger to 0 and gives it
 * a frozen debuff for the table's round count, replacing a shorter existing one.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandFrozen : AbstractSkillExpand
{
    public SkillExpandFrozen(int skill_id,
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
        return SkillExpandType.Frozen;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Frozen, skill_level);
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            int iRound = skill_debuff_table.Round;
            List<DebuffFrozen> debuffs = this.m_cDefencer.GetDebuff<DebuffFrozen>(DebuffType.Frozen);
            // An existing frozen debuff with an equal or higher round count ends the method with
            // false, before anger is touched.
            if (debuffs.Count != 0)
            {
                DebuffFrozen debuffFrozen = debuffs[0];
                if (debuffFrozen.GetRound() >= iRound)
                    return false;
                this.m_cDefencer.RemoveDebuff(debuffFrozen);
            }
            // Anger is reset only on the path that actually applies a new freeze, so a refused
            // freeze leaves the defender's anger as it was.
            this.m_cDefencer.SetCrAnger(0);
            DebuffFrozen b = new DebuffFrozen(skill_debuff_table.Round, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(b);
            return true;
        }
        return false;
    }
}
