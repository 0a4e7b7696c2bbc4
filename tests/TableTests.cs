using Game.Base;
using SimpleJSON;
using Xunit;

public class TableTests
{
    [Fact]
    public void EachTableLoadsItsRowsAndLooksThemUpByKey()
    {
        BattleTableManager tables = new BattleTableManager();

        tables.CreateEffectTable(JSONNode.Parse("[{\"effectID\": 7, \"effectSound\": \"s\", \"type\": 2, \"path1\": \"a\", \"path2\": \"b\"}, {\"effectID\": 8}]"));
        Assert.Equal(BattleEffectType.MultitudeInWorld, tables.GetEffect(7).Type);
        Assert.Equal("a", tables.GetEffect(7).Path);
        Assert.Equal("b", tables.GetEffect(7).UIPath);
        Assert.Null(tables.GetEffect(8).Path);
        Assert.Null(tables.GetEffect(9));

        tables.CreateBattle55PositionTable(JSONNode.Parse("[{\"id\": 2, \"playerSide\": 1, \"x\": 1.5, \"attack1\": 3, \"aoeAttack3\": 5}, {\"id\": 2, \"playerSide\": 0}]"));
        NewBattle55PositionTable pos = tables.GetBattlePosTable(BattleDir.Player, 2);
        Assert.Equal(1.5f, pos.Pos.x);
        Assert.Equal(new int[] { 3, 0, 0, 0, 0 }, pos.AttackOrder);
        Assert.Equal(new int[] { 0, 0, 5 }, pos.AoeOrder);
        Assert.NotSame(pos, tables.GetBattlePosTable(BattleDir.Enemy, 2));
        Assert.Null(tables.GetBattlePosTable(BattleDir.Player, 3));

        tables.CreateMonsterSkillsTable(JSONNode.Parse("[{\"id\": 11, \"ani\": 1, \"hit_base\": 30, \"rate\": \"90\", \"tar_type\": 4, \"attackDistance\": 1500}]"));
        MonsterSkillsTable skill = tables.GetMonsterSkillsTable(11);
        Assert.Equal(MonsterAttackAnimation.SpcAttack, skill.AttackAnimation);
        Assert.Equal(30, skill.HurtBase);
        Assert.Equal(90, skill.HitRate);
        Assert.Equal(MonsterSkillTargetType.Enemy_All, skill.TargetType);
        Assert.Equal(1.5f, skill.AttackDistance);
        Assert.Equal(0, skill.Cost);
        Assert.Null(tables.GetMonsterSkillsTable(12));

        tables.CreateControlSkillTable(JSONNode.Parse("[{\"id\": 3, \"skillLevel\": 2, \"hit\": 25.5, \"turn\": 2}, {\"id\": 3, \"skillLevel\": 2, \"turn\": 9}]"));
        Assert.Equal(25.5f, tables.GetSkillDebuffTable(3, 2).HitRate);
        Assert.Equal(2, tables.GetSkillDebuffTable(3, 2).Round);
        Assert.Null(tables.GetSkillDebuffTable(3, 1));

        tables.CreatePartnerStarEffectTable(JSONNode.Parse("[{\"id\": 4, \"hp\": 10, \"defence\": 5, \"spcDefence\": 6}]"));
        Assert.Equal(5, tables.GetPartnerStarEffectTable(4).DefenseEffect);
        Assert.Equal(6, tables.GetPartnerStarEffectTable(4).SpcDefEffect);
        Assert.Equal(0, tables.GetPartnerStarEffectTable(4).SpeedEffect);
        Assert.Null(tables.GetPartnerStarEffectTable(5));

        tables.CreatePassiveSkillTable(JSONNode.Parse("[{\"id\": 2002, \"effect\": 50}]"));
        Assert.Equal(50, tables.GetPassiveSkillTable(2002).Rate);
        Assert.Null(tables.GetPassiveSkillTable(2003));
    }
}
