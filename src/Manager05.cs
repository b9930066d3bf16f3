/*
 * Runs one puzzle stage. Gimmic looks at the name of the tapped 3D object and sends it to an item
 * pickup, an item use or a timed coroutine that turns scene objects on and off. Pickups hide the
 * object in the world, add the item and show it on the upper screen. Uses check item_state for the
 * item; they either run an event or show a hint text when the item is missing. Coroutines wrap
 * their waits in EventMode(true) and EventMode(false). The counters bolt_cnt and snow_cnt unlock
 * progress, and clear_flg walks the ending through ClearEvent, ClearEvent2 and StageClear as the
 * back button is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager05 : GameManager
{
	protected override void Awake()
	{
		base.Awake();
		// Caches the fade components of the top and bottom tool bars after base.Awake, and sets
		// both to 0 so that Start can fade them in.
		this.top_fade = this.ui.tool.top.obj.GetComponent<UI_Fade>();
		this.bottom_fade = this.ui.tool.bottom.obj.GetComponent<UI_Fade>();
		this.top_fade.Init(0f);
		this.bottom_fade.Init(0f);
	}

	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		AudioController.SetCategoryVolume("BGS", 0.5f);
		this.StartBGM(5);
		// Waits for ui.top_fade to finish before the tool bars are switched on, so the bars never
		// show during that fade.
		yield return StartCoroutine(this.ui.top_fade.FadeOut(2f, 1f));
		this.ui.tool.top.obj.SetActive(true);
		this.ui.tool.bottom.obj.SetActive(true);
		// The top fade is started but not awaited. Both fades last 1 second, so waiting on the
		// bottom one is enough before the screen is activated.
		StartCoroutine(this.top_fade.FadeIn(1f, 0f));
		yield return StartCoroutine(this.bottom_fade.FadeIn(1f, 0f));
		this.AdsBanner(true);
		this.ScreenActive(true);
		this.UpscreenShow("TextUp", "upscreen");
		this.TextShow("Intro", 0);
	}

	protected override void StageUpdate()
	{
		base.StageUpdate();
	}

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
		// Only taps on 3D objects are routed here; obj2d is handled only by the base class.
		if (obj3d != null)
		{
			string name3d = obj3d.name;
			switch (name3d)
			{
			// "Move" is matched on purpose so that it does nothing.
			case "Move":
				break;
			case "St05_Case_Open":
				this.St05_Case_Open(false, true);
				break;
			case "St05_Case_Close":
				this.TextClose();
				this.St05_Case_Open(true, true);
				break;
			case "Sc05_Usemono_01":
				this.UseUsemono();
				break;
			case "Sc05_Usemono_0201":
				this.UpscreenShow("TextUp", "upscreen");
				this.TextShow("Usemono", 2);
				this.TextCharaFace("cry_02", SelectCharacter.Neko02);
				break;
			case "Sc05_Usemono_0202":
				this.UseUsemono2();
				break;
			case "St05_Input":
				this.TextClose();
				break;
			case "Sc05_Info":
				// info_flg, check_pouch and ticket_flg each start at 0, so their texts appear only
				// on the first tap.
				if (this.info_flg == 0)
				{
					this.info_flg = 1;
					this.TextShow("Event_01", 10);
				}
				break;
			case "St05_Match":
				this.GetMatch();
				break;
			case "St05_Use_Match":
				this.UseMatch();
				break;
			case "St05_Spanner":
				this.GetSpanner();
				break;
			case "St05_Bolt_01":
				this.UseSpanner(0);
				break;
			case "St05_Bolt_02":
				this.UseSpanner(1);
				break;
			case "St05_Switch":
				StartCoroutine(this.LightOn());
				break;
			case "St05_Shovel":
				this.GetShovel();
				break;
			case "St05_Snow_02":
				this.UseShovel();
				break;
			case "St05_Handle":
				this.GetHandle();
				break;
			case "St05_Use_Handle":
				this.UseHandle();
				break;
			// IceWater turns sc04_ice[0] on when it ends, so this check lets the melt play only
			// while that object is still inactive.
			case "Sc04_Handle_Close":
				if (!this.sc04_ice[0].activeSelf)
				{
					StartCoroutine(this.IceWater());
				}
				break;
			case "St05_Leaf":
				this.GetLeaf();
				break;
			// Indexes 3 to 7 of st05_snow are the railroad snow pieces, cleared one after another
			// by RemoveRailroadSnow.
			case "St05_Snow_03":
				this.UseShovel02(3);
				break;
			case "St05_Snow_04":
				this.UseShovel02(4);
				break;
			case "St05_Snow_05":
				this.UseShovel02(5);
				break;
			case "St05_Snow_06":
				this.UseShovel02(6);
				break;
			case "St05_Snow_07":
				this.UseShovel02(7);
				break;
			case "St05_Zipper":
				this.GetZipper();
				break;
			case "St05_Pouch":
				if (this.check_pouch == 0)
				{
					this.check_pouch = 1;
					this.TextShow("Stage", 20);
				}
				break;
			case "St05_Up_Pouch":
				this.UseZipper();
				break;
			case "St05_Case":
				this.GetCase();
				break;
			case "St05_Use_Leaf":
				this.UseLeaf();
				break;
			case "Sc05_Alter":
				this.TextShow("Stage", 30);
				break;
			case "St05_Collar":
				this.GetUsemono();
				break;
			case "Sc05_Ticket":
				if (this.ticket_flg == 0)
				{
					this.ticket_flg = 1;
					this.TextShow("Common_01", 16);
				}
				break;
			}
		}
	}

	public override void TapBtnAction()
	{
		base.TapBtnAction();
		// After the base tap handling, clears the pending text_gimmic entries.
		this.text_gimmic.Clear();
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();
		// The first back press only sets intro_flg. Later presses walk the ending: clear_flg 1
		// starts ClearEvent2, and 2 starts StageClear.
		if (this.intro_flg == 0)
		{
			this.intro_flg = 1;
		}
		else if (this.clear_flg == 1)
		{
			this.clear_flg = 2;
			StartCoroutine(this.ClearEvent2());
		}
		else if (this.clear_flg == 2)
		{
			this.clear_flg = 3;
			StartCoroutine(this.StageClear());
		}
		// On any back press, an open case is closed without the sound.
		if (this.st05_case_open[0].activeSelf)
		{
			this.St05_Case_Open(false, false);
		}
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
	}

	public void GetMatch()
	{
		this.st05_match.SetActive(false);
		this.ItemGet("item_matches_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_matches_01", "item");
		this.TextShow("Item", 0);
	}

	public void GetSpanner()
	{
		// The spanner exists as two scene objects, and both are hidden on pickup.
		this.st05_spanner[0].SetActive(false);
		this.st05_spanner[1].SetActive(false);
		this.ItemGet("item_spanner_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_spanner_01", "item");
		this.TextShow("Item", 2);
	}

	public void GetShovel()
	{
		this.st05_shovel.SetActive(false);
		// Picking up the shovel also hides st05_snow[0].
		this.st05_snow[0].SetActive(false);
		this.ItemGet("item_shovel_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_shovel_01", "item");
		this.TextShow("Item_01", 0);
	}

	public void GetHandle()
	{
		this.st05_handle.SetActive(false);
		this.ItemGet("item_handle_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_handle_01", "item");
		this.TextShow("Item", 4);
	}

	public void GetLeaf()
	{
		// Stops the water sound that was heard while the leaf lay in the water.
		AudioController.Stop("water_01");
		this.st05_leaf.SetActive(false);
		this.ItemGet("item_leaf_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_leaf_01", "item");
		this.TextShow("Item", 6);
	}

	public void GetZipper()
	{
		this.st05_zipper.SetActive(false);
		this.ItemGet("item_zipper_01", true);
		this.UpscreenClose();
		this.UpscreenShow("item_zipper_01", "item");
		this.TextShow("Item", 8);
	}

	public void GetCase()
	{
		this.st05_case.SetActive(false);
		this.ItemGet("item_case_02", true);
		this.UpscreenClose();
		this.UpscreenShow("item_case_02", "item");
		this.TextShow("Item", 10);
	}

	public void GetUsemono()
	{
		this.st05_usemono.SetActive(false);
		// The case item is used up and replaced by item_usemono_03, which UseUsemono and
		// UseUsemono2 later check for.
		this.ItemUse("item_case_02");
		this.ItemGet("item_usemono_03", true);
		this.UpscreenClose();
		this.UpscreenShow("item_usemono_03", "item");
		this.TextShow("Item_02", 0);
	}

	public void UseMatch()
	{
		if (this.item.item_state.Contains("item_matches_01"))
		{
			this.ItemUse("item_matches_01");
			StartCoroutine(this.CatMove());
		}
		else
		{
			this.TextShow("Stage", 0);
		}
	}

	public void UseSpanner(int num)
	{
		if (this.item.item_state.Contains("item_spanner_01"))
		{
			// The spanner is not used up here; RemoveBolt uses it only after the second bolt comes
			// off.
			StartCoroutine(this.RemoveBolt(num));
		}
		else
		{
			this.TextShow("Stage", 2);
		}
	}

	public void UseShovel()
	{
		if (this.item.item_state.Contains("item_shovel_01"))
		{
			// The shovel is never used up, because UseShovel02 needs it again for the railroad
			// snow.
			StartCoroutine(this.RemovePlatformSnow());
		}
		else
		{
			this.TextShow("Stage", 8);
		}
	}

	public void UseHandle()
	{
		if (this.item.item_state.Contains("item_handle_01"))
		{
			this.ItemUse("item_handle_01");
			AudioController.Play("put_02");
			this.sc05_use_handle.SetActive(false);
			// Turns on the upper screen's second handle sprite and its collider, so the handle can
			// then be tapped.
			this.up_screen.sc04_handle_open[1].GetComponent<SpriteRenderer>().enabled = true;
			this.up_screen.sc04_handle_open[1].GetComponent<Collider>().enabled = true;
			this.TextShow("Stage", 14);
		}
		else
		{
			this.TextShow("Stage", 12);
		}
	}

	public void UseShovel02(int num)
	{
		if (this.item.item_state.Contains("item_shovel_01"))
		{
			this.TextClose();
			StartCoroutine(this.RemoveRailroadSnow(num));
		}
		else
		{
			this.TextShow("Stage", 18);
		}
	}

	public void UseZipper()
	{
		if (this.item.item_state.Contains("item_zipper_01"))
		{
			this.ItemUse("item_zipper_01");
			this.SetZipper();
		}
		else
		{
			this.TextShow("Stage", 22);
		}
	}

	public void UseLeaf()
	{
		if (this.item.item_state.Contains("item_leaf_01"))
		{
			this.ItemUse("item_leaf_01");
			this.st05_use_leaf.SetActive(false);
			this.sc05_leaf[0].SetActive(true);
			this.sc05_leaf[1].SetActive(true);
			this.TextShow("Stage", 28);
		}
		else
		{
			this.TextShow("Stage", 26);
		}
	}

	public void UseUsemono()
	{
		// Three cases. Before CatMove has shown the bench, only a crying line is shown. With the
		// item, the clear event starts. Without it, a hint is shown.
		if (!this.sc05_bench.activeSelf)
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono", 0);
			this.TextCharaFace("cry_01", SelectCharacter.Neko01);
		}
		else if (this.item.item_state.Contains("item_usemono_03"))
		{
			this.ItemUse("item_usemono_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono", 4);
			this.TextCharaFace("talk_01", SelectCharacter.Neko01);
		}
	}

	public void UseUsemono2()
	{
		// Same as UseUsemono but without the bench check.
		if (this.item.item_state.Contains("item_usemono_03"))
		{
			this.ItemUse("item_usemono_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono", 6);
			this.TextCharaFace("smile_02", SelectCharacter.Neko02);
		}
	}

	public void InputAction01(int num)
	{
		AudioController.Play("input_02");
		// Turns off the pressed key's collider and sets its sprite to frame 1, so each key takes
		// only one press until FaildEvent01 resets them all.
		this.st05_input_btns[num].GetComponent<Collider>().enabled = false;
		this.st05_input_btns[num].GetComponent<SpriteController>().ChangeNum(1);
		this.st05_input.TenkeyInput(num);
	}

	public void InputClear01()
	{
		// Starts OpenLockCase, which opens the locked case.
		StartCoroutine(this.OpenLockCase());
	}

	public void InputFaild01()
	{
		// Starts FaildEvent01, which resets the keypad after a wrong entry.
		StartCoroutine(this.FaildEvent01());
	}

	private IEnumerator InputEvent01(int num)
	{
		AudioController.Play("input_02");
		// Turns off every key during a 0.1-second blink of the pressed key, then turns them back
		// on before the digit is passed on.
		for (int i = 0; i < this.st05_input_btns.Length; i++)
		{
			this.st05_input_btns[i].GetComponent<Collider>().enabled = false;
		}
		this.st05_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		this.st05_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
		for (int j = 0; j < this.st05_input_btns.Length; j++)
		{
			this.st05_input_btns[j].GetComponent<Collider>().enabled = true;
		}
		this.st05_input.TenkeyInput(num);
	}

	private IEnumerator FaildEvent01()
	{
		this.EventMode(true);
		yield return new WaitForSeconds(1f);
		this.EventMode(false);
		// Sets each key back to frame 0 and turns its collider on, then clears the entered digits
		// with TenkeyReset.
		for (int i = 0; i < this.st05_input_btns.Length; i++)
		{
			this.st05_input_btns[i].GetComponent<SpriteController>().ChangeNum(0);
			this.st05_input_btns[i].GetComponent<Collider>().enabled = true;
		}
		this.st05_input.TenkeyReset();
		this.TextShow("Common_01", 4);
	}

	public void St05_Case_Open(bool open, bool sound = true)
	{
		if (sound)
		{
			AudioController.Play("open_10");
		}
		// The two case objects are shown one at a time: open=true shows index 0 and hides index 1.
		this.st05_case_open[0].SetActive(open);
		this.st05_case_open[1].SetActive(!open);
	}

	private IEnumerator CatMove()
	{
		this.EventMode(true);
		AudioController.Play("fire_01");
		this.sc05_use_match.SetActive(false);
		// Changes the fire from sprite 0 to sprite 1.
		this.sc05_fire[0].SetActive(false);
		this.sc05_fire[1].SetActive(true);
		yield return new WaitForSeconds(1.5f);
		this.UpscreenClose();
		this.EventMode(true);
		this.sc05_cat[0].GetComponent<TweenAlpha>().PlayForward();
		this.sc05_cat[1].SetActive(true);
		yield return new WaitForSeconds(2f);
		this.sc05_cat[0].SetActive(false);
		// Turning the bench on is what lets UseUsemono get past its first case.
		this.sc05_bench.SetActive(true);
		this.EventMode(false);
		this.UpscreenShow("TextUp", "upscreen");
		this.TextShow("Event_01", 0);
	}

	private IEnumerator RemoveBolt(int num)
	{
		this.EventMode(true);
		AudioController.Play("bolt_01");
		this.st05_bolt[num].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		this.st05_bolt[num].SetActive(false);
		this.EventMode(false);
		// Bolts 0 and 1 each add one. When the second finishes, bolt_cnt is 2, so the spanner is
		// used up and the panel collider on the upper screen is turned on.
		this.bolt_cnt++;
		if (this.bolt_cnt == 2)
		{
			this.ItemUse("item_spanner_01");
			this.TextShow("Stage", 4);
			this.up_screen.sc04_panel_open[1].GetComponent<Collider>().enabled = true;
		}
	}

	private IEnumerator LightOn()
	{
		this.EventMode(true);
		AudioController.Play("switch_01");
		this.st05_switch.SetActive(false);
		yield return new WaitForSeconds(1f);
		this.UpscreenClose();
		this.EventMode(true);
		yield return new WaitForSeconds(1f);
		// Once the light is off, the shovel that was hidden behind it appears.
		this.st05_light.SetActive(false);
		this.st05_shovel.SetActive(true);
		this.EventMode(false);
		this.UpscreenShow("TextUp", "upscreen");
		this.TextShow("Stage", 6);
	}

	private IEnumerator RemovePlatformSnow()
	{
		this.EventMode(true);
		AudioController.Play("snow_01");
		// The collider is turned off before the fade starts, so this snow piece takes no more taps
		// while it disappears.
		this.st05_snow[2].GetComponent<Collider>().enabled = false;
		this.st05_snow[2].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1f);
		AudioController.Play("snow_01");
		yield return new WaitForSeconds(1f);
		this.st05_snow[1].SetActive(false);
		this.st05_snow[2].SetActive(false);
		// The handle becomes tappable only after the platform snow is gone.
		this.st05_handle.GetComponent<Collider>().enabled = true;
		this.EventMode(false);
		this.TextShow("Stage", 10);
	}

	private IEnumerator IceWater()
	{
		this.EventMode(true);
		this.sc04_ice[1].GetComponent<TweenAlpha>().PlayForward();
		this.st05_leaf.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(2f);
		// The leaf fades in with the ice and becomes tappable after 2 seconds.
		this.st05_leaf.GetComponent<Collider>().enabled = true;
		this.sc04_ice[0].SetActive(true);
		this.EventMode(false);
		this.TextShow("Stage", 16);
	}

	private IEnumerator RemoveRailroadSnow(int num)
	{
		this.EventMode(true);
		AudioController.Play("snow_01");
		this.st05_snow[num].GetComponent<TweenAlpha>().PlayForward();
		this.st05_snow[num].GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		this.st05_snow[num].SetActive(false);
		// Pieces are cleared in order: removing piece num turns on the collider of num+1. Index 7
		// is last, so it turns nothing on.
		if (num != 7)
		{
			this.st05_snow[num + 1].GetComponent<Collider>().enabled = true;
		}
		this.snow_cnt++;
		// Counts cleared pieces. With pieces 3, 4, 5, 6 and 7 cleared, snow_cnt reaches 5 and the
		// speaker event runs. EventMode stays on through its 3-second wait.
		if (this.snow_cnt == 5)
		{
			yield return new WaitForSeconds(0.5f);
			this.UpscreenClose();
			this.UpscreenShow("St05_RailRoad", "soundoff");
			this.UpscreenShow("Sc04_Speaker", "soundoff");
			AudioController.Play("speaker_01");
			yield return new WaitForSeconds(3f);
			this.EventMode(false);
			// Hides monitor 0, moves monitor 1 to frame 1, removes st05_snow[8] and makes the
			// zipper tappable.
			this.sc05_monitor[0].SetActive(false);
			this.sc05_monitor[1].GetComponent<SpriteController>().ChangeNum(1);
			this.st05_snow[8].SetActive(false);
			this.st05_zipper.GetComponent<Collider>().enabled = true;
			this.TextShow("Event_02", 0);
		}
		else
		{
			this.EventMode(false);
		}
	}

	private void SetZipper()
	{
		this.UpscreenClose();
		this.UpscreenShow("Sc05_Bench", "upscreen");
		this.TextShow("Stage", 24);
		this.st05_use_zipper.SetActive(false);
		this.sc05_zipper[0].SetActive(true);
		this.sc05_zipper[1].SetActive(true);
		// After the zipper is fitted, the pouch on the upper screen takes taps.
		this.up_screen.sc05_pouch_open[1].GetComponent<Collider>().enabled = true;
	}

	private IEnumerator OpenLockCase()
	{
		this.EventMode(true);
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("unlock_01");
		yield return new WaitForSeconds(0.5f);
		this.EventMode(false);
		this.UpscreenClose();
		this.UpscreenShow("item_case_02", "upscreen");
		this.TextShow("Common_01", 2);
		// Hides the keypad, then makes the second case object tappable and sets it to frame 1.
		this.st05_input_obj.SetActive(false);
		this.st05_case_open[1].GetComponent<Collider>().enabled = true;
		this.st05_case_open[1].GetComponent<SpriteController>().ChangeNum(1);
	}

	private IEnumerator ClearEvent()
	{
		// Sets clear_flg to 1 so that the next back press starts ClearEvent2.
		this.clear_flg = 1;
		this.btn.top_limiter = true;
		this.btn.bottom_limiter = true;
		this.ScreenActive(false);
		StartCoroutine(this.top_fade.FadeOut(2f, 1f));
		AudioController.StopMusic(2f);
		AudioController.Stop("ambient_01", 2f);
		// The bottom bar fades out over 2 seconds and then back in over 0.01 seconds. The top fade
		// runs at the same time and is not reversed.
		yield return StartCoroutine(this.bottom_fade.FadeOut(2f, 1f));
		yield return StartCoroutine(this.bottom_fade.FadeIn(0.01f, 0f));
		// Only the bottom limiter is released, so just the bottom button works for going on.
		this.btn.bottom_limiter = false;
		this.UpscreenShow("TextUp", "upscreen");
		this.TextShow("Clear", 0);
		this.TextCharaFace("talk_01", SelectCharacter.Neko01);
	}

	private IEnumerator ClearEvent2()
	{
		this.clear_flg = 2;
		this.AdsBanner(false);
		this.EventMode(true);
		// Fades in the middle layer over 1.5 seconds before the last clear text is shown.
		yield return StartCoroutine(this.ui.mid_fade.FadeIn(1.5f, 0f));
		this.EventMode(false);
		this.UpscreenShow("TextUp", "upscreen");
		this.TextShow("Clear", 10);
	}

	/// <summary>
	/// Cached in Awake from the top and bottom tool bar objects.
	/// </summary>
	private UI_Fade top_fade;

	private UI_Fade bottom_fade;

	public GameObject[] sc05_fire;

	public GameObject sc05_use_match;

	public GameObject[] sc05_cat;

	public GameObject sc05_bench;

	public GameObject[] st05_bolt;

	public GameObject st05_switch;

	public GameObject st05_light;

	/// <summary>
	/// Index 0 is hidden with the shovel pickup, 1 and 2 are the platform snow, 3 to 7 are the
	/// railroad chain and 8 is removed when the chain is finished.
	/// </summary>
	public GameObject[] st05_snow;

	public GameObject sc05_use_handle;

	public GameObject[] sc04_ice;

	public GameObject[] sc05_monitor;

	public GameObject st05_use_zipper;

	public GameObject[] sc05_zipper;

	public GameObject st05_use_leaf;

	public GameObject[] sc05_leaf;

	/// <summary>
	/// Counts bolts removed; progress happens at 2.
	/// </summary>
	private int bolt_cnt;

	/// <summary>
	/// Counts railroad snow pieces removed; progress happens at 5.
	/// </summary>
	private int snow_cnt;

	private int check_pouch;

	private int info_flg;

	private int ticket_flg;

	public GameObject st05_match;

	public GameObject[] st05_spanner;

	public GameObject st05_shovel;

	public GameObject st05_handle;

	public GameObject st05_leaf;

	public GameObject st05_zipper;

	public GameObject st05_case;

	public GameObject st05_usemono;

	/// <summary>
	/// Index 0 is the open case and index 1 the closed one; St05_Case_Open shows exactly one of
	/// them.
	/// </summary>
	public GameObject[] st05_case_open;

	public GameObject st05_input_obj;

	public St05_Input st05_input;

	/// <summary>
	/// Indexed by the key number that InputAction01 passes to TenkeyInput.
	/// </summary>
	public GameObject[] st05_input_btns;
}
