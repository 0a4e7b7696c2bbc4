/*
 * Holds one passive skill row, an id and a rate, keyed by ID in BattleTableManager.
 */
using Game.Base;
using SimpleJSON;
using UnityEngine;
public class PassiveSkillTable : TableBase
{
    private int m_iID;
    private int m_iRate;
    public int ID
    {
        get
        {
            return this.m_iID;
        }
    }
    public int Rate
    {
        get
        {
            return this.m_iRate;
        }
    }
    public override void Create(JSONNode dat)
    {
        this.m_iID = dat["id"].AsInt;
        // Rate is read from the effect key.
        this.m_iRate = dat["effect"].AsInt;
    }
}
