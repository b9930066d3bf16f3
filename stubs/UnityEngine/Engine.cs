// Stand-in for the Unity engine (the player loop: lifecycle messages, coroutines, input, physics messages, scene loads): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>The engine's state and its frame. Single-threaded; driven by EngineHost.</summary>
    internal static class Engine
    {
        /// <summary>
        /// Every frame moves game time by exactly this step times TimeScale, so the same input
        /// always gives the same run; in Unity, Time.deltaTime follows the real time each frame
        /// took.
        /// </summary>
        internal const float Step = 1f / 60f;
        internal const int Seed = 12345;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static readonly List<string> Output = new List<string>();
        internal static readonly List<string> OpenedUrls = new List<string>();
        internal static Action<string> SceneBuilt;

        internal static GameObject Constructing;
        internal static long NextOrder;
        internal static string ActiveScene = "";
        internal static string PendingScene;
        internal static bool Building;
        internal static int FrameCount;
        internal static double TimeNow;
        internal static double LevelTime;
        internal static float DeltaTime;
        internal static float TimeScale = 1f;
        internal static System.Random Rng = new System.Random(Seed);

        // ---------------------------------------------------------------- printing

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            Output.Add(line);
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset(string prefsFile)
        {
            foreach (var go in Objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            Objects.Clear();
            Components.Clear();
            foreach (var co in Coroutines) { co.done = true; co.stopped = true; }
            Coroutines.Clear();
            PendingDestroy.Clear();
            PendingScene = null;
            Building = false;
            Constructing = null;
            ActiveScene = "";
            FrameCount = 0;
            TimeNow = 0;
            LevelTime = 0;
            DeltaTime = 0f;
            TimeScale = 1f;
            Rng = new System.Random(Seed);
            PointerEvents.Clear();
            PointerPosition = Vector3.zero;
            PointerHeld = PointerDownFrame = PointerUpFrame = false;
            Array.Clear(downHits, 0, 2);
            Array.Clear(lastHits, 0, 2);
            contacts.Clear();
            Output.Clear();
            OpenedUrls.Clear();
            SceneBuilt = null;
            PlayerPrefs.Load(prefsFile);
        }

        // ---------------------------------------------------------------- components and activity

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            c.order = ++NextOrder;
            go.components.Add(c);
            Components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go)) throw new InvalidOperationException("AddComponent on a destroyed GameObject.");
            if (type == null || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent asking for invalid type " + type);
            if (type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent of '" + type.Name + "' on '" + go.name + "' is not possible (abstract or Transform).");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var previous = Constructing;
            Constructing = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Constructing = previous;
            }
            Attach(go, c);
            if (c is MonoBehaviour) SerializedDefaults.Fill(c);
            if (!Building && go.activeInHierarchy) Wake(c);
            return c;
        }

        /// <summary>Awake then (if enabled) OnEnable, once per component.</summary>
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                var m = MessagesOf(mb.GetType());
                Call(mb, m.Awake, null);
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, m.OnEnable, null);
            }
        }

        internal static void WakeAll()
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (!c.awoken && !c.destroyed && go.activeInHierarchy) Wake(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, MessagesOf(mb.GetType()).OnEnable, null);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed || go.activeSelfField == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfField = value;
            bool now = go.activeInHierarchy;
            if (was != now) ActivityChanged(go, now);
        }

        /// <summary>go's activeInHierarchy flipped: wake/enable or disable (ending coroutines) it and its active children.</summary>
        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            var list = new List<GameObject>();
            CollectActiveSelf(go, list);
            foreach (var o in list)
            {
                foreach (var c in o.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (nowActive)
                    {
                        if (!o.activeInHierarchy) break;
                        if (!c.awoken) { if (!Building) Wake(c); }
                        else if (c is MonoBehaviour mb && mb.enabled) Call(mb, MessagesOf(mb.GetType()).OnEnable, null);
                    }
                    else if (c is MonoBehaviour mb) StopAll(mb);
                }
            }
        }

        static void CollectActiveSelf(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField) CollectActiveSelf(child.gameObject, list);
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children.ToArray()) CollectAll(child.gameObject, list);
        }

        // ---------------------------------------------------------------- destroying

        internal static void ProcessDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            var list = new List<GameObject>();
            CollectAll(go, list);
            foreach (var o in list)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
            }
            foreach (var co in Coroutines.ToArray())
                if (co.owner.destroyed) Stop(co);
            var t = go.transform;
            if (t.parentField is not null)
            {
                t.parentField.children.Remove(t);
                t.parentField = null;
            }
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            c.owner.components.Remove(c);
            if (c is MonoBehaviour b) StopAll(b);
        }

        static void Compact()
        {
            Objects.RemoveAll(o => o.destroyed);
            Components.RemoveAll(c => c.destroyed);
            Coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- scenes

        internal static void RequestScene(string name)
        {
            if (name == null || !Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been assigned.");
                return;
            }
            PendingScene = name;
        }

        static void LoadNow(string name)
        {
            foreach (var go in Objects.ToArray())
                if (!go.destroyed && go.transform.parentField is null && !go.keepOnLoad) DestroyGameObject(go);
            ActiveScene = name;
            LevelTime = 0;
            Building = true;
            try
            {
                Builders[name]();
                SceneBuilt?.Invoke(name);
            }
            finally
            {
                Building = false;
            }
            WakeAll();
        }

        /// <summary>End of a frame: objects marked by Destroy go, then a requested scene loads.</summary>
        internal static void EndOfFrame()
        {
            ProcessDestroys();
            if (PendingScene != null)
            {
                var n = PendingScene;
                PendingScene = null;
                LoadNow(n);
            }
            Compact();
        }

        // ---------------------------------------------------------------- the frame

        internal static void Frame()
        {
            FrameCount++;
            DeltaTime = Step * TimeScale;
            TimeNow += DeltaTime;
            LevelTime += DeltaTime;
            ProcessInput();
            RunStarts();
            if (DeltaTime > 0f)
            {
                AdvanceVideo(DeltaTime);
                // FixedUpdate runs exactly once in every frame whose step is above zero and never
                // catches up; Unity calls it zero or more times per frame, once for each fixed
                // timestep that fits into the time that passed.
                RunMessage(m => m.FixedUpdate);
                RunPhysics();
            }
            RunMessage(m => m.Update);
            RunCoroutines();
            EndOfFrame();
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.started && mb.awoken && Live(mb))
                {
                    mb.started = true;
                    CallMaybeCoroutine(mb, MessagesOf(mb.GetType()).Start, null);
                }
            }
        }

        static void RunMessage(Func<MessageSet, Msg> pick)
        {
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && Live(mb))
                {
                    var m = pick(MessagesOf(mb.GetType()));
                    if (m != null) Call(mb, m, null);
                }
            }
        }

        static void AdvanceVideo(float dt)
        {
            foreach (var c in Components.ToArray())
                if (c is Video.VideoPlayer vp && !vp.destroyed && vp.enabled && vp.gameObject.activeInHierarchy) vp.Advance(dt);
        }

        internal static void ApplicationPause(bool paused)
        {
            foreach (var c in Components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, MessagesOf(mb.GetType()).OnApplicationPause, paused);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(c);
            if (parent != null) parent.ownedChild = c;
            Resume(c);
            return c;
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        static void Resume(Coroutine c)
        {
            while (true)
            {
                if (c.done) return;
                c.wait = Coroutine.WaitKind.Running;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.routine.Current;
                if (y is WaitForSeconds w)
                {
                    c.wait = Coroutine.WaitKind.Seconds;
                    c.yieldFrame = FrameCount;
                    c.resumeAt = TimeNow + w.seconds;
                    return;
                }
                Coroutine other = y as Coroutine;
                if (other is null && y is IEnumerator nested) other = StartCoroutine(c.owner, nested, c);
                if (other is not null)
                {
                    if (other.done && !other.stopped)
                    {
                        if (ReferenceEquals(c.ownedChild, other)) c.ownedChild = null;
                        continue;
                    }
                    c.wait = Coroutine.WaitKind.Other;
                    c.waitingOn = other;
                    if (!other.done) other.waiters.Add(c);
                    return;
                }
                c.wait = Coroutine.WaitKind.NextFrame;
                c.yieldFrame = FrameCount;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.ownedChild = null;
            foreach (var w in c.waiters.ToArray())
            {
                if (w.done || !ReferenceEquals(w.waitingOn, c)) continue;
                w.waitingOn = null;
                if (ReferenceEquals(w.ownedChild, c)) w.ownedChild = null;
                Resume(w);
            }
            c.waiters.Clear();
        }

        /// <summary>Ends the coroutine (and the nested one it started and waits on); whoever waits on it is not resumed.</summary>
        internal static void Stop(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            c.stopped = true;
            var child = c.ownedChild;
            c.ownedChild = null;
            if (child is not null) Stop(child);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in Coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner)) Stop(c);
        }

        static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    Stop(c);
                    continue;
                }
                if (c.yieldFrame >= FrameCount) continue;
                if (c.wait == Coroutine.WaitKind.NextFrame) Resume(c);
                else if (c.wait == Coroutine.WaitKind.Seconds && TimeNow >= c.resumeAt - 1e-6) Resume(c);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- pointer input

        internal enum PointerKind { Down, Move, Up }

        internal static readonly Queue<(PointerKind kind, Vector3 pos)> PointerEvents = new Queue<(PointerKind, Vector3)>();
        internal static Vector3 PointerPosition;
        internal static bool PointerHeld, PointerDownFrame, PointerUpFrame;
        static readonly GameObject[] downHits = new GameObject[2];
        static readonly GameObject[] lastHits = new GameObject[2];

        /// <summary>Takes queued pointer events up to and including one press or release.</summary>
        static void ProcessInput()
        {
            PointerDownFrame = PointerUpFrame = false;
            while (PointerEvents.Count > 0)
            {
                var ev = PointerEvents.Dequeue();
                if (ev.kind == PointerKind.Move)
                {
                    PointerPosition = ev.pos;
                }
                else if (ev.kind == PointerKind.Down)
                {
                    PointerPosition = ev.pos;
                    if (!PointerHeld) { PointerHeld = true; PointerDownFrame = true; break; }
                }
                else if (PointerHeld)
                {
                    PointerHeld = false;
                    PointerUpFrame = true;
                    break;
                }
            }
            MouseMessages();
        }

        /// <summary>OnMouseDown/Up/Drag/Over/Exit to the objects under the pointer (one through 3D colliders, one through 2D colliders).</summary>
        static void MouseMessages()
        {
            if (!PointerHeld && !PointerUpFrame) return;
            var hits = PointerHits(PointerPosition);
            for (int i = 0; i < 2; i++)
            {
                if (PointerDownFrame)
                {
                    downHits[i] = hits[i];
                    if (hits[i] is not null) Send(hits[i], m => m.OnMouseDown, null);
                }
                else if (PointerUpFrame)
                {
                    var target = downHits[i];
                    downHits[i] = null;
                    if (!Object.IsNull(target)) Send(target, m => m.OnMouseUp, null);
                }
                else if (!Object.IsNull(downHits[i]))
                {
                    Send(downHits[i], m => m.OnMouseDrag, null);
                }
                if (PointerHeld)
                {
                    if (!ReferenceEquals(hits[i], lastHits[i]) && !Object.IsNull(lastHits[i])) Send(lastHits[i], m => m.OnMouseExit, null);
                    if (hits[i] is not null) Send(hits[i], m => m.OnMouseOver, null);
                    lastHits[i] = hits[i];
                }
                else
                {
                    lastHits[i] = null;
                }
            }
        }

        static GameObject[] PointerHits(Vector3 screen)
        {
            var result = new GameObject[2];
            var cams = new List<Camera>();
            var main = MainCamera();
            if (main is not null) cams.Add(main);
            foreach (var c in Components)
                if (c is Camera cam && !ReferenceEquals(cam, main) && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy) cams.Add(cam);
            foreach (var cam in cams)
            {
                if (result[0] is null && Physics.Raycast(cam.ScreenPointToRay(screen), out RaycastHit hit, Mathf.Infinity))
                    result[0] = hit.collider.gameObject;
                if (result[1] is null)
                {
                    var c2 = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(screen));
                    if (c2 is not null) result[1] = c2.gameObject;
                }
            }
            return result;
        }

        internal static Camera MainCamera()
        {
            foreach (var c in Components)
                if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
                    return cam;
            return null;
        }

        /// <summary>Sends a message to every script on the object (disabled ones too, as SendMessage does).</summary>
        static void Send(GameObject go, Func<MessageSet, Msg> pick, object arg)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    var m = pick(MessagesOf(mb.GetType()));
                    if (m != null) CallMaybeCoroutine(mb, m, arg);
                }
            }
        }

        // ---------------------------------------------------------------- physics messages

        static Dictionary<(long, long), (Collider a, Collider b)> contacts = new Dictionary<(long, long), (Collider, Collider)>();

        static void RunPhysics()
        {
            var cols = new List<Collider>();
            foreach (var c in Components)
                if (c is Collider col && !col.destroyed && col.enabled && col.gameObject.activeInHierarchy) cols.Add(col);
            var receiving = new bool[cols.Count];
            for (int i = 0; i < cols.Count; i++) receiving[i] = HasPhysicsReceiver(cols[i].gameObject);
            var now = new Dictionary<(long, long), (Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!receiving[i] && !receiving[j]) continue;
                    if (ReferenceEquals(cols[i].gameObject, cols[j].gameObject)) continue;
                    // A contact here is an overlap of the two colliders' axis-aligned bounds, and
                    // neither side needs a Rigidbody; Unity tests the colliders' real shapes and
                    // sends these messages only when at least one of the pair has a Rigidbody.
                    if (Overlap(cols[i].bounds, cols[j].bounds)) now[(cols[i].order, cols[j].order)] = (cols[i], cols[j]);
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key)) Contact(kv.Value.a, kv.Value.b, 2);
            foreach (var kv in now)
                Contact(kv.Value.Item1, kv.Value.Item2, before.ContainsKey(kv.Key) ? 1 : 0);
        }

        static bool HasPhysicsReceiver(GameObject go)
        {
            foreach (var c in go.components)
                if (c is MonoBehaviour mb && MessagesOf(mb.GetType()).HasPhysics) return true;
            return false;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>phase 0 enter, 1 stay, 2 exit.</summary>
        static void Contact(Collider a, Collider b, int phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            ContactTo(a, b, phase, trigger);
            ContactTo(b, a, phase, trigger);
        }

        static void ContactTo(Collider self, Collider other, int phase, bool trigger)
        {
            if (self.destroyed) return;
            if (trigger)
                Send(self.gameObject, m => phase == 0 ? m.OnTriggerEnter : phase == 1 ? m.OnTriggerStay : m.OnTriggerExit, other);
            else
                Send(self.gameObject, m => phase == 0 ? m.OnCollisionEnter : phase == 1 ? m.OnCollisionStay : m.OnCollisionExit, new Collision(other));
        }

        // ---------------------------------------------------------------- messages by name

        internal sealed class Msg
        {
            internal readonly MethodInfo Method;
            internal readonly bool TakesArg;

            internal Msg(MethodInfo method, bool takesArg) { Method = method; TakesArg = takesArg; }
        }

        internal sealed class MessageSet
        {
            internal Msg Awake, OnEnable, Start, Update, FixedUpdate, OnApplicationPause;
            internal Msg OnMouseDown, OnMouseUp, OnMouseDrag, OnMouseOver, OnMouseExit;
            internal Msg OnCollisionEnter, OnCollisionStay, OnCollisionExit, OnTriggerEnter, OnTriggerStay, OnTriggerExit;
            internal bool HasPhysics;
        }

        static readonly Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();

        internal static MessageSet MessagesOf(Type t)
        {
            if (messageCache.TryGetValue(t, out var set)) return set;
            set = new MessageSet
            {
                Awake = Find(t, "Awake", null),
                OnEnable = Find(t, "OnEnable", null),
                Start = Find(t, "Start", null),
                Update = Find(t, "Update", null),
                FixedUpdate = Find(t, "FixedUpdate", null),
                OnApplicationPause = Find(t, "OnApplicationPause", typeof(bool)),
                OnMouseDown = Find(t, "OnMouseDown", null),
                OnMouseUp = Find(t, "OnMouseUp", null),
                OnMouseDrag = Find(t, "OnMouseDrag", null),
                OnMouseOver = Find(t, "OnMouseOver", null),
                OnMouseExit = Find(t, "OnMouseExit", null),
                OnCollisionEnter = Find(t, "OnCollisionEnter", typeof(Collision)),
                OnCollisionStay = Find(t, "OnCollisionStay", typeof(Collision)),
                OnCollisionExit = Find(t, "OnCollisionExit", typeof(Collision)),
                OnTriggerEnter = Find(t, "OnTriggerEnter", typeof(Collider)),
                OnTriggerStay = Find(t, "OnTriggerStay", typeof(Collider)),
                OnTriggerExit = Find(t, "OnTriggerExit", typeof(Collider)),
            };
            set.HasPhysics = set.OnCollisionEnter != null || set.OnCollisionStay != null || set.OnCollisionExit != null
                || set.OnTriggerEnter != null || set.OnTriggerStay != null || set.OnTriggerExit != null;
            messageCache[t] = set;
            return set;
        }

        /// <summary>The most derived instance method of that name (any access) taking no argument or the given one.</summary>
        static Msg Find(Type t, string name, Type argType)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var ty = t; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
            {
                foreach (var m in ty.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) return new Msg(m, false);
                    if (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) return new Msg(m, true);
                }
            }
            return null;
        }

        /// <summary>Calls a message; an exception is logged (as Unity does) and the caller goes on.</summary>
        internal static object Call(MonoBehaviour mb, Msg msg, object arg)
        {
            if (msg == null) return null;
            try
            {
                return msg.Method.Invoke(mb, msg.TakesArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void CallMaybeCoroutine(MonoBehaviour mb, Msg msg, object arg)
        {
            if (Call(mb, msg, arg) is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy)
                StartCoroutine(mb, routine, null);
        }
    }

    /// <summary>Fills serialized fields the way Unity's scene loader leaves them: no null string, list, array, UnityEvent or [Serializable] class.</summary>
    internal static class SerializedDefaults
    {
#pragma warning disable SYSLIB0050 // reading the [Serializable] / [NonSerialized] flags, as Unity's serializer does
        internal static void Fill(object target) { Fill(target, 0); }

        static void Fill(object target, int depth)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null && !IsEngineOrSystem(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.GetValue(target) != null) continue;
                    var value = Make(f.FieldType, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static bool IsEngineOrSystem(Type t)
        {
            if (t == typeof(object) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) return true;
            var ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal);
        }

        static object Make(Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (depth >= 7 || !ft.IsClass || ft.IsAbstract || (ft.Attributes & TypeAttributes.Serializable) == 0) return null;
            if (typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || IsEngineOrSystem(ft)) return null;
            if (ft.ContainsGenericParameters) return null;
            object o = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(ft, true)
                : RuntimeHelpers.GetUninitializedObject(ft);
            Fill(o, depth + 1);
            return o;
        }
#pragma warning restore SYSLIB0050
    }
}
