/*
 * Two xUnit facts build battles with TestBattles, step them one frame at a time with
 * EngineLoop.RunFrame, and check the monster models the animation control holds. The battle's
 * messages collect in a list that NewWaveSides filters down to wave changes. The first fact
 * expects a player team of two waves to win after one wave change, and expects a battle started
 * hidden to give no player monster a model. The second expects the poison effect to sit on the
 * enemy's model only while that enemy holds a poison debuff.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Shown battles through Battle55 and BattleAnimationControl with the placeholder art.
/// </summary>
public class ShownBattleTests
{
    /// <summary>
    /// Returns the Side of each MSG_BattleNewWave in the order sent and skips other messages, so an
    /// empty list means no wave changed.
    /// </summary>
    private static List<int> NewWaveSides(List<IGUIMessage> messages)
    {
        List<int> sides = new List<int>();
        foreach (IGUIMessage msg in messages)
        {
            if (msg is MSG_BattleNewWave)
            {
                sides.Add(((MSG_BattleNewWave)msg).Side);
            }
        }
        return sides;
    }

    [Fact]
    public void NextPlayerWaveComesInAndAHiddenBattleIsShownFromItsFirstWaveChange()
    {
        List<string> player = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            // Slots 0 to 4 are weak (60 hp) and slots 5 to 9 are strong, so the win has to come
            // from the second wave.
            player.Add(i < 5 ? TestBattles.Monster("p" + i, 60, 10, 10) : TestBattles.Monster("p" + i, 5000, 300, 90));
        }
        string[] enemy = new string[5];
        for (int i = 0; i < 5; i++)
        {
            enemy[i] = TestBattles.Monster("e" + i, 800, 80, 50);
        }
        List<IGUIMessage> messages = new List<IGUIMessage>();
        // Show 1, seed 3, max round 30; ten player monsters already fill two waves of five, so
        // Battle adds no null slots.
        Battle55 battle = TestBattles.Create(TestBattles.Battle(1, 3, 30, player.ToArray(), enemy), messages);
        battle.Start();
        TestBattles.Run(battle);
        Assert.False(battle.IsBattleRunning);
        Assert.Equal(new int[] { 1 }, NewWaveSides(messages));
        Assert.Equal(2, battle.GetCrPlayerWave());
        Assert.Equal(BattleResult.Win, battle.GetBattleLogic().GetBattleResult(battle));
        // Positions run from 1 to 5, and each monster of the final player wave must still have a
        // model when the battle ends.
        for (int pos = 1; pos <= 5; pos++)
        {
            Assert.NotNull(battle.GetAnimationControl().GetMonsterObj(battle.GetPlayerBattleMonster(pos)));
        }

        messages.Clear();
        battle = TestBattles.Create(TestBattles.ShippedBattle(2026, 0), messages);
        battle.Start();
        Assert.False(battle.IsShowBattle);
        bool enemy_model = false;
        // Checks every frame that no player monster has a model, while at least one enemy must get
        // a model at some frame.
        for (int frame = 0; frame < 20000 && battle.IsBattleRunning; frame++)
        {
            EngineLoop.RunFrame();
            foreach (IBattleMonster monster in TestBattles.Monsters(battle))
            {
                bool has_model = battle.GetAnimationControl().GetMonsterObj(monster) != null;
                Assert.False(has_model && monster.GetBattleDir() == BattleDir.Player);
                enemy_model |= has_model;
            }
        }
        Assert.True(battle.IsShowBattle);
        Assert.True(enemy_model);
        // This battle sends its one wave change with Side 0 and ends with the enemy wave counter
        // at 2.
        Assert.Equal(new int[] { 0 }, NewWaveSides(messages));
        Assert.Equal(2, battle.GetCrEnemyWave());
    }

    [Fact]
    public void DebuffEffectStaysOnTheModelWhileTheDebuffLasts()
    {
        List<IGUIMessage> messages = new List<IGUIMessage>();
        // ALWAYS_SKILL is the player's normal skill, and its skill row always applies its expand
        // skill to the single enemy.
        Battle55 battle = TestBattles.Create(TestBattles.Battle(1, 3, 8,
            new string[] { TestBattles.Monster("p1", 100000, 10, 50, TestBattles.ALWAYS_SKILL, 1001) },
            new string[] { TestBattles.Monster("e1", 100000, 10, 10) }), messages);
        battle.Start();
        // Adding "" turns the constant into the child object's name that the lookup below searches
        // for.
        string effect_name = BattleDefine.BATTLE_EFFECT_DEBUFF_POISON + "";
        int shown = 0;
        int gone = 0;
        for (int frame = 0; frame < 20000 && battle.IsBattleRunning; frame++)
        {
            EngineLoop.RunFrame();
            IBattleMonster enemy = battle.GetEnemyBattleMonster(1);
            GameObject obj = battle.GetAnimationControl().GetMonsterObj(enemy);
            bool is_poisoned = enemy.GetDebuff<DebuffPoison>(DebuffType.Poison).Count != 0;
            bool has_effect = obj != null && obj.transform.FindChild(effect_name) != null;
            Assert.False(has_effect && !is_poisoned);
            shown += has_effect ? 1 : 0;
            // Counts the frames after the effect first appeared in which the enemy had no poison,
            // so the debuff must wear off at least once.
            gone += shown != 0 && !is_poisoned ? 1 : 0;
        }
        Assert.False(battle.IsBattleRunning);
        Assert.True(shown > 0);
        Assert.True(gone > 0);
    }
}
