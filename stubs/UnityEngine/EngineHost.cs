// Stand-in for the Unity engine (the player that runs scenes): not Unity's code; the host API for the start (Play/) and the tests.
//
// EngineHost drives the stand-in engine. Single-threaded use only (not thread-safe); tests must not run in parallel.
//   Reset(prefsFile)         destroy every object without messages; clear coroutines, pending Destroy/LoadScene,
//                            SceneBuilt handlers, input, Output, OpenedUrls; time 0, timeScale 1; Random reseeded
//                            (fixed seed); active scene ""; PlayerPrefs loaded from prefsFile (null: in-memory, empty).
//                            Registered scene builders are kept.
//   RegisterScene(name, b)   b() builds scene `name` (objects made in it wake only after it and SceneBuilt ran).
//   SceneBuilt               raised with the scene name after the builder ran, before the new objects wake.
//   LoadScene(name)          SceneManager.LoadScene(name) and the end of a frame (no time passes).
//   Frame() / Frames(n) / Advance(seconds)   one frame is 1/60 s of game time (times Time.timeScale).
//   Tap(screen)              pointer down, Frame, pointer up, Frame.  TapObject(name): Tap on that object via Camera.main.
//   PointerDown/PointerMove/PointerUp        for drags; each press or release takes effect in the next Frame.
//   Pause() / Resume()       OnApplicationPause(true/false) to every script on an active object.
//   Find(name), AllObjects   live objects.   Output: every printed line.   OpenedUrls: Application.OpenURL calls.
//   Prefs                    a snapshot (copy) of every PlayerPrefs key and value (int, float or string), in insertion order.
//
// Frame order: time advances; pointer events (GetMouseButtonDown, OnMouseDown/Up/Drag/Over/Exit); Start; video
// players advance; FixedUpdate; collision/trigger messages; Update; coroutines resume; Destroy takes effect; a
// requested scene loads (old objects destroyed, builder, SceneBuilt, Awake/OnEnable of the new objects).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void Reset(string prefsFile) { Engine.Reset(prefsFile); }

        public static void RegisterScene(string name, Action build) { Engine.Builders[name] = build; }

        public static event Action<string> SceneBuilt
        {
            add { Engine.SceneBuilt += value; }
            remove { Engine.SceneBuilt -= value; }
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Engine.EndOfFrame();
        }

        public static void Frame() { Engine.Frame(); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        /// <summary>Frames until that much game time passed (counted at 1/60 s a frame while timeScale is 0).</summary>
        public static void Advance(float seconds)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-6)
            {
                Engine.Frame();
                elapsed += Engine.DeltaTime > 0f ? Engine.DeltaTime : Engine.Step;
            }
        }

        public static void Tap(Vector3 screenPos)
        {
            PointerDown(screenPos);
            Engine.Frame();
            PointerUp();
            Engine.Frame();
        }

        /// <summary>Tap at Camera.main.WorldToScreenPoint of the first active object of that name that has an enabled Collider or Collider2D.</summary>
        public static bool TapObject(string name)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.destroyed || go.name != name || !go.activeInHierarchy) continue;
                var c3 = go.GetComponent<Collider>();
                var c2 = go.GetComponent<Collider2D>();
                if ((c3 is not null && c3.enabled) || (c2 is not null && c2.enabled))
                {
                    var cam = Camera.main;
                    var pos = go.transform.position;
                    Tap(cam is null ? pos : cam.WorldToScreenPoint(pos));
                    return true;
                }
            }
            return false;
        }

        public static void PointerDown(Vector3 screenPos) { Engine.PointerEvents.Enqueue((Engine.PointerKind.Down, screenPos)); }

        public static void PointerMove(Vector3 screenPos) { Engine.PointerEvents.Enqueue((Engine.PointerKind.Move, screenPos)); }

        public static void PointerUp() { Engine.PointerEvents.Enqueue((Engine.PointerKind.Up, Vector3.zero)); }

        public static void Pause() { Engine.ApplicationPause(true); }

        public static void Resume() { Engine.ApplicationPause(false); }

        /// <summary>The first active object of that name, else the first inactive one, else null.</summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (var go in Engine.Objects)
            {
                if (go.destroyed || go.name != name) continue;
                if (go.activeInHierarchy) return go;
                if (inactive is null) inactive = go;
            }
            return inactive;
        }

        public static IEnumerable<GameObject> AllObjects { get { return Engine.Objects.Where(o => !o.destroyed).ToList(); } }

        public static List<string> Output { get { return Engine.Output; } }

        public static List<string> OpenedUrls { get { return Engine.OpenedUrls; } }

        public static IReadOnlyDictionary<string, object> Prefs { get { return PlayerPrefs.Snapshot(); } }
    }
}
