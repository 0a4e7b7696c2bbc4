/*
 * Holds one monster's data values and its changing battle state. Create fills the fields from one
 * JSON object, and Init must follow it: Init resets the current stats to the data values, sets
 * anger to 0 and empties the buff and debuff lists. The battle then reads and writes the current
 * values through the getters and setters. Skills and passives are stored only as ids; GetSkill and
 * the passive queries look their rows up in the BattleTableManager singleton, so those tables must
 * exist before these calls. Passive ids decode as type * 1000 + parameter.
 */
using System.Collections.Generic;
using Game.Base;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A monster in battle, made from one JSON object. Df values are the data; Init copies them to the
/// Cr values that the battle changes.
/// </summary>
public class BattleMonster : IBattleMonster
{
    private string m_strBattleID;
    private int m_iTid;
    private string m_strName;
    private string m_strFbx;
    private string m_strIcon;
    private int m_iLevel;
    private int m_iStarLevel;
    private MonsterCardQuality m_cQuality;
    private int m_iMonsterType;
    private int m_iMegaLevel;
    private float m_fScale;
    private float m_fYEffect;
    private bool m_bIndividualMax;
    private int m_iSpcPropsTid;
    private int m_iCombatPower;

    /// <summary>
    /// A long, but Create fills it through AsInt, so it starts within int range.
    /// </summary>
    private long m_lDfMaxHp;
    private int m_iDfAttack;
    private int m_iDfSpcAttack;
    private int m_iDfDefence;
    private int m_iDfSpcDefence;
    private int m_iDfSpeed;
    private int m_iDfMaxAnger;

    /// <summary>
    /// Current values that the battle changes through the setters; Init sets both m_lCrHp and
    /// m_lCrMaxHp to the data max hp.
    /// </summary>
    private long m_lCrHp;
    private long m_lCrMaxHp;
    private int m_iCrAttack;
    private int m_iCrSpcAttack;
    private int m_iCrDefence;
    private int m_iCrSpcDefence;
    private int m_iCrSpeed;
    private int m_iCrMaxAnger;
    /// <summary>
    /// SetCrAnger stores any value it is given; nothing here bounds it by m_iCrMaxAnger, so callers
    /// keep any limit.
    /// </summary>
    private int m_iCrAnger;

    /// <summary>
    /// Fixed after Create: no setter changes them and Init leaves them alone, so the Get...Buff
    /// getters return the data values as they were read.
    /// </summary>
    private float m_fHitRate;
    private float m_fCritRate;
    private float m_fDodgeRate;
    private float m_fCritDerate;
    private int m_iDamageAdd;
    private int m_iDamageReduce;
    private float m_fNobilityAttackRate;
    private float m_fNobilityDefenceRate;

    /// <summary>
    /// Not read from the JSON; the battle sets these through the setters, and m_cAngle starts as
    /// the identity rotation.
    /// </summary>
    private BattleDir m_cDir;
    private int m_iBattlePos;
    private Quaternion m_cAngle = Quaternion.identity;
    private Vector3 m_cDfPosition;
    /// <summary>
    /// The two positions are only stored; nothing here moves one toward the other.
    /// </summary>
    private Vector3 m_cCrPosition;

    // index 0 is the normal skill, 1 the special one
    private List<int> m_lstSkillIDs = new List<int>();
    /// <summary>
    /// Keyed by skill id; if the data repeats an id, the list holds it twice and this map keeps the
    /// later level.
    /// </summary>
    private Dictionary<int, int> m_mapSkillLevels = new Dictionary<int, int>();
    /// <summary>
    /// Each passive query searches this list in order, so when ids share a type, the first one
    /// listed decides.
    /// </summary>
    private List<int> m_lstPassives = new List<int>();

    /// <summary>
    /// Both lists allow the same effect to be added twice; Init empties them.
    /// </summary>
    private List<AbstractBuff> m_lstBuffs = new List<AbstractBuff>();
    private List<AbstractDebuff> m_lstDebuffs = new List<AbstractDebuff>();

    /// <summary>
    /// A missing key reads as 0.
    /// </summary>
    public void Create(JSONNode dat)
    {
        m_strBattleID = (string)dat["id"];
        m_iTid = dat["tid"].AsInt;
        m_strName = (string)dat["name"];
        m_strFbx = (string)dat["fbx"];
        m_strIcon = (string)dat["icon"];
        m_iLevel = dat["level"].AsInt;
        m_iStarLevel = dat["star"].AsInt;
        // Any number is cast to the enum without a check; a missing key gives quality 0.
        m_cQuality = (MonsterCardQuality)dat["quality"].AsInt;
        m_iMonsterType = dat["type"].AsInt;
        m_iMegaLevel = dat["mega"].AsInt;
        m_fScale = dat["scale"].AsFloat;
        m_fYEffect = dat["yEffect"].AsFloat;
        m_lDfMaxHp = dat["hp"].AsInt;
        m_iDfAttack = dat["attack"].AsInt;
        m_iDfSpcAttack = dat["spcAttack"].AsInt;
        m_iDfDefence = dat["defence"].AsInt;
        m_iDfSpcDefence = dat["spcDefence"].AsInt;
        m_iDfSpeed = dat["speed"].AsInt;
        m_iDfMaxAnger = dat["anger"].AsInt;
        m_fHitRate = dat["hitRate"].AsFloat;
        m_fCritRate = dat["critRate"].AsFloat;
        m_fDodgeRate = dat["dodgeRate"].AsFloat;
        m_fCritDerate = dat["critDerate"].AsFloat;
        m_iDamageAdd = dat["damageAdd"].AsInt;
        m_iDamageReduce = dat["damageReduce"].AsInt;
        m_fNobilityAttackRate = dat["nobilityAttack"].AsFloat;
        m_fNobilityDefenceRate = dat["nobilityDefence"].AsFloat;
        // Any nonzero number counts as true; a missing key or 0 gives false.
        m_bIndividualMax = dat["individualMax"].AsInt != 0;
        m_iSpcPropsTid = dat["spcProps"].AsInt;
        m_iCombatPower = dat["power"].AsInt;

        // A missing or non-array key gives Count 0, so the monster gets no skills or passives.
        JSONNode skills = dat["skills"];
        for (int i = 0; i < skills.Count; i++)
        {
            int skill_id = skills[i]["id"].AsInt;
            // Create appends without clearing, so calling it twice on one monster doubles the
            // skill and passive lists and shifts nothing at indexes 0 and 1.
            m_lstSkillIDs.Add(skill_id);
            m_mapSkillLevels[skill_id] = skills[i]["level"].AsInt;
        }
        JSONNode passives = dat["passives"];
        for (int i = 0; i < passives.Count; i++)
        {
            m_lstPassives.Add(passives[i].AsInt);
        }
    }

    public void Init()
    {
        // Hp starts full; if Create has not run, every value copied here is 0.
        m_lCrMaxHp = m_lDfMaxHp;
        m_lCrHp = m_lDfMaxHp;
        m_iCrAttack = m_iDfAttack;
        m_iCrSpcAttack = m_iDfSpcAttack;
        m_iCrDefence = m_iDfDefence;
        m_iCrSpcDefence = m_iDfSpcDefence;
        m_iCrSpeed = m_iDfSpeed;
        m_iCrMaxAnger = m_iDfMaxAnger;
        m_iCrAnger = 0;
        // Dropping every effect lets Init reset a monster for a new start with no effects carried
        // over.
        ClearBuff();
        ClearDebuff();
    }

    public void SetBattleIndex(int pos)
    {
        m_iBattlePos = pos;
    }

    public BattleDir GetBattleDir()
    {
        return m_cDir;
    }

    public void SetBattleDir(BattleDir dir)
    {
        m_cDir = dir;
    }

    public string GetBattleID()
    {
        return m_strBattleID;
    }

    public int GetBattlePos()
    {
        return m_iBattlePos;
    }

    public Quaternion GetAngle()
    {
        return m_cAngle;
    }

    public void SetAngle(Quaternion angle)
    {
        m_cAngle = angle;
    }

    public Vector3 GetDfPosition()
    {
        return m_cDfPosition;
    }

    public void SetDfPosition(Vector3 v)
    {
        m_cDfPosition = v;
    }

    public Vector3 GetCrPosition()
    {
        return m_cCrPosition;
    }

    public void SetCrPosition(Vector3 v)
    {
        m_cCrPosition = v;
    }

    public float GetScale()
    {
        return m_fScale;
    }

    public float GetYEffect()
    {
        return m_fYEffect;
    }

    public long GetCrHp()
    {
        return m_lCrHp;
    }

    public void SetCrHp(long hp)
    {
        m_lCrHp = hp;
    }

    public long GetCrMaxHp()
    {
        return m_lCrMaxHp;
    }

    public void SetCrMaxHp(long max_hp)
    {
        m_lCrMaxHp = max_hp;
    }

    public long GetDfMaxHp()
    {
        return m_lDfMaxHp;
    }

    public int GetCrAttack()
    {
        return m_iCrAttack;
    }

    public void SetCrAttack(int att)
    {
        m_iCrAttack = att;
    }

    public int GetDfAttack()
    {
        return m_iDfAttack;
    }

    public int GetCrSpcAttack()
    {
        return m_iCrSpcAttack;
    }

    public void SetCrSpcAttack(int spc_att)
    {
        m_iCrSpcAttack = spc_att;
    }

    public int GetDfSpcAttack()
    {
        return m_iDfSpcAttack;
    }

    public int GetCrDefence()
    {
        return m_iCrDefence;
    }

    public void SetCrDefence(int def)
    {
        m_iCrDefence = def;
    }

    public int GetDfDefence()
    {
        return m_iDfDefence;
    }

    public int GetCrSpcDefence()
    {
        return m_iCrSpcDefence;
    }

    public void SetCrSpcDefence(int spc_defence)
    {
        m_iCrSpcDefence = spc_defence;
    }

    public int GetDfSpcDefence()
    {
        return m_iDfSpcDefence;
    }

    public int GetCrSpeed()
    {
        return m_iCrSpeed;
    }

    public void SetCrSpeed(int sp)
    {
        m_iCrSpeed = sp;
    }

    public int GetDfSpeed()
    {
        return m_iDfSpeed;
    }

    public int GetDfMaxAnger()
    {
        return m_iDfMaxAnger;
    }

    public void SetCrMaxAnger(int anger)
    {
        m_iCrMaxAnger = anger;
    }

    public int GetCrMaxAnger()
    {
        return m_iCrMaxAnger;
    }

    public int GetCrAnger()
    {
        return m_iCrAnger;
    }

    public void SetCrAnger(int anger)
    {
        m_iCrAnger = anger;
    }

    public int GetCombatPower()
    {
        return m_iCombatPower;
    }

    public string GetIcon()
    {
        return m_strIcon;
    }

    public int GetStarLevel()
    {
        return m_iStarLevel;
    }

    public int GetLevel()
    {
        return m_iLevel;
    }

    public int GetTID()
    {
        return m_iTid;
    }

    public int GetMonsterType()
    {
        return m_iMonsterType;
    }

    public int GetMegaLevel()
    {
        return m_iMegaLevel;
    }

    public string GetFbx()
    {
        return m_strFbx;
    }

    public MonsterCardQuality GetQuality()
    {
        return m_cQuality;
    }

    public bool IsIndividualMax()
    {
        return m_bIndividualMax;
    }

    public int GetSpcPropsTid()
    {
        return m_iSpcPropsTid;
    }

    public float GetHitRateBuff()
    {
        return m_fHitRate;
    }

    public float GetCritRateBuff()
    {
        return m_fCritRate;
    }

    public int GetDamageAdd()
    {
        return m_iDamageAdd;
    }

    public float GetDodgeRateBuff()
    {
        return m_fDodgeRate;
    }

    public float GetCritDerateBuff()
    {
        return m_fCritDerate;
    }

    public int GetDamageReduce()
    {
        return m_iDamageReduce;
    }

    public float GetNobilityAttackRate()
    {
        return m_fNobilityAttackRate;
    }

    public float GetNobilityDefenceRate()
    {
        return m_fNobilityDefenceRate;
    }

    public int GetSkillLevel(int skill_id)
    {
        int level;
        // A skill id that the monster does not have gives level 0.
        return m_mapSkillLevels.TryGetValue(skill_id, out level) ? level : 0;
    }

    /// <summary>
    /// 0 when the monster has no skill at that index.
    /// </summary>
    public int GetSkillID(int index)
    {
        return index < m_lstSkillIDs.Count ? m_lstSkillIDs[index] : 0;
    }

    /// <summary>
    /// Built from the skills table row and the monster's level of the skill.
    /// </summary>
    public MonsterSkill GetSkill(int skill_id)
    {
        // The row is looked up on every call, so each call returns a new MonsterSkill; there is no
        // row for the id, null comes back.
        MonsterSkillsTable table = Sington<BattleTableManager>.GetInstance().GetMonsterSkillsTable(skill_id);
        if (table == null)
        {
            return null;
        }
        MonsterSkill skill = new MonsterSkill();
        skill.Tid = table.ID;
        skill.Name = table.Name;
        skill.Icon = table.Icon;
        skill.AttackType = table.HitType;
        skill.Level = GetSkillLevel(skill_id);
        skill.AttackCount = table.AttackCount;
        skill.BaseDamage = table.HurtBase;
        // Special only when the id equals the second listed skill. For skills [101, 205],
        // GetSkill(205) is Special and GetSkill(101) Normal. With one skill, GetSkillID(1) is 0,
        // so each nonzero id is Normal.
        skill.SkillType = skill_id == GetSkillID(1) ? SkillType.Special : SkillType.Normal;
        skill.HitRate = table.HitRate;
        skill.ExpandEffectTid = (int)table.ExpandType;
        skill.ExpandEffectRate = table.ExpandRate;
        skill.TargetType = table.TargetType;
        return skill;
    }

    public void AddDebuff(AbstractDebuff debuff)
    {
        // Duplicates are kept; RemoveDebuff takes out only one of them.
        m_lstDebuffs.Add(debuff);
    }

    public void RemoveDebuff(AbstractDebuff debuff)
    {
        // Removes only the first equal entry; an absent debuff leaves the list unchanged.
        m_lstDebuffs.Remove(debuff);
    }

    public void ClearDebuff()
    {
        m_lstDebuffs.Clear();
    }

    public int GetTotalDebuffCount()
    {
        // Counts debuffs of every type together.
        return m_lstDebuffs.Count;
    }

    public void AddBuff(AbstractBuff buff)
    {
        m_lstBuffs.Add(buff);
    }

    public void RemoveBuff(AbstractBuff buff)
    {
        m_lstBuffs.Remove(buff);
    }

    public void ClearBuff()
    {
        m_lstBuffs.Clear();
    }

    /// <summary>
    /// A new list, so the caller may remove debuffs while it walks it.
    /// </summary>
    public List<T> GetDebuff<T>(DebuffType debuff_type)
    {
        List<T> lst = new List<T>();
        foreach (AbstractDebuff debuff in m_lstDebuffs)
        {
            if (debuff.GetDebuffType() == debuff_type)
            {
                // The cast throws InvalidCastException if a debuff of that type is not a T, so T
                // must match the class used for the type.
                lst.Add((T)(object)debuff);
            }
        }
        return lst;
    }

    public List<T> GetBuff<T>(BuffType buff_type)
    {
        List<T> lst = new List<T>();
        foreach (AbstractBuff buff in m_lstBuffs)
        {
            if (buff.GetBuffType() == buff_type)
            {
                // As in GetDebuff, a buff of that type that is not a T makes the cast throw.
                lst.Add((T)(object)buff);
            }
        }
        return lst;
    }

    /// <summary>
    /// Passive skill ids are type * 1000 + parameter; null when the monster has none of the type.
    /// </summary>
    private PassiveSkillTable GetPassive(PassiveSkillType type, int param)
    {
        // For a type whose value is 3 and parameter 12 the id is 3012; only an exact match in the
        // list counts.
        int passive_id = (int)type * 1000 + param;
        if (!m_lstPassives.Contains(passive_id))
        {
            return null;
        }
        // Still null if the passive table has no row for the id.
        return Sington<BattleTableManager>.GetInstance().GetPassiveSkillTable(passive_id);
    }

    private bool HasPassiveType(PassiveSkillType type)
    {
        foreach (int passive_id in m_lstPassives)
        {
            // Integer division drops the parameter, so 3012 / 1000 gives 3; this decodes only
            // while parameters stay below 1000.
            if (passive_id / 1000 == (int)type)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsDebuffImmune(int debuff_type)
    {
        // The debuff type is the parameter, and only that exact id counts; a passive of this kind
        // for another debuff type does not.
        return m_lstPassives.Contains((int)PassiveSkillType.DebuffImmune * 1000 + debuff_type);
    }

    public float IsTypeAttackWeaken(int attack_type)
    {
        PassiveSkillTable passive = GetPassive(PassiveSkillType.TypeAttackWeaken, attack_type);
        // The table's Rate is a percent, so a Rate of 30 gives 0.3; no matching passive gives 0.
        return passive != null ? passive.Rate / 100f : 0;
    }

    public bool IsTypeAttackImmune(int attack_type)
    {
        return m_lstPassives.Contains((int)PassiveSkillType.TypeAttackImmune * 1000 + attack_type);
    }

    public bool IsCritImmune()
    {
        // Any parameter counts: the passive's type alone decides.
        return HasPassiveType(PassiveSkillType.CritImmune);
    }

    public bool IsCanDamageUp()
    {
        return HasPassiveType(PassiveSkillType.DamageUp);
    }

    public float IsTypeAttackHeal(int attack_type)
    {
        PassiveSkillTable passive = GetPassive(PassiveSkillType.TypeAttackHeal, attack_type);
        // As in IsTypeAttackWeaken: a Rate of 50 gives 0.5, and no matching passive gives 0.
        return passive != null ? passive.Rate / 100f : 0;
    }

    /// <summary>
    /// The DebuffType parameter of a MeleeAttackedEffect passive, else 0.
    /// </summary>
    public int HasMeleeAttackedEffect()
    {
        foreach (int passive_id in m_lstPassives)
        {
            if (passive_id / 1000 == (int)PassiveSkillType.MeleeAttackedEffect)
            {
                // The first matching passive in list order wins; with the type's value 5, id 5004
                // gives 4. A parameter of 0 can't be told apart from having no such passive.
                return passive_id % 1000;
            }
        }
        return 0;
    }

    public string GetDebug()
    {
        // Gives one line such as "id name dir pos 2 hp 80/100 anger 3" with the current values,
        // for logs.
        return m_strBattleID + " " + m_strName + " " + m_cDir + " pos " + m_iBattlePos + " hp " + m_lCrHp + "/" + m_lCrMaxHp + " anger " + m_iCrAnger;
    }
}
