/*
 * Loads the battle lookup tables from JSON arrays and serves single rows by key. Each Create
 * method parses every element into a table object and stores it, replacing earlier contents.
 * Lookups return null and log an error when a key is missing. Effects, skills, partner star
 * effects and passive skills are keyed by id, skill debuffs by an "id_level" string, and positions
 * are kept in a list searched by side and slot. Duplicate keys are handled differently per table,
 * as noted at each loader.
 */
using Game.Base;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
public class BattleTableManager : TableMangerBase<BattleTableManager>
{
    /// <summary>
    /// Stays null until CreateEffectTable runs, so GetEffect needs that call first.
    /// </summary>
    private Dictionary<int, BattleEffectTable> m_mapEffects;
    private List<NewBattle55PositionTable> m_lstBattle55PositionTable = new List<NewBattle55PositionTable>();
    private Dictionary<int, MonsterSkillsTable> m_mapMonsterSkillsTable = new Dictionary<int, MonsterSkillsTable>();
    private Dictionary<string, SkillDebuffTable> m_mapControlSkillTable = new Dictionary<string, SkillDebuffTable>();
    private Dictionary<int, PartnerStarEffectTable> m_mapPartnerStarEffectTable = new Dictionary<int, PartnerStarEffectTable>();
    private Dictionary<int, PassiveSkillTable> m_mapPassiveSkillTable = new Dictionary<int, PassiveSkillTable>();
    public BattleEffectTable GetEffect(int effectID)
    {
        if (this.m_mapEffects.ContainsKey(effectID))
        {
            return this.m_mapEffects[effectID];
        }
        // An id of 0 returns null without logging; other unknown ids are logged.
        if (effectID != 0)
        {
            Debug.LogError("Can't Found EffectTable " + effectID);
        }
        return null;
    }
    /// <summary>
    /// Linear scan returning the first row whose Dir and ID both match, or null. battle_index
    /// follows the 1-to-5 slots set by Battle55.
    /// </summary>
    public NewBattle55PositionTable GetBattlePosTable(BattleDir dir, int battle_index)
    {
        foreach (NewBattle55PositionTable current in this.m_lstBattle55PositionTable)
        {
            if (current.Dir == dir && current.ID == battle_index)
            {
                return current;
            }
        }
        return null;
    }
    public MonsterSkillsTable GetMonsterSkillsTable(int skill_id)
    {
        if (this.m_mapMonsterSkillsTable.ContainsKey(skill_id))
        {
            return this.m_mapMonsterSkillsTable[skill_id];
        }
        Debug.LogError("没有找到技能表 " + skill_id);
        return null;
    }
    public SkillDebuffTable GetSkillDebuffTable(int id, int level)
    {
        // Composite key: id 3 at level 2 becomes "3_2", the same format the loader builds.
        string key = id + "_" + level;
        if (this.m_mapControlSkillTable.ContainsKey(key))
        {
            return this.m_mapControlSkillTable[key];
        }
        Debug.LogError("Can't found m_mapControlSkillTable " + key);
        return null;
    }
    public PartnerStarEffectTable GetPartnerStarEffectTable(int id)
    {
        if (this.m_mapPartnerStarEffectTable.ContainsKey(id))
        {
            return this.m_mapPartnerStarEffectTable[id];
        }
        Debug.LogError("Cannot find partner star effect table " + id);
        return null;
    }
    public PassiveSkillTable GetPassiveSkillTable(int id)
    {
        if (this.m_mapPassiveSkillTable.ContainsKey(id))
        {
            return this.m_mapPassiveSkillTable[id];
        }
        Debug.LogError("Cannot find passive skill table " + id);
        return null;
    }
    public void CreateControlSkillTable(JSONNode dat)
    {
        this.m_mapControlSkillTable.Clear();
        for (int i = 0; i < dat.Count; i++)
        {
            JSONNode node = dat[i];
            SkillDebuffTable skillDebuffTable = new SkillDebuffTable();
            skillDebuffTable.Create(node);
            // Duplicate id/level pairs keep the first row; later ones are dropped without a log.
            if (!this.m_mapControlSkillTable.ContainsKey(skillDebuffTable.ID + "_" + skillDebuffTable.Level))
            {
                this.m_mapControlSkillTable.Add(skillDebuffTable.ID + "_" + skillDebuffTable.Level, skillDebuffTable);
            }
        }
    }
    public void CreateMonsterSkillsTable(JSONNode dats)
    {
        this.m_mapMonsterSkillsTable.Clear();
        for (int i = 0; i < dats.Count; i++)
        {
            JSONNode dat = dats[i];
            MonsterSkillsTable monsterSkillsTable = new MonsterSkillsTable();
            monsterSkillsTable.Create(dat);
            // Dictionary.Add throws on a repeated ID, which stops the load with the earlier rows
            // already stored.
            this.m_mapMonsterSkillsTable.Add(monsterSkillsTable.ID, monsterSkillsTable);
        }
    }
    public void CreateBattle55PositionTable(JSONNode dats)
    {
        // Clears first, so calling again replaces rows rather than appending them.
        this.m_lstBattle55PositionTable.Clear();
        for (int i = 0; i < dats.Count; i++)
        {
            JSONNode dat = dats[i];
            NewBattle55PositionTable newBattle55PositionTable = new NewBattle55PositionTable();
            newBattle55PositionTable.Create(dat);
            this.m_lstBattle55PositionTable.Add(newBattle55PositionTable);
        }
    }
    public void CreateEffectTable(JSONNode dat)
    {
        // Uses a fresh dictionary rather than Clear, so the map exists even if every row fails.
        this.m_mapEffects = new Dictionary<int, BattleEffectTable>();
        for (int i = 0; i < dat.Count; i++)
        {
            // Each row is parsed inside its own try. A bad row or a repeated EffectID is logged
            // with its index and skipped while loading continues.
            try
            {
                JSONNode node = dat[i];
                BattleEffectTable battleEffectTable = new BattleEffectTable();
                battleEffectTable.Create(node);
                this.m_mapEffects.Add(battleEffectTable.EffectID, battleEffectTable);
            }
            catch (Exception ex)
            {
                Debug.Log(ex + " Index" + i);
            }
        }
    }
    public void CreatePartnerStarEffectTable(JSONNode dats)
    {
        this.m_mapPartnerStarEffectTable.Clear();
        for (int i = 0; i < dats.Count; i++)
        {
            JSONNode dat = dats[i];
            PartnerStarEffectTable partnerStarEffectTable = new PartnerStarEffectTable();
            partnerStarEffectTable.Create(dat);
            // A repeated ID throws here, as in the skills table.
            this.m_mapPartnerStarEffectTable.Add(partnerStarEffectTable.ID, partnerStarEffectTable);
        }
    }
    public void CreatePassiveSkillTable(JSONNode dats)
    {
        this.m_mapPassiveSkillTable.Clear();
        for (int i = 0; i < dats.Count; i++)
        {
            JSONNode dat = dats[i];
            PassiveSkillTable passiveSkillTable = new PassiveSkillTable();
            passiveSkillTable.Create(dat);
            // Same duplicate rule: Add throws on a repeated ID.
            this.m_mapPassiveSkillTable.Add(passiveSkillTable.ID, passiveSkillTable);
        }
    }
}
