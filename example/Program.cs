using System.IO;
using UnityEngine;

/// <summary>
/// Plays the engine's part: puts BattleMain on a GameObject with the battle description named on
/// the command line and runs frames until the battle has stopped (at most MAX_FRAME frames).
/// </summary>
public static class Program
{
    private const int MAX_FRAME = 100000;

    public static int Main(string[] args)
    {
        GameObject obj = new GameObject("BattleMain");
        BattleMain main = obj.AddComponent<BattleMain>();
        main.BattleData = new TextAsset(File.ReadAllText(args[0]));
        int frame = 0;
        do
        {
            EngineLoop.RunFrame();
            frame++;
        }
        while (main.Battle != null && main.Battle.IsBattleRunning && frame < MAX_FRAME);
        return 0;
    }
}
