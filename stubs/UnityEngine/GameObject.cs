// Stand-in for the Unity engine (UnityEngine): GameObject, with only the members the battle
// scripts call. Objects made with new GameObject or Instantiate are in the scene and get their
// MonoBehaviours run by EngineLoop; prefabs read by Resources.Load are not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere
    }

    public class GameObject : Object
    {
        private Transform m_cTransform;

        private List<Component> m_lstComponents = new List<Component>();

        private bool m_bActive = true;

        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool in_scene)
        {
            this.name = name;
            m_cTransform = new Transform();
            m_cTransform.m_cGameObject = this;
            m_lstComponents.Add(m_cTransform);
            if (in_scene)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_cTransform; }
        }

        public bool activeInHierarchy
        {
            get { return m_bActive && (m_cTransform.parent == null || m_cTransform.parent.gameObject.activeInHierarchy); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        internal List<Component> Components
        {
            get { return m_lstComponents; }
        }

        public void SetActive(bool value)
        {
            m_bActive = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_lstComponents)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// As Unity's serializer does, public List fields of a new component are never null.
        /// </summary>
        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.m_cGameObject = this;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) == null && field.FieldType.IsGenericType
                    && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            m_lstComponents.Add(component);
            return component;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // The object gets only a Transform; Unity's primitive also carries a mesh, a renderer
            // and a collider.
            return new GameObject(type.ToString());
        }

        /// <summary>
        /// Copies this object, its components' public fields and its children into the scene.
        /// </summary>
        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name, true);
            copy.layer = layer;
            copy.m_bActive = m_bActive;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in m_lstComponents)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component added = copy.AddComponent(component.GetType());
                // Only public fields are copied; Unity's Instantiate also copies private fields
                // marked SerializeField.
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(component);
                    IList list = value as IList;
                    if (list != null && !(value is Array))
                    {
                        IList copied = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copied.Add(item);
                        }
                        value = copied;
                    }
                    field.SetValue(added, value);
                }
                added.OnCloned();
            }
            foreach (Transform child in transform.Children)
            {
                GameObject child_copy = child.gameObject.Clone();
                child_copy.transform.parent = copy.transform;
            }
            return copy;
        }
    }
}
