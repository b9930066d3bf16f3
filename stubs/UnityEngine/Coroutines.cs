// Stand-in for the Unity engine (UnityEngine.Coroutine and yield instructions): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool stopped;
        internal WaitKind wait;
        internal int yieldFrame;
        internal double resumeAt;
        internal Coroutine waitingOn;
        internal Coroutine ownedChild;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }

        internal enum WaitKind { Running, NextFrame, Seconds, Other }
    }

    /// <summary>Waits that many seconds of scaled game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A yield instruction that keeps the coroutine waiting while keepWaiting is true (checked once when yielded, then each frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return predicate(); } }
    }
}
