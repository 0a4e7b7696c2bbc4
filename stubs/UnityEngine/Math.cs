// Stand-in for the Unity engine (UnityEngine): Vector3, Quaternion, Mathf, Random, Time, Debug
// and LayerMask, with only the members the battle scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        /// <summary>
        /// A turn of angle degrees about the axis.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double length = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double half = angle * Math.PI / 360.0;
            double s = Math.Sin(half) / length;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        /// <summary>
        /// Rotates the point by the quaternion.
        /// </summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2f;
            return v + t * q.w + Cross(u, t);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same numbers unless seed is set; Unity seeds its
        /// generator differently on each start.
        /// </summary>
        private static System.Random m_cRandom = new System.Random(0);

        public static int seed
        {
            set { m_cRandom = new System.Random(value); }
        }

        /// <summary>
        /// A number in [0, 1].
        /// </summary>
        public static float value
        {
            get { return (float)m_cRandom.NextDouble(); }
        }
    }

    /// <summary>
    /// EngineLoop moves time on by a fixed frame length times timeScale each frame.
    /// </summary>
    public static class Time
    {
        private static double m_dTime;

        private static float m_fDeltaTime;

        private static float m_fTimeScale = 1f;

        public static float time
        {
            get { return (float)m_dTime; }
        }

        public static float deltaTime
        {
            get { return m_fDeltaTime; }
        }

        public static float timeScale
        {
            set { m_fTimeScale = value; }
        }

        internal static void Advance(float frame_length)
        {
            m_fDeltaTime = frame_length * m_fTimeScale;
            m_dTime += m_fDeltaTime;
        }

        internal static void Reset()
        {
            m_dTime = 0;
            m_fDeltaTime = 0;
            m_fTimeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class LayerMask
    {
        private static readonly string[] LAYER_NAMES = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in layers are defined, so any other name gives -1.
        /// </summary>
        public static int NameToLayer(string layer_name)
        {
            return Array.IndexOf(LAYER_NAMES, layer_name);
        }
    }
}
