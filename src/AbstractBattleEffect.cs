/*
 * Base for visual battle effects that spawn a prefab and react to the index callbacks its
 * EffectCreatorBase sends. Create_Old loads the prefab from Resources by the effect table's path,
 * parents it, and wires the callback. Effects other than the persistent buff and debuff markers
 * register with the shared BattleEffectControl. Delegate_OnEffectAction unregisters on index -2,
 * which lets the control tell when the running effects are over.
 */
using UnityEngine;
using Game.Base;

public abstract class AbstractBattleEffect
{
    /// <summary>
    /// Shared list owner: this effect is added to it on creation and removed from it on the -2
    /// callback.
    /// </summary>
    private BattleEffectControl m_cControl;
    protected AbstractBattle m_cBattle;
    private float m_fSpeed = 1f;

    /// <summary>
    /// Receives each index the prefab reports, after the base has handled -2.
    /// </summary>
    protected abstract void OnEffectAction(int index, object arg);

    public abstract BattleEffectCreatorType GetEffectCreatorType();

    public AbstractBattleEffect(BattleEffectControl ctrl)
    {
        m_cControl = ctrl;
    }

    /// <summary>
    /// The arg is handed to the prefab callback untouched and comes back as the arg of
    /// OnEffectAction.
    /// </summary>
    protected void Create_Old(int effect_id, AbstractBattle battle, Transform parent, Vector3 pos, Quaternion angle, object arg)
    {
        m_cBattle = battle;
        BattleEffectTable effect_table = Sington<BattleTableManager>.GetInstance().GetEffect(effect_id);

        // Buff and debuff markers stay on the monster. A child already named with this id means
        // the marker is present, so a second copy is never spawned.
        if(effect_id == BattleDefine.BATTLE_EFFECT_BUFF_REFLECT
            || effect_id == BattleDefine.BATTLE_EFFECT_BUFF_ATTACK_UP
            || effect_id == BattleDefine.BATTLE_EFFECT_BUFF_DEFENCE_UP
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_SEAL
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_POISON
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_FROZEN
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_STUN
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_SLEEP
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_TIMEPAUSE
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_CONFUSED
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN2
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN
            || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN2)
        {
            if(parent.FindChild(effect_id+"") != null)
            {
                return;
            }
        }

        GameObject obj = GameObject.Instantiate(Resources.Load(effect_table.Path)) as GameObject;
        // Naming the object with the id is what the duplicate check above finds through FindChild.
        obj.name = effect_id + "";
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = pos;
        obj.transform.localRotation = angle;
        obj.transform.localScale = Vector3.one;
        if(m_cBattle.DebugMode)
            Debug.Log("effect_id " + effect_id); 

        EffectCreatorBase effect = obj.GetComponent<EffectCreatorBase>();
        // Without this component no callback is wired, so this class never calls OnEffectAction or
        // RemoveBattleEffect for the object.
        if (effect != null)
        {
            effect.SetTriggerActionDelegate(Delegate_OnEffectAction, arg);
            if(effect.ExtendMonsterScale)
            {
                // Only the x component of the parent's local scale is copied.
                effect.Scale = parent.localScale.x;
            }
        }
        // The same marker ids are kept out of the control's list, so IsEffectEnd never waits on
        // them.
        if (effect_id != BattleDefine.BATTLE_EFFECT_BUFF_REFLECT &&
            effect_id != BattleDefine.BATTLE_EFFECT_BUFF_ATTACK_UP &&
            effect_id != BattleDefine.BATTLE_EFFECT_BUFF_DEFENCE_UP &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_SEAL &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_POISON &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_FROZEN &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_STUN &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_SLEEP &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_TIMEPAUSE &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_CONFUSED &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN2 &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN &&
            effect_id != BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN2)
        {
            m_cControl.AddBattleEffect(this);
        }
    }

    /// <summary>
    /// Index -2 takes the effect out of the control before the subclass handles that same index.
    /// For a marker effect that was never added, the Remove call just finds nothing.
    /// </summary>
    private void Delegate_OnEffectAction(int index, object arg)
    {
        if (index == -2)
        {
            m_cControl.RemoveBattleEffect(this);
        }
        this.OnEffectAction(index, arg);
    }
}
