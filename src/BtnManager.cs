/*
 * Routes UI button presses to GameManager, AudioController, the IAP window and the interstitial
 * ad, and gates most presses with one of several boolean limiter flags. The handlers fall into
 * groups that share a flag: location, tap, back and skip buttons use bottom_limiter; item and
 * menu-show buttons use top_limiter; scene changes, hint tabs, purchases and popups use
 * system_limiter. A handler usually checks its flag, acts, then starts a limiter coroutine that
 * sets the flag true and clears it after a short wait, so a repeated press inside that wait is
 * dropped. AllBtnLimiter lets other code lock or unlock four groups at once.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public class BtnManager : MonoBehaviour
{
    /// <summary>
    /// While true, BtnItemSelect, BtnMenuShow and BtnHintMenuShow do nothing; written by
    /// TopButtonLimiter and AllBtnLimiter.
    /// </summary>
    public bool top_limiter { get; set; }
    /// <summary>
    /// Guards the move, tap, back, close and skip handlers; written by BottomButtonLimiter and
    /// AllBtnLimiter.
    /// </summary>
    public bool bottom_limiter { get; set; }
    /// <summary>
    /// Guards the scene, hint, menu-close, IAP and ad handlers and the transition in BtnClear.
    /// </summary>
    public bool system_limiter { get; set; }
    /// <summary>
    /// Read only by BtnItemSelect; in this class only AllBtnLimiter writes it, so it blocks item
    /// selection until that call releases it.
    /// </summary>
    public bool item_limiter { get; set; }
    /// <summary>
    /// Guards only the clear sound in BtnClear; it is set true there and this class never sets it
    /// back.
    /// </summary>
    public bool clear_limiter { get; set; }
    private string stamp_url = "https://line.me/S/sticker/4563311";

    public void BtnMoveLeft()
    {
        if (!bottom_limiter) { 
            GameManager.Instance.LocationMove("left");
            // A press repeated within the 0.01 second wait is ignored; the same pattern follows in
            // every gated handler.
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    public void BtnMoveRight()
    {
        if (!bottom_limiter) { 
            GameManager.Instance.LocationMove("right");
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    public void BtnMoveCenter()
    {
        if (!bottom_limiter) { 
            GameManager.Instance.LocationMove("center");
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    public void BtnTap()
    {
        if (!bottom_limiter) { 
            AudioController.Play("btn_tap");
            GameManager.Instance.TextChange();
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// UpscreenBack runs before BackBtnAction; BtnClose below does only BackBtnAction.
    /// </summary>
    public void BtnBack()
    {
        if (!bottom_limiter) {
            AudioController.Play("btn_close");
            GameManager.Instance.UpscreenBack();
            GameManager.Instance.BackBtnAction();
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    public void BtnClose()
    {
        if (!bottom_limiter) {
            AudioController.Play("btn_close");
            GameManager.Instance.BackBtnAction();
            StartCoroutine(BottomButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// Checks bottom_limiter but starts no limiter, so rapid presses each reach TextSkip.
    /// </summary>
    public void BtnSkip()
    {
        if (!bottom_limiter) {
            AudioController.Play("btn_tap");
            GameManager.Instance.TextSkip();
        }
    }

    /// <summary>
    /// Two separate guards: the sound plays once per clear_limiter, and the transition runs once
    /// per system_limiter. Stage 8 moves to Stage09 with a 2 second fade; any other stage shows the
    /// joint screen.
    /// </summary>
    public void BtnClear()
    {
        if (!clear_limiter)
        {
            clear_limiter = true;
            AudioController.Play("btn_clear");
        }
        if (!system_limiter)
        {
            if (GameManager.Instance.stage_num == 8)
            {
                StartCoroutine(GameManager.Instance.SceneMove("Stage09", GameManager.Instance.ui.top_fade.FadeIn(2.0f)));
            }
            else
            { 
                StartCoroutine(GameManager.Instance.ShowJoint());
            }
            // There is no timed release here, so system_limiter stays true and every system button
            // stays blocked until something such as AllBtnLimiter(false) resets it.
            system_limiter = true;
        }
    }

    public void BtnItemSelect(GameObject item_box)
    {
        // The item index comes from the digits in the object's name.
        string name = item_box.transform.name;
        Regex regex = new Regex("[^0-9]");
        int num = -1;
        // Every non-digit is stripped and the rest parsed: "ItemBox3" gives 3, "Box1a2" gives 12.
        // A name with no digits leaves an empty string, and TryParse overwrites the initial -1
        // with 0 on failure.
        int.TryParse(regex.Replace(name, string.Empty), out num);
        if (!top_limiter && !item_limiter)
        {
            GameManager.Instance.ItemSelect(num);
            StartCoroutine(TopButtonLimiter(0.01f));
        }
    }

    public void BtnMenuShow()
    {
        if (!top_limiter) { 
            AudioController.Play("btn_menu");
            GameManager.Instance.MenuShow();
            StartCoroutine(TopButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// The menu-open sound fades out and the cancel sound plays even when the lock is held; only
    /// MenuClose is gated.
    /// </summary>
    public void BtnMenuClose()
    {
        if (AudioController.IsPlaying("btn_menu")) { AudioController.Stop("btn_menu", 0.3f); }
        AudioController.Play("btn_cancel");
        if (!system_limiter)
        {
            GameManager.Instance.MenuClose();
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnTitle()
    {
        // Audio is stopped before the lock check, so a blocked press still silences the title and
        // ending tracks and fades the music over 0.5 seconds.
        if (AudioController.IsPlaying("title")) { AudioController.Stop("title", 0.5f); }
        if (AudioController.IsPlaying("ending_02")) { AudioController.Stop("ending_02", 0.5f); }
        AudioController.StopMusic(0.5f);
        AudioController.Play("btn_title");
        if (!system_limiter) { 
            // SceneMove is handed the fade coroutine itself; Title uses a 1 second fade, most
            // other scene buttons use 2 seconds.
            StartCoroutine(GameManager.Instance.SceneMove("Title", GameManager.Instance.ui.top_fade.FadeIn(1.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnStart()
    {
        AudioController.StopMusic(2.0f);
        AudioController.Play("btn_start");
        if (!system_limiter) {
            StartCoroutine(GameManager.Instance.SceneMove("Start", GameManager.Instance.ui.top_fade.FadeIn(2.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnStageSelect()
    {
        AudioController.StopMusic(2.0f);
        AudioController.Play("btn_start");
        if (!system_limiter) { 
            StartCoroutine(GameManager.Instance.SceneMove("Select", GameManager.Instance.ui.top_fade.FadeIn(2.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnSelect()
    {
        AudioController.StopMusic(0.5f);
        AudioController.Play("btn_title");
        if (!system_limiter) { 
            StartCoroutine(GameManager.Instance.SceneMove("Select", GameManager.Instance.ui.top_fade.FadeIn(1.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnNext()
    {
        AudioController.StopMusic(0.5f);
        AudioController.Play("btn_tap");
        if (!system_limiter) { 
            StartCoroutine(GameManager.Instance.SceneMove("Next", GameManager.Instance.ui.top_fade.FadeIn(2.0f)));
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnRetry()
    {
        AudioController.StopMusic(0.5f);
        AudioController.Play("btn_tap");
        if (!system_limiter) { 
            StartCoroutine(GameManager.Instance.SceneMove("Retry", GameManager.Instance.ui.top_fade.FadeIn(2.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnOmake()
    {
        AudioController.StopMusic(2.0f);
        AudioController.Play("btn_start");
        if (!system_limiter) { 
            StartCoroutine(GameManager.Instance.SceneMove("Omake", GameManager.Instance.ui.top_fade.FadeIn(2.0f))); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnHintMenuShow()
    {
        if (!top_limiter) { 
            AudioController.Play("btn_hint");
            GameManager.Instance.HintMenuShow();
            StartCoroutine(TopButtonLimiter(0.01f));
        }
    }

    public void BtnHintMenuClose()
    {
        if (AudioController.IsPlaying("btn_hint")) { AudioController.Stop("btn_hint", 0.3f); }
        AudioController.Play("btn_cancel");
        if (!system_limiter) { 
            GameManager.Instance.HintMenuClose(); 
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// HintTabChange takes 0 here, 1 in BtnHint2 and 2 in BtnAnswer.
    /// </summary>
    public void BtnHint()
    {
        AudioController.Play("btn_tap");
        if (!system_limiter)
        {
            GameManager.Instance.HintTabChange(0);
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnHint2()
    {
        AudioController.Play("btn_tap");
        if (!system_limiter)
        {
            GameManager.Instance.HintTabChange(1);
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnAnswer()
    {
        AudioController.Play("btn_tap");
        if (!system_limiter)
        {
            GameManager.Instance.HintTabChange(2);
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnHintYes()
    {
        if (!system_limiter)
        {
            GameManager.Instance.ui.hint.HintAds();
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnHintNo()
    {
        if (!system_limiter)
        {
            GameManager.Instance.ui.hint.HintAdsCansel();
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// Both ad types are hidden before the IAP window opens; BtnIAPClose restores the one that fits
    /// the panel behind it.
    /// </summary>
    public void BtnPurchase()
    {
        if (!system_limiter) {
            GameManager.Instance.AdsRectangle(false);
            GameManager.Instance.AdsHint(false);
            GameManager.Instance.ui.iap.IAPWindowShow();
            StartCoroutine(GameManager.Instance.PurchaseItem());
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    public void BtnRestore()
    {
        if (!system_limiter) {
            GameManager.Instance.AdsRectangle(false);
            GameManager.Instance.AdsHint(false);
            GameManager.Instance.ui.iap.IAPWindowShow();
            StartCoroutine(GameManager.Instance.RestoreItem());
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// The active error text picks the retry: index 0 or 2 restarts the purchase, index 1 calls
    /// IAPRecepitRetry without starting a limiter. If none of the first three is active, the press
    /// does nothing.
    /// </summary>
    public void BtnPurchaseRetry()
    {
        if (!system_limiter)
        {
            if (GameManager.Instance.ui.iap.error_texts[0].activeSelf)
            {
                GameManager.Instance.ui.iap.IAPWindowShow();
                StartCoroutine(GameManager.Instance.PurchaseItem());
                StartCoroutine(SystemButtonLimiter(0.01f));
            }
            else if (GameManager.Instance.ui.iap.error_texts[1].activeSelf)
            {
                GameManager.Instance.IAPRecepitRetry();
            }
            else if (GameManager.Instance.ui.iap.error_texts[2].activeSelf)
            {
                GameManager.Instance.ui.iap.IAPWindowShow();
                StartCoroutine(GameManager.Instance.PurchaseItem());
                StartCoroutine(SystemButtonLimiter(0.01f));
            }
        }
    }

    /// <summary>
    /// The menu or joint panel is checked before the hint panel, so with both open the rectangle ad
    /// comes back. If none of the three panels is active, the window stays open.
    /// </summary>
    public void BtnIAPClose()
    {
        if (!system_limiter) {
            bool menu = GameManager.Instance.ui.menu.obj.activeSelf;
            bool joint = GameManager.Instance.ui.joint.obj.activeSelf;
            bool hint = GameManager.Instance.ui.hint.obj.activeSelf;
            if (menu || joint)
            {
                GameManager.Instance.AdsRectangle(true);
                GameManager.Instance.ui.iap.IAPWindowClose();
                StartCoroutine(SystemButtonLimiter(0.01f));
            }
            else if (hint)
            {
                GameManager.Instance.AdsHint(true);
                GameManager.Instance.ui.iap.IAPWindowClose();
                StartCoroutine(SystemButtonLimiter(0.01f));
            }
        }
    }

    /// <summary>
    /// Closes the window without touching ads or starting a limiter.
    /// </summary>
    public void BtnTitleIAPClose()
    {
        if (!system_limiter) {
            GameManager.Instance.ui.iap.IAPWindowClose();
        }
    }

    public void BtnMoreApp()
    {
        if (!system_limiter)
        {
            AdExtension.Singleton<AdInterstitial>.Instance.InterstitialShow();
            StartCoroutine(SystemButtonLimiter(0.01f));
        }
    }

    /// <summary>
    /// Not gated by any limiter, so each press opens the stamp_url link.
    /// </summary>
    public void BtnStamp()
    {
        Application.OpenURL(stamp_url);
    }

    /// <summary>
    /// Sets four flags together; clear_limiter is left as it is. AllBtnLimiter(true) has no timed
    /// release, so the buttons stay locked until AllBtnLimiter(false) or a limiter coroutine clears
    /// a flag.
    /// </summary>
    public void AllBtnLimiter(bool state)
    {
        system_limiter = state;
        item_limiter = state;
        top_limiter = state;
        bottom_limiter = state;
    }

    /// <summary>
    /// When the wait ends the flag is set false whatever else happened meanwhile: a lock set by
    /// AllBtnLimiter(true) during the wait is released, and with overlapping runs the first to
    /// finish clears the flag for all of them.
    /// </summary>
    public IEnumerator TopButtonLimiter(float wait_time = 0.01f)
    {
        top_limiter = true;
        yield return new WaitForSeconds(wait_time);
        top_limiter = false;
    }

    public IEnumerator BottomButtonLimiter(float wait_time = 0.01f)
    {
        bottom_limiter = true;
        yield return new WaitForSeconds(wait_time);
        bottom_limiter = false;
    }

    public IEnumerator SystemButtonLimiter(float wait_time = 0.01f)
    {
        system_limiter = true;
        yield return new WaitForSeconds(wait_time);
        system_limiter = false;
    }
}
