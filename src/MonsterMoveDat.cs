/*
 * Plain data for one monster move: the monster, its start time, its target position and a flag for
 * arrival.
 */
#region


#endregion

public class MonsterMoveDat
{
    public IBattleMonster Monster;
    public float StartTime;
    public UnityEngine.Vector3 TargetPos;

    // 是否已前进到目的地
    public bool IsReady;

    #region Override Functions






    #endregion
}
