/*
 * Runs the stage-two scene on top of GameManager: Awake and Start prepare and fade in the screens,
 * and Gimmic sends each tapped 3D object by name to an item pickup, item use or animation
 * coroutine. Puzzle panels report back through InputAction/Clear/Faild methods: a coin panel
 * driven by St02_Input_01, a switch panel driven by St02_Input_02 and a keyboard that yields the
 * ticket. Using the ticket starts ClearEvent, which sets clear_flg to 1; the next BackBtnAction
 * raises it to 2 and plays Interlude, which ends in StageClear. input_cnt, invoke_check and the
 * btn limiters are state shared between these handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


//--------------------------------
//
//Manager02（管理クラス）
//
//--------------------------------

public class Manager02 : GameManager
{
    /// <summary>
    /// Fade components on the top and bottom tool panels; Awake initialises both with Init(0) so
    /// Start can fade them in.
    /// </summary>
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;

    public GameObject[] st02_plant;
    public GameObject st02_set_lever;
    public GameObject st02_set_octagon;

	public GameObject st02_set_coin_dummy;
	public GameObject st02_set_sunglass;
    public GameObject st02_flog;

    public GameObject sc00_up_ticket;

	public GameObject[] st02_waterrings;
    public TweenAlpha[] interludes;

    /// <summary>
    /// Seconds added each frame by Sc01_Star and reset to 0 every time it reaches 10.
    /// </summary>
    public float sc01_counter { get; set; }
    public GameObject sc01_star;

    public GameObject st02_lever;
    public GameObject st02_octagon;
    public GameObject st02_sunglasses;

    public GameObject st02_input_obj_01;
    public St02_Input_01 st02_input_01;
    public GameObject[] st02_input_btns;
    /// <summary>
    /// Number of coins placed on the coin panel since its last reset; the check runs when it
    /// reaches 4, and FaildEvent01 and InputReset01 put it back to 0.
    /// </summary>
    private int input_cnt = 0;
    public GameObject st02_input_obj_02;
    public St02_Input_02 st02_input_02;
    /// <summary>
    /// The pending CheckInvoke coroutine, kept so a new switch press can stop it and restart the
    /// delay.
    /// </summary>
    private IEnumerator invoke_check;
    public GameObject st02_keyboard_obj;

    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0);
        bottom_fade.Init(0);
    }

    protected override IEnumerator Start()
    {
        // Waits for the base Start coroutine to finish before music and fades begin.
        yield return StartCoroutine(base.Start());
        StartBGM(2);
        yield return StartCoroutine(ui.top_fade.FadeOut(2, 1));
		// The tool panels are activated only after the screen fade-out finishes; only the bottom
		// fade-in is awaited, so the top one runs alongside it.
		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);

        StartCoroutine(top_fade.FadeIn(1, 0f));
        yield return StartCoroutine(bottom_fade.FadeIn(1, 0f));
		AdsBanner(true);
		ScreenActive(true);
		UpscreenShow("TextUp", "upscreen");
		TextShow("Intro", 0);
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
        Sc01_Star();
    }

    /// <summary>
    /// 3Dオブジェクトタップ後の挙動を決める処理
    /// </summary>
    /// <param name="obj3d">3Dオブジェクト名</param>
    /// <param name="obj2d">2Dオブジェクト名</param>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		//各ステージのギミック（変化するものなど）
		base.Gimmic(obj3d, obj2d);
		// Names stay empty when the matching transform is null; the "Move" and "Open" cases add
		// nothing beyond the base Gimmic call.
		string name3d = string.Empty;
		string name2d = string.Empty;

		//タップしたオブジェクトごとに処理をする
		if (obj3d != null)
		{
			name3d = obj3d.name;
            switch (name3d)
			{
			case "Move":
				break;
			case "Open":
				break;

			case "Sc00_Usemono_01":
				UseKippu();
				break;

            case "St02_Input_01":
                TextClose();
                break;

            case "St02_Input_02":
                TextClose();
                break;

            case "St02_Lever":
				GetLever();
				break;
			case "St02_Set_Lever":
				UseLever();
				break;
            case "Sc01_Plant_01":
                StartCoroutine(MovePlant_01());
                break;
            case "Sc01_Plant_02":
                StartCoroutine(MovePlant_02());
                break;
            case "Sc01_Lever_01":
                // The lever pays out only while sc01_lamp is active; LeverOn switches the lamp
                // off, so every later pull shows Stage text 4 instead.
                if (up_screen.sc01_lamp.activeSelf == true)
                {
                    StartCoroutine(LeverOn());
                }
                else
                {
                    TextShow("Stage", 4);
                }
				break;
			case "St02_Octagon":
				GetOctagon();
				break;
			case "St02_Set_Octagon":
				UseOctagon();
				break;

			case "St02_Sunglasses":
				GetSunglasses();
				break;
			case "St02_Set_Sunglass":
				UseSunglass();
				break;
                

            // EventMode stays on while the keyboard is shown; KeyboardFaild01 or the end of
            // WriteKippu turns it off again.
            case "Sc00_Up_Ticket":
                EventMode(true);
                UpscreenShow("TextUp", "upscreen");
                st02_keyboard_obj.SetActive(true);
                break;
			}
		}

		if (obj2d != null)
		{
			name2d = obj2d.name;
			switch (name2d)
			{
			}
		}
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Each tag collected while the text was shown is handled once; only "wait" has an action,
        // and the list is cleared so no tag repeats on the next tap.
        for (int i = 0; i < text_gimmic.Count; i++)
        {
            switch (text_gimmic[i])
            {
                case "wait":
                    StartCoroutine(ClearWait());
                    break;
                default: break;
            }
        }
        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // The intro check comes first, so only after intro_flg is 1 can a back press move
        // clear_flg from 1 to 2 and start Interlude; that step happens once because clear_flg no
        // longer equals 1.
        if (intro_flg == 0)
        {
            intro_flg = 1;
        }
        else if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(Interlude());
        }
		// A visible sunglass sprite means UseSunglass has run; the back press undoes it,
		// re-enabling the set point and the frog collider and hiding st02_flog. UseSunglass
		// consumes no item, so the glasses can be placed again.
		if (st02_set_sunglass.GetComponent<SpriteRenderer>().enabled == true)
		{
            st02_set_sunglass.GetComponent<Collider>().enabled = true;
            st02_set_sunglass.GetComponent<SpriteRenderer>().enabled = false;
            up_screen.sc01_flog[0].GetComponent<Collider>().enabled = true;
            st02_flog.SetActive(false);
		}
		// Backing out of an open coin panel with coins on it gives those coins back through
		// InputReset01.
		if (input_cnt > 0 && st02_input_obj_01.activeSelf == true)
		{
			InputReset01();
		}
    }

    //画面が変わったとき
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 0:
                sc01_star.SetActive(false);
                break;
            case 1:
                // On screen 1 the star tweens are played forward and the star hidden; on screen 0
                // it is only hidden.
                TweenPosition tween_p = sc01_star.GetComponent<TweenPosition>();
                TweenAlpha tween_a = sc01_star.GetComponent<TweenAlpha>();
                tween_p.PlayForward();
                tween_a.PlayForward();
                sc01_star.SetActive(false);
                break;
            default: break;
        }
    }

	//レバーを取得するとき
	public void GetLever()
	{
        st02_lever.SetActive(false);
		ItemGet("item_lever_01", true);
		UpscreenClose();
		UpscreenShow("item_lever_01", "item");
		TextShow("Item", 0);
	}

    public void GetCoins()
    {
        st02_lever.SetActive(false);
        // Gives the four coin items together; only the first call passes true, and the up screen
        // shows the set as "St02_Coins".
        ItemGet("item_coin_01",true);
        ItemGet("item_coin_02",false);
        ItemGet("item_coin_03",false);
        ItemGet("item_coin_04",false);
        UpscreenClose();
        UpscreenShow("St02_Coins", "item");
        TextShow("Item", 2);
    }

    public void GetOctagon()
    {
        st02_octagon.SetActive(false);
        ItemGet("item_octagon_01", true);
        UpscreenClose();
        UpscreenShow("item_octagon_01", "item");
        TextShow("Item", 4);
    }

	public void GetSunglasses()
	{
		st02_sunglasses.SetActive(false);
		ItemGet("item_sunglasses_01", true);
		UpscreenClose();
		UpscreenShow("item_sunglasses_01", "item");
        TextShow("Item", 6);
	}

    public void GetKippu()
    {
        ItemGet("item_kippu_01", true);
        UpscreenClose();
        UpscreenShow("item_kippu_01", "item");
        TextShow("Item_01", 0);
    }

	public void UseLever()
	{
		// Each Use method follows the same pattern: act when the item is in item_state, otherwise
		// show the matching hint text.
		if (item.item_state.Contains("item_lever_01") == true)
		{
			AudioController.Play("put_02");
			ItemUse("item_lever_01");
			st02_set_lever.SetActive(false);
			up_screen.sc01_lever[0].SetActive(true);
			TextShow("Stage", 2);
		}
		else
		{
			TextShow("Stage", 0);
		}
	}

	public void UseOctagon()
	{
		if (item.item_state.Contains("item_octagon_01") == true)
		{
            AudioController.Play("put_01");
			ItemUse("item_octagon_01");
			st02_set_octagon.GetComponent<Collider>().enabled = false;
			st02_set_octagon.GetComponent<SpriteRenderer>().enabled = true;
			TextShow("Stage", 8);
		}
		else
		{
			TextShow("Stage", 6);
		}
	}

	public void UseSunglass()
	{
		if (item.item_state.Contains("item_sunglasses_01") == true)
		{
			st02_set_sunglass.GetComponent<Collider>().enabled = false;
            st02_set_sunglass.GetComponent<SpriteRenderer>().enabled = true;
            up_screen.sc01_flog[0].GetComponent<Collider>().enabled = false;
            st02_flog.SetActive(true);
			TextShow("Stage", 12);
		}
		else
		{
			TextShow("Stage", 10);
		}
	}

	public void UseKippu()
	{
		if (item.item_state.Contains("item_kippu_01") == true)
		{
			// The ticket is consumed before ClearEvent starts, which makes the stage-clear
			// sequence run.
			ItemUse("item_kippu_01");
            StartCoroutine(ClearEvent());
            
		}
		else
		{
			UpscreenShow("TextUp", "upscreen");
			TextShow("Usemono", 0);
			TextCharaFace("think", SelectCharacter.Kasa);
		}
	}

    /// <summary>
    /// Places one coin per tap, always taking the lowest-numbered coin still held (coin_01 before
    /// coin_02, and so on). The coin is consumed, button num shows its sprite and loses its
    /// collider, and the coin index 0–3 is passed to the panel. Example: holding only coin_03 and
    /// coin_04, a tap on button 2 uses coin_03 and sends value 2 for slot 2. Holding no coins,
    /// nothing changes.
    /// </summary>
    public void InputAction01(int num)
    {
        if (item.item_state.Contains("item_coin_01") == true)
        {
            input_cnt++;
            AudioController.Play("coin_01");
            ItemUse("item_coin_01");
            st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
            st02_input_btns[num].GetComponent<Collider>().enabled = false;
            st02_input_01.ToggleInput(num, 0);
            TextClose();
        }
        else if (item.item_state.Contains("item_coin_02") == true)
        {
            input_cnt++;
            AudioController.Play("coin_01");
            ItemUse("item_coin_02");
            st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
            st02_input_btns[num].GetComponent<Collider>().enabled = false;
            st02_input_01.ToggleInput(num, 1);
            TextClose();
        }
        else if (item.item_state.Contains("item_coin_03") == true)
        {
            input_cnt++;
            AudioController.Play("coin_01");
            ItemUse("item_coin_03");
            st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
            st02_input_btns[num].GetComponent<Collider>().enabled = false;
            st02_input_01.ToggleInput(num, 2);
            TextClose();
        }
        else if (item.item_state.Contains("item_coin_04") == true)
        {
            input_cnt++;
            AudioController.Play("coin_01");
            ItemUse("item_coin_04");
            st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
            st02_input_btns[num].GetComponent<Collider>().enabled = false;
            st02_input_01.ToggleInput(num, 3);
            TextClose();
        }
        // After the fourth coin the panel's ToggleCheck raises its clear or failed event.
        if (input_cnt == 4)
        {
            st02_input_01.ToggleCheck();
        }
    }

    public void InputClear01()
    {
        StartCoroutine(OpenLockOffice());
    }

    public void InputFaild01()
    {
        StartCoroutine(FaildEvent01());
    }

    /// <summary>
    /// The wrong-answer result lasts one second under EventMode. Then every button is hidden and
    /// re-enabled, the counter and panel are reset and all four coins are given back.
    /// </summary>
    IEnumerator FaildEvent01()
    {
        AudioController.Play("coin_01");
        EventMode(true);
        yield return new WaitForSeconds(1);
        EventMode(false);
        for (int i = 0; i < st02_input_btns.Length; i++)
        {
            st02_input_btns[i].GetComponent<SpriteRenderer>().enabled = false;
            st02_input_btns[i].GetComponent<Collider>().enabled = true;
        }
        input_cnt = 0;
        st02_input_01.TenkeyReset();
        TextShow("Common_01", 4);
		ItemGet("item_coin_01", false);
		ItemGet("item_coin_02", false);
		ItemGet("item_coin_03", false);
		ItemGet("item_coin_04", false);
    }

    /// <summary>
    /// Returns only the coins on visible buttons. Each coin is chosen from the button's current
    /// sprite number: 0 gives coin_01, 1 gives coin_02, 2 gives coin_03 and 3 gives coin_04, and
    /// any other number gives nothing.
    /// </summary>
    public void InputReset01()
    {
        for (int i = 0; i < st02_input_btns.Length; i++)
        {
            SpriteRenderer sp_renderer = st02_input_btns[i].GetComponent<SpriteRenderer>();
            Collider collider = st02_input_btns[i].GetComponent<Collider>();
            if (sp_renderer.enabled == true)
            {
                SpriteController sprt_ctrl = st02_input_btns[i].GetComponent<SpriteController>();
                sp_renderer.enabled = false;
                collider.enabled = true;

                switch (sprt_ctrl.GetNowSpriteNum())
                {
                    case 0:
                        ItemGet("item_coin_01", false);
                        break;
                    case 1:
                        ItemGet("item_coin_02", false);
                        break;
                    case 2:
                        ItemGet("item_coin_03", false);
                        break;
                    case 3:
                        ItemGet("item_coin_04", false);
                        break;
                    default: break;
                }
            }
        }
        input_cnt = 0;
        st02_input_01.TenkeyReset();
    }

    /// <summary>
    /// Every press stops the previous timer and starts a new 0.5-second CheckInvoke, so quick
    /// presses lead to a single check after the last one. For example, three presses 0.2 s apart
    /// are checked once, 0.5 s after the third. The top and bottom limiters stay on until
    /// InputClear02 or InputFaild02 clears them.
    /// </summary>
    public void InputAction02(int num)
    {
        AudioController.Play("input_01");
        if (invoke_check != null)
        StopCoroutine(invoke_check);
        invoke_check = null;
        invoke_check = CheckInvoke();
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st02_input_02.ToggleInput(num);
        StartCoroutine(invoke_check);
    }



    public void InputClear02()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine(OpenLockCase());
    }

    public void InputFaild02()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        st02_input_02.ToggleCheck();
    }

    /// <summary>
    /// Disabling the ticket collider stops the keyboard from being opened again once it has been
    /// solved; WriteKippu then hands over the ticket item.
    /// </summary>
    public void KeyboardClear01()
    {
        st02_keyboard_obj.SetActive(false);
        sc00_up_ticket.GetComponent<Collider>().enabled = false;
        StartCoroutine(WriteKippu());
    }

    public void KeyboardFaild01()
    {
        EventMode(false);
        st02_keyboard_obj.SetActive(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Common_01", 6);
    }

    /// <summary>
    /// The plants open in order: moving plant 0 enables plant 1 after one second, and moving plant
    /// 1 enables the lever after one more second.
    /// </summary>
    IEnumerator MovePlant_01()
    {
        AudioController.Play("drop_01");
        st02_plant[0].GetComponent<Collider>().enabled = false;
        st02_plant[0].GetComponent<TweenPosition>().PlayForward();
        st02_waterrings[0].SetActive(true);
        yield return new WaitForSeconds(1);
        st02_plant[1].GetComponent<Collider>().enabled = true;
    }

    IEnumerator MovePlant_02()
    {
        AudioController.Play("drop_01");
        st02_plant[1].GetComponent<Collider>().enabled = false;
        st02_plant[1].GetComponent<TweenPosition>().PlayForward();
        st02_waterrings[1].SetActive(true);
        yield return new WaitForSeconds(1);
        st02_lever.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Shows the pulled lever for three seconds under EventMode, then restores the lever sprites,
    /// turns the lamp off and gives the coins.
    /// </summary>
    IEnumerator LeverOn()
    {
        EventMode(true);
        AudioController.Play("lever_01");
        up_screen.sc01_lever[0].SetActive(false);
        up_screen.sc01_lever[1].SetActive(true);
        yield return new WaitForSeconds(1);
        AudioController.Play("coin_02");
        yield return new WaitForSeconds(2);
        EventMode(false);
        up_screen.sc01_lever[0].SetActive(true);
        up_screen.sc01_lever[1].SetActive(false);
        up_screen.sc01_lamp.SetActive(false);
        GetCoins();
    }

    /// <summary>
    /// The dummy coin appears between the two half-second waits; afterwards the coin panel is
    /// hidden and the office's second open collider is enabled.
    /// </summary>
    IEnumerator OpenLockOffice()
    {
        EventMode(true);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("unlock_01");
        st02_set_coin_dummy.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc00_Office", "upscreen");
        TextShow("Common_01", 2);
        st02_input_obj_01.SetActive(false);
        up_screen.sc00_office_open[1].GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Sc00_Office_Open is called before the text so the office screen shows its state, and the
    /// case's second open collider becomes tappable.
    /// </summary>
    IEnumerator OpenLockCase()
    {
        EventMode(true);
        AudioController.Play("unlock_02");
        yield return new WaitForSeconds(1);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc00_Office", "upscreen");
        Sc00_Office_Open(true, false);
        TextShow("Common_01", 2);
        st02_input_obj_02.SetActive(false);
        up_screen.sc00_case_open[1].GetComponent<Collider>().enabled = true;
    }

    IEnumerator WriteKippu()
    {
        UpscreenClose();
        EventMode(true);
        AudioController.Play("kippu_01");
        yield return new WaitForSeconds(2);
        EventMode(false);
        GetKippu();
    }

    /// <summary>
    /// Range(0,3) with ints returns 0, 1 or 2, so each 10-second tick has a one-in-three chance of
    /// showing the star. For example, after 10.02 s the counter resets and the star plays only if
    /// the roll is 0.
    /// </summary>
    void Sc01_Star()
    {
        sc01_counter += Time.deltaTime;
        if (sc01_counter >= 10.0f)
        {
            int rand = UnityEngine.Random.Range(0,3);
            sc01_counter = 0;
            if (rand == 0)
            {
                StartCoroutine(Sc00_StarAnimation()); 
            }
        }
    }

    private IEnumerator Sc00_StarAnimation()
    {
        TweenPosition tween_p = sc01_star.GetComponent<TweenPosition>();
        TweenAlpha tween_a = sc01_star.GetComponent<TweenAlpha>();
        // Resetting both tweens first makes every appearance replay from the start; the star is
        // hidden again after three seconds.
        tween_p.ResetToBeginning();
        tween_a.ResetToBeginning();
        sc01_star.SetActive(true);
        tween_p.PlayForward();
        tween_a.PlayForward();

        yield return new WaitForSeconds(3);

        sc01_star.SetActive(false);
    }

    private IEnumerator ClearEvent()
    {
        // clear_flg 1 is the state BackBtnAction waits for to start Interlude. The bottom limiter
        // is released after the fades, but the top one stays on.
        clear_flg = 1;
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        AudioController.StopMusic(2);
        AudioController.Stop("ambient_01", 2);
        StartCoroutine(top_fade.FadeOut(2, 1));
        yield return StartCoroutine(bottom_fade.FadeOut(2, 1));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));
        btn.bottom_limiter = false;
        AudioController.PlayMusic("ed1");
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
        TextCharaFace("talk", SelectCharacter.Kasa);
    }

    /// <summary>
    /// Started by the "wait" text tag; it holds input for one second before the next clear line.
    /// </summary>
    private IEnumerator ClearWait()
    {
        EventMode(true);
        yield return new WaitForSeconds(1);
        EventMode(false);
        TextShow("Clear", 10);
        TextCharaFace("blush", SelectCharacter.Kasa);
    }

    /// <summary>
    /// Each interlude tween is shown for four seconds, and from the second on the previous one
    /// plays in reverse as the next plays forward. With three tweens that is 4 + 4 + 4 = 12
    /// seconds, followed by the music stop, a 2-second wait and StageClear.
    /// </summary>
    public IEnumerator Interlude()
    {
		AdsBanner(false);
        EventMode(true);
        AudioController.StopMusic(2);
        yield return StartCoroutine(ui.mid_fade.FadeIn(1.5f, 0));
        LocationMove("10");
        // Bloom is turned off on the main camera after the location change, while the mid fade
        // still covers the screen.
        main_camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
        yield return new WaitForSeconds(1);
        AudioController.PlayMusic("ed3");
        yield return StartCoroutine(ui.mid_fade.FadeOut(2, 1));
        interludes[0].PlayForward();
        yield return new WaitForSeconds(4);
        for (int i = 1; i < interludes.Length; i++)
        {
            interludes[i - 1].PlayReverse();
            interludes[i].PlayForward();
            yield return new WaitForSeconds(4);
        }
        AudioController.StopMusic(2);
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(StageClear());
    }
}
