/*
 * Creates battle effects and tracks the running ones. The three Create methods each build a new
 * effect object bound to this control. Effects register and unregister themselves here, so
 * IsEffectEnd can tell whether the tracked effects have finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleEffectControl
{
    /// <summary>
    /// Effects are added by AbstractBattleEffect.Create_Old and removed by its -2 callback. Buff
    /// and debuff marker effects never enter this list.
    /// </summary>
    private List<AbstractBattleEffect> m_lstEffects;

    public BattleEffectControl()
    {
        this.m_lstEffects = new List<AbstractBattleEffect>();
    }

    public void AddBattleEffect(AbstractBattleEffect battle_effect)
    {
        this.m_lstEffects.Add(battle_effect);
    }

    public void RemoveBattleEffect(AbstractBattleEffect battle_effect)
    {
        this.m_lstEffects.Remove(battle_effect);
    }

    /// <summary>
    /// When contain_died is true, death effects are ignored. For example, one CreateMonster effect
    /// plus two DiedMonster effects counts 1, giving false, while two DiedMonster effects alone
    /// give true.
    /// </summary>
    public bool IsEffectEnd(bool contain_died)
    {
        if (contain_died == true)
        {
            int effect_count = 0;
            foreach (AbstractBattleEffect item in m_lstEffects)
            {
                if (item.GetEffectCreatorType() != BattleEffectCreatorType.DiedMonster)
                {
                    effect_count++;
                }
            }
            return effect_count == 0;
        }
        else
        {
            return this.m_lstEffects.Count == 0;
        }
    }

    public void Create_CreateMonster(AbstractBattle battle, IBattleMonster monster)
    {
        BattleEffect_CreateMonster create_monster = new BattleEffect_CreateMonster(this);
        create_monster.Create(battle, monster);
    }

    public void Create_MonsterDead(AbstractBattle battle, IBattleMonster monster)
    {
        BattleEffect_MonsterDied monster_dead = new BattleEffect_MonsterDied(this);
        monster_dead.Create(battle, monster);
    }

    public void CreateBattleEffect(int effect_id, AbstractBattle battle, IBattleMonster monster, Vector3 scene_pos, Vector3 monster_pos, Quaternion angle)
    {
        // 老特效创建方法
        BattleEffect_Old effect_old = new BattleEffect_Old(this);
        effect_old.Create(battle, monster, effect_id, scene_pos, monster_pos, angle);
    }
}
