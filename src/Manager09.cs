/*
 * Runs the stage 9 puzzles on top of GameManager. Gimmic dispatches taps on 3D objects by name to
 * item pickups, item uses and dust-cleaning coroutines, and each solved step enables the next
 * object: the broom clears the sakura and enables the key's collider, and the key opens the lock
 * box that shows the keyboard. Two puzzles report back through callbacks: St09_Input for the code
 * lock, and SetItem for the four item slots. clear_flg goes from 1 (after item_kippu_05 is
 * granted) to 2 (ending started on screen 8) to 3 (back button moves to Result), and TapBtnAction
 * steps the ending frames through text tags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager09 : GameManager
{
    #region Gimmick用の変数
    /// <summary>
    /// Fade components on the tool bar's top and bottom objects, set up in Awake and faded in at
    /// the end of Start's opening.
    /// </summary>
    UI_Fade top_fade;
    UI_Fade bottom_fade;

    public GameObject[] st09_sign_dust;
    public GameObject[] st09_cap_dust;
    public GameObject[] st09_tap_dust;
    public GameObject sc09_mark;
    /// <summary>
    /// Index 0 is hidden when the items are picked up. Index 1 is shown by SetItems once the slot
    /// puzzle is solved, and while it is active BackBtnAction no longer returns placed items.
    /// </summary>
    public GameObject[] st09_set_items_dummy;

    public GameObject[] st09_sakura;

    public GameObject[] st09_lock;
    public GameObject st09_keyboard;
    public GameObject st09_keyboard_obj;

    public GameObject[] sc08_usemono_05;

    //3d
    public GameObject st09_bloom;
    public GameObject[] st09_stamp;
    public GameObject st09_items;
    public GameObject st09_clock;
    public GameObject st09_lantern;
    public GameObject st09_holder;

    public GameObject st09_key;

    /// <summary>
    /// Two alternate views switched by Sc09_Storage_Open: when [0] is active, [1] is hidden, and
    /// the other way round.
    /// </summary>
    public GameObject[] sc09_storage_open;

    public GameObject st09_input_obj;
    public St09_Input st09_input;
    /// <summary>
    /// Pending delayed check started by InputAction01, kept so that a later press can stop it
    /// before it runs.
    /// </summary>
    IEnumerator invoke_check;

    public GameObject[] st09_set_items;
    public SetItem st09_set_item;
    /// <summary>
    /// Number of items placed in the slots. Reaching 4 triggers the SetItem check, and InputReset02
    /// and FaildEvent02 set it back to 0.
    /// </summary>
    int input_cnt;
    #endregion

    #region 各シーン固有の変数
    #endregion

    #region ルームコード
    private static Dictionary<string, int> rc;
    #endregion

    #region 起動時処理
    protected override void Awake()
    {
        base.Awake();
        // Both panel fades are initialised with 0 here, before Start fades them in with FadeIn(1,
        // 0).
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0);
        bottom_fade.Init(0);
    }
    #endregion

    #region 起動設定
    protected override IEnumerator Start()
    {
        // Waits for the base setup to finish before the stage opening runs: a 2 s wait, BGM 9,
        // then the full-screen fade, in that order.
        yield return StartCoroutine(base.Start());

        #region　初期設定
        yield return new WaitForSeconds(2f);
        StartBGM(9);
        yield return StartCoroutine(ui.top_fade.FadeOut(2, 1));

        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        // Shows the upper screen and text once and closes them again before the panels fade in.
        UpscreenShow("TextUp", "soundoff");
        TextShow("Common_01", 0);
        TextClose();
        UpscreenClose();

        // The top and bottom fades run together over 1 s, and only the bottom one is awaited.
        StartCoroutine(top_fade.FadeIn(1, 0));
        yield return StartCoroutine(bottom_fade.FadeIn(1, 0));
        AdsBanner(true);
        ScreenActive(true);
        ui.tool.move.obj.SetActive(true);
        #endregion
    }
    #endregion

    #region ステージ更新処理
    protected override void StageUpdate()
    {
        base.StageUpdate();
    }
    #endregion

    #region ギミック
    /// <summary>
    /// Branches on the tapped object's name. Names not listed, such as Move, do nothing here beyond
    /// the base call, and the 2D switch has only a default branch.
    /// </summary>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string obj3d_name = string.Empty;
        string obj2d_name = string.Empty;
        if (obj3d != null)
        {
            obj3d_name = obj3d.name;
            switch (obj3d_name)
            {

            case "Move":
                break;
            case "Sc09_Storage_Open":
                Sc09_Storage_Open(false);
                break;
            case "Sc09_Storage_Close":
                TextClose();
                Sc09_Storage_Open(true);
                break;
            case "St09_Sign_Dust":
                // Starts the cleaning only while the first sign dust is still active. TapDust01
                // hides that object at its end, so later taps are ignored.
                if (st09_sign_dust[0].activeSelf)
                {
                    StartCoroutine(TapDust01());
                }
                else
                {
                }
                break;
            // Each cap dust tap swaps one stage for the next: 01 shows cap dust 1, 02 shows cap
            // dust 2, and 03 hides the last one and shows sc09_mark.
            case "St09_Cap_Dust_01":
                StartCoroutine(TapDust02());
                break;
            case "St09_Cap_Dust_02":
                StartCoroutine(TapDust03());
                break;
            case "St09_Cap_Dust_03":
                StartCoroutine(TapDust04());
                break;
            case "St09_Bloom":
                GetBloom();
                break;
            case "St09_Stamp":
                GetStamp();
                break;
            case "St09_Items":
                GetItems();
                break;
            case "St09_Sakura":
                UseBroom();
                break;
            case "St09_Key":
                GetKey();
                break;
            case "St09_Lock":
                UseKey();
                break;
            // Opens the keyboard puzzle with event mode on. KeyboardClear01 or KeyboardFaild01
            // close it.
            case "St09_KeyBoard":
                EventMode(true);
                UpscreenShow("TextUp", "upscreen");
                st09_keyboard_obj.SetActive(true);
                break;
            default:
                break;
            }
        }

        if (obj2d != null)
        {
            obj2d_name = obj2d.name;
            switch (obj2d_name)
            {
            default:
                break;
            }
        }
    }
    #endregion

    #region 共通ボタンイベント
    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Tags wait_01 to wait_06 map to ClearWait(1) to ClearWait(6). The list is cleared
        // afterwards, so each tag fires once per press.
        for (int i = 0; i < text_gimmic.Count; i++)
        {
            switch (text_gimmic[i])
            {
            case "wait_01":
                StartCoroutine(ClearWait(1));
                break;
            case "wait_02":
                StartCoroutine(ClearWait(2));
                break;
            case "wait_03":
                StartCoroutine(ClearWait(3));
                break;
            case "wait_04":
                StartCoroutine(ClearWait(4));
                break;
            case "wait_05":
                StartCoroutine(ClearWait(5));
                break;
            case "wait_06":
                StartCoroutine(ClearWait(6));
                break;
            default:
                break;
            }
        }
        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // The first back press only sets intro_flg. Once clear_flg is 2 it becomes 3, so the
        // server send, the save and the move to Result with a 4 s fade start only once.
        if (intro_flg == 0) { intro_flg = 1; }
        else if (clear_flg == 2)
        {
            clear_flg = 3;
            AdsBanner(false);
            EventMode(true);
            AudioController.StopMusic(4);
            StartCoroutine(ui.clear.ServerSend());
            ui.clear.StageSave();
            StartCoroutine(SingletonMonoBehaviour<GameManager >.Instance.SceneMove("Result", SingletonMonoBehaviour<GameManager>.Instance.ui.top_fade.FadeIn(4, 0)));
        }

        // Closes the storage view without playing the open sound.
        if (sc09_storage_open[0].activeSelf)
        {
            Sc09_Storage_Open(false,false);
        }

        // If items are placed but the slot puzzle is not yet solved (dummy[1] still hidden), every
        // placed item goes back to the inventory.
        if (input_cnt > 0 && !st09_set_items_dummy[1].activeSelf)
        {
            InputReset02();
        }
    }
    #endregion

    #region ロケーション時に呼ばれる処理
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            // Arriving at screen 8 after GetKippu has set clear_flg to 1 plays the ending.
            // ClearEvent sets the flag to 2 at once, so the ending starts only once.
            case 8:
                if (clear_flg == 1)
                {
                    StartCoroutine(ClearEvent());
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region アイテムの動き

    public void GetBloom()
    {
        st09_bloom.SetActive(false);
        ItemGet("item_broom_01", true);
        UpscreenClose();
        UpscreenShow("item_broom_01", "item");
    }

    public void GetStamp()
    {
        st09_stamp[0].SetActive(false);
        st09_stamp[1].SetActive(false);
        ItemGet("item_stamp_01", true);
        UpscreenClose();
        UpscreenShow("item_stamp_01", "item");
    }

    /// <summary>
    /// Collecting the items object grants the clock, lantern and holder together and activates
    /// every slot target, so that InputAction02 can place them.
    /// </summary>
    public void GetItems()
    {
        st09_clock.SetActive(false);
        st09_lantern.SetActive(false);
        st09_holder.SetActive(false);
        st09_items.SetActive(false);
        st09_set_items_dummy[0].SetActive(false);
        for (int i = 0; i < st09_set_items.Length; i++)
        {
            st09_set_items[i].SetActive(true);
        }

        ItemGet("item_clock_01", true);
        ItemGet("item_lantern_01", true);
        ItemGet("item_holder_01", true);
        UpscreenClose();
        UpscreenShow("St09_Get_Items", "item");
    }

    public void GetKey()
    {
        st09_key.SetActive(false);
        ItemGet("item_key_04", true);
        UpscreenClose();
        UpscreenShow("item_key_04", "item");
    }

    /// <summary>
    /// Called from WriteKippu. Setting clear_flg to 1 arms the ending in LocationEvent.
    /// </summary>
    public void GetKippu()
    {
        ItemGet("item_kippu_05", true);
        UpscreenClose();
        UpscreenShow("item_kippu_05", "item");
        clear_flg = 1;
    }

    public void UseBroom()
    {
        // Without the broom the tap does nothing, whereas UseKey shows Stage text 10 instead.
        if (item.item_state.Contains("item_broom_01"))
        {
            ItemUse("item_broom_01");
            StartCoroutine(RemoveSakura());
        }
        else
        {
        }
    }

    public void UseKey()
    {
        if (item.item_state.Contains("item_key_04"))
        {
            ItemUse("item_key_04");
            StartCoroutine(OpenLockBox());
        }
        else
        {
            TextShow("Stage", 10);
        }
    }

    /// <summary>
    /// Each press toggles a digit on St09_Input and restarts a 0.5 s timer, so the check runs 0.5 s
    /// after the last press. For example, three presses 0.2 s apart give one check, 0.5 s after the
    /// third. Both limiters stay set until InputClear01 or InputFaild01 clears them.
    /// </summary>
    public void InputAction01(int num)
    {
        AudioController.Play("input_01");
        if (invoke_check != null)
        {
            StopCoroutine(invoke_check);
        }
        invoke_check = null;
        invoke_check = CheckInvoke();
        btn.top_limiter =true;
        btn.bottom_limiter = true;
        st09_input.ToggleInput(num);
        StartCoroutine(invoke_check);

    }

    /// <summary>
    /// Clears both limiters and opens the code-locked storage.
    /// </summary>
    public void InputClear01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine(OpenLockStorage());
        //クリア処理
    }

    public void InputFaild01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        st09_input.ToggleCheck();
    }

    /// <summary>
    /// Places one held item in slot num, picking in the fixed order clock, holder, lantern, stamp,
    /// and passing 0 to 3 as the slot value. If none of them is held, nothing is placed and
    /// input_cnt is unchanged. After the fourth placement SetItem compares the slots with its
    /// answers and fires its clear or faild event.
    /// </summary>
    public void InputAction02(int num)
    {
        if (item.item_state.Contains("item_clock_01"))
        {
            input_cnt++;
            AudioController.Play("put_01");
            ItemUse("item_clock_01");
            st09_set_items[num].GetComponent<SpriteRenderer>().enabled = true;
            // Turning the collider off keeps a filled slot from taking a second item.
            st09_set_items[num].GetComponent<Collider>().enabled = false;
            st09_set_item.ToggleInput(num,0);
            TextClose();
        }
        else if(item.item_state.Contains("item_holder_01"))
        {
            input_cnt++;
            AudioController.Play("put_01");
            ItemUse("item_holder_01");
            st09_set_items[num].GetComponent<SpriteRenderer>().enabled = true;
            st09_set_items[num].GetComponent<Collider>().enabled = false;
            st09_set_item.ToggleInput(num,1);
            TextClose();
        }
        else if(item.item_state.Contains("item_lantern_01"))
        {
            input_cnt++;
            AudioController.Play("put_01");
            ItemUse("item_lantern_01");
            st09_set_items[num].GetComponent<SpriteRenderer>().enabled = true;
            st09_set_items[num].GetComponent<Collider>().enabled = false;
            st09_set_item.ToggleInput(num,2);
            TextClose();
        }
        else if(item.item_state.Contains("item_stamp_01"))
        {
            input_cnt++;
            AudioController.Play("put_01");
            ItemUse("item_stamp_01");
            st09_set_items[num].GetComponent<SpriteRenderer>().enabled = true;
            st09_set_items[num].GetComponent<Collider>().enabled = false;
            st09_set_item.ToggleInput(num,3);
            TextClose();
        }

        if (input_cnt == 4)
        {
            st09_set_item.ToggleCheck();
        }
    }

    public void InputFaild02()
    {
        StartCoroutine(FaildEvent02());
    }

    /// <summary>
    /// After a 1 s pause, all slots are emptied and made tappable again, the count and SetItem
    /// values are reset, and all four items are returned, whatever was placed.
    /// </summary>
    IEnumerator FaildEvent02()
    {
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        for (int i = 0; i < st09_set_items.Length; i++)
        {
            st09_set_items[i].GetComponent<SpriteRenderer>().enabled = false;
            st09_set_items[i].GetComponent<Collider>().enabled = true;
        }
        input_cnt = 0;
        st09_set_item.ToggleReset();
        TextShow("Stage",6);
        ItemGet("item_clock_01",false);
        ItemGet("item_holder_01",false);
        ItemGet("item_lantern_01",false);
        ItemGet("item_stamp_01",false);
    }

    /// <summary>
    /// Returns only the items in slots whose sprite is shown. Each slot's sprite number maps back
    /// to an item: 0 clock, 1 holder, 2 lantern, 3 stamp, the same values InputAction02 passes. For
    /// example, a slot showing sprite 2 gives the lantern back.
    /// </summary>
    public void InputReset02()
    {
        for (int i = 0; i < st09_set_items.Length; i++)
        {
            SpriteRenderer spr = st09_set_items[i].GetComponent<SpriteRenderer>();
            Collider col = st09_set_items[i].GetComponent<Collider>();
            if(spr.enabled)
            {
                SpriteController spc = st09_set_items[i].GetComponent<SpriteController>();
                spr.enabled = false;
                col.enabled = true;
                switch (spc.GetNowSpriteNum())
                {
                    case 0:
                    ItemGet("item_clock_01",false);
                        break;
                    case 1 :
                        ItemGet("item_holder_01",false);
                        break;
                    case 2:
                        ItemGet("item_lantern_01",false);
                        break;
                    case 3:
                        ItemGet("item_stamp_01",false);
                        break;
                    default:
                        break;
                }
            }
        }
        input_cnt = 0;
        st09_set_item.ToggleReset();
    }

    public void InputClear02()
    {
        StartCoroutine(SetItems());
    }

    /// <summary>
    /// Hides the keyboard and its trigger object. WriteKippu then grants item_kippu_05 after 2 s.
    /// </summary>
    public void KeyboardClear01()
    {
        //ここに住所書いてたらクリア
        st09_keyboard_obj.SetActive(false);
        st09_keyboard.SetActive(false);
        StartCoroutine(WriteKippu());
    }
    /// <summary>
    /// Closes the keyboard and shows Stage text 12. st09_keyboard stays active, so the puzzle can
    /// be opened again.
    /// </summary>
    public void KeyboardFaild01()
    {
        EventMode(false);
        st09_keyboard_obj.SetActive(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Stage",12);
    }
    #endregion

    #region ローカルDesktopを表示
    /// <summary>
    /// open true shows [0] and hides [1], and false does the reverse. sound false skips the open_08
    /// effect, as BackBtnAction uses.
    /// </summary>
    public void Sc09_Storage_Open(bool open, bool sound = true)
    {
        if (sound)
        {
            AudioController.Play("open_08");
        }
        sc09_storage_open[0].SetActive(open);
        sc09_storage_open[1].SetActive(!open);
    }
    #endregion

    #region 各ギミック
    /// <summary>
    /// Plays the tap effect twice, 1 s apart, and fades both sign dust layers on the second pass.
    /// sign_dust[0] is deactivated only 1.5 s later, which also ends the activeSelf guard in
    /// Gimmic.
    /// </summary>
    IEnumerator TapDust01()
    {
        EventMode(true);
        AudioController.Play("clean_03");
        st09_tap_dust[0].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        st09_tap_dust[0].GetComponent<TweenAlpha>().ResetToBeginning();
        st09_tap_dust[0].GetComponent<TweenAlpha>().PlayForward();
        st09_sign_dust[0].GetComponent<TweenAlpha>().PlayForward();
        st09_sign_dust[1].GetComponent<TweenAlpha>().PlayForward();
        AudioController.Play("clean_03");
        yield return new WaitForSeconds(1.5f);
        EventMode(false);
        st09_sign_dust[0].SetActive(false);
    }

    IEnumerator TapDust02()
    {
        EventMode(true);
        AudioController.Play("clean_03");
        st09_cap_dust[0].SetActive(false);
        st09_cap_dust[1].SetActive(true);
        st09_tap_dust[1].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        EventMode(false);
    }

    IEnumerator TapDust03()
    {
        EventMode(true);
        AudioController.Play("clean_03");
        st09_cap_dust[1].SetActive(false);
        st09_cap_dust[2].SetActive(true);
        st09_tap_dust[1].GetComponent<TweenAlpha>().ResetToBeginning();
        st09_tap_dust[1].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        EventMode(false);
    }

    IEnumerator TapDust04()
    {
        EventMode(true);
        AudioController.Play("clean_03");
        st09_cap_dust[2].SetActive(false);
        sc09_mark.SetActive(true);
        st09_tap_dust[1].GetComponent<TweenAlpha>().ResetToBeginning();
        st09_tap_dust[1].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        EventMode(false);
        sc09_mark.SetActive(true);
    }
    /// <summary>
    /// After the unlock sound, hides the input pad and enables the collider on storage view [1] so
    /// it can be tapped.
    /// </summary>
    IEnumerator OpenLockStorage()
    {
        EventMode(true);
        AudioController.Play("unlock_01");
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc09_Storage", "upscreen");
        TextClose();
        st09_input_obj.SetActive(false);
        sc09_storage_open[1].GetComponent<Collider>().enabled = true;
    }

    IEnumerator SetItems()
    {
        st09_set_items_dummy[1].SetActive(true);
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);

    }

    /// <summary>
    /// Fades the upper sakura layer and turns its collider off at once, so a second tap cannot
    /// repeat this. After 2 s both layers are hidden and the key becomes tappable.
    /// </summary>
    IEnumerator RemoveSakura()
    {
        EventMode(true);
        AudioController.Play("clean_02");
        st09_sakura[1].GetComponent<TweenAlpha>().PlayForward();
        st09_sakura[1].GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(2f);
        EventMode(false);
        st09_sakura[1].SetActive(false);
        st09_sakura[0].SetActive(false);
        st09_key.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Removes both lock parts and shows the keyboard that the St09_KeyBoard tap opens.
    /// </summary>
    IEnumerator OpenLockBox()
    {
        EventMode(true);
        AudioController.Play("unlock_01");
        yield return new WaitForSeconds(1f);
        EventMode(false);
        AudioController.Play("put_01");
        st09_keyboard.SetActive(true);
        st09_lock[0].SetActive(false);
        st09_lock[1].SetActive(false);
    }

    IEnumerator WriteKippu()
    {
        UpscreenClose();
        EventMode(true);
        AudioController.Play("kippu_03");
        yield return new WaitForSeconds(2f);
        EventMode(false);
        //クリアギミック
        GetKippu();
        sc08_usemono_05[0].SetActive(true);
    }

    /// <summary>
    /// Setting clear_flg to 2 first keeps LocationEvent from starting this again and lets the back
    /// button move on to Result. The coroutine then cross-fades frame 0 to frame 1, swaps the BGS
    /// category for the ed4 music and shows Clear_01 text from 0.
    /// </summary>
    IEnumerator ClearEvent()
    {
        clear_flg = 2;
        EventMode(true);
        yield return new WaitForSeconds(2f);
        sc08_usemono_05[0].GetComponent<TweenAlpha>().PlayReverse();
        sc08_usemono_05[1].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        ui.tool.bottom.obj.SetActive(true);
        ScreenActive(true);
        AudioController.StopCategory("BGS",2);
        AudioController.PlayMusic("ed4");
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear_01",0);

    }

    /// <summary>
    /// Each tag cross-fades the current ending frame to the next and, after 1.5 s, shows the next
    /// text block. Across num 1 to 6 the frames go 0, 2, 1, 3, 0, 1, following frame 1 from
    /// ClearEvent, and case 1 also hides the move buttons.
    /// </summary>
    IEnumerator ClearWait(int num)
    {
        EventMode(true);
        switch (num)
        {
            case 1:
                sc08_usemono_05[1].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[0].GetComponent<TweenAlpha>().PlayForward();
                ui.tool.move.btn_right.SetActive(false);
                ui.tool.move.btn_left.SetActive(false);
                ui.tool.move.btn_center.SetActive(false);
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_01",10);
                break;
            case 2:
                sc08_usemono_05[0].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[2].GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_01",20);
                break;
            case 3:
                sc08_usemono_05[2].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[1].GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_02",0);
                break;
            case 4:
                sc08_usemono_05[1].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[3].GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_02",10);
                break;
            case 5:
                sc08_usemono_05[3].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[0].GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_02",20);
                break;
            case 6:
                sc08_usemono_05[0].GetComponent<TweenAlpha>().PlayReverse();
                sc08_usemono_05[1].GetComponent<TweenAlpha>().PlayForward();
                yield return new WaitForSeconds(1.5f);
                ui.tool.bottom.obj.SetActive(true);
                ScreenActive(true);
                TextShow("Clear_03",0);
                break;
            default:
                break;
        }

    }

    #endregion

    #region 共通関数
    #endregion
}
