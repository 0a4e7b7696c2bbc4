/// <summary>
/// Outcome returned by IBattleLogic.GetBattleResult; Running is value 0.
/// </summary>
public enum BattleResult
{
    Running,
    Fail,
    Win
}
