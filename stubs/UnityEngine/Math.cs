// A plain stand-in for the Unity engine, not Unity: vectors, rotations, colours and numbers.
using System;
using SQ = System.Numerics.Quaternion;
using SV = System.Numerics.Vector3;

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

        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        internal SV N => new SV(x, y, z);
        internal static Vector3 From(SV v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float d) => From(a.N * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(SV.Lerp(a.N, b.N, Math.Clamp(t, 0f, 1f)));
    }

    public struct Quaternion
    {
        internal SQ q;

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = SQ.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)) };
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { q = SQ.CreateFromAxisAngle(SV.Normalize(axis.N), angle * Mathf.Deg2Rad) };
        public static bool operator ==(Quaternion a, Quaternion b) => Math.Abs(SQ.Dot(a.q, b.q)) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    }

    /// <summary>
    /// Has no alpha channel, unlike Unity's Color.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            float h = (H - MathF.Floor(H)) * 6f;
            float f = h - MathF.Floor(h);
            float p = V * (1f - S);
            float q = V * (1f - S * f);
            float t = V * (1f - S * (1f - f));
            switch ((int)h)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
    }
}
