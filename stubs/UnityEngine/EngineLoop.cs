// Stand-in for the Unity engine's player loop, which the host calls once per frame. Not part of
// Unity's API: it is the stand-in's own way of doing what the engine does for the scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Unscaled length of one frame in seconds.
        /// </summary>
        public const float FRAME_LENGTH = 1f / 30f;

        private static List<GameObject> m_lstObjects = new List<GameObject>();

        private static List<GameObject> m_lstDestroy = new List<GameObject>();

        private static Dictionary<string, MethodInfo> m_mapMethods = new Dictionary<string, MethodInfo>();

        internal static void Register(GameObject obj)
        {
            m_lstObjects.Add(obj);
        }

        internal static void Destroy(GameObject obj)
        {
            if (obj != null && !m_lstDestroy.Contains(obj))
            {
                m_lstDestroy.Add(obj);
            }
        }

        /// <summary>
        /// The scene's objects that are not destroyed.
        /// </summary>
        public static List<GameObject> Objects
        {
            get { return new List<GameObject>(m_lstObjects); }
        }

        /// <summary>
        /// One frame: time moves on, each MonoBehaviour of an active object gets Start once, then
        /// Update; at the end the objects destroyed in the frame go, with OnDestroy.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance(FRAME_LENGTH);
            foreach (GameObject obj in new List<GameObject>(m_lstObjects))
            {
                foreach (Component component in new List<Component>(obj.Components))
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || obj.m_bDestroyed || !obj.activeInHierarchy)
                    {
                        continue;
                    }
                    if (!behaviour.m_bStarted)
                    {
                        behaviour.m_bStarted = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            while (m_lstDestroy.Count != 0)
            {
                GameObject obj = m_lstDestroy[0];
                m_lstDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// Empties the scene without OnDestroy calls and sets time back to 0.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in m_lstObjects)
            {
                obj.m_bDestroyed = true;
            }
            m_lstObjects.Clear();
            m_lstDestroy.Clear();
            Time.Reset();
        }

        private static void DestroyNow(GameObject obj)
        {
            if (obj.m_bDestroyed)
            {
                return;
            }
            foreach (Transform child in new List<Transform>(obj.transform.Children))
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in obj.Components)
            {
                if (component is MonoBehaviour)
                {
                    Call((MonoBehaviour)component, "OnDestroy");
                }
            }
            obj.m_bDestroyed = true;
            obj.transform.parent = null;
            m_lstObjects.Remove(obj);
        }

        /// <summary>
        /// Calls the message method, public or private, declared on the type or a base type. As in
        /// Unity, an exception is logged and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string method_name)
        {
            Type type = behaviour.GetType();
            string key = type.FullName + "." + method_name;
            MethodInfo method;
            if (!m_mapMethods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                m_mapMethods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
