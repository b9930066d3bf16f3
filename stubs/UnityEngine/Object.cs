// Stand-in for the Unity engine (UnityEngine.Object, ScriptableObject): not Unity's code; a plain deterministic replacement.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null and converts to false.</summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (o is not null) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return o is null || o.destroyed; }

        /// <summary>Destroys the object at the end of the current frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                return;
            }
            Engine.PendingDestroy.Add(obj);
        }

        /// <summary>Keeps the object's whole hierarchy (its root) alive when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.gameObject;
            if (IsNull(go)) return;
            Transform root = go.transform;
            while (root.parent is not null) root = root.parent;
            root.gameObject.keepOnLoad = true;
        }

        /// <summary>First live component (or GameObject) of that type on an active object, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in Engine.Objects)
                    if (!go.destroyed && go.activeInHierarchy) return go;
                return null;
            }
            foreach (var c in Engine.Components)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    /// <summary>A data object that lives outside scenes.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>Creates the object with its serialized fields filled as Unity's loader leaves them.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            SerializedDefaults.Fill(o);
            return o;
        }
    }
}
