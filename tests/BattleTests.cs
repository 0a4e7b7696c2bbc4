/*
 * Plays whole hidden battles through the TestBattles helpers, running the battle logic with no
 * engine frames. In the first test, one side heavily outclasses the other and then the sides swap,
 * so the test checks both a Win and a Fail along with the damage totals. In the second test, both
 * sides are too tough to die, so the round limit has to end the battle.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Hidden battles through Battle55, BattleMonster, BattleLogic and the shipped tables.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Builds five monsters named prefix0 to prefix4 that share HP and attack, with speed rising by
    /// one per slot; for example, speed 60 gives 60 to 64, so a side built at 60 always outruns a
    /// side built at 50 (50 to 54).
    /// </summary>
    private static string[] Side(string prefix, int hp, int attack, int speed)
    {
        string[] side = new string[5];
        for (int i = 0; i < 5; i++)
        {
            side[i] = TestBattles.Monster(prefix + i, hp, attack, speed + i);
        }
        return side;
    }

    [Fact]
    public void HiddenBattleEndsWithTheStrongerSideWinning()
    {
        List<IGUIMessage> messages = new List<IGUIMessage>();
        Battle55 battle = TestBattles.Create(TestBattles.Battle(0, 7, 30, Side("p", 5000, 200, 60), Side("e", 300, 40, 50)), messages);
        battle.Start();
        TestBattles.Run(battle);

        Assert.False(battle.IsBattleRunning);
        MSG_BattleEnd end = Assert.IsType<MSG_BattleEnd>(messages[messages.Count - 1]);
        // The result carried by the end message is the same object the battle holds, not a copy.
        Assert.Same(battle.GetBattleResult(), end.ResultDat);
        Assert.Equal(BattleResult.Win, battle.GetBattleLogic().GetBattleResult(battle));
        long player_lost = 0;
        long enemy_hp = 0;
        foreach (IBattleMonster monster in TestBattles.Monsters(battle))
        {
            if (monster.GetBattleDir() == BattleDir.Player)
            {
                player_lost += monster.GetCrMaxHp() - monster.GetCrHp();
            }
            else
            {
                enemy_hp += monster.GetCrHp();
            }
        }
        // No player died and nothing heals, so every enemy hit tallied is HP the players lost.
        Assert.True(player_lost > 0);
        Assert.Equal(player_lost, end.ResultDat.EnemyTotalDamage);
        Assert.Equal(0, enemy_hp);
        // Five enemies of 300 HP each all reached 0, so the players dealt at least 5 * 300 = 1500;
        // the assert allows more, for damage beyond the HP that was left.
        Assert.True(end.ResultDat.PlayerTotalDamage >= 5 * 300);

        messages.Clear();
        // The same battle with the sides swapped, so now the enemies hold the strong stats.
        battle = TestBattles.Create(TestBattles.Battle(0, 7, 30, Side("p", 300, 40, 50), Side("e", 5000, 200, 60)), messages);
        battle.Start();
        TestBattles.Run(battle);
        Assert.IsType<MSG_BattleEnd>(messages[messages.Count - 1]);
        Assert.Equal(BattleResult.Fail, battle.GetBattleLogic().GetBattleResult(battle));
    }

    [Fact]
    public void RoundLimitEndsABattleNobodyWins()
    {
        List<IGUIMessage> messages = new List<IGUIMessage>();
        // The third argument is 3 here, and it matches the 3 rounds the result records below.
        Battle55 battle = TestBattles.Create(TestBattles.Battle(0, 7, 3, Side("p", 100000, 20, 60), Side("e", 100000, 20, 50)), messages);
        battle.Start();
        TestBattles.Run(battle);

        Assert.False(battle.IsBattleRunning);
        Assert.IsType<MSG_BattleEnd>(messages[messages.Count - 1]);
        // The running round counter reads one more than the number of rounds the result records.
        Assert.Equal(4, battle.GetAtackRound());
        Assert.Equal(3, battle.GetBattleResult().AttackRound);
        Assert.True(battle.GetBattleLogic().IsEnemyAlive(battle));
        // An enemy still alive when the rounds run out counts as Fail, not as a draw.
        Assert.Equal(BattleResult.Fail, battle.GetBattleLogic().GetBattleResult(battle));
    }
}
