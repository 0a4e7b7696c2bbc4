/// <summary>
/// Data holder for one monster skill, covering its display name and icon, attack count, damage and
/// hit rate, an optional extra effect and its target type. Every property is a bare get and set
/// over its private field, with no validation or derived values, so whatever callers assign is
/// returned unchanged.
/// </summary>
public class MonsterSkill
{
    private int m_iTid;                  //!< 技能TID
    private string m_strName;            //!< 技能名称
    private string m_strIcon;            //!< 技能图标名称
    private MonsterSkillHitType m_cAttackType; //!< 技能分类：Normal, Skill_1, Skill_2, Special
    private int m_iLevel;                //!< 技能默认等级
    private int m_iAttackCount;          //!< 攻击次数
    private int m_iBaseDamage;           //!< 基础伤害

    private SkillType m_cSkillType;      //!< 技能类型：普通物理，普通魔法，技能物理，技能魔法，其他？
    private int m_iHitRate;              //!< 命中率

    private int m_iExpandEffectTid;      //!< 扩展效果ID，目前只定义BUFF与DEBUFF
    /// <summary>
    /// Stored as a float while HitRate is an int; nothing here converts between their scales.
    /// </summary>
    private float m_fExpandEffectRate;   //!< 扩展效果命中率
    private MonsterSkillTargetType m_cTargetType; //!< 目标类型

    public int Tid
    {
        get { return m_iTid; }

        set { m_iTid = value; }
    }

    public string Name
    {
        get { return m_strName; }

        set { m_strName = value; }
    }

    public string Icon
    {
        get { return m_strIcon; }

        set { m_strIcon = value; }
    }

    public MonsterSkillHitType AttackType
    {
        get { return m_cAttackType; }

        set { m_cAttackType = value; }
    }

    public int Level
    {
        get { return m_iLevel; }

        set { m_iLevel = value; }
    }

    public int AttackCount
    {
        get { return m_iAttackCount; }

        set { m_iAttackCount = value; }
    }

    public int BaseDamage
    {
        get { return m_iBaseDamage; }

        set { m_iBaseDamage = value; }
    }

    public SkillType SkillType
    {
        get { return m_cSkillType; }

        set { m_cSkillType = value; }
    }

    public int HitRate
    {
        get { return m_iHitRate; }

        set { m_iHitRate = value; }
    }

    public int ExpandEffectTid
    {
        get { return m_iExpandEffectTid; }

        set { m_iExpandEffectTid = value; }
    }

    public float ExpandEffectRate
    {
        get { return m_fExpandEffectRate; }

        set { m_fExpandEffectRate = value; }
    }


    public MonsterSkillTargetType TargetType
    {
        get { return m_cTargetType; }

        set { m_cTargetType = value; }
    }

    
    #region Override Functions

    /// <summary>
    /// The defaults give a level 1 Normal skill of SkillType.Normal with one attack and base damage
    /// 100. It targets a single enemy and has an empty name and icon. Its hit rate, expand effect
    /// ID and expand rate are all zero.
    /// </summary>
    public MonsterSkill()
    {
        m_iTid = 0;
        m_strName = "";
        m_strIcon = "";
        m_cAttackType = MonsterSkillHitType.Normal;
        m_iLevel = 1;
        m_iAttackCount = 1;
        m_iBaseDamage = 100;
        m_cSkillType = SkillType.Normal;
        m_iHitRate = 0;
        m_iExpandEffectTid = 0;
        m_fExpandEffectRate = 0.0f;
        m_cTargetType = MonsterSkillTargetType.Enemy_Single;
    }


    #endregion
}
