/*
 * Plays the monster-removal effect at the monster's current position and angle. The monster's
 * scene object is passed as the callback argument: at index -1 it gets TweenDied, and at -2 it is
 * destroyed.
 */
using UnityEngine;

public class BattleEffect_MonsterDied : AbstractBattleEffect
{
    private BattleDir m_cDir;
    private int m_iBattlePos;

    public BattleEffect_MonsterDied(BattleEffectControl ctrl)
        : base(ctrl)
    {

    }

    public void Create(AbstractBattle battle, IBattleMonster monster)
    {
        m_cDir = monster.GetBattleDir();
        m_iBattlePos = monster.GetBattlePos();

        Vector3 position = monster.GetCrPosition();
        Quaternion angle = monster.GetAngle();
        // The object is fetched before the effect starts, because the callbacks receive only this
        // reference.
        GameObject mon_obj = battle.GetAnimationControl().GetMonsterObj(monster);
        base.Create_Old(BattleDefine.BATTLE_ANIMATION_MONSTER_REMOVE, battle, battle.GetSceneObj().transform, position, angle, mon_obj);
    }

    protected override void OnEffectAction(int index, object arg)
    {
        if (index == -1)
        {
            m_cBattle.GetAnimationControl().TweenDied((GameObject)arg);
        }
        if (index == -2)
        {
            // The base has already removed this effect from the control, and Unity's Destroy
            // completes at the end of the frame.
            GameObject.Destroy((GameObject)arg);
        }
    }

    public override BattleEffectCreatorType GetEffectCreatorType()
    {
        return BattleEffectCreatorType.DiedMonster;
    }
}
