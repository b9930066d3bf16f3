/*
 * Persistent singleton fader that animates a value, Alpha, on a full-screen Image's mask material,
 * optionally loading a scene and running work at the midpoint. Start ramps Alpha one way over an
 * interval (In goes 0 to 1, Out goes 1 to 0), then runs an action and loads a scene. Trans ramps
 * Alpha from 0 to 1 and shows a typed loading label. It then loads the scene and waits either a
 * delay or a supplied coroutine before ramping back to 0. Setting Alpha pushes 1 - Alpha to the
 * material. A separate coroutine keeps re-applying the full value while the midpoint lasts, and
 * clearing ismaskupdate stops it. IsFadeLock lets other code hold a transition at its waiting
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MyFader
{
    public class CameraFade : Singleton<CameraFade>
    {
        public static bool IsActive { get; private set; }
        /// <summary>
        /// Checked by Start in Out mode before ramping and by the delay form of Trans after the
        /// scene load; that Trans form clears it once released.
        /// </summary>
        public static bool IsFadeLock { get; set; }
        [SerializeField, Range(0, 1)]
        float trans_slider;
        [SerializeField, Range(0, 10f)]
        float trans_interval = 1f;
        [SerializeField]
        GameObject body;
        [SerializeField]
        LoadingTextShow isloadtext_show = LoadingTextShow.ON;
        public static bool IsLoadingTextShow { get; set; }
        /// <summary>
        /// Reads false and ignores writes when no label is assigned.
        /// </summary>
        protected bool IsLoadingTextActive {
            get {
                var flag = false;
                if(loading_label != null) {
                    flag = loading_label.gameObject.activeSelf;
                }
                return flag;
            }
            private set {
                if(loading_label != null) {
                    loading_label.gameObject.SetActive(value);
                }
            }
        }
        protected bool IsBodyActive {
            get {
                return body != null ? body.activeSelf : false;
            }
            set {
                if(body != null) {
                    body.SetActive(value);
                }
            }
        }
        [SerializeField]
        Text loading_label;
        [SerializeField]
        string loading_text = "Now Loading";
        public enum Mode
        {
            In = 0, Out,
        };
        public enum LoadingTextShow
        {
            OFF = 0, ON
        };
        [SerializeField]
        Image fadeimage;
        public List<Material> fade_materials = new List<Material>();
        /// <summary>
        /// Every write goes straight to the material, so each ramp frame updates the mask.
        /// </summary>
        protected float Alpha {
            get {
                return sprite_alpha;
            }
            set {
                sprite_alpha = value;
                UpdateMaskCutout(sprite_alpha);
            }
        }
        float sprite_alpha; // 1: cutout, 0:draw
        bool ismaskupdate;
        void Awake()
        {
            // When CheckInstance returns true, the object is renamed and kept across scene loads.
            if(CheckInstance()) {
                name = "CameraFade";
                DontDestroyOnLoad(gameObject);
            }
            // A body left active in the scene is hidden at startup and Alpha is reset to 0.
            if(IsBodyActive) {
                _SetCameraActive(false);
            }
            if(fadeimage == null) {
                // Falls back to the first Image under body, inactive children included; body must
                // be assigned here.
                fadeimage = body.GetComponentInChildren<Image>(true);
            }
            // The Inspector choice seeds the static flag, and Trans sets the flag back to true
            // after each run.
            IsLoadingTextShow = isloadtext_show == LoadingTextShow.ON;
        }
        void Start()
        {
        }
        public static Coroutine Start(Mode mode, float interval)
        {
            return Instance._Fade(mode, interval, null, null);
        }
        public static Coroutine Start(Mode mode, float interval, string scenename)
        {
            return Instance._Fade(mode, interval, scenename, null);
        }
        public static Coroutine Start(Mode mode, float interval, string scenename, Action action)
        {
            return Instance._Fade(mode, interval, scenename, action);
        }
        public static Coroutine Trans(float interval)
        {
            // A wait of -1 makes the transition hold for trans_interval instead.
            return Instance._Trans(interval, null, -1f, null);
        }
        public static Coroutine Trans(float interval, string scenename)
        {
            return Instance._Trans(interval, scenename, -1f, null);
        }
        public static Coroutine Trans(float interval, string scenename, IEnumerator ienumerator)
        {
            return Instance._Trans(interval, scenename, ienumerator);
        }
        public static Coroutine Trans(float interval, IEnumerator ienumerator)
        {
            // An empty scene name skips loading, the same as null.
            return Instance._Trans(interval, string.Empty, ienumerator);
        }
        public static Coroutine Trans(float interval, float wait)
        {
            return Instance._Trans(interval, null, wait, null);
        }
        public static Coroutine Trans(float interval, Action action)
        {
            return Instance._Trans(interval, null, -1f, action);
        }
        public static Coroutine Trans(float interval, Action action, float wait)
        {
            return Instance._Trans(interval, null, wait, action);
        }
        public static Coroutine Trans(float interval, float wait, Action action)
        {
            return Instance._Trans(interval, null, wait, action);
        }
        public static Coroutine Trans(float interval, string scenename, float wait)
        {
            return Instance._Trans(interval, scenename, wait, null);
        }
        public static Coroutine Trans(float interval, string scenename, float wait, Action action)
        {
            return Instance._Trans(interval, scenename, wait, action);
        }
        Coroutine _Fade(Mode mode, float interval, string scenename, Action action)
        {
            return StartCoroutine(IFade(mode, interval, scenename, action));
        }
        Coroutine _Trans(float interval, string scenename, float wait, Action action)
        {
            return StartCoroutine(IFade(interval, scenename, wait, action));
        }
        
        Coroutine _Trans(float interval, string scenename, IEnumerator ienumerator)
        {
            return StartCoroutine(IFade(interval, scenename, ienumerator));
        }
        public static void SetCameraActive(bool isactive)
        {
            Instance._SetCameraActive(isactive);
        }
        void _SetCameraActive(bool isactive)
        {
            IsActive = isactive;
            IsBodyActive = isactive;
            // Assumes loading_label is assigned; the label text is cleared whenever the fader is
            // toggled directly.
            loading_label.text = string.Empty;
            Alpha = isactive ? 1f : 0f;
        }
        IEnumerator IFade(Mode mode, float interval, string scenename, Action action)
        {
            IsActive = true;
            IsBodyActive = true;
            var starttime = Time.timeSinceLevelLoad;
            var diff = Time.timeSinceLevelLoad - starttime;
            var alpha_start = mode == Mode.In ? 0f : 1f;
            var alpha_end = mode == Mode.In ? 1f : 0f;
            // Alpha jumps to the start value before any lock wait, so Out mode holds at 1 while
            // IsFadeLock is set.
            Alpha = alpha_start;
            if(mode == Mode.Out) {
                yield return new WaitWhile(() => IsFadeLock);
            }
            // Runs while diff <= interval, so the last pass has diff/interval ≥ 1 and Lerp clamps
            // it; e.g. interval 0.5 with a frame at 0.52 s lands exactly on alpha_end.
            while(diff <= interval) {
                diff = Time.timeSinceLevelLoad - starttime;
                Alpha = Mathf.Lerp(alpha_start, alpha_end, diff / interval);
                loading_label.color.SetColor(Alpha);
                yield return null;
            }
            if(action != null)
                action();
            // The action runs and the scene loads only after the ramp ends.
            if(!string.IsNullOrEmpty(scenename)) {
                SceneManager.LoadScene(scenename); // Force change scene
            }
            // Both modes finish with the body hidden and IsActive false, whatever Alpha ended at.
            IsActive = false;
            IsBodyActive = false;
        }
        IEnumerator IFade(float interval, string scenename, float wait, Action action)
        {
            // トランジションエフェクトのフェードと、シーンのロードを競合して回避する処理
            IsActive = true;
            IsBodyActive = true;
            var starttime = Time.timeSinceLevelLoad;
            var diff = Time.timeSinceLevelLoad - starttime;
            Alpha = 0f;
            while(diff <= interval) {
                diff = Time.timeSinceLevelLoad - starttime;
                Alpha = Mathf.Lerp(0f, 1f, diff / interval);
                yield return null;
            }
            // The loading label appears only once Alpha has reached 1.
            if(IsLoadingTextShow) {
                IsLoadingTextActive = true;
                StartCoroutine(ILoadingText());
            }
            if(action != null) {
                action();
            }
            // Not awaited: it runs alongside the scene load and the hold, re-applying the full
            // value each frame until ismaskupdate is cleared before the ramp back.
            StartCoroutine(IUpdateMaskCutout(1f));
            if(!string.IsNullOrEmpty(scenename)) {
                SceneManager.LoadScene(scenename); // Force change scene
            }
            // The lock is cleared after release, so one set of IsFadeLock holds just this
            // transition.
            yield return new WaitWhile(() => IsFadeLock);
            IsFadeLock = false;
            // A negative wait falls back to trans_interval; e.g. wait -1 with trans_interval 1
            // holds 1 second, while wait 2 holds 2 seconds.
            var time = wait >= 0 ? wait : trans_interval;
            yield return new WaitForSeconds(time);
            if(IsLoadingTextShow) {
                IsLoadingTextActive = false;
            }
            // Stops the per-frame re-apply loop so the ramp to 0 can write the material.
            ismaskupdate = false;
            starttime = Time.timeSinceLevelLoad;
            diff = Time.timeSinceLevelLoad - starttime;
            while(diff <= interval) {
                diff = Time.timeSinceLevelLoad - starttime;
                Alpha = Mathf.Lerp(1f, 0f, diff / interval);
                yield return null;
            }
            // A caller that turned the label off before this call loses it for this transition
            // only.
            if(!IsLoadingTextShow) {
                IsLoadingTextShow = true;
            }
            IsActive = false;
            IsBodyActive = false;
        }

        IEnumerator IFade(float interval, string scenename, IEnumerator ienumerator)
        {
            // トランジションエフェクトのフェードと、シーンのロードを競合して回避する処理
            IsActive = true;
            IsBodyActive = true;
            var starttime = Time.timeSinceLevelLoad;
            var diff = Time.timeSinceLevelLoad - starttime;
            Alpha = 0f;
            while(diff <= interval) {
                diff = Time.timeSinceLevelLoad - starttime;
                Alpha = Mathf.Lerp(0f, 1f, diff / interval);
                yield return null;
            }
            if(IsLoadingTextShow) {
                IsLoadingTextActive = true;
                StartCoroutine(ILoadingText());
            }
            StartCoroutine(IUpdateMaskCutout(1f));
            if(!string.IsNullOrEmpty(scenename)) {
                SceneManager.LoadScene(scenename); // Force change scene
            }
            if(ienumerator != null) {
                // This form has no fixed hold and no IsFadeLock wait; it ramps back as soon as the
                // supplied coroutine finishes.
                yield return StartCoroutine(ienumerator);
            }
            if(IsLoadingTextShow) {
                IsLoadingTextActive = false;
            }
            ismaskupdate = false;
            starttime = Time.timeSinceLevelLoad;
            diff = Time.timeSinceLevelLoad - starttime;
            while(diff <= interval) {
                diff = Time.timeSinceLevelLoad - starttime;
                Alpha = Mathf.Lerp(1f, 0f, diff / interval);
                yield return null;
            }
            if(!IsLoadingTextShow) {
                IsLoadingTextShow = true;
            }
            IsActive = false;
            IsBodyActive = false;
        }

        IEnumerator ILoadingText()
        {
            // Types loading_text one character every 0.01 s, then pauses a random 10–50% of
            // trans_interval (0.1–0.5 s for an interval of 1) and starts over; the loop ends after
            // the label is deactivated.
            while(IsLoadingTextActive) {
                loading_label.text = string.Empty;
                var len = loading_text.Length;
                for(int i = 0; i < len; ++i) {
                    loading_label.text = PublicMethod.StringBuild(loading_label.text, loading_text[i].ToString());
                    yield return new WaitForSeconds(0.01f);
                }
                yield return new WaitForSeconds(trans_interval * UnityEngine.Random.Range(0.1f, 0.5f));
            }
        }

        /// <summary>
        /// A missing Image or material makes this a no-op; the value is inverted, so Alpha 1 writes
        /// _Range 0.
        /// </summary>
        void UpdateMaskCutout(float range)
        {
            if(fadeimage == null) {
                return;
            }
            if(fadeimage.material != null) {
                fadeimage.material.SetFloat("_Range", 1 - range);
            }
        }
        IEnumerator IUpdateMaskCutout(float range)
        {
            // The flag is set on entry; the loop keeps writing the given range until something
            // else clears it.
            if(!ismaskupdate) {
                ismaskupdate = true;
            }
            while(ismaskupdate) {
                UpdateMaskCutout(range);
                yield return null;
            }
        }
    }

}
