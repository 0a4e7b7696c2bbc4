/*
 * Creates table-driven effects by id. World-type effects attach to the main scene object at the
 * scene position and given angle. All others attach to the monster's object at the monster
 * position with no rotation. The index callbacks are ignored.
 */
using System;
using UnityEngine;
using Game.Base;

public class BattleEffect_Old : AbstractBattleEffect
{
    public BattleEffect_Old(BattleEffectControl ctrl)
        : base(ctrl)
    {

    }

    public void Create(AbstractBattle battle, IBattleMonster monster, int effect_id, Vector3 scene_pos, Vector3 monster_pos, Quaternion angle)
    {
        BattleEffectTable effect_table = Sington<BattleTableManager>.GetInstance().GetEffect(effect_id);
        // A missing table row, or a path stored as the text "null", means there is no asset, so
        // nothing is created.
        if (effect_table != null && !effect_table.Path.Equals("null"))
        {
            Transform parent;
            if (effect_table.Type == BattleEffectType.SingleInWorld || effect_table.Type == BattleEffectType.MultitudeInWorld)
            {
                parent = battle.GetAnimationControl().GetMainObj().transform;
                base.Create_Old(effect_id, battle, parent, scene_pos, angle, null);
            }
            else
            {
                parent = battle.GetAnimationControl().GetMonsterObj(monster).transform;
                base.Create_Old(effect_id, battle, parent, monster_pos, Quaternion.identity, null);
            }
        }
    }

    protected override void OnEffectAction(int index, object arg)
    {

    }

    public override BattleEffectCreatorType GetEffectCreatorType()
    {
        return BattleEffectCreatorType.Old;
    }
}
