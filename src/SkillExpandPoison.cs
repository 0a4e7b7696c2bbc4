/*
 * Poison add-on: on a passing chance check, it removes the poison debuffs this attacker placed on
 * the defender and adds a fresh one, with damage from the battle logic and length from the debuff
 * table.
 */
using System.Collections.Generic;
using Game.Base;

public class SkillExpandPoison : AbstractSkillExpand
{
    public SkillExpandPoison(int skill_id,       
                              AbstractBattle battle,
                              IBattleMonster attacker,
                              IBattleMonster defencer)
        :base(skill_id,
              battle,
              attacker,
              defencer)
    {
    }
    
    public override SkillExpandType GetExpandID()
    {
        return SkillExpandType.Poison;
    }

    public override bool Execute()
    {
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(m_iSkillID);
        int skill_level = this.m_cAttacker.GetSkillLevel(m_iSkillID);
        SkillDebuffTable skill_debuff_table = Sington<BattleTableManager>.GetInstance().GetSkillDebuffTable((int)DebuffType.Poison, skill_level);
        if (IsActive(skill_debuff_table.HitRate + table.ExpandRate))
        {
            List<DebuffPoison> debuff_poison = m_cDefencer.GetDebuff<DebuffPoison>(DebuffType.Poison);
            foreach (AbstractDebuff i in debuff_poison)
            {
                // Debuffs are matched by attacker battle id, so other attackers' poisons stay, and
                // there is no round comparison as in the other debuff add-ons.
                if (i.GetAttackerBattleID().Equals(m_cAttacker.GetBattleID()))
                {
                    m_cDefencer.RemoveDebuff(i);
                }
            }

            int iRound = skill_debuff_table.Round;
            // The damage is worked out here from the skill, attacker and defender, and passed to
            // the debuff as a fixed int.
            int iDamage = this.m_cBattle.GetBattleLogic().GetPoisonDamage(m_iSkillID, m_cAttacker, m_cDefencer);
            DebuffPoison d = new DebuffPoison(iDamage, iRound, this.m_cAttacker.GetBattleID());
            this.m_cDefencer.AddDebuff(d);
            return true;
        }
        return false;
    }
}
