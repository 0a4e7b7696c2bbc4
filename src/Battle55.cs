/*
 * Builds a 5-against-5 battle from a JSON description. The battle type and scene path are kept for
 * the two overrides, and seed, time scales and show flag are copied into the base battle. Player
 * monsters are created in array order and handed over as one array. Enemies are created one by one
 * and pushed into the monster queue. Both sides go through CreateBattleMonster, which turns a null
 * entry into a null slot.
 */
using SimpleJSON;
using UnityEngine;
public enum Battle55State
{
    Create,
    Create_Step_1,
    Create_Step_2,
    Create_Step_3,
    Poison,
    CheckSkill,
    Move,
    Attack,
    Burn,
    Stun,
    Combo,
    Dead,
    Defence,
    RoundInit,
    NextPlayerWave,
    NextEnemyWave,
    End
}
public enum BattleDir
{
    Enemy,
    Player
}
/// <summary>
/// The 5 against 5 battle, made from a battle description: {type, maxRound, seed, show, timeScale,
/// deadTimeScale, scene, player: [...], enemy: [...]}. Player slots come in waves of five (null for
/// an empty slot); enemies, null allowed, are queued five to a wave.
/// </summary>
public class Battle55 : AbstractBattle
{
    private BattleType m_cBattleType;
    private string m_strScenePath;

    public Battle55(JSONNode dat)
        : base(dat["maxRound"].AsInt)
    {
        m_cBattleType = (BattleType)dat["type"].AsInt;
        m_strScenePath = (string)dat["scene"];
        RandomSeed = dat["seed"].AsInt;
        TimeScale = dat["timeScale"].AsFloat;
        DeadTimeScale = dat["deadTimeScale"].AsFloat;
        SetShowBattle(dat["show"].AsInt != 0);
        m_cAnimationControl = new BattleAnimationControl();
        SetBattleLogic(new BattleLogic());

        JSONNode player = dat["player"];
        IBattleMonster[] arr_player = new IBattleMonster[player.Count];
        for (int i = 0; i < player.Count; i++)
        {
            arr_player[i] = CreateBattleMonster(player[i], BattleDir.Player);
            // Empty slots stay null in the array, keeping later monsters at their array positions.
            if (arr_player[i] != null)
            {
                // This is the slot within a wave of five. Index 7 gives 7 % 5 + 1 = 3, so indices
                // 0–4 and 5–9 both map to slots 1–5.
                arr_player[i].SetBattleIndex(i % 5 + 1);
            }
        }
        SetPlayerBattleMonster(arr_player);

        JSONNode enemy = dat["enemy"];
        for (int i = 0; i < enemy.Count; i++)
        {
            // Null results are passed to the queue as well, not skipped.
            m_cMonsterQueue.EnQueueEnemyBattleMonsterQueue(CreateBattleMonster(enemy[i], BattleDir.Enemy));
        }
    }

    private static IBattleMonster CreateBattleMonster(JSONNode dat, BattleDir dir)
    {
        // A null node gives a null monster instead of an object with no data.
        if (dat == null)
        {
            return null;
        }
        BattleMonster monster = new BattleMonster();
        monster.Create(dat);
        monster.SetBattleDir(dir);
        return monster;
    }

    protected override string GetScenePath()
    {
        return m_strScenePath;
    }

    public override BattleType GetBattleType()
    {
        return m_cBattleType;
    }
}
