/*
 * Decides each attack before it is shown and puts the whole outcome into one RoundHitState.
 * GetRoundHitState picks the next attacker through GetNextAttackMonster and marks it as acted. It
 * then applies control and buff upkeep through ExpandSkillLogic, chooses the skill from anger, and
 * picks targets with GetDefenceMonster. Next it rolls hit and crit for each defender and each hit,
 * runs the skill's expand effect, and predicts deaths. The acted list persists across calls until
 * Init or ResetBattleMonsterRound clears it, and clearing it is what starts a new round. Skill
 * rows come from BattleTableManager by id, and each roll goes through BattleRandomDat with a
 * reason label.
 */
using System.Collections.Generic;
using Game.Base;
using UnityEngine;

/// <summary>
/// The battle rules: turn order, targets, damage, anger and the hit state of each attack. Rolls
/// come from the battle's BattleRandomDat (1..100); a chance in percent passes when the roll is at
/// or below it.
/// </summary>
public class BattleLogic : IBattleLogic
{
    /// <summary>
    /// The one buff and debuff checker used by targeting, damage, anger and turn upkeep, so they
    /// all read the same state.
    /// </summary>
    private ExpandSkillLogic m_cExpandSkillLogic = new ExpandSkillLogic();

    // 本回合已经攻击过的怪物
    private List<IBattleMonster> m_lstAttackedMonsters = new List<IBattleMonster>();

    public void Init()
    {
        m_lstAttackedMonsters.Clear();
    }

    public ExpandSkillLogic GetExpandSkillLogic()
    {
        return m_cExpandSkillLogic;
    }

    /// <summary>
    /// Win needs no living enemy and at least one living player monster. Every other state reports
    /// Fail, including one where both sides still live.
    /// </summary>
    public BattleResult GetBattleResult(AbstractBattle battle)
    {
        if (!IsEnemyAlive(battle) && IsPlayerAlive(battle))
        {
            return BattleResult.Win;
        }
        return BattleResult.Fail;
    }

    public bool IsPlayerAlive(AbstractBattle battle)
    {
        return GetLivingMonsters(battle, BattleDir.Player).Count != 0;
    }

    public bool IsEnemyAlive(AbstractBattle battle)
    {
        return GetLivingMonsters(battle, BattleDir.Enemy).Count != 0;
    }

    /// <summary>
    /// The fastest living monster that has not acted this round; on equal speed the player side
    /// goes first, then the lower battle position.
    /// </summary>
    public IBattleMonster GetNextAttackMonster(AbstractBattle battle)
    {
        // Null, dead and already-acted monsters are skipped. Once every living monster has acted,
        // the result is null.
        IBattleMonster next = null;
        foreach (IBattleMonster monster in battle.GetAllBattleMonster())
        {
            if (monster == null || monster.GetCrHp() <= 0 || m_lstAttackedMonsters.Contains(monster))
            {
                continue;
            }
            if (next == null || IsBefore(monster, next))
            {
                next = monster;
            }
        }
        return next;
    }

    /// <summary>
    /// Example: speeds 8 and 8 on Player and Enemy sides put the player monster first. With equal
    /// speed on the same side, position 2 goes before position 4.
    /// </summary>
    private static bool IsBefore(IBattleMonster monster, IBattleMonster other)
    {
        if (monster.GetCrSpeed() != other.GetCrSpeed())
        {
            return monster.GetCrSpeed() > other.GetCrSpeed();
        }
        if (monster.GetBattleDir() != other.GetBattleDir())
        {
            return monster.GetBattleDir() == BattleDir.Player;
        }
        return monster.GetBattlePos() < other.GetBattlePos();
    }

    public bool IsHasMonsterNotAttack(AbstractBattle battle)
    {
        return GetNextAttackMonster(battle) != null;
    }

    public void ResetBattleMonsterRound()
    {
        m_lstAttackedMonsters.Clear();
    }

    private static List<IBattleMonster> GetLivingMonsters(AbstractBattle battle, BattleDir dir)
    {
        List<IBattleMonster> lst = new List<IBattleMonster>();
        foreach (IBattleMonster monster in battle.GetAllBattleMonster(dir))
        {
            if (monster != null && monster.GetCrHp() > 0)
            {
                lst.Add(monster);
            }
        }
        return lst;
    }

    private static IBattleMonster GetLivingMonster(AbstractBattle battle, BattleDir dir, int battle_pos)
    {
        IBattleMonster monster = dir == BattleDir.Player ? battle.GetPlayerBattleMonster(battle_pos) : battle.GetEnemyBattleMonster(battle_pos);
        if (monster != null && monster.GetCrHp() > 0)
        {
            return monster;
        }
        return null;
    }

    /// <summary>
    /// Keeps the order of lst_pos and drops repeats, so the first living monster in the order comes
    /// first.
    /// </summary>
    private static List<IBattleMonster> GetLivingMonsters(AbstractBattle battle, BattleDir dir, IEnumerable<int> lst_pos)
    {
        List<IBattleMonster> lst = new List<IBattleMonster>();
        foreach (int battle_pos in lst_pos)
        {
            IBattleMonster monster = GetLivingMonster(battle, dir, battle_pos);
            if (monster != null && !lst.Contains(monster))
            {
                lst.Add(monster);
            }
        }
        return lst;
    }

    private static int GetRandomIndex(AbstractBattle battle, int count, string reason)
    {
        // Maps a roll of 1..100 onto 0..count-1. With count 3, roll 34 gives 33*3/100 = 0, roll 35
        // gives 102/100 = 1, and roll 100 gives 297/100 = 2.
        int index = (battle.BattleRandomDat.GetRandomVal(reason) - 1) * count / 100;
        return index < 0 ? 0 : index;
    }

    public IBattleMonster[] GetDefenceMonster(AbstractBattle battle, IBattleMonster attacker, int skill_id, bool is_contain_sleep)
    {
        MonsterSkillsTable skill = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(skill_id);
        BattleDir self_dir = attacker.GetBattleDir();
        BattleDir enemy_dir = self_dir == BattleDir.Player ? BattleDir.Enemy : BattleDir.Player;
        // The position row for the attacker's side and position supplies AttackOrder and AoeOrder.
        NewBattle55PositionTable pos_table = Sington<BattleTableManager>.GetInstance().GetBattlePosTable(self_dir, attacker.GetBattlePos());
        List<IBattleMonster> lst = new List<IBattleMonster>();
        switch (skill.TargetType)
        {
        case MonsterSkillTargetType.Enemy_Single:
            lst = GetSingleTarget(battle, enemy_dir, pos_table, is_contain_sleep);
            break;
        // Positions 1..3 form the front line and 4..5 the back. When the chosen line is empty, the
        // other line is used.
        case MonsterSkillTargetType.Enemy_Line_Front:
            lst = GetLivingMonsters(battle, enemy_dir, new int[] { 1, 2, 3 });
            if (lst.Count == 0)
            {
                lst = GetLivingMonsters(battle, enemy_dir, new int[] { 4, 5 });
            }
            break;
        case MonsterSkillTargetType.Enemy_Line_Back:
            lst = GetLivingMonsters(battle, enemy_dir, new int[] { 4, 5 });
            if (lst.Count == 0)
            {
                lst = GetLivingMonsters(battle, enemy_dir, new int[] { 1, 2, 3 });
            }
            break;
        case MonsterSkillTargetType.Enemy_Three:
            // When no AoeOrder position holds a living enemy, the attack falls back to a single
            // target.
            lst = GetLivingMonsters(battle, enemy_dir, pos_table.AoeOrder);
            if (lst.Count == 0)
            {
                lst = GetSingleTarget(battle, enemy_dir, pos_table, is_contain_sleep);
            }
            break;
        case MonsterSkillTargetType.Enemy_All:
            lst = GetLivingMonsters(battle, enemy_dir);
            break;
        case MonsterSkillTargetType.Enemy_Single_RandomSelf:
            {
                List<IBattleMonster> lst_enemy = GetLivingMonsters(battle, enemy_dir);
                if (lst_enemy.Count != 0)
                {
                    lst.Add(lst_enemy[GetRandomIndex(battle, lst_enemy.Count, "随机目标")]);
                }
            }
            break;
        case MonsterSkillTargetType.Self_Single_Hp_Low:
            {
                IBattleMonster lowest = null;
                foreach (IBattleMonster monster in GetLivingMonsters(battle, self_dir))
                {
                    // Compares HP ratios. 30/100 = 0.3 loses to 50/200 = 0.25, so the second
                    // monster is chosen. On a tie the earlier monster stays.
                    if (lowest == null || (float)monster.GetCrHp() / monster.GetCrMaxHp() < (float)lowest.GetCrHp() / lowest.GetCrMaxHp())
                    {
                        lowest = monster;
                    }
                }
                if (lowest != null)
                {
                    lst.Add(lowest);
                }
            }
            break;
        case MonsterSkillTargetType.Self_All:
            lst = GetLivingMonsters(battle, self_dir);
            break;
        }
        // May be an empty array when no living monster matches.
        return lst.ToArray();
    }

    /// <summary>
    /// The first living enemy in the attacker's AttackOrder; a sleeping one is passed over while
    /// another is left, unless is_contain_sleep.
    /// </summary>
    private List<IBattleMonster> GetSingleTarget(AbstractBattle battle, BattleDir enemy_dir, NewBattle55PositionTable pos_table, bool is_contain_sleep)
    {
        List<IBattleMonster> lst_order = GetLivingMonsters(battle, enemy_dir, pos_table.AttackOrder);
        List<IBattleMonster> lst = new List<IBattleMonster>();
        foreach (IBattleMonster monster in lst_order)
        {
            // Without is_contain_sleep, sleeping enemies are passed over for the first awake one
            // in order.
            if (is_contain_sleep || !m_cExpandSkillLogic.IsHasDebuff(monster, DebuffType.Sleep))
            {
                lst.Add(monster);
                return lst;
            }
        }
        // When every candidate sleeps, the first in AttackOrder is taken anyway.
        if (lst_order.Count != 0)
        {
            lst.Add(lst_order[0]);
        }
        return lst;
    }

    /// <summary>
    /// Where a melee attacker stands, in front of the defender along its facing.
    /// </summary>
    public Vector3 GetMoveOffset(float monster_1_scale, float monster_2_scale)
    {
        // Example: scales 1 and 1.5 give (0, 0, 2.5), which GetRoundHitState rotates by the
        // defender's angle.
        return new Vector3(0, 0, monster_1_scale + monster_2_scale);
    }

    /// <summary>
    /// A Self_* skill gives a heal, as a negative amount.
    /// </summary>
    public float GetDamage(int skill_id, IBattleMonster attacker, IBattleMonster defencer, bool is_confused_damage)
    {
        MonsterSkillsTable skill = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(skill_id);
        float attack;
        float defence;
        // A normal-attack animation uses attack and defence; every other animation uses the
        // special attack and defence pair.
        if (skill.AttackAnimation == MonsterAttackAnimation.NormalAttack)
        {
            attack = attacker.GetCrAttack();
            defence = defencer.GetCrDefence();
        }
        else
        {
            attack = attacker.GetCrSpcAttack();
            defence = defencer.GetCrSpcDefence();
        }
        // Each buff or debuff scales by ATK_DEF_BUFF_RATE, and a buff and debuff on the same stat
        // multiply together.
        if (m_cExpandSkillLogic.IsHasBuff(attacker, BuffType.WorkUp))
        {
            attack *= 1 + BattleDefine.ATK_DEF_BUFF_RATE;
        }
        if (m_cExpandSkillLogic.IsHasDebuff(attacker, DebuffType.Captivate))
        {
            attack *= 1 - BattleDefine.ATK_DEF_BUFF_RATE;
        }
        if (m_cExpandSkillLogic.IsHasBuff(defencer, BuffType.Harden))
        {
            defence *= 1 + BattleDefine.ATK_DEF_BUFF_RATE;
        }
        if (m_cExpandSkillLogic.IsHasDebuff(defencer, DebuffType.SweetScent))
        {
            defence *= 1 - BattleDefine.ATK_DEF_BUFF_RATE;
        }
        attack *= 1 + attacker.GetNobilityAttackRate();
        defence *= 1 + defencer.GetNobilityDefenceRate();

        // Example: HurtBase 10, attack 100 and Efficient 50 give power 10 + 100*50/100 = 60.
        float power = skill.HurtBase + attack * skill.Efficient / 100f;
        // Heals skip defence, the floor and the confusion halving.
        if (skill.TargetType == MonsterSkillTargetType.Self_Single_Hp_Low || skill.TargetType == MonsterSkillTargetType.Self_All)
        {
            return -power;
        }
        // Example: power 60, attack 100 and defence 100 give 60*100/200 = 30, plus the attacker's
        // add and minus the defender's reduce.
        float damage = power * attack / (attack + defence) + attacker.GetDamageAdd() - defencer.GetDamageReduce();
        if (damage < 1)
        {
            damage = 1;
        }
        // Halving comes after the floor of 1, so a confused hit can be as low as 0.5 before the
        // caller rounds it.
        if (is_confused_damage)
        {
            damage /= 2;
        }
        return damage;
    }

    public int GetPoisonDamage(int skill_id, IBattleMonster attacker, IBattleMonster defencer)
    {
        // Poison is 30% of an unconfused hit, rounded up; a hit of 30 gives 9.
        return Mathf.CeilToInt(GetDamage(skill_id, attacker, defencer, false) * 0.3f);
    }

    public int GetMonsterRoundPoisonDamage(IBattleMonster defencer)
    {
        int damage = 0;
        foreach (DebuffPoison poison in defencer.GetDebuff<DebuffPoison>(DebuffType.Poison))
        {
            damage += poison.GetDamage();
        }
        return damage;
    }

    /// <summary>
    /// The special skill at full anger unless sealed, else the normal one.
    /// </summary>
    public int GetMonsterAttackSkill(IBattleMonster monster, BattleType battle_type)
    {
        // The condition must match is_special in GetRoundHitState, so that a special skill is
        // always paid for. Index 1 is the special skill and index 0 the normal one.
        if (monster.GetCrAnger() >= monster.GetCrMaxAnger() && !m_cExpandSkillLogic.IsHasDebuff(monster, DebuffType.Seal))
        {
            return monster.GetSkillID(1);
        }
        return monster.GetSkillID(0);
    }

    public void AddAttackAnger(IBattleMonster monster)
    {
        AddUnlessFrozen(monster);
    }

    public void AddHurtAnger(IBattleMonster monster)
    {
        AddUnlessFrozen(monster);
    }

    public void AddKillAnger(IBattleMonster monster)
    {
        AddUnlessFrozen(monster);
    }

    /// <summary>
    /// Attacking, being hurt and killing each add 1 anger, and none of them adds anger while the
    /// monster is frozen.
    /// </summary>
    private void AddUnlessFrozen(IBattleMonster monster)
    {
        if (!m_cExpandSkillLogic.IsHasDebuff(monster, DebuffType.Frozen))
        {
            ChangeAnger(monster, 1);
        }
    }

    /// <summary>
    /// Anger stays within 0..CrMaxAnger.
    /// </summary>
    public void ChangeAnger(IBattleMonster monster, int num)
    {
        // Example: anger 3, max 4 and +2 give 4; anger 1 and -3 give 0.
        int anger = Mathf.Clamp(monster.GetCrAnger() + num, 0, monster.GetCrMaxAnger());
        monster.SetCrAnger(anger);
    }

    public void CostAnger(int skill_id, IBattleMonster monster)
    {
        // The skill's Cost from its table row is subtracted, and the result stays clamped at 0.
        ChangeAnger(monster, -Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(skill_id).Cost);
    }

    /// <summary>
    /// Works out the next attacker's whole attack and marks it as acted. Arrays are [defender,
    /// hit]; IsExpandSkillWork is [expand type - 1, defender].
    /// </summary>
    public RoundHitState GetRoundHitState(AbstractBattle battle)
    {
        IBattleMonster attacker = GetNextAttackMonster(battle);
        // Marked as acted before any early return, so a controlled monster still uses up its turn.
        m_lstAttackedMonsters.Add(attacker);

        RoundHitState state = new RoundHitState();
        state.Attacker = attacker;
        // Set to an empty array so callers see no defenders on the early returns below.
        state.Defencer = new IBattleMonster[0];

        int control_debuff = m_cExpandSkillLogic.IsHasStrongControlDebuff(attacker);
        // A nonzero result from the control check is stored as IsCannotAttack. Only the control
        // debuff is advanced, and the normal buffs and debuffs wait.
        if (control_debuff != 0)
        {
            state.IsCannotAttack = control_debuff;
            m_cExpandSkillLogic.UpdateStrongControlDebuff(attacker);
            return state;
        }
        m_cExpandSkillLogic.UpdateNormalBuff(attacker);
        m_cExpandSkillLogic.UpdateNormalDebuff(attacker);

        // Computed before CostAnger, because paying the cost lowers anger and would flip this
        // test.
        bool is_special = attacker.GetCrAnger() >= attacker.GetCrMaxAnger() && !m_cExpandSkillLogic.IsHasDebuff(attacker, DebuffType.Seal);
        int skill_id = GetMonsterAttackSkill(attacker, battle.GetBattleType());
        if (is_special)
        {
            state.ClearAnger = true;
            CostAnger(skill_id, attacker);
            state.AddAttackAnger = false;
        }
        else
        {
            AddAttackAnger(attacker);
        }

        MonsterSkillsTable skill = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(skill_id);
        state.SkillID = skill_id;
        state.SkillRange = skill.Range;
        state.AttackerAnimation = skill.AttackAnimation;
        state.ExpandType = skill.ExpandType;
        state.AttackEffectID = skill.AttackEffectID;
        state.HurtEffectID = skill.DefenceEffectID;

        // A confused attacker loses control when the roll is at or below CONFUSED_WORK_RATE. It
        // then hits one random living monster of its own side, which may be itself, and its expand
        // effect is cancelled.
        if (m_cExpandSkillLogic.IsHasDebuff(attacker, DebuffType.Confused)
            && battle.BattleRandomDat.GetRandomVal("混乱") <= BattleDefine.CONFUSED_WORK_RATE)
        {
            List<IBattleMonster> lst_self = GetLivingMonsters(battle, attacker.GetBattleDir());
            state.IsConfusedAttack = true;
            state.ExpandType = SkillExpandType.None;
            state.Defencer = new IBattleMonster[] { lst_self[GetRandomIndex(battle, lst_self.Count, "混乱目标")] };
        }
        else
        {
            state.Defencer = GetDefenceMonster(battle, attacker, skill_id, false);
        }
        // With no defender, every per-hit array stays null and callers must check IsNoEffect
        // first.
        if (state.Defencer.Length == 0)
        {
            state.IsNoEffect = true;
            return state;
        }

        int def_count = state.Defencer.Length;
        // An AttackCount of 0 or 1 still means one hit.
        int hit_count = skill.AttackCount > 1 ? skill.AttackCount : 1;
        state.IsHit = new bool[def_count, hit_count];
        state.Damage = new int[def_count, hit_count];
        state.ComboDamage = new int[def_count, hit_count];
        state.BurnDamage = new int[def_count];
        state.Critical = new bool[def_count, hit_count];
        state.Restrain = new float[def_count, hit_count];
        state.Delay = new float[def_count, hit_count];
        // Rows start at expand type 1, because None has no row.
        state.IsExpandSkillWork = new bool[(int)SkillExpandType.SkillExpandCount - 1, def_count];

        for (int def_index = 0; def_index < def_count; def_index++)
        {
            IBattleMonster defencer = state.Defencer[def_index];
            for (int hit_index = 0; hit_index < hit_count; hit_index++)
            {
                // Example: Delay 0.2 with three hits gives 0.2, 0.4 and 0.6.
                state.Delay[def_index, hit_index] = skill.Delay * (hit_index + 1);
                state.Restrain[def_index, hit_index] = GetRestrain(skill, defencer);
                // Example: HitRate 90, hit buff 5 and dodge 10 give 85, so roll 85 hits and roll
                // 86 misses.
                float hit_rate = skill.HitRate + attacker.GetHitRateBuff() - defencer.GetDodgeRateBuff();
                state.IsHit[def_index, hit_index] = battle.BattleRandomDat.GetRandomVal("命中") <= hit_rate;
                if (!state.IsHit[def_index, hit_index])
                {
                    continue;
                }
                float damage = GetDamage(skill_id, attacker, defencer, state.IsConfusedAttack);
                if (!defencer.IsCritImmune()
                    && battle.BattleRandomDat.GetRandomVal("暴击") <= attacker.GetCritRateBuff() - defencer.GetCritDerateBuff())
                {
                    state.Critical[def_index, hit_index] = true;
                    // A crit multiplies by 1.5. A missed hit keeps the defaults of 0 damage and no
                    // crit.
                    damage *= 1.5f;
                }
                // Example: 30 * 1.5 = 45, then with restrain 0.75 it is 33.75, rounded up to 34. A
                // negative restrain makes the hit a heal stored as negative damage.
                state.Damage[def_index, hit_index] = Mathf.CeilToInt(damage * state.Restrain[def_index, hit_index]);
            }
        }

        // Runs after every hit is filled in, so the expand effect sees final damage, including
        // crits.
        ExecuteExpandSkill(battle, state);

        // With Combo, each hit is repeated once in ComboDamage, which SetMonsterDied adds on top
        // of the normal damage.
        bool has_combo = m_cExpandSkillLogic.IsHasBuff(attacker, BuffType.Combo);
        for (int def_index = 0; def_index < def_count; def_index++)
        {
            IBattleMonster defencer = state.Defencer[def_index];
            int damage = 0;
            for (int hit_index = 0; hit_index < hit_count; hit_index++)
            {
                if (has_combo)
                {
                    state.ComboDamage[def_index, hit_index] = state.Damage[def_index, hit_index];
                }
                damage += state.Damage[def_index, hit_index];
            }
            // 反弹: as in Update_Combo, 30% of the damage taken comes back as a one round debuff
            if (damage > 0 && m_cExpandSkillLogic.IsHasBuff(defencer, BuffType.Reflect))
            {
                attacker.AddDebuff(new DebuffReflect(Mathf.CeilToInt(damage * 0.3f), 1, defencer.GetBattleID()));
            }
        }

        // Runs after the expand effect, so burn damage and any newly added reflect or burn debuffs
        // on the attacker count.
        SetMonsterDied(state);

        if (state.SkillRange == MonsterSkillRange.Melee)
        {
            IBattleMonster target = state.Defencer[0];
            // The melee stand point is in front of the first defender, along that defender's own
            // rotation.
            state.MovePosition = target.GetCrPosition() + target.GetAngle() * GetMoveOffset(attacker.GetScale(), target.GetScale());
        }
        return state;
    }

    /// <summary>
    /// 1 for a normal hit; 0 when the defender is immune to the skill's type, 1 - w when it
    /// weakens it, and -h when it heals from it.
    /// </summary>
    private static float GetRestrain(MonsterSkillsTable skill, IBattleMonster defencer)
    {
        int hit_type = (int)skill.HitType;
        if (defencer.IsTypeAttackImmune(hit_type))
        {
            return 0;
        }
        // A heal amount h above 0 turns the hit into a heal of h times the damage.
        float heal = defencer.IsTypeAttackHeal(hit_type);
        if (heal > 0)
        {
            return -heal;
        }
        // Example: a weaken of 0.25 leaves 0.75 of the damage.
        return 1 - defencer.IsTypeAttackWeaken(hit_type);
    }

    /// <summary>
    /// The attacker's own buffs are tried once (column 0); any other expand skill once for each
    /// defender that was hit and is not immune to it.
    /// </summary>
    private void ExecuteExpandSkill(AbstractBattle battle, RoundHitState state)
    {
        SkillExpandType expand_type = state.ExpandType;
        if (expand_type == SkillExpandType.None)
        {
            return;
        }
        int row = (int)expand_type - 1;
        // These expand types work on the attacker's own side. They are executed once, against the
        // first defender, with the summed damage.
        if (expand_type == SkillExpandType.Combo || expand_type == SkillExpandType.AddOneAnger
            || expand_type == SkillExpandType.AddTwoAnger || expand_type == SkillExpandType.Vampire
            || expand_type == SkillExpandType.Reflect || expand_type == SkillExpandType.WorkUp
            || expand_type == SkillExpandType.Harden)
        {
            int total_damage = 0;
            // Sums every hit on every defender; heals count as negative.
            foreach (int damage in state.Damage)
            {
                total_damage += damage;
            }
            AbstractSkillExpand expand = SkillExpandFactory.Create(expand_type, state.SkillID, battle, state.Attacker, state.Defencer[0], total_damage);
            state.IsExpandSkillWork[row, 0] = expand != null && expand.Execute();
            return;
        }
        for (int def_index = 0; def_index < state.Defencer.Length; def_index++)
        {
            IBattleMonster defencer = state.Defencer[def_index];
            bool is_hit = false;
            int damage = 0;
            for (int hit_index = 0; hit_index < state.Damage.GetLength(1); hit_index++)
            {
                // One landed hit is enough for the effect to be tried on that defender.
                is_hit |= state.IsHit[def_index, hit_index];
                damage += state.Damage[def_index, hit_index];
            }
            // Immunity is checked with the expand type's number.
            if (!is_hit || defencer.IsDebuffImmune((int)expand_type))
            {
                continue;
            }
            AbstractSkillExpand expand = SkillExpandFactory.Create(expand_type, state.SkillID, battle, state.Attacker, defencer, damage);
            state.IsExpandSkillWork[row, def_index] = expand != null && expand.Execute();
            if (state.IsExpandSkillWork[row, def_index] && expand_type == SkillExpandType.Burn)
            {
                List<DebuffBurn> lst_burn = defencer.GetDebuff<DebuffBurn>(DebuffType.Burn);
                // The last burn in the list is taken to be the one this expand just added.
                state.BurnDamage[def_index] = lst_burn[lst_burn.Count - 1].GetDamage();
            }
        }
    }

    /// <summary>
    /// Who dies, from the HP that the hits, combo, burn and the attacker's reflect and burn
    /// debuffs will leave.
    /// </summary>
    private static void SetMonsterDied(RoundHitState state)
    {
        long attacker_hp = state.Attacker.GetCrHp();
        foreach (DebuffReflect reflect in state.Attacker.GetDebuff<DebuffReflect>(DebuffType.Reflect))
        {
            attacker_hp -= reflect.GetDamage();
        }
        foreach (DebuffBurn burn in state.Attacker.GetDebuff<DebuffBurn>(DebuffType.Burn))
        {
            attacker_hp -= burn.GetDamage();
        }
        for (int def_index = 0; def_index < state.Defencer.Length; def_index++)
        {
            IBattleMonster defencer = state.Defencer[def_index];
            long damage = state.BurnDamage[def_index];
            for (int hit_index = 0; hit_index < state.Damage.GetLength(1); hit_index++)
            {
                int hit_damage = state.Damage[def_index, hit_index];
                // Heals, which are negative, count as no damage when predicting a death.
                if (hit_damage < 0) hit_damage = 0;
                int combo_damage = state.ComboDamage[def_index, hit_index];
                if (combo_damage < 0) combo_damage = 0;
                damage += hit_damage + combo_damage;
            }
            // Damage a confused attacker deals to itself counts against its own HP, never as a
            // defender death.
            if (defencer == state.Attacker)
            {
                attacker_hp -= damage;
            }
            else if (damage >= defencer.GetCrHp())
            {
                // One fallen defender is enough to set the flag. Kill anger is counted once for
                // each fallen monster on the other side, and never for allies hit while confused.
                state.IsDefMonsterDied = true;
                if (defencer.GetBattleDir() != state.Attacker.GetBattleDir())
                {
                    state.AddKillAngerCount++;
                }
            }
        }
        if (attacker_hp <= 0)
        {
            state.IsAtkMonsterDied = true;
        }
    }
}
