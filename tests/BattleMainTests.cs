/*
 * Tests the whole battle as the engine runs it. The test puts a BattleMain component into the
 * scene and loads the shipped battle data from Resources. It then steps EngineLoop frame by frame
 * until the battle stops, noting each monster it sees, whether that monster had a model, and
 * whether any monster left its standing spot. Console output is captured so the GUI lines
 * BattleMain logs can be searched afterwards. The test ends by destroying the BattleMain object,
 * and one more frame must then leave the scene empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleMainTests
{
    /// <summary>
    /// The shipped battle (seed 2026, shown) through BattleMain with the placeholder art.
    /// </summary>
    [Fact]
    public void BattleMainPlaysTheShippedBattleWithModelsMovesAndNextEnemyWave()
    {
        // Reset comes before any object is made, since the GameObject constructor registers each
        // new object with EngineLoop straight away.
        EngineLoop.Reset();
        GameObject obj = new GameObject("BattleMain");
        BattleMain main = obj.AddComponent<BattleMain>();
        main.BattleData = (TextAsset)Resources.Load("Dat/Battle/battle");
        HashSet<IBattleMonster> with_model = new HashSet<IBattleMonster>();
        HashSet<IBattleMonster> all = new HashSet<IBattleMonster>();
        bool moved = false;
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            // main.Battle is read only after this first frame has run the new component.
            EngineLoop.RunFrame();
            IBattleAnimationControl control = main.Battle.GetAnimationControl();
            // The cap of 20000 frames turns a battle that never ends into a failed assert instead
            // of a test that hangs.
            for (int frame = 0; frame < 20000 && main.Battle.IsBattleRunning; frame++)
            {
                EngineLoop.RunFrame();
                foreach (IBattleMonster monster in TestBattles.Monsters(main.Battle))
                {
                    all.Add(monster);
                    if (control.GetMonsterObj(monster) != null)
                    {
                        with_model.Add(monster);
                    }
                    // Only x and z are compared, so a change in height alone does not count as
                    // moving.
                    Vector3 offset = monster.GetCrPosition() - monster.GetDfPosition();
                    moved |= offset.x != 0 || offset.z != 0;
                }
            }
            // These 60 extra frames let work still queued when the battle stops finish before the
            // checks.
            for (int frame = 0; frame < 60; frame++)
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
        // One wave change, the enemy's.
        Assert.Equal(2, log.ToString().Split("GUI BattleNewWave").Length);
        Assert.Equal(2, main.Battle.GetCrEnemyWave());
        Assert.Equal(1, main.Battle.GetCrPlayerWave());
        // The HashSets count each monster once, however many frames it was seen in, so 14 is the
        // number of distinct monsters across both enemy waves.
        Assert.Equal(14, all.Count);
        Assert.Equal(all.Count, with_model.Count);
        Assert.True(moved);
        Assert.True(main.Battle.GetEffectControl().IsEffectEnd(false));
        List<string> names = new List<string>();
        foreach (GameObject scene_obj in EngineLoop.Objects)
        {
            names.Add(scene_obj.name);
        }
        IBattleAnimationControl anim = main.Battle.GetAnimationControl();
        foreach (IBattleMonster monster in all)
        {
            GameObject model = anim.GetMonsterObj(monster);
            // A dead monster must have no model in the animation control and no scene object named
            // by its battle ID.
            if (monster.GetCrHp() <= 0)
            {
                Assert.Null(model);
                Assert.DoesNotContain(monster.GetBattleID(), names);
            }
            else
            {
                // Melee attackers are back where they stand.
                Assert.Equal(monster.GetDfPosition(), monster.GetCrPosition());
                Assert.Equal(monster.GetDfPosition(), model.transform.localPosition);
            }
        }

        // Destroy takes effect only at the end of a frame, so a frame is run before the checks.
        GameObject.Destroy(obj);
        EngineLoop.RunFrame();
        Assert.Null(main.Battle.GetAnimationControl());
        Assert.Empty(EngineLoop.Objects);
    }
}
