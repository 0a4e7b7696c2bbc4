/*
 * One fact fills a new BattleTableManager from small inline JSON rows and checks each table's
 * lookup. For every table, an id or key that was not loaded gives null. The fact also checks the
 * lookup rules each table keeps: position rows per side, the distance scale and which row wins on
 * a duplicate key.
 */
using SimpleJSON;
using Xunit;

public class TableTests
{
    [Fact]
    public void TablesReadTheirRulesAndGiveNullForAnUnknownId()
    {
        BattleTableManager tables = new BattleTableManager();

        tables.CreateEffectTable(JSONNode.Parse("[{\"effectID\": 7}]"));
        Assert.Null(tables.GetEffect(9));

        // Each side has its own row for a battle position.
        tables.CreateBattle55PositionTable(JSONNode.Parse("[{\"id\": 2, \"playerSide\": 1}, {\"id\": 2, \"playerSide\": 0}]"));
        Assert.NotSame(tables.GetBattlePosTable(BattleDir.Player, 2), tables.GetBattlePosTable(BattleDir.Enemy, 2));
        // No row has id 3, so the lookup gives null.
        Assert.Null(tables.GetBattlePosTable(BattleDir.Player, 3));

        // The distance is kept in thousandths.
        tables.CreateMonsterSkillsTable(JSONNode.Parse("[{\"id\": 11, \"attackDistance\": 1500}]"));
        // 1500 thousandths is read as 1500 / 1000 = 1.5.
        Assert.Equal(1.5f, tables.GetMonsterSkillsTable(11).AttackDistance);
        Assert.Null(tables.GetMonsterSkillsTable(12));

        // A repeated id and level keeps the first row.
        tables.CreateControlSkillTable(JSONNode.Parse("[{\"id\": 3, \"skillLevel\": 2, \"turn\": 2}, {\"id\": 3, \"skillLevel\": 2, \"turn\": 9}]"));
        // The JSON field turn is read as Round, and the first row's 2 wins over the 9 in the
        // second row.
        Assert.Equal(2, tables.GetSkillDebuffTable(3, 2).Round);
        Assert.Null(tables.GetSkillDebuffTable(3, 1));

        tables.CreatePartnerStarEffectTable(JSONNode.Parse("[{\"id\": 4}]"));
        Assert.Null(tables.GetPartnerStarEffectTable(5));

        tables.CreatePassiveSkillTable(JSONNode.Parse("[{\"id\": 2002, \"effect\": 50}]"));
        Assert.Null(tables.GetPassiveSkillTable(2003));
    }
}
