/// <summary>
/// Plain data holder for round counts and each side's total damage.
/// </summary>
public class BattleResultDat
{
    public int AttackRound;
    public int BattleRound;

    public int PlayerTotalDamage;
    public int EnemyTotalDamage;

}
