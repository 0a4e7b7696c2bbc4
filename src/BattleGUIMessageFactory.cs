/*
 * Builds the battle messages sent to the GUI and defines their classes. Each static Create_ method
 * allocates a new message, copies its arguments into public fields and returns it, and keeps no
 * state between calls. Every message class implements IGUIMessage and returns one fixed
 * GUIMessageType from GetMessageType. A receiver can use that tag to choose the concrete class
 * before reading its fields. Positions are Unity Vector3 values, and monsters are passed as
 * IBattleMonster references.
 */
#region


#endregion

public class BattleGUIMessageFactory
{
    #region Public Functions

    /// <summary>
    /// Carries only the attack round limit; nothing else is set at battle start.
    /// </summary>
    public static MSG_BattleStart Create_BattleStart(int max_attack_round)
    {
        MSG_BattleStart obj = new MSG_BattleStart();
        obj.MaxAttackRound = max_attack_round;

        return obj;
    }

    /// <summary>
    /// The result data is stored as the reference given, and a null result_dat passes through
    /// unchecked.
    /// </summary>
    public static MSG_BattleEnd Create_BattleEnd(BattleType battle_type, BattleResultDat result_dat)
    {
        MSG_BattleEnd obj = new MSG_BattleEnd();
        obj.BattleType = battle_type;
        obj.ResultDat = result_dat;

        return obj;
    }

    /// <summary>
    /// Side is kept as a plain int, and this factory gives it no meaning.
    /// </summary>
    public static MSG_BattleNewWave Create_BattleNewWave(int round, int max_attack_round, int side)
    {
        MSG_BattleNewWave obj = new MSG_BattleNewWave();
        obj.Round = round;
        obj.MaxAttackRound = max_attack_round;
        obj.Side = side;

        return obj;
    }

    /// <summary>
    /// pos becomes WorldPos, and hit_index follows the encoding noted on MSG_Hurt.HitIndex, so a
    /// three-hit skill would send 2, 2, then 1.
    /// </summary>
    public static MSG_Hurt Create_Hurt(UnityEngine.Vector3 pos, int hit_index, int damage, bool crit, float rate, IBattleMonster attacker, IBattleMonster defence)
    {
        MSG_Hurt obj = new MSG_Hurt();
        obj.WorldPos = pos;
        obj.HitIndex = hit_index;
        obj.Damage = damage;
        obj.Crit = crit;
        obj.Rate = rate;
        obj.AttackMonster = attacker;
        obj.DefenceMonster = defence;

        return obj;
    }

    /// <summary>
    /// Wraps only the monster reference, so any state the GUI shows has to come from that object.
    /// </summary>
    public static MSG_FinalState Create_FinalState(IBattleMonster monster)
    {
        MSG_FinalState obj = new MSG_FinalState();
        obj.Monster = monster;

        return obj;
    }

    public static MSG_Skill Create_Skill(UnityEngine.Vector3 pos, int skill_id)
    {
        MSG_Skill obj = new MSG_Skill();
        obj.SkillID = skill_id;
        obj.Pos = pos;

        return obj;
    }

    /// <summary>
    /// Only a world position is sent; which monsters took part is not in this message.
    /// </summary>
    public static MSG_Combo Create_Combo(UnityEngine.Vector3 world_pos)
    {
        MSG_Combo obj = new MSG_Combo();
        obj.WorldPos = world_pos;

        return obj;
    }

    /// <summary>
    /// Has the same field layout as Create_BuffActive. The two differ only in the effect enum and
    /// the message tag.
    /// </summary>
    public static MSG_DebuffActive Create_DebuffActive(DebuffType debuff_type, UnityEngine.Vector3 world_pos, int damage, IBattleMonster defencer)
    {
        MSG_DebuffActive obj = new MSG_DebuffActive();
        obj.DebuffType = debuff_type;
        obj.WorldPos = world_pos;
        obj.Damage = damage;
        obj.Defencer = defencer;

        return obj;
    }

    public static MSG_BuffActive Create_BuffActive(BuffType buff_type, UnityEngine.Vector3 world_pos, int damage, IBattleMonster defencer)
    {
        MSG_BuffActive obj = new MSG_BuffActive();
        obj.BuffType = buff_type;
        obj.WorldPos = world_pos;
        obj.Damage = damage;
        obj.Defencer = defencer;

        return obj;
    }

    /// <summary>
    /// The constructor already fills AttackRound and MaxRound, and the extra AttackRound assignment
    /// writes the same value again.
    /// </summary>
    public static MSG_BattleAttackRound Create_MSG_BattleAttackRound(int attack_round,int max_round)
    {
        MSG_BattleAttackRound obj = new MSG_BattleAttackRound(attack_round, max_round);
        obj.AttackRound = attack_round;

        return obj;
    }

    /// <summary>
    /// Returns an MSG_CreateBattleEffect that holds only the effect ID, whatever the method name
    /// suggests.
    /// </summary>
    public static MSG_CreateBattleEffect Create_MSG_BattleEffectAudio(int effect_id)
    {
        MSG_CreateBattleEffect obj = new MSG_CreateBattleEffect();
        obj.EffectID = effect_id;

        return obj;
    }


    #endregion
}

#region Battle Message

/// <summary>
/// The only message here with a constructor; every other message is filled through its public
/// fields.
/// </summary>
public class MSG_BattleAttackRound : IGUIMessage
{
    public int AttackRound;
    public int MaxRound;

    public MSG_BattleAttackRound(int attack_round, int max_round)
    {
        AttackRound = attack_round;
        MaxRound = max_round;
    }

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.BattleAttackRound;
    }
}

public class MSG_BattleEnd : IGUIMessage
{
    public BattleType BattleType;
    public BattleResultDat ResultDat;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.BattleEnd;
    }
}

public class MSG_BattleNewWave : IGUIMessage
{
    public int Round;
    public int MaxAttackRound;
    public int Side;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.BattleNewWave;
    }
}

public class MSG_BattleStart : IGUIMessage
{
    public int MaxAttackRound;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.BattleStart;
    }
}

public class MSG_Hurt : IGUIMessage
{
    public UnityEngine.Vector3 WorldPos;
    public int HitIndex; // 点击类型, 0:单次伤害，1:多次伤害的最后一次，2:多次伤害的中间
    public int Damage;

    public bool Crit;
    /// <summary>
    /// Copied as given; nothing here defines its scale.
    /// </summary>
    public float Rate;

    public IBattleMonster AttackMonster;
    public IBattleMonster DefenceMonster;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.Hurt;
    }
}

public class MSG_FinalState : IGUIMessage
{
    public IBattleMonster Monster;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.FinalState;
    }
}

public class MSG_Skill : IGUIMessage
{
    public int SkillID;
    public UnityEngine.Vector3 Pos;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.Skill;
    }
}


public class MSG_Combo : IGUIMessage
{
    public UnityEngine.Vector3 WorldPos;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.Combo;
    }
}

public class MSG_DebuffActive : IGUIMessage
{
    public DebuffType DebuffType;
    public UnityEngine.Vector3 WorldPos;
    public int Damage;
    public IBattleMonster Defencer;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.DebuffActive;
    }
}


public class MSG_BuffActive : IGUIMessage
{
    public BuffType BuffType;
    public UnityEngine.Vector3 WorldPos;
    public int Damage;
    public IBattleMonster Defencer;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.BuffActive;
    }
}

public class MSG_CreateBattleEffect : IGUIMessage
{
    public int EffectID;

    public GUIMessageType GetMessageType()
    {
        return GUIMessageType.CreateBattleEffect;
    }
}

#endregion
