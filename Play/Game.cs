// The start's host API: boot (what the absent boot scene did), scene builders, the player's
// commands (tap, press, wait, pause, resume) and the print of what the player now sees and hears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Game
    {
        /// <summary>The builder of the scene built last (its manager, UI, taps, views); set before SceneBuilt is raised.</summary>
        public static SceneBuilder Built { get; private set; }

        static readonly Assembly GameAsm = typeof(GameManager).Assembly;
        static int urlsSeen, playedSeen;
        static Dictionary<string, string> prefsSeen = new Dictionary<string, string>();

        /// <summary>
        /// Resets the engine (PlayerPrefs from prefsFile, null = in memory), registers every scene's builder,
        /// makes the persistent AdManager and AdInterstitial and pulls the settings from the server data
        /// (LoadXmlUtility.ILoad on a persistent host). Load a scene next.
        /// </summary>
        public static void Boot(string prefsFile)
        {
            EngineHost.Reset(prefsFile);
            AudioController.ResetState();
            foreach (var spec in Scenes.All.Values)
            {
                var s = spec;
                EngineHost.RegisterScene(s.Name, () => { Built = new SceneBuilder(s); Built.Build(); });
            }
            Keep(new GameObject("AdManager")).AddComponent<AdManager>();
            Keep(new GameObject("AdInterstitial")).AddComponent<AdInterstitial>();
            var host = Keep(new GameObject("Boot")).AddComponent<BootHost>();
            bool done = false;
            host.StartCoroutine(Settings(() => done = true));
            for (int i = 0; i < 60 * 15 && !done; i++)
                EngineHost.Frame();
            Seen();
        }

        static GameObject Keep(GameObject go) { Object.DontDestroyOnLoad(go); return go; }

        static IEnumerator Settings(Action done)
        {
            yield return LoadXmlUtility.ILoad();
            done();
        }

        /// <summary>Loads a scene through its builder and lets it start (its fades and opening text).</summary>
        public static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            Settle(7f);
        }

        /// <summary>
        /// Taps the scene object of that name (GameManager.Update hit-tests it); false (LastError says why)
        /// when there is none to tap, or while the up screen's blocker is on (a text runs, the menu or hint
        /// window is open, an event runs), since the tap then meets the blocker.
        /// </summary>
        public static bool Tap(string name)
        {
            var up = Built?.Up;
            if (up != null && up.blocker != null && up.blocker.activeInHierarchy)
            {
                LastError = "the screen is blocked now (a text, window or event is on); " + name + " is not tapped";
                Settle(0f);
                return false;
            }
            bool hit = EngineHost.TapObject(name);
            Settle(0.5f);
            LastError = hit ? null : EngineHost.Find(name) is GameObject g && (g.GetComponent<Collider>() != null || g.GetComponent<Collider2D>() != null)
                ? name + " cannot be tapped now" : "nothing named " + name + " to tap here";
            return hit;
        }

        /// <summary>
        /// Presses the button wired to a public handler: BtnManager's, the scene manager's, or another
        /// active component's in the scene (a keyboard's TextInput, Review's PreReview).
        /// The argument is converted to the parameter's type; a GameObject parameter takes an object's name,
        /// or a number: the item slot (BtnItemSelect) or the object whose name starts with the handler's
        /// name and whose digits are that number (BtnStage 3 = "BtnStage03"). The toolbar's buttons, the
        /// item slots and the windows' buttons press only while shown, a lock's only in its view and on a key
        /// that is on; a public method that is no button's handler never presses. Returns false (LastError
        /// says why) when nothing was pressed.
        /// </summary>
        public static bool Press(string handler, string arg = null)
        {
            string hidden = Hidden(handler, arg);
            if (hidden != null)
            {
                LastError = hidden;
                Settle(0f);
                return false;
            }
            LastError = "no button wired to " + handler + " here";
            foreach (var c in Candidates(handler))
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(x => x.Name == handler && x.DeclaringType.Assembly == GameAsm)
                    .OrderBy(x => Math.Abs(x.GetParameters().Length - (arg == null ? 0 : 1))).FirstOrDefault();
                if (m == null) continue;
                var ps = m.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : Default(ps[i].ParameterType);
                if (arg != null && ps.Length > 0)
                {
                    try { args[0] = Convert(arg, ps[0].ParameterType, handler); }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
                    {
                        LastError = handler + " takes " + ps[0].ParameterType.Name + ", not \"" + arg + "\"";
                        break;
                    }
                    if (ps[0].ParameterType == typeof(GameObject) && !Shown(args[0] as GameObject))
                    {
                        // The object is the pressed button itself (BtnStage's stage button, an item slot).
                        LastError = args[0] == null ? "no object \"" + arg + "\" for " + handler : ((GameObject)args[0]).name + " is not shown";
                        break;
                    }
                }
                LastError = null;
                // Typing fills the keyboard's input field; its change calls TextInput with the field's value.
                if (c is Gimmic_Keyboard kb && handler == "TextInput") kb.input_label.GetComponent<UIInput>().value = kb.input_label.text = arg;
                try
                {
                    var result = m.Invoke(c, args);
                    if (result is IEnumerator e && c is MonoBehaviour mb)
                        mb.StartCoroutine(e);
                }
                catch (TargetInvocationException ex)
                {
                    // As in Unity, an exception in a button's handler is logged and the game goes on.
                    Debug.LogException(ex.InnerException ?? ex);
                }
                Settle(0.5f);
                return true;
            }
            Settle(0f);
            return false;
        }

        /// <summary>Lets game time pass.</summary>
        public static void Wait(float seconds)
        {
            EngineHost.Advance(seconds);
        }

        /// <summary>The app leaves (true) or returns (false).</summary>
        public static void Pause(bool pause)
        {
            if (pause) EngineHost.Pause(); else EngineHost.Resume();
            Settle(0.5f);
        }

        /// <summary>Runs one command line; returns false for quit.</summary>
        public static bool Run(string line, out string error)
        {
            error = null;
            string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            string rest = w.Length > 1 ? w[1].Trim() : null;
            switch (w[0])
            {
                case "tap":
                    if (rest == null) error = "usage: tap NAME";
                    else if (!Tap(rest)) error = LastError;
                    break;
                case "press":
                    if (rest == null) { error = "usage: press HANDLER [ARG]"; break; }
                    var p = rest.Split(new[] { ' ' }, 2);
                    if (!Press(p[0], p.Length > 1 ? p[1] : null)) error = LastError;
                    break;
                case "wait":
                    if (rest != null && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0)
                        Wait(s);
                    else error = "usage: wait SECONDS";
                    break;
                case "pause": Pause(true); break;
                case "resume": Pause(false); break;
                case "quit": return false;
                default: error = "commands: tap NAME, press HANDLER [ARG], wait SECONDS, pause, resume, quit"; break;
            }
            return true;
        }

        #region press helpers

        /// <summary>Why the last Press or Tap did nothing (not shown, no such handler or object, the screen blocked), else null.</summary>
        public static string LastError { get; private set; }

        /// <summary>
        /// The toolbar's buttons and the item slots can be pressed only while the player sees them
        /// (a slot: holding an item, not blocked), the scene-change buttons and links in a stage only in the
        /// menu or the share panel, the manager's own buttons as Scenes.Buttons places them; returns why not, or null.
        /// </summary>
        static string Hidden(string handler, string arg)
        {
            var gm = GameManager.Instance;
            if (gm == null || gm.ui == null || gm.ui.tool == null) return null;
            var tool = gm.ui.tool;
            GameObject button = null;
            switch (handler)
            {
                case "BtnTap": button = tool.action.btn_tap; break;
                case "BtnBack": button = tool.action.btn_back; break;
                case "BtnClose": button = tool.action.btn_close; break;
                case "BtnSkip": button = tool.action.btn_skip; break;
                case "BtnMoveLeft": button = tool.move.btn_left; break;
                case "BtnMoveRight": button = tool.move.btn_right; break;
                case "BtnMoveCenter": button = tool.move.btn_center; break;
                case "BtnMenuShow": button = tool.top.menu; break;
                case "BtnHintMenuShow": button = tool.top.hint; break;
                case "BtnItemSelect":
                    if (gm.item?.item_box == null || !int.TryParse(arg, out int n) || n < 0 || n >= gm.item.item_box.Count) return null;
                    var box = gm.item.item_box[n];
                    if (!box.GetComponent<Collider2D>().enabled) return "item slot " + n + " is empty";
                    if (box.transform.Find("SelectBlock").gameObject.activeSelf) return "item slot " + n + " is blocked";
                    return null;
                case "BtnClear":
                    return Shown(gm.ui.clear.obj) && gm.ui.clear.btn_clear.GetComponent<Collider2D>().enabled ? null
                        : "the clear button is not shown";
                case "BtnMenuClose": return Shown(gm.ui.menu.obj) ? null : "the menu is not open";
                case "BtnHintMenuClose": case "BtnHint": case "BtnHint2": case "BtnAnswer":
                    return Shown(gm.ui.hint.obj) ? null : "the hint window is not open";
                case "BtnHintYes": case "BtnHintNo":
                    return Shown(gm.ui.hint.movie_window) ? null : "the hint window offers no video";
                case "BtnIAPClose": case "BtnPurchaseRetry": case "BtnTitleIAPClose":
                    return Shown(gm.ui.iap.obj) ? null : "the purchase window is not open";
                case "BtnPurchase": case "BtnRestore":
                    return Shown(gm.ui.menu.obj) || Shown(gm.ui.hint.obj) || Shown(gm.ui.joint.obj) ? null
                        : "no window with a purchase button is open";
                case "BtnNext": case "BtnRetry": case "BtnSelect": case "BtnTitle": case "BtnStageSelect": case "BtnStart":
                case "BtnOmake": case "BtnMoreApp": case "BtnStamp": case "PreReview": case "PreReport": case "PreAsobi": case "PreTwitter":
                    // In a stage these sit in the menu and the share panel; elsewhere on the scene's own screen.
                    return !Scenes.All[SceneManager.GetActiveScene().name].Stage || Shown(gm.ui.menu.obj) || Shown(gm.ui.joint.obj) ? null
                        : "no window with the " + handler + " button is open";
                default:
                    var b = ManagerButton(handler);
                    if (b.handler == null) return null;
                    if (b.view != null && gm.up_screen.now_up != b.view) return "the " + b.view + " view is not open";
                    if (b.key == null) return null;
                    object key = gm;
                    foreach (string f in b.key.Split('.')) key = SceneBuilder.Get(key, f);
                    if (key is GameObject[] keys)
                        key = int.TryParse(arg, out int k) && k >= 0 && k < keys.Length ? keys[k] : null;
                    button = key as GameObject;
                    if (button == null) return "no key " + (arg ?? "given") + " for " + handler;
                    if (Shown(button) && !button.GetComponent<Collider>().enabled) return "the " + handler + " " + arg + " key is off";
                    break;
            }
            return button != null && !Shown(button) ? "the " + handler + " button is not shown" : null;
        }

        static IEnumerable<MonoBehaviour> Candidates(string handler)
        {
            var gm = GameManager.Instance;
            var types = GameAsm.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)
                && t.GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == handler)).ToList();
            var all = EngineHost.AllObjects.Where(o => o != null)
                .SelectMany(o => types.Select(t => o.GetComponent(t) as MonoBehaviour)).Where(c => c != null).ToList();
            var first = new List<MonoBehaviour>();
            if (gm != null && gm.btn != null) first.Add(gm.btn);
            if (gm != null) first.Add(gm);
            // A button on a hidden object cannot be pressed: other components count only while active.
            // Only buttons' handlers press: BtnManager's, the keyboards', the links' and the manager's own (Scenes.Buttons).
            return first.Concat(all.Where(c => c.gameObject.activeInHierarchy && c.enabled)).Distinct()
                .Where(c => c is BtnManager ? handler.StartsWith("Btn") : c is GameManager ? ManagerButton(handler).handler != null
                    : c is Gimmic_Keyboard || c is St04_SoftKeyboard || c is Review);
        }

        /// <summary>The scene manager's button for a handler (Scenes.Buttons), or default when it has none.</summary>
        static (string handler, string view, string key) ManagerButton(string handler)
        {
            return Scenes.Buttons.TryGetValue(SceneManager.GetActiveScene().name, out var list)
                ? list.FirstOrDefault(b => b.handler == handler) : default;
        }

        static object Convert(string arg, Type t, string handler)
        {
            if (t == typeof(string)) return arg;
            if (t == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return bool.Parse(arg);
            if (t.IsEnum) return Enum.Parse(t, arg);
            if (t == typeof(GameObject))
            {
                var byName = EngineHost.Find(arg);
                if (byName != null) return byName;
                if (int.TryParse(arg, out int n))
                {
                    var gm = GameManager.Instance;
                    if (handler == "BtnItemSelect" && gm != null && n >= 0 && n < gm.item.item_box.Count)
                        return gm.item.item_box[n];
                    return EngineHost.AllObjects.FirstOrDefault(o => o != null && o.name.StartsWith(handler)
                        && int.TryParse(new string(o.name.Where(char.IsDigit).ToArray()), out int d) && d == n);
                }
                return null;
            }
            return Default(t);
        }

        static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        #endregion

        #region settle and describe

        /// <summary>
        /// Runs frames for at least minSeconds, then on until what the player sees stops changing and no
        /// fade or stage event plays (at most 30 s); a scene that loads meanwhile gets 7 s to start.
        /// </summary>
        static void Settle(float minSeconds)
        {
            string scene = SceneManager.GetActiveScene().name;
            EngineHost.Advance(minSeconds);
            string last = null;
            for (int i = 0; i < 60; i++)
            {
                if (SceneManager.GetActiveScene().name != scene)
                {
                    scene = SceneManager.GetActiveScene().name;
                    EngineHost.Advance(7f);
                    last = null;
                    continue;
                }
                string now = Snapshot();
                if (now == last && !Fading()) break;
                last = now;
                EngineHost.Advance(0.5f);
            }
        }

        /// <summary>True while a UI tween plays (fades, the clear and share panels' animations) or a stage event runs.</summary>
        static bool Fading()
        {
            var gm = GameManager.Instance;
            if (gm == null || gm.ui == null) return false;
            var ui = gm.ui;
            // A stage event (EventMode, a move's fade) hides both toolbars until it ends; an open window
            // (clear, share, the ending choice) is where the player acts next.
            if (gm.stage_num > 0 && ui.tool != null && !ui.tool.top.obj.activeInHierarchy && !ui.tool.bottom.obj.activeInHierarchy
                && !Shown(ui.clear.obj) && !Shown(ui.joint.obj) && !Shown(ui.menu.obj) && !Shown(ui.hint.obj) && !Shown(ui.iap.obj)
                && !(Scenes.All.TryGetValue(SceneManager.GetActiveScene().name, out var spec)
                    && spec.Windows.Any(f => Shown(SceneBuilder.Get(gm, f) as GameObject)))
                && !EngineHost.AllObjects.Any(o => Shown(o) && (o.GetComponent<Gimmic_Keyboard>() != null || o.GetComponent<St04_SoftKeyboard>() != null)))
                return true;
            var root = ui.transform;
            foreach (var go in EngineHost.AllObjects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                var a = go.GetComponent<TweenAlpha>();
                var p = go.GetComponent<TweenPosition>();
                if (((a != null && a.enabled) || (p != null && p.enabled)) && Under(go.transform, root)) return true;
            }
            return false;
        }

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        static string Snapshot()
        {
            return Describe(false);
        }

        /// <summary>What a player now sees and hears (and what changed since the last call: sounds, URLs, saved data).</summary>
        public static string Describe()
        {
            return Describe(true);
        }

        static string Describe(bool consume)
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            var gm = GameManager.Instance;
            if (gm != null && gm.ui != null)
            {
                var ui = gm.ui;
                var tool = ui.tool;
                if (Alpha(ui.top_fade) > 0.5f) sb.AppendLine("screen: covered (fade)");
                else if (Alpha(ui.mid_fade) > 0.5f) sb.AppendLine("screen: dimmed (fade)");
                if (Shown(tool.top.location_frame))
                    sb.AppendLine("location: " + tool.top.location_label.text);
                if (gm.up_screen != null && !string.IsNullOrEmpty(gm.up_screen.now_up))
                    sb.AppendLine("view: " + gm.up_screen.now_up);
                if (Shown(tool.bottom.text_frame) && ui.text?.text_labels != null)
                {
                    string who = string.Join(", ", ui.chara.setting.Where(c => Shown(c.chara_obj)).Select(c => c.name));
                    sb.AppendLine("text: \"" + ui.text.text_labels.text.Replace("\n", "\\n") + "\"" + (who != "" ? " (" + who + ")" : ""));
                }
                var buttons = new List<string>();
                if (Shown(tool.top.menu)) buttons.Add("menu");
                if (Shown(tool.top.hint)) buttons.Add("hint");
                foreach (var (go, n) in new[] { (tool.move.btn_left, "left"), (tool.move.btn_right, "right"), (tool.move.btn_center, "center"),
                    (tool.action.btn_tap, "tap"), (tool.action.btn_back, "back"), (tool.action.btn_close, "close"), (tool.action.btn_skip, "skip") })
                    if (Shown(go)) buttons.Add(n);
                if (buttons.Count > 0) sb.AppendLine("buttons: " + string.Join(" ", buttons));
                if (gm.item != null && gm.item.box_state != null)
                {
                    var held = gm.item.box_state.Select((s, i) => (s, i)).Where(x => gm.item.item_sprite[x.i].enabled)
                        .Select(x => x.i + ":" + gm.item.item_sprite[x.i].spriteName).ToList();
                    if (held.Count > 0 || !string.IsNullOrEmpty(gm.item.item_state))
                        sb.AppendLine("items: " + (held.Count > 0 ? string.Join(" ", held) : "none")
                            + (string.IsNullOrEmpty(gm.item.item_state) ? "" : " | selected: " + gm.item.item_state));
                }
                var windows = Windows(gm);
                if (windows.Count > 0) sb.AppendLine("windows: " + string.Join("; ", windows));
            }
            if (AudioController.Music != null || AudioController.Paused)
                sb.AppendLine("music: " + (AudioController.Music ?? "none") + (AudioController.Paused ? " (audio paused)" : ""));
            var ads = new List<string>();
            if (AdManager.Instance != null) ads.AddRange(AdManager.Instance.Showing);
            if (AdInterstitial.Instance != null && AdInterstitial.Instance.InterstitialCount > 0)
                ads.Add("interstitials shown: " + AdInterstitial.Instance.InterstitialCount);
            if (ads.Count > 0) sb.AppendLine("ads: " + string.Join(", ", ads));
            if (consume)
            {
                var played = AudioController.Played.Skip(playedSeen).ToList();
                if (played.Count > 0) sb.AppendLine("heard: " + string.Join(", ", played));
                var urls = EngineHost.OpenedUrls.Skip(urlsSeen).ToList();
                if (urls.Count > 0) sb.AppendLine("opened: " + string.Join(", ", urls));
                var prefs = Prefs();
                var changed = prefs.Where(kv => !prefsSeen.TryGetValue(kv.Key, out string old) || old != kv.Value)
                    .Select(kv => kv.Key + "=" + kv.Value)
                    .Concat(prefsSeen.Keys.Where(k => !prefs.ContainsKey(k)).Select(k => k + " deleted")).ToList();
                if (changed.Count > 0) sb.AppendLine("saved: " + string.Join(", ", changed));
                Seen();
            }
            return sb.ToString();
        }

        /// <summary>Marks everything printed so far as seen.</summary>
        static void Seen()
        {
            urlsSeen = EngineHost.OpenedUrls.Count;
            playedSeen = AudioController.Played.Count;
            prefsSeen = Prefs();
        }

        static List<string> Windows(GameManager gm)
        {
            var ui = gm.ui;
            var w = new List<string>();
            if (Shown(ui.menu.obj)) w.Add("menu");
            if (Shown(ui.hint.obj))
            {
                int tab = Array.FindIndex(ui.hint.hint_tab, t => t.activeSelf);
                string s = "hint tab " + tab;
                if (Shown(ui.hint.movie_window)) s += ": locked, offers a video";
                else if (tab >= 0 && Shown(ui.hint.hint_view[tab])) s += ": \"" + ui.hint.hint_label[tab].text.Replace("\n", "\\n") + "\"";
                w.Add(s);
            }
            if (Shown(ui.joint.obj)) w.Add("share");
            if (Shown(ui.clear.obj)) w.Add("stage clear" + (ui.clear.btn_clear.GetComponent<Collider2D>().enabled ? " (clear button)" : ""));
            if (Shown(ui.iap.obj))
            {
                string s = "purchase";
                if (Shown(ui.iap.window_thanks)) s += ": thanks";
                string[] errors = { "purchase failed", "receipt error", "nothing to restore" };
                if (Shown(ui.iap.window_error))
                    s += ": error" + string.Concat(ui.iap.error_texts.Select((e, i) => Shown(e) ? " (" + errors[i] + ")" : ""));
                w.Add(s);
            }
            foreach (var go in EngineHost.AllObjects.Where(Shown))
            {
                var kb = go.GetComponent<Gimmic_Keyboard>();
                if (kb != null) w.Add("keyboard \"" + kb.input_label.text + "\"");
                var kana = go.GetComponent<St04_SoftKeyboard>();
                if (kana != null) w.Add("kana keyboard \"" + kana.input_label.text + "\"");
            }
            if (Scenes.All.TryGetValue(SceneManager.GetActiveScene().name, out var spec))
                foreach (string f in spec.Windows)
                    if (Shown(SceneBuilder.Get(gm, f) as GameObject)) w.Add(f);
            if (gm is Manager08 m8 && Shown(m8.btn_ending)) w.Add("ending buttons: Ending_01 Ending_02");
            if (gm is SelectManager sel)
            {
                w.Add("stages: " + string.Join(" ", sel.btn_stages.Where(Shown).Select(b => b.name.Replace("BtnStage", ""))));
                var badges = sel.btn_clear.Where(Shown).Select(b => b.name.Replace("ClearBadge", "")).ToList();
                if (badges.Count > 0) w.Add("cleared: " + string.Join(" ", badges));
            }
            return w;
        }

        /// <summary>Active, and not inside a toolbar faded to nothing.</summary>
        static bool Shown(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var tool = GameManager.Instance?.ui?.tool;
            if (tool == null) return true;
            foreach (var bar in new[] { tool.top.obj, tool.bottom.obj })
            {
                var w = bar.GetComponent<UIWidget>();
                if (w != null && w.alpha < 0.5f && Under(go.transform, bar.transform)) return false;
            }
            return true;
        }

        static float Alpha(UI_Fade f)
        {
            if (f == null || !f.gameObject.activeInHierarchy) return 0f;
            var w = f.GetComponent<UIWidget>();
            return w == null ? 0f : w.alpha;
        }

        /// <summary>Every saved PlayerPrefs value, as text.</summary>
        static Dictionary<string, string> Prefs()
        {
            return EngineHost.Prefs.ToDictionary(kv => kv.Key, kv => System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
        }

        #endregion
    }

    /// <summary>The persistent object the settings download runs on (the boot scene's own script).</summary>
    public sealed class BootHost : MonoBehaviour { }
}
