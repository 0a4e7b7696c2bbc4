/*
 * Holds one row of the battle effect table, filled from a JSON node by Create and exposed through
 * read-only properties. BattleTableManager stores these rows keyed by EffectID.
 */
using Game.Base;
using SimpleJSON;
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
public class BattleEffectTable : TableBase
{
    private int m_iEffectID;
    private string m_strEffectSound;
    private BattleEffectType m_iType;
    private string m_strPath;
    private string m_strUIPath;
    public int EffectID
    {
        get
        {
            return this.m_iEffectID;
        }
    }
    public string EffectSound
    {
        get
        {
            return this.m_strEffectSound;
        }
    }
    public BattleEffectType Type
    {
        get
        {
            return this.m_iType;
        }
    }
    public string Path
    {
        get
        {
            return this.m_strPath;
        }
    }
    public string UIPath
    {
        get
        {
            return this.m_strUIPath;
        }
    }
    /// <summary>
    /// JSON keys differ from property names: path1 feeds Path and path2 feeds UIPath. The type
    /// integer is cast to BattleEffectType without a range check.
    /// </summary>
    public override void Create(JSONNode dat)
    {
        this.m_iEffectID = dat["effectID"].AsInt;
        this.m_strEffectSound = (string)dat["effectSound"];
        this.m_iType = (BattleEffectType)dat["type"].AsInt;
        this.m_strPath = (string)dat["path1"];
        this.m_strUIPath = (string)dat["path2"];
    }
}
