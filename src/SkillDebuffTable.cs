/*
 * Holds one row of skill debuff data read from JSON. BattleTableManager indexes rows by ID and
 * Level joined as "id_level", so one id may have a row per level.
 */
using Game.Base;
using SimpleJSON;
using UnityEngine;
public class SkillDebuffTable : TableBase
{
    private int m_iID;
    private string m_strName;
    private int m_iLevel;
    private string m_strIcon;
    private float m_fHitRate;
    private int m_iRound;
    public int ID
    {
        get
        {
            return this.m_iID;
        }
    }
    public string Name
    {
        get
        {
            return this.m_strName;
        }
    }
    public int Level
    {
        get
        {
            return this.m_iLevel;
        }
    }
    public string Icon
    {
        get
        {
            return this.m_strIcon;
        }
    }
    public float HitRate
    {
        get
        {
            return this.m_fHitRate;
        }
    }
    public int Round
    {
        get
        {
            return this.m_iRound;
        }
    }
    /// <summary>
    /// Keys differ from properties: skillLevel feeds Level, hit (a float) feeds HitRate and turn
    /// feeds Round.
    /// </summary>
    public override void Create(JSONNode dat)
    {
        this.m_iID = dat["id"].AsInt;
        this.m_strName = (string)dat["name"];
        this.m_iLevel = dat["skillLevel"].AsInt;
        this.m_strIcon = (string)dat["icon"];
        this.m_fHitRate = dat["hit"].AsFloat;
        this.m_iRound = dat["turn"].AsInt;
    }
}
