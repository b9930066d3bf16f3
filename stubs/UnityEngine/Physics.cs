// Stand-in for the Unity engine (Collider, Collider2D, Collision, Physics, Physics2D, Camera): not Unity's code; a plain deterministic replacement.
using System;

namespace UnityEngine
{
    /// <summary>A 3D box centred on the transform's world position (size times the lossy scale; rotation ignored).</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    /// <summary>A 2D box centred on the transform's world position (size times the lossy scale; rotation ignored).</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider.</summary>
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled Collider on an active object whose x/y extent contains the ray's x/y, in front of the
        /// ray's origin along z (the cameras' rays run along +z); on a tie the later created one.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            Collider best = null;
            float bestDistance = float.PositiveInfinity;
            Vector3 o = ray.origin;
            bool forward = ray.direction.z >= 0f;
            foreach (var c in Engine.Components)
            {
                if (!(c is Collider col) || col.destroyed || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                var b = col.bounds;
                Vector3 lo = b.min, hi = b.max;
                if (o.x < lo.x || o.x > hi.x || o.y < lo.y || o.y > hi.y) continue;
                float distance = forward ? lo.z - o.z : o.z - hi.z;
                if ((forward ? hi.z : -lo.z) < (forward ? o.z : -o.z)) continue;
                if (distance < 0f) distance = 0f;
                if (distance > maxDistance || distance > bestDistance) continue;
                best = col;
                bestDistance = distance;
            }
            if (best is null) return false;
            hitInfo = new RaycastHit { collider = best };
            return true;
        }
    }

    public static class Physics2D
    {
        /// <summary>The topmost (last created) enabled Collider2D on an active object whose box contains the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            for (int i = Engine.Components.Count - 1; i >= 0; i--)
            {
                if (!(Engine.Components[i] is Collider2D col) || col.destroyed || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                var b = col.bounds;
                Vector3 lo = b.min, hi = b.max;
                if (point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y) return col;
            }
            return null;
        }
    }

    /// <summary>Maps screen pixels to world units one to one: world = camera position + screen point.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main { get { return Engine.MainCamera(); } }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }

        /// <summary>From (camera x + p.x, camera y + p.y, camera z) along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + position.x, c.y + position.y, c.z), new Vector3(0f, 0f, 1f));
        }
    }
}
