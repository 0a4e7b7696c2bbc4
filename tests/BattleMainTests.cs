using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleMainTests
{
    [Fact]
    public void BattleMainPlaysTheShippedBattleToItsEndAndLogsIt()
    {
        EngineLoop.Reset();
        GameObject obj = new GameObject("BattleMain");
        BattleMain main = obj.AddComponent<BattleMain>();
        main.BattleData = (TextAsset)Resources.Load("Dat/Battle/battle");
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            for (int frame = 0; frame < 20000 && (main.Battle == null || main.Battle.IsBattleRunning); frame++)
            {
                EngineLoop.RunFrame();
            }
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.False(main.Battle.IsBattleRunning);
        Assert.Contains("GUI BattleStart", log.ToString());
        Assert.Contains("GUI BattleEnd" + Environment.NewLine + "Result " + main.Battle.GetBattleLogic().GetBattleResult(main.Battle), log.ToString());
        Assert.Contains("player damage " + main.Battle.GetBattleResult().PlayerTotalDamage, log.ToString());

        GameObject.Destroy(obj);
        EngineLoop.RunFrame();
        Assert.Null(main.Battle.GetAnimationControl());
    }
}
