/*
 * Tests single battle rules on a hidden battle that is started but never run, calling BattleLogic
 * one step at a time. Each test calls Start, which sets the battle and its logic into the two
 * fields that Player, Enemy and Targets read from. The tests cover turn order, targeting, damage,
 * hit and crit rolls, anger, lost turns, poison ticks and skill expands. Monsters come from M, so
 * each has the same HP and attack, and only speed, skills and extra JSON set them apart.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules the battles rest on, on monsters of a started hidden battle.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// These two fields are empty until Start runs, so every test calls Start before using Player,
    /// Enemy or Targets.
    /// </summary>
    private Battle55 m_cBattle;
    private IBattleLogic m_cLogic;

    /// <summary>
    /// Starts a hidden battle of the given monsters without running it.
    /// </summary>
    private void Start(string[] player, string[] enemy)
    {
        // The GUI messages go into a list that nothing here reads.
        m_cBattle = TestBattles.Create(TestBattles.Battle(0, 5, 30, player, enemy), new List<IGUIMessage>());
        m_cBattle.Start();
        m_cLogic = m_cBattle.GetBattleLogic();
    }

    /// <summary>
    /// Positions count from 1: Player(1) is the first entry given to Start.
    /// </summary>
    private IBattleMonster Player(int pos)
    {
        return m_cBattle.GetPlayerBattleMonster(pos);
    }

    private IBattleMonster Enemy(int pos)
    {
        return m_cBattle.GetEnemyBattleMonster(pos);
    }

    /// <summary>
    /// Every monster has 1000 HP and 100 attack; extra is raw JSON text appended to the monster's
    /// entry, such as ", \"critRate\": 200".
    /// </summary>
    private static string M(string id, int speed = 50, int skill = 1001, int special = 1001, string extra = "")
    {
        return TestBattles.Monster(id, 1000, 100, speed, skill, special, extra);
    }

    [Fact]
    public void TurnOrderIsBySpeedThenPlayerSideThenPosition()
    {
        // A "null" entry leaves that slot empty, as for p4 and e5 here.
        Start(new string[] { M("p1", 50), M("p2", 80), M("p3", 50), "null", M("p5", 10) },
              new string[] { M("e1", 50), M("e2", 90), M("e3", 80), M("e4", 5), "null" });
        // e4 is set to 0 HP, so the order below shows that a dead monster takes no turn.
        Enemy(4).SetCrHp(0);

        List<string> order = new List<string>();
        // Each GetRoundHitState call uses up the next attacker's turn, so the loop collects the
        // whole round in order.
        while (m_cLogic.IsHasMonsterNotAttack(m_cBattle))
        {
            order.Add(m_cLogic.GetRoundHitState(m_cBattle).Attacker.GetBattleID());
        }
        // Worked order: e2 at speed 90 goes first; p2 and e3 tie at 80 and the player side goes
        // first; p1, p3 and e1 tie at 50, the players go first and then lower position (p1 before
        // p3), then e1; p5 at 10 goes last.
        Assert.Equal(new string[] { "e2", "p2", "e3", "p1", "p3", "e1", "p5" }, order);

        // After the reset, the round starts again from the fastest monster.
        m_cLogic.ResetBattleMonsterRound();
        Assert.Equal("e2", m_cLogic.GetNextAttackMonster(m_cBattle).GetBattleID());
    }

    private string[] Targets(IBattleMonster attacker, int skill_id, bool is_contain_sleep = false)
    {
        List<string> lst = new List<string>();
        foreach (IBattleMonster monster in m_cLogic.GetDefenceMonster(m_cBattle, attacker, skill_id, is_contain_sleep))
        {
            lst.Add(monster.GetBattleID());
        }
        return lst.ToArray();
    }

    [Fact]
    public void EachTargetTypeFindsItsLivingTargets()
    {
        Start(new string[] { M("p1"), M("p2"), M("p3"), M("p4"), M("p5") },
              new string[] { M("e1"), M("e2"), M("e3"), M("e4"), M("e5") });
        IBattleMonster attacker = Player(1);
        // The setup is e1 dead, e2 asleep, p3 hurt to 100 of its 1000 HP and p5 dead; the attacker
        // p1 is at full HP.
        Enemy(1).SetCrHp(0);
        Enemy(2).AddDebuff(new DebuffSleep(2, "p1"));
        Player(3).SetCrHp(100);
        Player(5).SetCrHp(0);

        // Enemy_Single follows the row's AttackOrder 1,2,3,4,5, passing over the dead and the asleep.
        Assert.Equal(new string[] { "e3" }, Targets(attacker, 1001));
        // When sleepers are allowed, the asleep e2 is the first living monster in the order.
        Assert.Equal(new string[] { "e2" }, Targets(attacker, 1001, true));
        // Skill 2001 takes e2 even though e2 is asleep and no flag was passed, unlike skill 1001
        // above.
        Assert.Equal(new string[] { "e2", "e3" }, Targets(attacker, 2001));
        Assert.Equal(new string[] { "e4", "e5" }, Targets(attacker, 2003));
        // Enemy_Three uses the row's AoeOrder 1,2,4.
        Assert.Equal(new string[] { "e2", "e4" }, Targets(attacker, 2004));
        // Skill 2002 takes every living enemy, e2 to e5, the asleep one included.
        Assert.Equal(new string[] { "e2", "e3", "e4", "e5" }, Targets(attacker, 2002));
        // Skill 1005 picks exactly one living enemy without a fixed order, so the test checks only
        // membership and count.
        Assert.Contains(Targets(attacker, 1005)[0], new string[] { "e2", "e3", "e4", "e5" });
        Assert.Single(Targets(attacker, 1005));
        // Skill 2005 lands on p3, the only living ally below full HP.
        Assert.Equal(new string[] { "p3" }, Targets(attacker, 2005));
        // Skill 2006 takes every living ally, so the dead p5 is left out.
        Assert.Equal(new string[] { "p1", "p2", "p3", "p4" }, Targets(attacker, 2006));

        Enemy(2).SetCrHp(0);
        Enemy(3).SetCrHp(0);
        // With e2 and e3 dead, skill 2001 moves on to the next two living enemies in order.
        Assert.Equal(new string[] { "e4", "e5" }, Targets(attacker, 2001));
        // Of AoeOrder 1, 2 and 4, only e4 is still alive.
        Assert.Equal(new string[] { "e4" }, Targets(attacker, 2004));
        Enemy(4).SetCrHp(0);
        Enemy(5).SetCrHp(0);
        // With no enemy alive, the result is an empty list, not null.
        Assert.Empty(Targets(attacker, 2003));
    }

    [Fact]
    public void HitsMissAndCritByRatesAndTypesRestrainDamage()
    {
        // p1 never misses and always crits; p2 never hits; e2 takes half from fire (2002), e3 is
        // crit immune (4000) and has a reflect buff.
        Start(new string[] { M("p1", 90, 1003, 1003, ", \"critRate\": 200"), M("p2", 80, 1001, 1001, ", \"hitRate\": -200") },
              new string[] { M("e1", 10), M("e2", 10, extra: ", \"passives\": [2002]"), M("e3", 10, extra: ", \"passives\": [4000]") });
        // Worked: (20 + 100) * 100 / 150 = 80 for p1's skill 1003 on e1.
        float damage = m_cLogic.GetDamage(1003, Player(1), Enemy(1), false);
        Assert.Equal((20 + 100f) * 100 / 150, damage, 3);
        // Passing true halves the result, to 40.
        Assert.Equal(damage / 2, m_cLogic.GetDamage(1003, Player(1), Enemy(1), true), 3);
        // Skill 2006 on an ally comes out negative: -(10 + 100 * 30 / 100) = -40.
        Assert.Equal(-(10 + 100f * 30 / 100), m_cLogic.GetDamage(2006, Player(1), Player(2), false), 3);

        // The first turn goes to p1, the fastest at speed 90; with critRate 200 it hits and crits,
        // for ceil(80 * 1.5) = 120.
        RoundHitState state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.Same(Player(1), state.Attacker);
        Assert.True(state.IsHit[0, 0]);
        Assert.True(state.Critical[0, 0]);
        Assert.Equal((int)System.Math.Ceiling(damage * 1.5f), state.Damage[0, 0]);

        // The next turn is p2's, at speed 80; with hitRate -200 it misses, deals 0 and kills
        // nothing.
        state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.False(state.IsHit[0, 0]);
        Assert.Equal(0, state.Damage[0, 0]);
        Assert.False(state.IsDefMonsterDied);

        // With e1 dead and the round reset, p1's target moves to e2, whose passive halves the hit:
        // ceil(80 * 1.5 * 0.5) = 60.
        Enemy(1).SetCrHp(0);
        m_cLogic.ResetBattleMonsterRound();
        state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.Same(Enemy(2), state.Defencer[0]);
        Assert.Equal(0.5f, state.Restrain[0, 0]);
        Assert.Equal((int)System.Math.Ceiling(damage * 1.5f * 0.5f), state.Damage[0, 0]);

        // e3 is left on 10 HP; its passive stops the crit, so the hit is ceil(80) = 80, which
        // kills it and earns one kill anger.
        Enemy(2).SetCrHp(0);
        Enemy(3).SetCrHp(10);
        Enemy(3).AddBuff(new BuffReflect(2, "e3"));
        m_cLogic.ResetBattleMonsterRound();
        state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.False(state.Critical[0, 0]);
        Assert.Equal((int)System.Math.Ceiling(damage), state.Damage[0, 0]);
        Assert.True(state.IsDefMonsterDied);
        Assert.Equal(1, state.AddKillAngerCount);
        DebuffReflect reflect = Assert.Single(Player(1).GetDebuff<DebuffReflect>(DebuffType.Reflect));
        // The reflect buff puts a debuff back on p1 worth ceil(80 * 0.3) = 24.
        Assert.Equal((int)System.Math.Ceiling(state.Damage[0, 0] * 0.3f), reflect.GetDamage());
    }

    [Fact]
    public void SpecialSkillAtFullAngerUnlessSealedAndAngerRules()
    {
        Start(new string[] { M("p1", 50, 1001, 2004) }, new string[] { M("e1", 10) });
        IBattleMonster monster = Player(1);
        // At 0 anger the monster uses its normal skill.
        Assert.Equal(1001, m_cLogic.GetMonsterAttackSkill(monster, BattleType.Battle_Stage));

        // Adding 9 stops at 4, the full anger that switches the monster to its special skill 2004.
        m_cLogic.ChangeAnger(monster, 9);
        Assert.Equal(4, monster.GetCrAnger());
        Assert.Equal(2004, m_cLogic.GetMonsterAttackSkill(monster, BattleType.Battle_Stage));
        // A seal keeps the normal skill even at full anger.
        monster.AddDebuff(new DebuffSeal(1, "e1"));
        Assert.Equal(1001, m_cLogic.GetMonsterAttackSkill(monster, BattleType.Battle_Stage));
        // Clearing the seal lets the next turn use the special skill.
        monster.ClearDebuff();

        // A special-skill turn empties the anger and gives no anger for attacking.
        RoundHitState state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.Equal(2004, state.SkillID);
        Assert.True(state.ClearAnger);
        Assert.False(state.AddAttackAnger);
        Assert.Equal(0, monster.GetCrAnger());

        m_cLogic.ResetBattleMonsterRound();
        // A normal-skill turn after that adds 1 anger.
        state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.Equal(1001, state.SkillID);
        Assert.False(state.ClearAnger);
        Assert.Equal(1, monster.GetCrAnger());

        // Taking 5 from 1 stops at 0 rather than going negative.
        m_cLogic.ChangeAnger(monster, -5);
        Assert.Equal(0, monster.GetCrAnger());
        // While frozen, none of the attack, hurt or kill gains adds anger.
        monster.AddDebuff(new DebuffFrozen(2, "e1"));
        m_cLogic.AddAttackAnger(monster);
        m_cLogic.AddHurtAnger(monster);
        m_cLogic.AddKillAnger(monster);
        Assert.Equal(0, monster.GetCrAnger());
    }

    [Fact]
    public void StunSleepAndTimePauseLoseTheTurn()
    {
        Start(new string[] { M("p1", 50) }, new string[] { M("e1", 10) });
        IBattleMonster monster = Player(1);
        AbstractDebuff[] debuffs = { new DebuffStun(2, "e1"), new DebuffSleep(2, "e1"), new DebuffTimePause(2, "e1") };
        // Each debuff is paired by index with the IsCannotAttack code its lost turn reports.
        int[] expected = { 3, 14, 15 };
        for (int i = 0; i < debuffs.Length; i++)
        {
            monster.AddDebuff(debuffs[i]);
            // Each lost turn takes a round off; the debuff goes when none is left.
            for (int round = 1; round >= 0; round--)
            {
                m_cLogic.ResetBattleMonsterRound();
                RoundHitState state = m_cLogic.GetRoundHitState(m_cBattle);
                Assert.Same(monster, state.Attacker);
                Assert.Equal(expected[i], state.IsCannotAttack);
                Assert.Equal(round, debuffs[i].GetRound());
            }
            Assert.Equal(0, monster.GetTotalDebuffCount());
        }
        m_cLogic.ResetBattleMonsterRound();
        // With no debuff left, the monster attacks again and reports 0.
        Assert.Equal(0, m_cLogic.GetRoundHitState(m_cBattle).IsCannotAttack);
    }

    [Fact]
    public void PoisonTicksEachRoundWithoutKilling()
    {
        List<IGUIMessage> messages = new List<IGUIMessage>();
        // p1 never hits, because of hitRate -200, and both sides have 100000 HP, so only the
        // poison changes e1's HP; the battle stops after its 3 rounds.
        Battle55 battle = TestBattles.Create(TestBattles.Battle(0, 5, 3,
            new string[] { TestBattles.Monster("p1", 100000, 1, 50, extra: ", \"hitRate\": -200") },
            new string[] { TestBattles.Monster("e1", 100000, 1, 10) }), messages);
        battle.Start();
        IBattleMonster enemy = battle.GetEnemyBattleMonster(1);
        enemy.SetCrHp(50);
        // The poison deals 30 per tick for 3 rounds, and the sleep keeps e1 from acting.
        enemy.AddDebuff(new DebuffPoison(30, 3, "p1"));
        enemy.AddDebuff(new DebuffSleep(5, "p1"));
        IBattleMonster player = battle.GetPlayerBattleMonster(1);
        player.AddDebuff(new DebuffPoison(7, 5, "e1"));
        TestBattles.Run(battle);

        // Rounds 2 and 3 tick: 50 - 30 leaves 20, the next 30 would kill and leaves 1.
        Assert.Equal(1, enemy.GetCrHp());
        Assert.Equal(1, Assert.Single(enemy.GetDebuff<DebuffPoison>(DebuffType.Poison)).GetRound());
        Assert.Empty(enemy.GetDebuff<DebuffSleep>(DebuffType.Sleep));
        // p1's 5-round poison also ticks twice, leaving 3 rounds.
        Assert.Equal(3, player.GetDebuff<DebuffPoison>(DebuffType.Poison)[0].GetRound());
    }

    [Fact]
    public void ExpandSkillsPutTheirBuffsAndDebuffsOn()
    {
        // Both players always use ALWAYS_SKILL; e1's passive 1002 turns out below to make it
        // immune to the Poison expand.
        Start(new string[] { M("p1", 50, TestBattles.ALWAYS_SKILL), M("p2", 40, TestBattles.ALWAYS_SKILL) },
              new string[] { M("e1", 10, extra: ", \"passives\": [1002]"), M("e2", 10) });
        IBattleMonster attacker = Player(1);
        IBattleMonster defencer = Enemy(2);
        int skill = TestBattles.ALWAYS_SKILL;
        // The attacker is set to half HP so that Vampire has room to work; at full HP below,
        // Vampire fails.
        attacker.SetCrHp(500);
        // The loop runs through every expand type from Seal up to the count, skipping ClearDebuff,
        // which is tested after the debuffs from the loop have piled up on the defender.
        for (SkillExpandType type = SkillExpandType.Seal; type < SkillExpandType.SkillExpandCount; type++)
        {
            if (type == SkillExpandType.ClearDebuff)
            {
                continue;
            }
            // Anger is reset to 2 on each pass, so the check below catches any type that changes
            // it at once.
            defencer.SetCrAnger(2);
            AbstractSkillExpand expand = SkillExpandFactory.Create(type, skill, m_cBattle, attacker, defencer, 101);
            Assert.Equal(type, expand.GetExpandID());
            Assert.True(expand.Execute(), type.ToString());
            // Each type on this list lands as a buff on the attacker and the rest land as debuffs
            // on the defender; the casts below rely on each buff or debuff enum value matching its
            // expand type's value.
            bool on_attacker = type == SkillExpandType.Combo || type == SkillExpandType.AddOneAnger || type == SkillExpandType.AddTwoAnger
                || type == SkillExpandType.Vampire || type == SkillExpandType.Reflect || type == SkillExpandType.WorkUp || type == SkillExpandType.Harden;
            // Frozen also takes the defender's anger.
            Assert.Equal(type == SkillExpandType.Frozen ? 0 : 2, defencer.GetCrAnger());
            if (on_attacker)
            {
                Assert.Single(attacker.GetBuff<AbstractBuff>((BuffType)type));
            }
            else
            {
                Assert.Single(defencer.GetDebuff<AbstractDebuff>((DebuffType)type));
            }
        }
        // These values are read from the debuffs and buffs the loop left behind.
        Assert.Equal(41, defencer.GetDebuff<DebuffBurn>(DebuffType.Burn)[0].GetDamage());
        Assert.Equal(-30, attacker.GetBuff<BuffVampire>(BuffType.Vampire)[0].GetDamage());
        Assert.Equal(-1, defencer.GetDebuff<DebuffSubOneAnger>(DebuffType.SubOneAnger)[0].GetAnger());
        // A refresh with no more rounds than the one on keeps it.
        Assert.False(SkillExpandFactory.Create(SkillExpandType.Stun, skill, m_cBattle, attacker, defencer).Execute());
        // ClearDebuff removes every debuff from the loop and returns true; with none left, the
        // second call returns false.
        Assert.True(SkillExpandFactory.Create(SkillExpandType.ClearDebuff, skill, m_cBattle, attacker, defencer).Execute());
        Assert.Equal(0, defencer.GetTotalDebuffCount());
        Assert.False(SkillExpandFactory.Create(SkillExpandType.ClearDebuff, skill, m_cBattle, attacker, defencer).Execute());
        // Anger skills do nothing at full anger, or with no anger to take.
        attacker.SetCrAnger(4);
        defencer.SetCrAnger(0);
        Assert.False(SkillExpandFactory.Create(SkillExpandType.AddOneAnger, skill, m_cBattle, attacker, defencer).Execute());
        Assert.False(SkillExpandFactory.Create(SkillExpandType.AddTwoAnger, skill, m_cBattle, attacker, defencer).Execute());
        Assert.False(SkillExpandFactory.Create(SkillExpandType.SubOneAnger, skill, m_cBattle, attacker, defencer).Execute());
        Assert.False(SkillExpandFactory.Create(SkillExpandType.SubTwoAnger, skill, m_cBattle, attacker, defencer).Execute());
        attacker.SetCrHp(attacker.GetCrMaxHp());
        // At full HP, Vampire has nothing to restore and returns false.
        Assert.False(SkillExpandFactory.Create(SkillExpandType.Vampire, skill, m_cBattle, attacker, defencer).Execute());

        // Through the logic: the Poison expand skill passes over e1, immune to it, and works on e2.
        attacker.ClearBuff();
        // At 0 anger, p1 uses its normal skill ALWAYS_SKILL, not its special 1001; ClearBuff
        // removes the buffs from the loop that could change this turn.
        attacker.SetCrAnger(0);
        RoundHitState state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.Same(Enemy(1), state.Defencer[0]);
        // The rows of IsExpandSkillWork are indexed by expand type minus one.
        Assert.False(state.IsExpandSkillWork[(int)SkillExpandType.Poison - 1, 0]);
        Assert.Empty(Enemy(1).GetDebuff<DebuffPoison>(DebuffType.Poison));
        Enemy(1).SetCrHp(0);
        // The next turn is p2's, at speed 40, and with e1 dead its target is e2.
        state = m_cLogic.GetRoundHitState(m_cBattle);
        Assert.True(state.IsExpandSkillWork[(int)SkillExpandType.Poison - 1, 0]);
        Assert.Single(Enemy(2).GetDebuff<DebuffPoison>(DebuffType.Poison));
    }
}
