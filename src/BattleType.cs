/// <summary>
/// Battle55 casts the JSON type integer to this enum, so member order fixes each kind's number from
/// 0.
/// </summary>
public enum BattleType
{
    Battle_Stage,
    Battle_PVP,
    Battle_Trial,
    Battle_WorldBoss,
    Battle_CatchMonster,
    Battle_Exp,
    Battle_Gold,
    Battle_Gem,
    Battle_Gym,
    Battle_UnionStage,
    Battle_Trial_Essence,
    Battle_Contest,
    Battle_Master_Road,
    Battle_Player_3V3,
    Battle_Color_Arena,
    Battle_Type_Arena
}
