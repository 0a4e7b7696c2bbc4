/// <summary>
/// Result record for one attack. No array is allocated here, so every array field is null until
/// something sizes and fills it.
/// </summary>
public class RoundHitState
{
    public IBattleMonster Attacker;             // 攻击者
    public IBattleMonster[] Defencer;           // 被攻击者

    /// <summary>
    /// This is an int, not a bool. By its note, 1 means the attacker was stunned and 0 means it was
    /// not.
    /// </summary>
    public int IsCannotAttack = 0;              // 攻击是否被晕眩1是

    public bool IsNoEffect = false;             // 攻击者是否进入待机状态

    public bool IsDefMonsterDied = false;       // 防御者是否死亡
    public bool IsAtkMonsterDied = false;       // 攻击者是否死亡

    public MonsterSkillRange SkillRange;        // 技能范围

    public bool AddAttackAnger = true;          // 增加怒气
    public int AddKillAngerCount = 0;           // 杀死怪物增加怒气数
    public bool ClearAnger = false;             // 攻击是否清空怒气

    public MonsterAttackAnimation AttackerAnimation;

    public UnityEngine.Vector3 MovePosition;
    public int SkillID;

    public bool[,] IsHit;                       // 记录技能命中 // 单人 3 次，群限 3 次，群体 1次
    public int[,] Damage;                       // 记录技能伤害 // 单人 3 次，群限 3 次，群体 1次
    public int[,] ComboDamage;                  // 记录技能合击伤害 // 单人 3 次，群限 3 次，群体 1次
    public int[] BurnDamage;                    // 记录灼烧伤害
    public bool[,] Critical;                    // 记录暴击
    public float[,] Restrain;                   // 记录相克效果
    public float[,] Delay;                      // 记录此次攻击的敌方受击延时

    public SkillExpandType ExpandType;          // 记录扩展技能类型
    public bool[,] IsExpandSkillWork;           // 是否扩展技能生效

    public bool IsConfusedAttack;                 // 是否撒娇

    public int HurtEffectID;
    public int AttackEffectID;
}
