// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject owner;
        internal long order;
        internal bool awoken;
        internal bool started;

        protected Component()
        {
            // Set while AddComponent constructs the component, so constructors can reach their object.
            owner = Engine.Constructing;
        }

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner?.transform; } }

        public override string name
        {
            get { return owner is null ? base.name : owner.name; }
            set { if (owner is null) base.name = value; else owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    /// <summary>
    /// Base of scripts. The engine calls their messages by name (Awake, OnEnable, Start, Update, ...),
    /// private ones included, and runs their coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the body at once up to its first yield; null (and an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || owner is null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            foreach (var c in Engine.Coroutines.ToArray())
                if (ReferenceEquals(c.owner, this) && ReferenceEquals(c.routine, routine)) Engine.Stop(c);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (ReferenceEquals(routine.owner, this)) Engine.Stop(routine);
        }
    }
}
