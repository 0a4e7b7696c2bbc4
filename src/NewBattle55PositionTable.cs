/*
 * Builds one battle position entry from a JSON node: an id, a world position, a side, a rotation
 * about the Y axis by the given angle, and two integer lists read from numbered keys.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
public class NewBattle55PositionTable
{
    public int ID;
    public Vector3 Pos;
    public Quaternion Angle;
    public BattleDir Dir;
    public List<int> AttackOrder;
    public List<int> AoeOrder;

    public void Create(JSONNode dat)
    {
        ID = dat["id"].AsInt;
        Pos = new Vector3(dat["x"].AsFloat, dat["y"].AsFloat, dat["z"].AsFloat);
        Dir = (BattleDir)dat["playerSide"].AsInt;
        Angle = Quaternion.AngleAxis(dat["angle"].AsFloat, new Vector3(0, 1, 0));
        AttackOrder = new List<int>();
        // Keys attack1 to attack5 give AttackOrder five entries, and aoeAttack1 to aoeAttack3 give
        // AoeOrder three.
        for (int i = 1; i < 6; i++)
        {
            AttackOrder.Add(dat["attack" + i].AsInt);
        }
        AoeOrder = new List<int>();
        for (int i = 1; i < 4; i++)
        {
            AoeOrder.Add(dat["aoeAttack" + i].AsInt);
        }
    }
}
