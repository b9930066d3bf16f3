// Stand-in for the Unity engine (Vector2, Vector3, Color, Mathf, Bounds, Ray, RaycastHit, AnimationCurve): not Unity's code; a plain deterministic replacement.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        /// <summary>t is clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>Approximate, as in Unity (difference below 1e-5).</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }

        public override bool Equals(object other) { return other is Vector3 v && Equals(v); }

        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        /// <summary>
        /// Only the Vector3-to-Vector2 conversion exists in this stub, and Vector2 has no == or !=
        /// operator; Unity also converts Vector2 to Vector3 implicitly (z set to 0) and gives
        /// Vector2 an approximate ==.
        /// </summary>
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }

        public override bool Equals(object other) { return other is Vector2 v && Equals(v); }

        public override int GetHashCode() { return HashCode.Combine(x, y); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        /// <summary>Approximate, as in Unity.</summary>
        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }

        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }

        public override bool Equals(object other) { return other is Color c && Equals(c); }

        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        /// <summary>t is clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        public Vector3 extents { get { return size * 0.5f; } }

        public Vector3 min { get { return center - extents; } }

        public Vector3 max { get { return center + extents; } }
    }

    public struct Ray
    {
        /// <summary>
        /// The direction is stored exactly as given in this stub; Unity's Ray normalizes it, so
        /// code reading direction here may see a vector that is not of unit length.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        /// <summary>
        /// This stub always gives the collider's transform; Unity gives the attached Rigidbody's
        /// transform when the hit collider has one, and only otherwise the collider's.
        /// </summary>
        public Transform transform { get { return collider?.transform; } }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }

        public float time { get; set; }

        public float value { get; set; }
    }

    /// <summary>Keys joined by straight lines; before the first key its value, after the last key its value.</summary>
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyframes;

        /// <summary>An empty curve (Evaluate gives 0): what a serialized field the scene leaves unset holds.</summary>
        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])keyframes.Clone(); }
            set
            {
                keyframes = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(keyframes, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public float Evaluate(float time)
        {
            if (keyframes.Length == 0) return 0f;
            if (time <= keyframes[0].time) return keyframes[0].value;
            for (int i = 1; i < keyframes.Length; i++)
            {
                var k0 = keyframes[i - 1];
                var k1 = keyframes[i];
                if (time <= k1.time)
                {
                    float span = k1.time - k0.time;
                    // This stub draws a straight line between neighbouring keys. Unity evaluates
                    // each segment as a cubic Hermite curve built from the keys' tangents, so
                    // values between keys can differ from Unity's even for the same keys.
                    return span <= 0f ? k1.value : k0.value + (k1.value - k0.value) * (time - k0.time) / span;
                }
            }
            return keyframes[keyframes.Length - 1].value;
        }
    }
}
