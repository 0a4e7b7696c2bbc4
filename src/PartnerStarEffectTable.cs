/*
 * Holds one partner star effect row: an id and six integer effects for hp, attack, defence,
 * special attack, special defence and speed. Each value is exposed through a read-only property.
 * Create fills every field from the JSON node, and BattleTableManager stores rows by ID.
 */
using Game.Base;
using SimpleJSON;
using UnityEngine;
public class PartnerStarEffectTable : TableBase
{
    private int m_iID;
    private int m_iHpEffect;
    private int m_iAttackEffect;
    private int m_iDefenseEffect;
    private int m_iSpcAttEffect;
    private int m_iSpcDefEffect;
    private int m_iSpeedEffect;
    public int ID
    {
        get
        {
            return this.m_iID;
        }
    }
    public int HpEffect
    {
        get
        {
            return this.m_iHpEffect;
        }
    }
    public int AttackEffect
    {
        get
        {
            return this.m_iAttackEffect;
        }
    }
    public int DefenseEffect
    {
        get
        {
            return this.m_iDefenseEffect;
        }
    }
    public int SpcAttEffect
    {
        get
        {
            return this.m_iSpcAttEffect;
        }
    }
    public int SpcDefEffect
    {
        get
        {
            return this.m_iSpcDefEffect;
        }
    }
    public int SpeedEffect
    {
        get
        {
            return this.m_iSpeedEffect;
        }
    }
    /// <summary>
    /// Key and field spellings differ: defence feeds DefenseEffect, spcAttack feeds SpcAttEffect
    /// and spcDefence feeds SpcDefEffect.
    /// </summary>
    public override void Create(JSONNode dat)
    {
        this.m_iID = dat["id"].AsInt;
        this.m_iHpEffect = dat["hp"].AsInt;
        this.m_iAttackEffect = dat["attack"].AsInt;
        this.m_iDefenseEffect = dat["defence"].AsInt;
        this.m_iSpcAttEffect = dat["spcAttack"].AsInt;
        this.m_iSpcDefEffect = dat["spcDefence"].AsInt;
        this.m_iSpeedEffect = dat["speed"].AsInt;
    }
}
