// Stand-in for the Unity engine (UnityEngine.Transform): not Unity's code; a plain deterministic replacement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position in the hierarchy. World position = parent's world position + parent's lossy scale * localPosition
    /// (rotation is kept as localEulerAngles only and does not move children).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// SetParent keeps each parent link and its parent's child list in step and tells the
        /// engine when activeInHierarchy flips. With worldPositionStays it keeps world position and
        /// scale but leaves localEulerAngles unchanged, unlike Unity, which also keeps the world
        /// rotation.
        /// </summary>
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Vector3 localScaleField = Vector3.one;
        Vector3 localEulerField;

        internal Transform() { }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentField)) return;
            for (var p = newParent; p is not null; p = p.parentField)
            {
                if (ReferenceEquals(p, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own descendant.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            if (parentField is not null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent is not null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 ps = newParent is null ? Vector3.one : newParent.lossyScale;
                localScaleField = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActivityChanged(gameObject, nowActive);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Direct child of that name (inactive ones too); "a/b" walks a path.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in current.children)
                {
                    if (!c.destroyed && c.name == part) { next = c; break; }
                }
                if (next is null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }

        public Vector3 position
        {
            get { return parentField is null ? localPositionField : parentField.TransformPointNoRotation(localPositionField); }
            set
            {
                if (parentField is null) { localPositionField = value; return; }
                Vector3 pp = parentField.position, ps = parentField.lossyScale;
                localPositionField = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
            }
        }

        public Vector3 localEulerAngles { get { return localEulerField; } set { localEulerField = value; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentField is null) return localScaleField;
                Vector3 ps = parentField.lossyScale;
                return new Vector3(ps.x * localScaleField.x, ps.y * localScaleField.y, ps.z * localScaleField.z);
            }
        }

        /// <summary>
        /// Enumerates a copy of the child list, so reparenting during a foreach does not change
        /// what is visited, unlike Unity, whose enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        Vector3 TransformPointNoRotation(Vector3 local)
        {
            Vector3 p = position, s = lossyScale;
            return new Vector3(p.x + s.x * local.x, p.y + s.y * local.y, p.z + s.z * local.z);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
