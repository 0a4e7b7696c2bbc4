// Stand-in for the Unity engine (UnityEngine): Object, Resources and TextAsset, with only the
// members the battle scripts call. It is not the engine; it lets the scripts run outside it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. As in Unity, a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private string m_strName = "";

        internal bool m_bDestroyed;

        public string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// Copies a GameObject with its whole hierarchy into the scene.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject obj = original as GameObject;
            if (obj == null)
            {
                return null;
            }
            return obj.Clone();
        }

        /// <summary>
        /// The object goes at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj as GameObject);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.m_bDestroyed;
            bool b_null = ReferenceEquals(b, null) || b.m_bDestroyed;
            if (a_null || b_null)
            {
                return a_null && b_null;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class TextAsset : Object
    {
        private string m_strText;

        public TextAsset(string text)
        {
            m_strText = text;
        }

        public string text
        {
            get { return m_strText; }
        }
    }

    /// <summary>
    /// Reads the Resources folder under the program's base folder: path.json gives a TextAsset,
    /// path.prefab a prefab in the stand-in's JSON form (see PrefabReader).
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> m_mapLoaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            Object loaded;
            if (m_mapLoaded.TryGetValue(path, out loaded))
            {
                return loaded;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json"))
            {
                loaded = new TextAsset(File.ReadAllText(file + ".json"));
            }
            else if (File.Exists(file + ".prefab"))
            {
                loaded = PrefabReader.Read(File.ReadAllText(file + ".prefab"));
            }
            else
            {
                return null;
            }
            m_mapLoaded[path] = loaded;
            return loaded;
        }
    }
}
