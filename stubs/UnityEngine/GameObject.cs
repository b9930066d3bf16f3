// Stand-in for the Unity engine (UnityEngine.GameObject): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object: a name, an active flag, a Transform (always its first component) and other components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal readonly long order;
        readonly Transform transformField;

        public GameObject(string name)
        {
            this.name = name;
            order = ++Engine.NextOrder;
            Engine.Objects.Add(this);
            transformField = new Transform();
            Engine.Attach(this, transformField);
        }

        public Transform transform { get { return transformField; } }

        /// <summary>
        /// This stub accepts any tag string, unlike Unity, which throws for a tag not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField) return false;
                var p = transformField.parent;
                return p is null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value) { Engine.SetActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Depth first over this object and its children; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transformField.children.ToArray())
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }
    }
}
