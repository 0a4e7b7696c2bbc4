/*
 * Drives a one-shot visual effect object on a timeline measured from Start. Each frame, Update
 * checks elapsed time against three schedules, for spawning child prefabs, playing Animation
 * components and calling a trigger delegate. Each schedule advances its own index, so each entry
 * fires once and in list order. Schedule times, the particle start delay and the destroy time are
 * all divided by Speed. Particle size, speed and gravity are scaled by Scale at Start and rescaled
 * when Scale changes, and objects in NeedBandObj are reparented at Start and destroyed with this
 * object.
 */
#region

using System;
using System.Collections.Generic;

#endregion

public class EffectCreatorBase : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// index is -1 from Start, the list position for each TriggerActionTime entry, and -2 when the
    /// destroy time is reached.
    /// </summary>
    public delegate void ActionDelegate(int index, object arg);

    public bool CreateTestSphere = false;

    /// <summary>
    /// Seconds before the object destroys itself, divided by Speed; a value of -1 turns
    /// self-destruction off.
    /// </summary>
    public float DestroyTime = 1.0f;

    /// <summary>
    /// Any nonzero value stops all child particles at Start and plays them again once elapsed time
    /// passes Delay / Speed.
    /// </summary>
    public float Delay = 0;

    public bool ExtendMonsterScale = false;

    public float Scale = 1;

    /// <summary>
    /// When set, SetScale also multiplies each particle system's local position.
    /// </summary>
    public bool SacleChangePositon = false;


    // First kind of animation
    public List<UnityEngine.Animation> PlayAnimation;
    /// <summary>
    /// Matched by index to PlayAnimation. Entries fire in list order even if a later time is
    /// smaller, because only the current index is checked.
    /// </summary>
    public List<float> PlayAnimationTime;
    private int m_iCrIndexAnimation = 0;

    // Second kind of animation
    public List<UnityEngine.GameObject> CreateEffectPrefab;
    public List<float> CreateEffectTime;
    private int m_iCurIndexEffect = 0;

    public List<float> TriggerActionTime;
    private int m_iCurIndexTriggerAction = 0;

    public List<UnityEngine.Transform> NeedBandObj;
    /// <summary>
    /// Parallel to NeedBandObj: the path, under this object's parent, of the transform each entry
    /// is attached to.
    /// </summary>
    public List<string> BandParentPath;

    private float m_fStartTime;

    /// <summary>
    /// Scale already applied to the particles; it stays -1 until Start applies Scale.
    /// </summary>
    private float m_fCurScale = -1;
    private float m_fSpeed = 1;

    private bool isStartDelay = false;

    private ActionDelegate TriggerAction;

    private UnityEngine.ParticleSystem[] m_lstParticles;

    private object m_cArg;

    /// <summary>
    /// Write-only. Timings read it every frame, but an animation takes its speed only when it
    /// starts.
    /// </summary>
    public float Speed
    {
        set { m_fSpeed = value; }
    }

    /// <summary>
    /// Set this before Start runs to receive the -1 call; arg is passed back unchanged on every
    /// call.
    /// </summary>
    public void SetTriggerActionDelegate(ActionDelegate method, object arg)
    {
        TriggerAction = method;
        m_cArg = arg;
    }


    private void Start()
    {
        m_fStartTime = UnityEngine.Time.time;
        m_iCurIndexEffect = 0;
        m_iCurIndexTriggerAction = 0;
        m_iCrIndexAnimation = 0;

        // Collected once, so prefabs that Update instantiates later are not affected by SetScale.
        m_lstParticles = transform.GetComponentsInChildren<UnityEngine.ParticleSystem>();

        m_fCurScale = Scale;
        SetScale(m_fCurScale);

        if (NeedBandObj != null)
        {
            for (int i = 0; i < NeedBandObj.Count; i++)
            {
                UnityEngine.Transform obj = NeedBandObj[i];
                string path = BandParentPath[i];
                UnityEngine.Transform parent = gameObject.transform.parent;

                if (parent != null)
                {
                    // Transform.Find returns null when the path is missing, and assigning that
                    // null parent moves the object to the scene root.
                    obj.parent = parent.Find(path);
                }
            }
        }

        if (Delay != 0)
        {
            foreach (UnityEngine.ParticleSystem particle in m_lstParticles)
            {
                particle.Stop();
            }

            isStartDelay = true;
        }
        else
        {
            isStartDelay = false;
        }

        foreach (UnityEngine.Animation anim in PlayAnimation)
        {
            anim.gameObject.SetActive(false);
            anim.Stop();
        }

        if (TriggerAction != null) //攻击开始时调用
        {
            TriggerAction(-1, m_cArg);
        }
    }

    private void OnDestroy()
    {
        if (NeedBandObj != null)
        {
            for (int i = 0; i < NeedBandObj.Count; i++)
            {
                UnityEngine.Transform obj = NeedBandObj[i];
                UnityEngine.Object.Destroy(obj.gameObject);
            }
        }
    }

    private void Update()
    {
        float time = UnityEngine.Time.time - m_fStartTime;

        // Uses a strict greater-than. For example, Delay 0.5 with Speed 2 restarts the particles
        // on the first frame after 0.25 seconds.
        if (isStartDelay && time > Delay / m_fSpeed)
        {
            isStartDelay = false;
            foreach (UnityEngine.ParticleSystem particle in m_lstParticles)
            {
                particle.Play();
            }
        }

        // At most one prefab spawns per frame, so two entries due in the same frame spawn on
        // consecutive frames.
        if (CreateEffectPrefab != null &&
            m_iCurIndexEffect < CreateEffectPrefab.Count &&
            time >= CreateEffectTime[m_iCurIndexEffect] / m_fSpeed)
        {
            UnityEngine.GameObject prefab = CreateEffectPrefab[m_iCurIndexEffect];
            UnityEngine.GameObject effect = UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject;

            effect.transform.parent = gameObject.transform;
            effect.transform.localPosition = UnityEngine.Vector3.zero;
            effect.transform.localScale = UnityEngine.Vector3.one;
            effect.transform.localRotation = UnityEngine.Quaternion.identity;

            m_iCurIndexEffect++;
        }

        if (PlayAnimation != null &&
            m_iCrIndexAnimation < PlayAnimation.Count &&
            time >= PlayAnimationTime[m_iCrIndexAnimation] / m_fSpeed)
        {
            PlayAnimation[m_iCrIndexAnimation].gameObject.SetActive(true);
            foreach (UnityEngine.AnimationState anim in PlayAnimation[m_iCrIndexAnimation])
            {
                anim.speed = m_fSpeed;
            }

            PlayAnimation[m_iCrIndexAnimation].Play();

            m_iCrIndexAnimation++;
        }

        if (TriggerActionTime != null &&
            m_iCurIndexTriggerAction < TriggerActionTime.Count &&
            time >= TriggerActionTime[m_iCurIndexTriggerAction] / m_fSpeed)
        {
            if (TriggerAction != null)
            {
                TriggerAction(m_iCurIndexTriggerAction, m_cArg);
            }
            else
            {
                if (CreateTestSphere)
                {
                    UnityEngine.GameObject go = UnityEngine.GameObject.CreatePrimitive(UnityEngine.PrimitiveType.Sphere);
                    go.layer |= UnityEngine.LayerMask.NameToLayer("Effect");
                }
            }

            m_iCurIndexTriggerAction++;
        }

        // Unity's Destroy takes effect after this frame, so the -2 call and the scale check below
        // still run now.
        if (time >= DestroyTime / m_fSpeed && DestroyTime != -1)
        {
            UnityEngine.Object.Destroy(gameObject);
            if (TriggerAction != null)
            {
                //只调用一次
                TriggerAction(-2, m_cArg);
            }
        }

        // For example, changing Scale from 1 to 2 passes 2, and a later change to 3 passes 1.5,
        // leaving the particles at three times their authored values.
        if (m_fCurScale != Scale)
        {
            // SetScale multiplies, so only the change from the scale already applied is passed.
            SetScale(Scale / m_fCurScale);
            m_fCurScale = Scale;
        }
    }

    /// <summary>
    /// Multiplies rather than sets, so two calls with 2 quadruple the sizes; Start and Update rely
    /// on this by passing ratios.
    /// </summary>
    private void SetScale(float scale)
    {
        if (m_lstParticles != null)
        {
            foreach (UnityEngine.ParticleSystem particle in m_lstParticles)
            {
                particle.startSize *= scale;
                particle.startSpeed *= scale;
                particle.gravityModifier *= scale;
                if (SacleChangePositon)
                {
                    UnityEngine.Transform tr = particle.transform;
                    tr.localPosition *= scale;
                }
            }
        }
        else
        {
            UnityEngine.Debug.Log("ParticleSystem not found");
        }
    }
}
