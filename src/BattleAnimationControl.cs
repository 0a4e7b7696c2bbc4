/*
 * Runs the visual side of a battle under one root object, with the scene and every model parented
 * to it. Update runs once per frame and uses Time.time to advance delayed move-backs, pending
 * moves and scale tweens, then returns finished clips to idle. Two dictionaries keyed by monster
 * hold each model and the last clip started on it. CreateMonster fills both and
 * RemoveMonsterObjReference empties both, so every model key also has a clip entry. Init must run
 * before CreateScene or CreateMonster, because both parent to the root it creates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the battle's main object, the scene and one model per monster, plays the model clips and
/// moves and scales the models over time. A monster may have no model (hidden battles): then only
/// its positions change.
/// </summary>
public class BattleAnimationControl : IBattleAnimationControl
{
    /// <summary>
    /// Seconds a Move takes; 0.15 s after it starts, rate is 0.5 and the model is halfway.
    /// </summary>
    private const float MOVE_TIME = 0.3f;
    /// <summary>
    /// Seconds a scale tween takes, measured the same way as MOVE_TIME.
    /// </summary>
    private const float TWEEN_TIME = 0.3f;

    /// <summary>
    /// Clip names are passed straight to the model's Animation component, which must have clips
    /// with these names.
    /// </summary>
    private const string CLIP_IDLE = "idle";
    private const string CLIP_ATTACK = "attack";
    private const string CLIP_SPC_ATTACK = "spcattack";
    private const string CLIP_HURT = "hurt";
    private const string CLIP_DIED = "died";

    /// <summary>
    /// One model scaling from From to To, started at StartTime.
    /// </summary>
    private class ScaleTweenDat
    {
        public GameObject Obj;
        public Vector3 From;
        public Vector3 To;
        public float StartTime;
    }

    /// <summary>
    /// Root object created by Init; Destroy removes it along with the scene and the models under
    /// it.
    /// </summary>
    private GameObject m_cMainObj;
    private GameObject m_cSceneObj;
    /// <summary>
    /// Holds only monsters whose prefab produced a model, so a lookup can miss for a monster that
    /// is still in the battle.
    /// </summary>
    private Dictionary<IBattleMonster, GameObject> m_mapMonsterObjs = new Dictionary<IBattleMonster, GameObject>();
    // 模型最后播放的动画
    private Dictionary<IBattleMonster, string> m_mapClips = new Dictionary<IBattleMonster, string>();
    /// <summary>
    /// Moves in progress; Move keeps at most one per monster by dropping earlier entries.
    /// </summary>
    private List<MonsterMoveDat> m_lstMoves = new List<MonsterMoveDat>();
    // 等攻击动画结束后再返回
    private List<MonsterMoveDat> m_lstMoveBacks = new List<MonsterMoveDat>();
    private List<ScaleTweenDat> m_lstTweens = new List<ScaleTweenDat>();

    /// <summary>
    /// Must run first, because CreateScene and CreateMonster parent their objects to this root.
    /// </summary>
    public void Init()
    {
        m_cMainObj = new GameObject("Battle");
    }

    public void Update()
    {
        // Iterates over a copy because entries are removed inside the loop. A move-back waits
        // while either attack clip plays, then becomes a Move stamped this frame, so the loop
        // below already lerps it at rate 0.
        foreach (MonsterMoveDat move in new List<MonsterMoveDat>(m_lstMoveBacks))
        {
            if (!IsClipPlaying(move.Monster, CLIP_ATTACK) && !IsClipPlaying(move.Monster, CLIP_SPC_ATTACK))
            {
                m_lstMoveBacks.Remove(move);
                Move(move.Monster, move.TargetPos);
            }
        }
        foreach (MonsterMoveDat move in new List<MonsterMoveDat>(m_lstMoves))
        {
            // Example: StartTime 10.0 and Time.time 10.15 give 0.15 / 0.3 = 0.5.
            float rate = (Time.time - move.StartTime) / MOVE_TIME;
            GameObject obj = GetMonsterObj(move.Monster);
            // The logical position is committed before the Lerp below. The Lerp then runs from the
            // target to the target, and because Vector3.Lerp clamps rate to 1, the model lands
            // exactly there.
            if (rate >= 1)
            {
                move.IsReady = true;
                move.Monster.SetCrPosition(move.TargetPos);
                m_lstMoves.Remove(move);
            }
            if (obj != null)
            {
                // The start point is the monster's logical position, which changes only when the
                // move ends. So the model glides from where it stood when Move was called.
                obj.transform.localPosition = Vector3.Lerp(move.Monster.GetCrPosition(), move.TargetPos, rate);
            }
        }
        foreach (ScaleTweenDat tween in new List<ScaleTweenDat>(m_lstTweens))
        {
            float rate = (Time.time - tween.StartTime) / TWEEN_TIME;
            // A destroyed Unity object compares equal to null, so its tween is dropped and never
            // written to.
            if (tween.Obj == null || rate >= 1)
            {
                m_lstTweens.Remove(tween);
            }
            if (tween.Obj != null)
            {
                tween.Obj.transform.localScale = Vector3.Lerp(tween.From, tween.To, rate);
            }
        }
        // A clip that has ended goes back to idle; died stays.
        foreach (KeyValuePair<IBattleMonster, GameObject> pair in m_mapMonsterObjs)
        {
            // Reading m_mapClips[pair.Key] depends on both dictionaries sharing keys. A model
            // still playing any clip is left alone.
            if (pair.Value != null && pair.Value.animation != null && !pair.Value.animation.isPlaying
                && m_mapClips[pair.Key] != CLIP_DIED)
            {
                pair.Value.animation.Play(CLIP_IDLE);
                m_mapClips[pair.Key] = CLIP_IDLE;
            }
        }
    }

    public GameObject CreateScene(string path)
    {
        // The scene is parented to the root only when the instantiated result casts to a
        // GameObject.
        m_cSceneObj = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        if (m_cSceneObj != null)
        {
            m_cSceneObj.transform.parent = m_cMainObj.transform;
        }
        return m_cSceneObj;
    }

    public GameObject GetMainObj()
    {
        return m_cMainObj;
    }

    /// <summary>
    /// Forgets the model without destroying it, so it stays under the root until Destroy. A move
    /// already queued for this monster still commits its logical position.
    /// </summary>
    public void RemoveMonsterObjReference(IBattleMonster monster)
    {
        m_mapMonsterObjs.Remove(monster);
        m_mapClips.Remove(monster);
    }

    /// <summary>
    /// The monster's model at its position, angle and scale, or null when its prefab is missing.
    /// </summary>
    public GameObject CreateMonster(IBattleMonster monster)
    {
        // When no GameObject results, nothing is recorded. Every later call for this monster then
        // finds no model and changes at most its logical position.
        GameObject obj = GameObject.Instantiate(Resources.Load(monster.GetFbx())) as GameObject;
        if (obj == null)
        {
            return null;
        }
        obj.name = monster.GetBattleID();
        obj.transform.parent = m_cMainObj.transform;
        obj.transform.localPosition = monster.GetCrPosition();
        obj.transform.localRotation = monster.GetAngle();
        obj.transform.localScale = Vector3.one * monster.GetScale();
        m_mapMonsterObjs[monster] = obj;
        // Starting the record at idle keeps the two dictionaries in step.
        m_mapClips[monster] = CLIP_IDLE;
        return obj;
    }

    public GameObject GetMonsterObj(IBattleMonster monster)
    {
        GameObject obj;
        // A null monster is rejected before the lookup, because Dictionary throws on a null key.
        if (monster != null && m_mapMonsterObjs.TryGetValue(monster, out obj))
        {
            return obj;
        }
        return null;
    }

    public T GetMonsterObjScript<T>(IBattleMonster monster) where T : MonoBehaviour
    {
        GameObject obj = GetMonsterObj(monster);
        return obj != null ? obj.GetComponent<T>() : null;
    }

    public void Destroy()
    {
        // Destroying the root also destroys the scene and models parented under it, so the maps
        // and queues are cleared to match.
        GameObject.Destroy(m_cMainObj);
        m_mapMonsterObjs.Clear();
        m_mapClips.Clear();
        m_lstMoves.Clear();
        m_lstMoveBacks.Clear();
        m_lstTweens.Clear();
    }

    /// <summary>
    /// True when no move is pending and every model is idle, dead or standing still.
    /// </summary>
    public bool IsAnimationIdleOrDied()
    {
        // Any queued move or move-back counts as busy, even for a monster that has no model.
        if (m_lstMoves.Count != 0 || m_lstMoveBacks.Count != 0)
        {
            return false;
        }
        foreach (KeyValuePair<IBattleMonster, GameObject> pair in m_mapMonsterObjs)
        {
            string clip = m_mapClips[pair.Key];
            // A clip counts as settled when it is idle or died, or when the recorded clip is no
            // longer playing.
            if (clip == CLIP_IDLE || clip == CLIP_DIED || !IsClipPlaying(pair.Key, clip))
            {
                continue;
            }
            AnimationState state = pair.Value.animation[clip];
            // A clip that is still playing at speed 0 is treated as held still. Any other speed,
            // or a missing state, means the model is busy.
            if (state == null || state.speed != 0)
            {
                return false;
            }
        }
        return true;
    }

    public void LookAt(IBattleMonster monster, Vector3 pos)
    {
        GameObject obj = GetMonsterObj(monster);
        if (obj != null)
        {
            obj.transform.LookAt(pos);
        }
    }

    /// <summary>
    /// Back to the monster's angle and idle, unless it has died.
    /// </summary>
    public void Reset(IBattleMonster monster)
    {
        GameObject obj = GetMonsterObj(monster);
        if (obj == null)
        {
            return;
        }
        obj.transform.localRotation = monster.GetAngle();
        // The index is found here because a model exists, and CreateMonster always records a clip
        // alongside it.
        if (m_mapClips[monster] != CLIP_DIED)
        {
            PlayIdle(monster);
        }
    }

    /// <summary>
    /// The move starts once the monster's attack clip has ended.
    /// </summary>
    public void ReadyToMoveBack(IBattleMonster monster, Vector3 pos)
    {
        // No StartTime is set here; Update calls Move, which stamps the time when the attack clips
        // have ended.
        MonsterMoveDat move = new MonsterMoveDat();
        move.Monster = monster;
        move.TargetPos = pos;
        m_lstMoveBacks.Add(move);
    }

    public void Move(IBattleMonster monster, Vector3 pos)
    {
        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = m_lstMoves.Count - 1; i >= 0; i--)
        {
            if (m_lstMoves[i].Monster == monster)
            {
                m_lstMoves.RemoveAt(i);
            }
        }
        MonsterMoveDat dat = new MonsterMoveDat();
        dat.Monster = monster;
        dat.StartTime = Time.time;
        dat.TargetPos = pos;
        m_lstMoves.Add(dat);
    }

    public void SetPosition(IBattleMonster monster, Vector3 pos)
    {
        GameObject obj = GetMonsterObj(monster);
        if (obj != null)
        {
            obj.transform.localPosition = pos;
        }
    }

    public void SetScale(IBattleMonster monster, Vector3 pos)
    {
        GameObject obj = GetMonsterObj(monster);
        if (obj != null)
        {
            obj.transform.localScale = pos;
        }
    }

    public void TweenCreate(float scale, GameObject monster_obj)
    {
        AddTween(monster_obj, Vector3.one * scale);
    }

    public void TweenDied(GameObject monster_obj)
    {
        AddTween(monster_obj, Vector3.zero);
    }

    private void AddTween(GameObject obj, Vector3 to)
    {
        if (obj == null)
        {
            return;
        }
        ScaleTweenDat tween = new ScaleTweenDat();
        tween.Obj = obj;
        // From is the scale at this moment, so a tween started during another one continues from
        // the current size.
        tween.From = obj.transform.localScale;
        tween.To = to;
        tween.StartTime = Time.time;
        m_lstTweens.Add(tween);
    }

    public void TweenSceneBlack()
    {
        SetSceneBlack(true);
    }

    public void TweenSceneNormal()
    {
        SetSceneBlack(false);
    }

    private void SetSceneBlack(bool is_black)
    {
        if (m_cSceneObj == null)
        {
            return;
        }
        // Looks for a child named black on the scene; without one, both scene tweens do nothing.
        Transform black = m_cSceneObj.transform.FindChild("black");
        if (black != null)
        {
            black.gameObject.SetActive(is_black);
        }
    }

    public void PlayIdle(IBattleMonster _monster)
    {
        Play(_monster, CLIP_IDLE);
    }

    public void PlayAttack(IBattleMonster _monster)
    {
        Play(_monster, CLIP_ATTACK);
    }

    public void PlaySpcAttack(IBattleMonster _monster)
    {
        Play(_monster, CLIP_SPC_ATTACK);
    }

    public void PlayHurt(IBattleMonster _monster)
    {
        Play(_monster, CLIP_HURT);
    }

    public void PlayDied(IBattleMonster _monster)
    {
        Play(_monster, CLIP_DIED);
    }

    private void Play(IBattleMonster monster, string clip)
    {
        GameObject obj = GetMonsterObj(monster);
        // The clip is recorded only when Animation.Play returns true, so a clip the model lacks
        // leaves the previous record in place.
        if (obj != null && obj.animation != null && obj.animation.Play(clip))
        {
            m_mapClips[monster] = clip;
        }
    }

    private bool IsClipPlaying(IBattleMonster monster, string clip)
    {
        GameObject obj = GetMonsterObj(monster);
        return obj != null && obj.animation != null && obj.animation.IsPlaying(clip);
    }
}
