// Stand-in for the Unity engine (UnityEngine): the value types Vector2, Vector3 and Quaternion with Unity's semantics.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);

        public float sqrMagnitude => x * x + y * y;

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.x / f, a.y / f);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => "(" + Vector3.F(x) + ", " + Vector3.F(y) + ")";
    }

    /// <summary>
    /// Unlike Unity, whose Vector3 has == and != that compare with a small tolerance, this stub
    /// defines neither. Two Vector3 values therefore can't be compared with == here: the tests cast
    /// to Vector2, which drops z, or they use Equals, which is exact.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;

        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => "(" + F(x) + ", " + F(y) + ", " + F(z) + ")";

        // One decimal, and no "-0.0" (Unity's runtime prints 0.0 there).
        internal static string F(float f) { double r = Math.Round(f, 1); return (r == 0 ? 0 : r).ToString("F1", CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Unity's Quaternion also has == and !=, which treat two rotations as equal when their dot
    /// product is near 1. This stub defines neither, so only the exact Equals is left.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees; Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, y, 0) * Axis(x, 0, 0) * Axis(0, 0, z);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        static Quaternion Axis(float x, float y, float z)
        {
            double h = (x + y + z) * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(x != 0 ? s : 0, y != 0 ? s : 0, z != 0 ? s : 0, (float)Math.Cos(h));
        }

        // Each angle in [0, 360), decomposed in Unity's z-x-y order.
        public Vector3 eulerAngles
        {
            get
            {
                float sx = Mathf.Clamp(-2 * (y * z - w * x), -1, 1);
                double ey, ez = 0;
                if (Math.Abs(sx) < 0.99999f)
                {
                    ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                return new Vector3(Deg(Math.Asin(sx)), Deg(ey), Deg(ez));
            }
            set => this = Euler(value);
        }
        static float Deg(double rad) => ((float)(rad * 180 / Math.PI) % 360 + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }
        public override bool Equals(object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => "(" + Vector3.F(x) + ", " + Vector3.F(y) + ", " + Vector3.F(z) + ", " + Vector3.F(w) + ")";
    }
}
