/*
 * Tests pieces that depend on the seeded rolls and on the engine clock. BattleRandomDat is checked
 * for repeatable rolls per seed. BattleAttackQueue is checked for firing a hit only once its delay
 * has passed on Time.time. Two effect prefabs loaded from Resources are checked for trigger timing
 * and for particle scale. The last three tests reset EngineLoop first, because they read time and
 * scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The parts that run on the engine's frames and the battle's rolls.
/// </summary>
public class EngineTests
{
    [Fact]
    public void RandomRollsRepeatForTheSameSeed()
    {
        BattleRandomDat first = new BattleRandomDat(42);
        BattleRandomDat again = new BattleRandomDat(42);
        BattleRandomDat other = new BattleRandomDat(43);
        List<int> rolls = new List<int>();
        List<int> other_rolls = new List<int>();
        for (int i = 0; i < 20; i++)
        {
            rolls.Add(first.GetRandomVal("test"));
            Assert.Equal(rolls[i], again.GetRandomVal("test"));
            other_rolls.Add(other.GetRandomVal("test"));
            // Each roll must lie between 1 and 100, both ends included.
            Assert.InRange(rolls[i], 1, 100);
        }
        Assert.NotEqual(rolls, other_rolls);
        // Seed 43 gives seed 42's rolls shifted by one: other_rolls[0] equals rolls[1], and so on
        // up to other_rolls[18] equal to rolls[19].
        Assert.Equal(rolls.GetRange(1, 19), other_rolls.GetRange(0, 19));
    }

    [Fact]
    public void QueuedHitFiresOnlyAfterItsDelay()
    {
        EngineLoop.Reset();
        BattleAttackQueue queue = new BattleAttackQueue();
        List<float> fired = new List<float>();
        // The 1 and 2 passed here must reach the callback as def_index and hit_index, with a delay
        // of 0.25 s.
        queue.AddMonsterAttack(new RoundHitState(), 1, 2, delegate(RoundHitState state, int def_index, int hit_index)
        {
            Assert.Equal(1, def_index);
            Assert.Equal(2, hit_index);
            fired.Add(Time.time);
        }, 0.25f);
        // update runs after each frame, so it sees the clock already moved on; the one-second
        // bound stops the loop if the hit never fires.
        while (!queue.IsEmpty() && Time.time < 1)
        {
            EngineLoop.RunFrame();
            queue.update();
        }
        Assert.Single(fired);
        // The hit may fire no earlier than 0.25 s, and at most one frame later, because the queue
        // is checked only once per frame.
        Assert.InRange(fired[0], 0.25f, 0.25f + EngineLoop.FRAME_LENGTH);
    }

    [Fact]
    public void EffectScriptCallsItsDelegateAtItsTimes()
    {
        EngineLoop.Reset();
        GameObject obj = GameObject.Instantiate(Resources.Load("Dat/Effect/create_monster")) as GameObject;
        EffectCreatorBase effect = obj.GetComponent<EffectCreatorBase>();
        List<int> indexes = new List<int>();
        List<float> times = new List<float>();
        // Speed 2 should halve every time in the prefab, as the comment below works out.
        effect.Speed = 2;
        effect.SetTriggerActionDelegate(delegate(int index, object arg)
        {
            Assert.Equal("arg", arg);
            indexes.Add(index);
            times.Add(Time.time);
        }, "arg");
        for (int frame = 0; frame < 30; frame++)
        {
            EngineLoop.RunFrame();
        }
        // The prefab triggers 0 at 0.2 s and ends at 0.5 s; at Speed 2 that is 0.1 s and 0.25 s.
        Assert.Equal(new int[] { -1, 0, -2 }, indexes);
        // Times are measured from the first callback, at index -1, so when the effect starts does
        // not matter.
        Assert.InRange(times[1] - times[0], 0.1f, 0.1f + EngineLoop.FRAME_LENGTH);
        Assert.InRange(times[2] - times[0], 0.25f, 0.25f + EngineLoop.FRAME_LENGTH);
        Assert.True(obj == null);
    }

    [Fact]
    public void EffectScaleChangedAfterStartSetsTheParticleSize()
    {
        EngineLoop.Reset();
        GameObject obj = GameObject.Instantiate(Resources.Load("Dat/Effect/buff")) as GameObject;
        EffectCreatorBase effect = obj.GetComponent<EffectCreatorBase>();
        // The particle system is added only after Instantiate and before the first frame, and
        // Scale is set before that frame runs.
        ParticleSystem particle = obj.AddComponent<ParticleSystem>();
        effect.Scale = 2;
        EngineLoop.RunFrame();
        Assert.Equal(2, particle.startSize);
        // This second change comes after the effect has started, so the test checks that later
        // changes still reach the particle size.
        effect.Scale = 3;
        EngineLoop.RunFrame();
        Assert.Equal(3, particle.startSize);
        Assert.Equal(3, particle.startSpeed);
    }
}
