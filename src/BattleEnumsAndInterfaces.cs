/*
 * Declares the shared enums and the interfaces the battle code is written against. IBattleLogic
 * answers rule questions (result, next attacker, targets, damage, anger) given a battle or
 * monsters. IBattleAnimationControl drives scene and monster visuals, and IBattleMonster exposes
 * one fighter's stats, buffs and passive-skill checks. The buff and debuff enums reuse the integer
 * values of SkillExpandType, so an expand type and a buff or debuff of the same kind share one
 * number.
 */
using System.Collections.Generic;
using UnityEngine;
public enum BattleEffectType
{
    SingleInMonster,
    SingleInWorld,
    MultitudeInWorld,
    MultitudeInMonster
}
public enum BattleEffectCreatorType
{
    CreateMonster,
    DiedMonster,
    Old
}
public enum BattlePreviewType
{
    Preview,
    ShowAfterPre,
    ShowWithoutPre
}
/// <summary>
/// Values match SkillExpandType: Combo 5, Clean 7 (ClearDebuff), AddOneAnger 8 and AddTwoAnger 9 by
/// implicit increment, Vampire 12, Reflect 13, WorkUp 17, Harden 19.
/// </summary>
public enum BuffType
{
    Combo = 5,
    Clean = 7,
    AddOneAnger,
    AddTwoAnger,
    Vampire = 12,
    Reflect = 13,
    WorkUp = 17,
    Harden = 19
}
/// <summary>
/// Also numbered like SkillExpandType: Seal 1 through Frozen 4, Burn 6, SubOneAnger 10 and
/// SubTwoAnger 11, Reflect 13, Sleep 14 to Confused 16, Captivate 18, SweetScent 20. Reflect shares
/// 13 with BuffType.Reflect.
/// </summary>
public enum DebuffType
{
    Seal = 1,
    Poison,
    Stun,
    Frozen,
    Burn = 6,
    SubOneAnger = 10,
    SubTwoAnger,
    Reflect = 13,
    Sleep = 14,
    TimePause,
    Confused,
    Captivate = 18,
    SweetScent = 20
}
/// <summary>
/// Monster game objects and their scripts are fetched by the IBattleMonster they were created for.
/// </summary>
public interface IBattleAnimationControl
{
    void Init();
    void Update();
    GameObject CreateScene(string path);
    GameObject GetMainObj();
    void RemoveMonsterObjReference(IBattleMonster monster);
    GameObject CreateMonster(IBattleMonster monster);
    GameObject GetMonsterObj(IBattleMonster monster);
    T GetMonsterObjScript<T>(IBattleMonster monster) where T: MonoBehaviour;
    void Destroy();
    bool IsAnimationIdleOrDied();
    void LookAt(IBattleMonster monster, Vector3 pos);
    void Reset(IBattleMonster monster);
    void Move(IBattleMonster monster, Vector3 pos);
    void ReadyToMoveBack(IBattleMonster monster, Vector3 pos);
    void SetPosition(IBattleMonster monster, Vector3 pos);
    void SetScale(IBattleMonster monster, Vector3 pos);
    void TweenCreate(float scale, GameObject monster_obj);
    void TweenDied(GameObject monster_obj);
    void TweenSceneBlack();
    void TweenSceneNormal();
    void PlayIdle(IBattleMonster _monster);
    void PlayAttack(IBattleMonster _monster);
    void PlaySpcAttack(IBattleMonster _monster);
    void PlayHurt(IBattleMonster _monster);
    void PlayDied(IBattleMonster _monster);
}
internal interface IBattleEffectControl
{
    void CreateSceneEffect();
    void CreateMonsterEffect();
    void Destroy();
}
/// <summary>
/// Most queries receive the AbstractBattle as an argument instead of holding it. Damage, poison and
/// anger calls work on monsters and a skill id.
/// </summary>
public interface IBattleLogic
{
    void Init();
    ExpandSkillLogic GetExpandSkillLogic();
    BattleResult GetBattleResult(AbstractBattle battle);
    bool IsPlayerAlive(AbstractBattle battle);
    bool IsEnemyAlive(AbstractBattle battle);
    IBattleMonster GetNextAttackMonster(AbstractBattle battle);
    bool IsHasMonsterNotAttack(AbstractBattle battle);
    void ResetBattleMonsterRound();
    IBattleMonster[] GetDefenceMonster(AbstractBattle battle, IBattleMonster attacker, int skill_id, bool is_contain_sleep);
    Vector3 GetMoveOffset(float monster_1_scale, float monster_2_scale);
    float GetDamage(int skill_id, IBattleMonster attacker, IBattleMonster defencer, bool is_confused_damage);
    int GetPoisonDamage(int skill_id, IBattleMonster attacker, IBattleMonster defencer);
    int GetMonsterRoundPoisonDamage(IBattleMonster defencer);
    int GetMonsterAttackSkill(IBattleMonster monster, BattleType battle_type);
    void AddAttackAnger(IBattleMonster monster);
    void AddHurtAnger(IBattleMonster monster);
    void AddKillAnger(IBattleMonster monster);
    void ChangeAnger(IBattleMonster monster, int num);
    void CostAnger(int skill_id, IBattleMonster monster);
    RoundHitState GetRoundHitState(AbstractBattle battle);
}
public interface IBattle
{
    string GetBattleID();
    string GetFbx();
}
/// <summary>
/// Stats come in Df and Cr pairs. Only the Cr side and DfPosition have setters, so the other Df
/// values are read-only through this interface. Hp values are long while the other stats are int.
/// </summary>
public interface IBattleMonster
{
    void Init();
    /// <summary>
    /// Battle55 passes a slot number from 1 to 5 here.
    /// </summary>
    void SetBattleIndex(int pos);
    BattleDir GetBattleDir();
    void SetBattleDir(BattleDir dir);
    string GetBattleID();
    int GetBattlePos();
    Quaternion GetAngle();
    void SetAngle(Quaternion angle);
    Vector3 GetDfPosition();
    void SetDfPosition(Vector3 v);
    Vector3 GetCrPosition();
    void SetCrPosition(Vector3 v);
    float GetScale();
    float GetYEffect();
    long GetCrHp();
    void SetCrHp(long hp);
    long GetCrMaxHp();
    void SetCrMaxHp(long max_hp);
    long GetDfMaxHp();
    int GetCrAttack();
    void SetCrAttack(int att);
    int GetDfAttack();
    int GetCrSpcAttack();
    void SetCrSpcAttack(int spc_att);
    int GetDfSpcAttack();
    int GetCrDefence();
    void SetCrDefence(int def);
    int GetDfDefence();
    int GetCrSpcDefence();
    void SetCrSpcDefence(int spc_defence);
    int GetDfSpcDefence();
    int GetCrSpeed();
    void SetCrSpeed(int sp);
    int GetDfSpeed();
    int GetDfMaxAnger();
    void SetCrMaxAnger(int anger);
    int GetCrMaxAnger();
    int GetCrAnger();
    void SetCrAnger(int anger);
    int GetSkillLevel(int skill_id);
    int GetCombatPower();
    string GetIcon();
    int GetStarLevel();
    int GetLevel();
    int GetSkillID(int index);
    MonsterSkill GetSkill(int skill_id);
    int GetTID();
    int GetMonsterType();
    int GetMegaLevel();
    string GetFbx();
    MonsterCardQuality GetQuality();
    bool IsIndividualMax();
    int GetSpcPropsTid();
    float GetHitRateBuff();
    float GetCritRateBuff();
    int GetDamageAdd();
    float GetDodgeRateBuff();
    float GetCritDerateBuff();
    int GetDamageReduce();
    void AddDebuff(AbstractDebuff debuff);
    void RemoveDebuff(AbstractDebuff debuff);
    List<T> GetDebuff<T>(DebuffType debuff_type);
    void ClearDebuff();
    int GetTotalDebuffCount();
    void AddBuff(AbstractBuff buff);
    void RemoveBuff(AbstractBuff buff);
    List<T> GetBuff<T>(BuffType buff_type);
    void ClearBuff();
    float GetNobilityAttackRate();
    float GetNobilityDefenceRate();
    /// <summary>
    /// The passive-skill checks take plain ints for types. IsTypeAttackWeaken and IsTypeAttackHeal
    /// return a float rather than a bool.
    /// </summary>
    bool IsDebuffImmune(int debuff_type);
    float IsTypeAttackWeaken(int attack_type);
    bool IsTypeAttackImmune(int attack_type);
    bool IsCritImmune();
    bool IsCanDamageUp();
    float IsTypeAttackHeal(int attack_type);
    int HasMeleeAttackedEffect();
    string GetDebug();
}
public interface IBattleScene
{
    void Create(string path);
    void Destroy();
    void ToDark();
    void ToNormal();
}
public interface IGUIMessage
{
    GUIMessageType GetMessageType();
}
/// <summary>
/// Each IGUIMessage reports one of these kinds through GetMessageType.
/// </summary>
public enum GUIMessageType
{
    BattleStart,
    BattleNewWave,
    BattleAttackRound,
    Hurt,
    Skill,
    Combo,
    BuffActive,
    DebuffActive,
    BattleEnd,
    CreateBattleEffect,
    FinalState
}
/// <summary>
/// Every query returns a string-keyed dictionary. The Preview methods take the input to preview,
/// such as an exp amount or a list of monster uids.
/// </summary>
public interface IMonsterView
{
    int GetUid();
    Dictionary<string, object> ViewDetail();
    Dictionary<string, object> PreviewExp(int exp);
    Dictionary<string, object> PreviewStarLevel(List<int> player_monster_uid_lst);
    Dictionary<string, object> PreviewBreak();
    Dictionary<string, object> PreviewEvolution(int sun_stone);
}
