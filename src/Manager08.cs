/*
 * Runs one puzzle stage: taps on 3D objects are routed by object name to handlers that swap
 * inventory items, open views and show text. Two code-input panels and a keyboard panel each
 * report back through Input/Keyboard callbacks, which start short coroutines that block input with
 * EventMode(true), play a sound, then unblock and reveal the next step. Using the final ticket
 * starts the clear sequence, which advances clear_flg from 1 to 3 through BackBtnAction and the
 * ending buttons. The last step is the interlude coroutine that ends in StageClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Manager08 : GameManager
{
    /// <summary>
    /// Fade components on the top and bottom tool panels, cached in Awake and reused by Start and
    /// ClearEvent.
    /// </summary>
    UI_Fade top_fade, bottom_fade;
    // オブジェクト番号
    // Scene_01
    public GameObject sc07_move_cart;

    public GameObject[] st08_chain;

    // Scene_04
    public GameObject sc07_use_spoon;
    public GameObject[] st08_set_parts;

    // Sc06_Usemono
    public GameObject sc07_up_ticket;

    //エンディング選択
    public GameObject select_ending;
    public GameObject btn_ending;
    /// <summary>
    /// Tweens shown one after another by Interlude; Ending_01 also changes the sprite of the first
    /// three, so it needs at least three entries.
    /// </summary>
    public TweenAlpha[] interludes;

    //動画再生後の判定
    int card_flg;

    public GameObject st08_coin_01, st08_coin_02, st08_tea, st08_ribbon, st08_spoon,
                        st08_parts, st08_orgel, st08_card;
    /// <summary>
    /// Each pair holds two views; the St08_*_Open and Flip methods always set index 0 and index 1
    /// to opposite active states, so one of the two is shown.
    /// </summary>
    public GameObject[] st08_orgel_open, st08_drawer_open, st08_tea_open, st08_card_flip;

    //  アイテム取得フラグ
    public GameObject st08_input_obj_01;
    public St08_Input_01 st08_input_01;
    public GameObject st08_input_check;
    public GameObject st08_input_obj_02;
    public St08_Input_02 st08_input_02;

    /// <summary>
    /// Pending delayed check for the second input panel, kept so each new key press can cancel the
    /// previous one.
    /// </summary>
    IEnumerator invoke_check;
   
    public GameObject st08_keyboard_obj;

    static Dictionary<string, int> ra;

    protected override void Awake()
    {
        base.Awake();
        // Cached here so Start and ClearEvent do not have to look the components up, and
        // initialised to 0 before Start fades them in.
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0);
        bottom_fade.Init(0);
    }


    protected override IEnumerator Start()
    {
        // Base setup must finish before the stage BGM, the starting envelope item and the fades
        // run.
        yield return StartCoroutine(base.Start());

        StartBGM(8);
        ItemGet("item_envelope_03", false);

        // The top fade is awaited, so the tool panels only turn on once it ends; the bottom fade
        // is then awaited while the top one runs in parallel.
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        StartCoroutine(top_fade.FadeIn(1, 0));
        yield return StartCoroutine(bottom_fade.FadeIn(1, 0));

        AdsBanner(true);
        ScreenActive(true);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
        TextCharaFace("smile", SelectCharacter.Orgel);
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        // A null obj3d becomes an empty name, which falls through to default and does nothing.
        switch (obj3d ? obj3d.name : string.Empty)
        {
            case "Move":

                break;
            //  ひきだしを開く
            case "St08_Tea_Open":
                // "Open" taps pass false and "Close" taps pass true, so an Open tap shows index 1
                // of the pair and a Close tap shows index 0.
                St08_Tea_Open(false);
                break;
            //  ひきだしを閉じる
            case "St08_Tea_Close":
                TextClose();
                St08_Tea_Open(true);
                break;
            case "St08_Orgel_Open":
                St08_Orgel_Open(false);
                break;
            //  ひきだしを閉じる
            case "St08_Orgel_Close":
                TextClose();
                St08_Orgel_Open(true);
                break;
            //  扉開く
            case "St08_Drawer_Open":
                St08_Drawer_Open(false);
                break;
            //  扉閉じる
            case "St08_Drawer_Close":
                TextClose();
                St08_Drawer_Open(true);
                break;
            //  オブジェクトを表示
            case "St08_Card_Front":
                TextClose();
                St08_Card_Flip(false);
                // card_flg is set here only when the front of the card is tapped.
                card_flg = 1;
                TextShow("Stage", 10);
                break;
            case "St08_Card_Back":
                TextClose();
                St08_Card_Flip(true);
                break;
            //  チケット閉じる
            case "Sc06_Usemono_04":
                UseKippu();
                break;
            //  テキストを閉じるだけ
            case "St08_Hint_01":
                TextClose();
                break;
            case "St08_Hint_02":
                TextClose();
                break;
            case "St08_Input_01":
                TextClose();
                break;
            case "St08_Input_02":
                TextClose();
                break;

            //  コイン使用
            case "Sc07_Up_Tea_01":
                UseCoin01();
                break;
            case "Sc07_Up_Tea_02":
                UseCoin02();
                break;
            case "Sc07_Up_Tea_03":
                UseCoin03();
                break;
            //  紙切れ取得
            case "St08_Paper":
                ReadPaper();
                break;
            //  コインを取得
            case "St08_Coin_01":
                GetCoin_01();
                break;
            //  リボンを取得
            case "St08_Ribbon":
                GetRibbon();
                break;
            //  スプーンを取得
            case "St08_Spoon":
                GetSpoon();
                break;
            //  スプーン使用
            case "St08_Use_Spoon":
                UseSpoon();
                break;
            //  小物を取得
            case "St08_Parts":
                GetParts();
                break;
            //  コイン使用
            case "Sc07_Up_Lock":
                UseCoin04();
                break;
            //  小物を表示
            case "St08_Set_Parts":
                UpscreenShow("Sc07_Lock_02", "upscreen");
                break;
            //  小物使用
            case "St08_Up_Set_Parts":
                UseParts();
                break;
            //  オルゴールを取得
            case "St08_Orgel":
                GetOrgel();
                break;
            //  歌詞
            case "St08_Lyrics":
                TextShow("Stage", 8);
                break;
            //  カードを取得
            case "St08_Card":
                GetCard();
                break;
            //  チケットをクリック
            case "Sc07_Up_Ticket":
                        // Input stays blocked while the keyboard is open; KeyboardFaild01 releases
                        // it, and the clear path keeps it blocked until WriteKippu ends.
                        EventMode(true);
                        UpscreenShow("TextUp", "upscreen");
                        st08_keyboard_obj.SetActive(true);
                break;
            // あたり障りなし
            default:
                break;
        }
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Runs every tag that the text shown so far has queued, then clears the list so each tag
        // runs only once.
        for(int i = 0; i < text_gimmic.Count; i++)
        {
            switch(text_gimmic[i])
            {
                case "wait_01":
                    StartCoroutine(IntroWait());
                    break;
                case "wait_02":
                    StartCoroutine(ClearWait());
                    break;
            }
        }
        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Only one stage of the flag chain moves per press: intro_flg 0 to 1, or clear_flg 1 to 2
        // (ending choice), or clear_flg 3 to the interlude.
        if (intro_flg == 0)
        {
            intro_flg = 1;
        }
        else if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(ShowSelectEnding());
        }
        else if (clear_flg == 3)
        {
            StartCoroutine(Interlude());
        }
        // Back also resets any open view without sound. The tea view is not reset while the parts
        // revealed by UseSpoon are still on show.
        if (st08_tea_open[0].activeSelf && !st08_parts.activeSelf)
        {
            St08_Tea_Open(false, false);
        }
        if (st08_orgel_open[0].activeSelf)
        {
            St08_Orgel_Open(false, false);
        }
        if (st08_drawer_open[0].activeSelf)
        {
            St08_Drawer_Open(false, false);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {

        }
    }

    //  メモ
    public void ReadPaper()
    {
        // Swaps the starting envelope for envelope_04, which GetCoin_01 consumes next.
        ItemUse("item_envelope_03");
        ItemGet("item_envelope_04", false);
        UpscreenClose();
        UpscreenShow("St08_Paper", "item");
        TextShow("Item_01", 0);
    }

    // コインを取得
    public void GetCoin_01()
    {
        st08_coin_01.SetActive(false);
        // Trades envelope_04 for the first coin, so the coin can only be gained after the paper
        // was read.
        ItemUse("item_envelope_04");
        ItemGet("item_money_01", true);
        UpscreenClose();
        UpscreenShow("item_money_01", "item");
        TextShow("Item", 0);
    }

    // 茶缶を取得
    public void GetTea()
    {
        st08_tea.SetActive(false);
        ItemGet("item_tea_01", true);
        UpscreenClose();
        UpscreenShow("item_tea_01", "item");
        TextShow("Item", 2);
    }

    // リボンを取得
    public void GetRibbon()
    {
        st08_ribbon.SetActive(false);
        // Trades tea_01 for tea_02 and the ribbon; tea_02 is not shown as a new item and is later
        // consumed by GetParts.
        ItemUse("item_tea_01");
        ItemGet("item_tea_02", false);
        ItemGet("item_ribbon_01", true);
        UpscreenClose();
        UpscreenShow("item_ribbon_01", "item");
        TextShow("Item", 4);
    }

    // スプーンを取得
    public void GetSpoon()
    {
        st08_spoon.SetActive(false);
        ItemGet("item_spoon_01", true);
        UpscreenClose();
        UpscreenShow("item_spoon_01", "item");
        TextShow("Item", 6);
    }

    // 小物を取得
    public void GetParts()
    {
        st08_parts.SetActive(false);
        // Consumes tea_02, so the parts can only be taken after the ribbon was taken.
        ItemUse("item_tea_02");
        ItemGet("item_doll_01", true);
        UpscreenClose();
        UpscreenShow("item_doll_01", "item");
        TextShow("Item", 8);
    }

    // オルゴールを取得
    public void GetOrgel()
    {
        st08_orgel.SetActive(false);
        ItemGet("item_orgel_01", true);
        UpscreenClose();
        UpscreenShow("item_orgel_01", "item");
        TextShow("Item", 10);
    }

    // カードを取得
    public void GetCard()
    {
        st08_card.SetActive(false);
        // Consumes the music box, giving card_02 in its place.
        ItemUse("item_orgel_01");
        ItemGet("item_card_02", true);
        UpscreenClose();
        UpscreenShow("item_card_02", "item");
        TextShow("Item", 12);
    }

    // チケットを取得
    public void GetKippu()
    {
        ItemGet("item_kippu_04", true);
        UpscreenClose();
        UpscreenShow("item_kippu_04", "item");
        TextShow("Item_02", 0);
    }

    /// <summary>
    /// The coin works twice, once here and once at the lock in UseCoin04, and the item name records
    /// which use is spent. Example: money_01 here becomes money_03, then the lock consumes
    /// money_03. Or the lock first turns money_01 into money_02, then this method consumes
    /// money_02. Either way both uses give tea and move the cart once.
    /// </summary>
    public void UseCoin01()
    {
        if (item.item_state.Contains("item_money_01"))
        {
            ItemUse("item_money_01");
            ItemGet("item_money_03", false);
            GetTea();
        }
        else if (item.item_state.Contains("item_money_02"))
        {
            ItemUse("item_money_02");
            GetTea();
        }
        else if (item.item_state.Contains("item_money_03"))
        {
            // money_03 means this slot was already used, so only text is shown.
            TextShow("Stage", 0);
        }
        else
            TextShow("Common_02", 8);
    }

    /// <summary>
    /// Any coin state gets the same Stage 0 text; only the no-coin text index differs from
    /// UseCoin03.
    /// </summary>
    public void UseCoin02()
    {
        if (item.item_state.Contains("item_money_01"))
        {
            TextShow("Stage", 0);
        }
        else if (item.item_state.Contains("item_money_02"))
        {
            TextShow("Stage", 0);
        }
        else if (item.item_state.Contains("item_money_03"))
        {
            TextShow("Stage", 0);
        }
        else
            TextShow("Common_02", 10);
    }

    public void UseCoin03()
    {
        if (item.item_state.Contains("item_money_01"))
        {
            TextShow("Stage", 0);
        }
        else if (item.item_state.Contains("item_money_02"))
        {
            TextShow("Stage", 0);
        }
        else if (item.item_state.Contains("item_money_03"))
        {
            TextShow("Stage", 0);
        }
        else
            TextShow("Common_02", 12);
    }

    /// <summary>
    /// Counterpart of UseCoin01: money_01 becomes money_02, money_03 is consumed, and money_02
    /// (lock already used) falls to the no-coin text.
    /// </summary>
    public void UseCoin04()
    {
        if (item.item_state.Contains("item_money_01"))
        {
            ItemUse("item_money_01");
            ItemGet("item_money_02", false);
            StartCoroutine(MoveCart());
        }
        else if (item.item_state.Contains("item_money_03"))
        { 
            ItemUse("item_money_03");
            StartCoroutine(MoveCart());
        }
        else
            TextShow("Common_02", 14);
    }

    public void UseSpoon()
    {
        if (item.item_state.Contains("item_spoon_01"))
        {
            // Consumes the spoon, hides the spoon spot, reveals the parts and turns off the
            // collider on tea_open[0].
            ItemUse("item_spoon_01");
            AudioController.Play("spoon_01");
            sc07_use_spoon.SetActive(false);
            st08_parts.SetActive(true);
            st08_tea_open[0].GetComponent<Collider>().enabled = false;
            TextShow("Stage", 6);
        }
        else
        {
            // Without the spoon a hint view and Stage 2 text are shown instead.
            UpscreenShow("St08_Hint_02", "upscreen");
            TextShow("Stage", 2);
        }
    }

    public void UseParts()
    {
        if (item.item_state.Contains("item_doll_01"))
        {
            ItemUse("item_doll_01");
            StartCoroutine(OpenLockCounter());
        }
        else
            TextShow("Common_02", 16);
    }

    public void UseKippu()
    {
        // Only kippu_04, written through the keyboard puzzle, starts the clear event; otherwise
        // the character text is shown.
        if (item.item_state.Contains("item_kippu_04"))
        {
            ItemUse("item_kippu_04");
            StartCoroutine(ClearEvent());
        }
        else
        {
            UpscreenShow("TextUp", "upscreen");        
            TextShow("Usemono", 0);
            TextCharaFace("smile", SelectCharacter.Orgel);
        }

    }

    #region IntroInput

    public void InputAction01(int num)
    {
        AudioController.Play("input_01");
        // The panel object tracks the entered value; it is expected to call back InputClear01 or
        // InputFaild01 after ToggleCheck.
        st08_input_01.ToggleInput(num);
    }

    public void InputClear01()
    {
        StartCoroutine(OpenLockTea());
    }

    public void InputFaild01()
    {
        StartCoroutine(InputFaildAction01());
    }

    public void InputCheck01()
    {
        StartCoroutine(CheckEvent01());
    }

    IEnumerator CheckEvent01()
    {
        AudioController.Play("input_02");
        // The check button flashes its sprite for 0.1 seconds with its collider off, so it cannot
        // be pressed again before ToggleCheck runs.
        st08_input_check.GetComponent<SpriteRenderer>().enabled = true;
        st08_input_check.GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        st08_input_check.GetComponent<SpriteRenderer>().enabled = false;
        st08_input_check.GetComponent<Collider>().enabled = true;
        st08_input_01.ToggleCheck();
    }

    IEnumerator InputFaildAction01()
    {
        EventMode(true);
        // A one-second block before the failure text, so the player sees the wrong entry first.
        yield return new WaitForSeconds(1f);
        EventMode(false);
        TextShow("Common_01", 4);
    }

    public void InputAction02(int num)
    {
        AudioController.Play("input_01");
        // Each press cancels the pending check and starts a new 0.5-second wait, so the code is
        // checked only 0.5 seconds after the last press. Example: presses at 0.0 and 0.3 seconds
        // give one check at 0.8.
        if (invoke_check != null) StopCoroutine(invoke_check);
        invoke_check = null;
        invoke_check = CheckInvoke();
        // Both limiters stay on until InputClear02 or InputFaild02 clears them, so every outcome
        // of the check must call one of those two.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st08_input_02.ToggleInput(num);
        StartCoroutine(invoke_check);
    }

    public void InputClear02()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine(OpenLockOrgel());
    }

    public void InputFaild02()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        st08_input_02.ToggleCheck();
    }

    #endregion

    #region IntroKeyboard

    public void KeyboardClear01()
    {
        st08_keyboard_obj.SetActive(false);
        // The ticket collider is turned off so the keyboard cannot be opened again after success.
        sc07_up_ticket.GetComponent<Collider>().enabled = false;
        StartCoroutine(WriteKippu());
    }


    public void KeyboardFaild01()
    {
        // Releases the EventMode set when the ticket was tapped, then hides the keyboard and shows
        // the failure text.
        EventMode(false);
        st08_keyboard_obj.SetActive(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Common_01", 6);
    }


    #endregion

    public void St08_Tea_Open(bool open, bool sound = true)
    {
        // The sound flag lets BackBtnAction reset views silently.
        if (sound) AudioController.Play("open_10");
        st08_tea_open[0].SetActive(open);
        st08_tea_open[1].SetActive(!open);
    }

    public void St08_Orgel_Open(bool open, bool sound = true)
    {
        if (sound) AudioController.Play("open_12");
        st08_orgel_open[0].SetActive(open);
        st08_orgel_open[1].SetActive(!open);
    }

    public void St08_Drawer_Open(bool open, bool sound = true)
    {
        if (sound) AudioController.Play("drawer_02");
        st08_drawer_open[0].SetActive(open);
        st08_drawer_open[1].SetActive(!open);
    }

    public void St08_Card_Flip(bool open, bool sound = true)
    {
        if (sound) AudioController.Play("card_02");
        st08_card_flip[0].SetActive(open);
        st08_card_flip[1].SetActive(!open);
    }

    //  エンディング選択
    public void Ending_01()
    {
        select_ending.SetActive(false);
        EventMode(false);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_01", 0);
        // Only this ending changes the interlude sprites, then both endings set clear_flg to 3 so
        // the next Back starts Interlude. The choice is stored under the "ending" key as 1 or 2.
        interludes[0].GetComponent<SpriteController>().ChangeNum(1);
        interludes[1].GetComponent<SpriteController>().ChangeNum(1);
        interludes[2].GetComponent<SpriteController>().ChangeNum(1);
        clear_flg = 3;
        PlayerPrefs.SetInt("ending", 1);
        TextCharaFace("talk", SelectCharacter.Orgel);
    }

    public void Ending_02()
    {
        select_ending.SetActive(false);
        EventMode(false);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02", 0);
        clear_flg = 3;
        PlayerPrefs.SetInt("ending", 2);
        TextCharaFace("think", SelectCharacter.Orgel);
    }

    #region IntroStory

    IEnumerator OpenLockTea()
    {
        // Input is blocked across the unlock sound so nothing can be tapped during the one-second
        // effect.
        EventMode(true);

        yield return new WaitForSeconds(0.5f);
        AudioController.Play("unlock_02");
        yield return new WaitForSeconds(0.5f);

        EventMode(false);
        UpscreenClose();
        UpscreenShow("item_tea_02", "upscreen");
        TextShow("Common_01", 2);
        // Hides the solved input panel and turns on the collider of tea_open[1].
        st08_input_obj_01.SetActive(false);
        st08_tea_open[1].GetComponent<Collider>().enabled = true;

    }

    IEnumerator MoveCart()
    {
        EventMode(true);
        AudioController.Play("coin_01");
        yield return new WaitForSeconds(1f);
        UpscreenClose();
        UpscreenShow("Sc07_Cart", "soundoff");
        // The cart and first chain fade out by TweenAlpha while the spoon and second chain appear;
        // after the 2-second wait the faded objects are deactivated.
        EventMode(true);
        AudioController.Play("cart_01");
        sc07_move_cart.GetComponent<TweenAlpha>().PlayForward();
        st08_chain[0].GetComponent<TweenAlpha>().PlayForward();
        st08_spoon.SetActive(true);
        st08_chain[1].SetActive(true);
        yield return new WaitForSeconds(2f);
        EventMode(false);
        TextShow("Stage", 4);
        sc07_move_cart.SetActive(false);
        st08_chain[0].SetActive(false);
    }

    IEnumerator OpenLockCounter()
    {
        EventMode(true);
        // Both placed parts become visible and their colliders go off, so they cannot be tapped
        // again.
        st08_set_parts[0].GetComponent<SpriteRenderer>().enabled = true;
        st08_set_parts[0].GetComponent<Collider>().enabled = false;
        st08_set_parts[1].GetComponent<SpriteRenderer>().enabled = true;
        st08_set_parts[1].GetComponent<Collider>().enabled = false;
        AudioController.Play("put_02");
        yield return new WaitForSeconds(1f);
        AudioController.Play("unlock_01");
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc07_Office", "soundoff");
        UpscreenShow("Sc07_Ticket", "upscreen");
        TextShow("Common_01", 2);
        // Turns on the collider of sc07_counter_open[1] on the up_screen object once the counter
        // is unlocked.
        up_screen.sc07_counter_open[1].GetComponent<Collider>().enabled = true;

    }

    IEnumerator OpenLockOrgel()
    {
        EventMode(true);

        yield return new WaitForSeconds(0.5f);
        AudioController.Play("unlock_02");
        yield return new WaitForSeconds(0.5f);

        EventMode(false);
        UpscreenClose();
        UpscreenShow("item_orgel_01", "upscreen");
        TextShow("Common_01", 2);
        // Same pattern as OpenLockTea, for the second input panel and drawer_open[1].
        st08_input_obj_02.SetActive(false);
        st08_drawer_open[1].GetComponent<Collider>().enabled = true;

    }

    IEnumerator WriteKippu()
    {
        UpscreenClose();
        EventMode(true);
        AudioController.Play("kippu_02");
        // EventMode blocks input for the 2-second sound before the written ticket is given by
        // GetKippu.
        yield return new WaitForSeconds(2f);
        EventMode(false);
        GetKippu();
    }

    #endregion

    #region ClearStory

    IEnumerator ClearEvent()
    {
        // clear_flg 1 makes the next Back press open the ending choice.
        clear_flg = 1;
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        AudioController.StopMusic(2);
        AudioController.Stop("ambient_02", 2);
        // Both panels fade out over the same 2 seconds, but only the bottom fade is awaited. The
        // bottom panel then fades back in almost at once and its limiter is lifted, while the top
        // panel stays faded and limited.
        StartCoroutine(top_fade.FadeOut(2, 1));
        yield return StartCoroutine(bottom_fade.FadeOut(2, 1));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));
        btn.bottom_limiter = false;
        AudioController.PlayMusic("ed2");
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
        TextCharaFace("smile", SelectCharacter.Orgel);
    }

    IEnumerator IntroWait()
    {
        // Started from the wait_01 text tag: a one-second block, then Intro text 10.
        EventMode(true);
        yield return new WaitForSeconds(1);
        EventMode(false);
        TextShow("Intro", 10);
    }

    IEnumerator ClearWait()
    {
        EventMode(true);
        yield return new WaitForSeconds(1);
        EventMode(false);
        TextShow("Clear", 10);
    }

    IEnumerator ShowSelectEnding()
    {
        EventMode(true);
        // The choice panel shows first; the button appears 3 seconds later, and EventMode stays on
        // until an Ending method clears it.
        select_ending.SetActive(true);
        yield return new WaitForSeconds(3);
        btn_ending.SetActive(true);
    }

    public IEnumerator Interlude()
    {
        AdsBanner(false);
        // Ads and input stay blocked for the whole sequence; ads_limiter is cleared only just
        // before StageClear.
        ads_limiter = true;
        EventMode(true);
        AudioController.StopMusic(2f);
        yield return StartCoroutine(ui.mid_fade.FadeIn(1.5f, 0));
        // The location change and bloom switch-off happen while the screen is covered by the mid
        // fade.
        LocationMove("10");
        main_camera.GetComponent<BloomOptimized>().enabled = false;
        yield return new WaitForSeconds(1f);
        AudioController.PlayMusic("ed3");
        yield return StartCoroutine(ui.mid_fade.FadeOut(2, 1));
        interludes[0].PlayForward();
        yield return new WaitForSeconds(4f);
        // Cross-fades each tween into the next every 4 seconds, so the last one stays shown.
        // Example with 3 entries: 0 in, 4 s; 0 out and 1 in, 4 s; 1 out and 2 in, 4 s, which is 12
        // seconds in all.
        for (int i = 1; i < interludes.Length; i++)
        {
            interludes[i - 1].PlayReverse();
            interludes[i].PlayForward();
            yield return new WaitForSeconds(4f);
        }
        AudioController.StopMusic(2f);
        yield return new WaitForSeconds(2f);
        ads_limiter = false;
        // The CheckEnding key is set before StageClear runs.
        PlayerPrefs.SetString("CheckEnding", "true");
        yield return StartCoroutine(StageClear());
    }

    #endregion
}
