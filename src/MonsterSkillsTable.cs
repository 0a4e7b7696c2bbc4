/*
 * Holds one skill row as public fields, filled from JSON by Create. BattleTableManager stores rows
 * by ID for GetMonsterSkillsTable.
 */
using Game.Base;
using SimpleJSON;
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class MonsterSkillsTable : TableBase
{
    public int ID;
    public string Name;
    public MonsterAttackAnimation AttackAnimation;
    public MonsterSkillRange Range;
    public MonsterSkillHitType HitType;
    public int Efficient;
    public int HurtBase;
    public int HitRate;
    public MonsterSkillTargetType TargetType;
    public SkillExpandType ExpandType;
    public int ExpandRate;
    public string Icon;
    public int Cost;
    public float Delay;
    public int AttackCount;
    public float AttackDistance;
    public int AttackEffectID;
    public int DefenceEffectID;
    public int ShowSkill;
    public override void Create(JSONNode dat)
    {
        this.ID = dat["id"].AsInt;
        this.Name = (string)dat["name"];
        // Enum fields are plain casts of the integers, with no range check.
        this.AttackAnimation = (MonsterAttackAnimation)dat["ani"].AsInt;
        this.Range = (MonsterSkillRange)dat["range"].AsInt;
        this.HitType = (MonsterSkillHitType)dat["hit_type"].AsInt;
        this.Efficient = dat["efficient"].AsInt;
        // JSON key hit_base feeds HurtBase and rate feeds HitRate, so field names and keys differ.
        this.HurtBase = dat["hit_base"].AsInt;
        this.HitRate = dat["rate"].AsInt;
        this.ExpandType = (SkillExpandType)dat["expand"].AsInt;
        this.ExpandRate = dat["expand_rate"].AsInt;
        this.Icon = (string)dat["icon"];
        this.Cost = dat["cost"].AsInt;
        this.TargetType = (MonsterSkillTargetType)dat["tar_type"].AsInt;
        this.Delay = dat["delay"].AsFloat;
        this.AttackCount = dat["attackCount"].AsInt;
        // Stored in thousandths: 1500 becomes 1.5f.
        this.AttackDistance = dat["attackDistance"].AsInt / 1000f;
        // An effect id of 0 gives null from GetEffect without a log.
        this.AttackEffectID = dat["attackEffectID"].AsInt;
        this.DefenceEffectID = dat["defenceEffectID"].AsInt;
        this.ShowSkill = dat["showSkill"].AsInt;
    }
}
