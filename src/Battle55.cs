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
/// <summary>
/// Compared against NewBattle55PositionTable.Dir in GetBattlePosTable.
/// </summary>
public enum BattleDir
{
    Enemy,
    Player
}
