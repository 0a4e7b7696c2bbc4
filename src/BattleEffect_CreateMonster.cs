/*
 * Plays the monster-appearance effect in the scene and drives the spawn through its callbacks. At
 * index 0 it creates the monster object, sets a small raised start pose, calls TweenCreate, and
 * adds a per-type mega effect at mega level 10. At -2 it sets the final position and scale
 * directly.
 */
using UnityEngine;

public class BattleEffect_CreateMonster : AbstractBattleEffect
{
    private GameObject m_cMonsterObj;

    public BattleEffect_CreateMonster(BattleEffectControl ctrl)
        : base(ctrl)
    {

    }

    public void Create(AbstractBattle battle, object arg)
    {
        IBattleMonster monster = (IBattleMonster)arg;
        // The monster itself is passed as arg, so it comes back to OnEffectAction through the
        // prefab callback.
        base.Create_Old(BattleDefine.BATTLE_ANIMATION_MONSTER_CREATE, battle, battle.GetSceneObj().transform, monster.GetCrPosition(), monster.GetAngle(), arg);
    }

    protected override void OnEffectAction(int index, object arg)
    {
        IBattleMonster monster = (IBattleMonster)arg;
        if(index == 0)
        {
            m_cMonsterObj = m_cBattle.CreateMonster(monster);
            if (m_cMonsterObj == null)
            {
                Debug.LogError("创建怪没有成功 " + monster.GetDebug());
                return;
            }
            // An object that already carries an iTween skips the start pose and TweenCreate.
            if(m_cMonsterObj.GetComponent<iTween>() == null)
            {
                Vector3 position;
                float scale;
                position = monster.GetDfPosition();
                // The start pose is 1.6 units above the default position, at one tenth of full
                // size.
                m_cBattle.GetAnimationControl().SetPosition(monster, position + new Vector3(0, 1.6f, 0));
                m_cBattle.GetAnimationControl().SetScale(monster, Vector3.one * 0.1f);
                scale = monster.GetScale();
                if (monster.GetBattleDir() == BattleDir.Enemy)
                {
                    // Enemy monsters get 1.3 times their scale, so a scale of 1.0 becomes 1.3.
                    scale *= 1.3f;
                }
                m_cBattle.GetAnimationControl().TweenCreate(scale, m_cMonsterObj);
            }
            if (monster.GetMegaLevel() == 10)
            {
                // The prefab is looked up by monster type. When no asset exists, only the path is
                // logged.
                string path = "Dat/Effect/Mega_effect/mega_" + monster.GetMonsterType();
                Object ob = Resources.Load(path);
                if (ob != null)
                {
                    GameObject obj = GameObject.Instantiate(ob) as GameObject;
                    obj.name = "mega_" + monster.GetMonsterType();
                    obj.transform.parent = m_cMonsterObj.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                }
                else
                {
                    Debug.Log("effect_path = " + path);
                }
            }
        }

        // Uses the same 1.3 enemy factor as the tween target, so the monster ends at its default
        // position and full scale.
        if(index == -2)
        {
            Vector3 position;
            float scale;
            position = monster.GetDfPosition();
            scale = monster.GetScale();
            if (monster.GetBattleDir() == BattleDir.Enemy)
            {
                scale *= 1.3f;
            }
            m_cBattle.GetAnimationControl().SetPosition(monster, position);
            m_cBattle.GetAnimationControl().SetScale(monster, Vector3.one * scale);
        }
    }

    public override BattleEffectCreatorType GetEffectCreatorType()
    {
        return BattleEffectCreatorType.CreateMonster;
    }
}
