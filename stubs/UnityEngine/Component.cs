// Stand-in for the Unity engine (UnityEngine): Component, Transform, MonoBehaviour, Animation,
// AnimationState and ParticleSystem, with only the members the battle scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_cGameObject;

        public GameObject gameObject
        {
            get { return m_cGameObject; }
        }

        public Transform transform
        {
            get { return m_cGameObject.transform; }
        }

        /// <summary>
        /// This object's components of type T, then its children's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> lst = new List<T>();
            CollectComponents(transform, lst);
            return lst.ToArray();
        }

        private static void CollectComponents<T>(Transform trans, List<T> lst)
        {
            foreach (Component component in trans.gameObject.Components)
            {
                if (component is T)
                {
                    lst.Add((T)(object)component);
                }
            }
            foreach (Transform child in trans.Children)
            {
                CollectComponents(child, lst);
            }
        }

        /// <summary>
        /// Called on a copy made by Instantiate after its public fields were copied.
        /// </summary>
        internal virtual void OnCloned()
        {
        }
    }

    /// <summary>
    /// Its Start, Update and OnDestroy, public or private, are called by EngineLoop.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool m_bStarted;
    }

    /// <summary>
    /// Local values only; the stand-in keeps no world transform.
    /// </summary>
    public class Transform : Component
    {
        private Transform m_cParent;

        private List<Transform> m_lstChildren = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        internal List<Transform> Children
        {
            get { return m_lstChildren; }
        }

        public Transform parent
        {
            get { return m_cParent; }
            set
            {
                if (m_cParent != null)
                {
                    m_cParent.m_lstChildren.Remove(this);
                }
                m_cParent = value;
                if (value != null)
                {
                    value.m_lstChildren.Add(this);
                }
            }
        }

        /// <summary>
        /// The direct child of that name, or null.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (Transform child in m_lstChildren)
            {
                if (child.gameObject.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks a path of child names separated by '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform trans = this;
            foreach (string part in path.Split('/'))
            {
                trans = trans.FindChild(part);
                if (trans == null)
                {
                    return null;
                }
            }
            return trans;
        }

        /// <summary>
        /// Turns about the up axis to face the point, taken in the parent's space.
        /// </summary>
        public void LookAt(Vector3 target)
        {
            float dx = target.x - localPosition.x;
            float dz = target.z - localPosition.z;
            if (dx == 0 && dz == 0)
            {
                return;
            }
            float angle = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
            localRotation = Quaternion.AngleAxis(angle, new Vector3(0, 1, 0));
        }
    }

    public class AnimationState
    {
        public string name;

        public float length;

        public float speed = 1;
    }

    /// <summary>
    /// Clips and their lengths come from the prefab. Play starts a clip at Time.time; a clip of
    /// length 0 loops, and a clip at speed 0 stands still and never ends.
    /// </summary>
    public class Animation : Component, IEnumerable
    {
        public List<AnimationState> clips;

        private AnimationState m_cPlaying;

        private float m_fStartTime;

        public bool isPlaying
        {
            get { return m_cPlaying != null && IsPlaying(m_cPlaying.name); }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in clips)
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        public bool Play()
        {
            return clips.Count != 0 && Play(clips[0].name);
        }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                return false;
            }
            m_cPlaying = state;
            m_fStartTime = Time.time;
            return true;
        }

        public void Stop()
        {
            m_cPlaying = null;
        }

        public bool IsPlaying(string name)
        {
            if (m_cPlaying == null || m_cPlaying.name != name)
            {
                return false;
            }
            return m_cPlaying.length <= 0 || m_cPlaying.speed == 0
                || (Time.time - m_fStartTime) * m_cPlaying.speed < m_cPlaying.length;
        }

        public IEnumerator GetEnumerator()
        {
            return clips.GetEnumerator();
        }

        internal override void OnCloned()
        {
            List<AnimationState> copied = new List<AnimationState>();
            foreach (AnimationState state in clips)
            {
                copied.Add(new AnimationState { name = state.name, length = state.length, speed = state.speed });
            }
            clips = copied;
        }
    }

    /// <summary>
    /// The stand-in draws no particles, so Play and Stop have nothing to do.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float startSize = 1;

        public float startSpeed = 1;

        public float gravityModifier;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
