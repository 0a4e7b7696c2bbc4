/// <summary>
/// Maps a skill expand type to the add-on object that handles it, passing each one the skill id,
/// battle, attacker and defender. Burn and Vampire are the only types that also receive the damage
/// value; every other case ignores it. A type without a case yields null, so callers must check the
/// result before calling Execute on it.
/// </summary>
public class SkillExpandFactory
{
    /// <summary>
    /// The damage argument defaults to 0, so a Burn or Vampire add-on built without it computes a
    /// value of CeilToInt(0) = 0.
    /// </summary>
    public static AbstractSkillExpand Create(SkillExpandType skill_expand_type,
                                                int skill_id,
                                                AbstractBattle battle,
                                                IBattleMonster attacker,
                                                IBattleMonster defencer,
                                                int damage = 0)
    {
        switch (skill_expand_type)
        {
            case SkillExpandType.Seal:
                return new SkillExpandSeal(skill_id, battle, attacker, defencer);
            case SkillExpandType.Stun:
                return new SkillExpandStun(skill_id, battle, attacker, defencer);
            case SkillExpandType.Poison:
                return new SkillExpandPoison(skill_id, battle, attacker, defencer);
            case SkillExpandType.Frozen:
                return new SkillExpandFrozen(skill_id, battle, attacker, defencer);
            case SkillExpandType.Combo:
                return new SkillExpandCombo(skill_id, battle, attacker, defencer);
            case SkillExpandType.Burn:
                // Burn turns this damage into a defender debuff worth 40% of it, rounded up.
                return new SkillExpandBurn(skill_id, battle, attacker, defencer, damage);
            case SkillExpandType.ClearDebuff:
                return new SkillExpandClearDebuff(skill_id, battle, attacker, defencer);
            case SkillExpandType.AddOneAnger:
                return new SkillExpandAddOneAnger(skill_id, battle, attacker, defencer);
            case SkillExpandType.AddTwoAnger:
                return new SkillExpandAddTwoAnger(skill_id, battle, attacker, defencer);
            case SkillExpandType.SubOneAnger:
                return new SkillExpandSubOneAnger(skill_id, battle, attacker, defencer);
            case SkillExpandType.SubTwoAnger:
                return new SkillExpandSubTwoAnger(skill_id, battle, attacker, defencer);
            case SkillExpandType.Vampire:
                // Vampire turns this damage into an attacker buff scaled by the negated vampire
                // rate.
                return new SkillExpandVampire(skill_id, battle, attacker, defencer, damage);
            case SkillExpandType.Reflect:
                // Reflect is handled by SkillExpandReflectBuff, which buffs the attacker rather
                // than debuffing the defender.
                return new SkillExpandReflectBuff(skill_id, battle, attacker, defencer);
            case SkillExpandType.Sleep:
                return new SkillExpandSleep(skill_id, battle, attacker, defencer);
            case SkillExpandType.TimePause:
                return new SkillExpandTimePause(skill_id, battle, attacker, defencer);
            case SkillExpandType.Confused:
                return new SkillExpandConfused(skill_id, battle, attacker, defencer);
            case SkillExpandType.WorkUp:
                return new SkillExpandWorkUp(skill_id, battle, attacker, defencer);
            case SkillExpandType.Captivate:
                return new SkillExpandCaptivate(skill_id, battle, attacker, defencer);
			case SkillExpandType.Harden:
				return new SkillExpandHarden(skill_id, battle, attacker, defencer);
			case SkillExpandType.SweetScent:
				return new SkillExpandSweetScent(skill_id, battle, attacker, defencer);
            // No exception is thrown for an unmapped type; the null return is the only signal.
            default:
                return null;
        }
    }
}
