/*
 * Runs stage one: after the base start-up it fades the scene and tool bars in, then routes taps on
 * named 3D objects to item pickups, item uses and puzzle callbacks. Item uses check
 * item.item_state, so a use takes effect only when the needed item is held, and pickups enable or
 * hide the objects that the next step needs. InputClear01/02 and InputFaild01/02 react to the two
 * puzzle components by opening the box or bag or resetting the keypad. Using the usemono item
 * starts ClearEvent, and clear_flg then lets successive back presses run ClearEvent2 and then
 * StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Manager01 : GameManager
{   
	#region AWAKE
	private UI_Fade top_fade;
	private UI_Fade bottom_fade;

	public GameObject[] st01_dirt;
	public GameObject event_block;
	
	/// <summary>
	/// Set to 1 on the first Sc00_Bag tap, so its Event_01 text appears only once.
	/// </summary>
	private int bag_flg;
	/// <summary>
	/// Set to 1 on the first Sc00_Ticket tap, so its Common_01 text appears only once.
	/// </summary>
	private int ticket_flg;
	private int loc_no;
		
	public GameObject[] st01_perforator;
	public GameObject st01_ticket;
	public GameObject st01_cloth;
	public GameObject[] st01_usemono;

	public GameObject st01_input_obj_01;
	public St01_Input_01 st01_input_01;
	/// <summary>
	/// Pending delayed check for the first puzzle; it is replaced on every input, so only the
	/// latest tap's timer survives.
	/// </summary>
	IEnumerator invoke_check;

	public GameObject st01_input_obj_02;
	public St01_Input_02 st01_input_02;
	public GameObject[] st01_input_btns;

	protected override void Awake()
	{
		base.Awake();
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		// Both tool-bar fades start at 0 here, before Start activates the bars and fades them in.
		top_fade.Init(0);
		bottom_fade.Init(0);
	}

	#endregion

	#region START
	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		StartBGM(1);
		// The full-screen fade is awaited before the tool bars appear.
		yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));

		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);

		// Top and bottom bars fade in together over 1s; only the bottom fade is awaited, and both
		// have the same duration.
		StartCoroutine(top_fade.FadeIn(1f,0f));
		yield return StartCoroutine(bottom_fade.FadeIn(1f,0f));

		AdsBanner(true);
		ScreenActive(true);
		UpscreenShow("TextUp","upscreen");
		TextShow("Intro",0);
	}
	#endregion

	#region UPDATE
	protected override void StageUpdate()
	{
		base.StageUpdate();
	}
	#endregion

	#region GIMMIC
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
		string name3D = string.Empty;
		string name2D = string.Empty;

		if (obj3d != null )
			{
				name3D = obj3d.name;
				// Dispatch is by the tapped object's name, so renaming a scene object means its
				// case no longer matches.
				switch(name3D)
				{
					case "Move":
					break;

					case "Open":
					break;
					case "Sc00_Usemono_01":
						UseUsemono();
					break;

					case "St01_Input_01":
					TextClose();
					break;

					case "St01_Input_02":
					TextClose();
					break;

					case "Sc00_Pouch":
					TextClose();
					break;

					case "Sc00_Up_Ticket":
						TextShow("Common_01",8);
					break;

					case "Sc00_Bag":
                        if(bag_flg == 0)
                        {
                            bag_flg = 1;
                            TextShow("Event_01",0);
                        }
					break;

					case "St01_Perforator":
						GetPerforator();
					break;

					case "St01_Ticket":
						GetTicket01();
					break;

					case "St01_Cloth":
						GetCloth01();
					break;
					
					// Tapping the perforator close-up runs UseTicket, and tapping the ticket
					// close-up runs UsePerforator; each checks for the other item and ends in the
					// same exchange.
					case "Up_Perforator_01":
						UseTicket();
					break;

					case "Up_Ticket_01":
						UsePerforator();
					break;

					case "Sc00_RainDrop":
						UseCloth01();
					break;

					case "St01_Dirt":
						UseCloth02();
					break;

					case "St01_Tag":
						GetUsemono();
					break;

					case "St01_Tag_Dummy":
						TextShow("Stage",8);
					break;

					case "Sc00_Ticket":
						if(ticket_flg==0)
						{
							ticket_flg=1;
							TextShow("Common_01",16);
						}
					break;

					default:
					break;
				}
			}
		
		// Every 2D name falls to default, so obj2d has no effect here.
		if (obj2d != null)
		{
			name2D = obj2d.name;
			switch(name2D)
			{

				default:
				break;
			}
		}
	}

	public override void TapBtnAction()
    {
		base.TapBtnAction();
		// Each queued gimmick tag is handled, then the list is cleared so none runs twice.
		for(int i = 0; i < text_gimmic.Count; i++)
		{
			switch(text_gimmic[i])
			{
				case "event_block" :
					event_block.SetActive(false);
					break;
				default :
					break;
			}
		}
        text_gimmic.Clear();
	}

	public override void BackBtnAction()
    {
        base.BackBtnAction();

		// Back presses step through states: the first press after the intro only sets intro_flg;
		// after ClearEvent sets clear_flg to 1, the next press runs ClearEvent2 (1 to 2) and the
		// one after runs StageClear (2 to 3). Each branch returns, so one press advances one step.
		if(intro_flg == 0)
		{
			intro_flg = 1;
			return;
		}
		
		if(clear_flg==1)
		{
			clear_flg=2;
			StartCoroutine(ClearEvent2());
			return;
		}
		if(clear_flg==2)
		{
			clear_flg=3;
			StartCoroutine(StageClear());
			return;
		}
	}
	
	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
		// Every case in both switches is empty, so only the base handling takes effect.
		switch(screen_num)
		{
			case 0:
			break;

			default:  
			break; 
		}
		switch(loc_no)
		{
			case 0 :
			break;
			
			default:  
			break; 
		}
	}
	#endregion

	#region ITEM
	public void GetPerforator()
	{
		// Both perforator objects are deactivated together, so neither remains to be tapped again.
		st01_perforator[0].SetActive(false);
		st01_perforator[1].SetActive(false);
		ItemGet("item_perforator_01",true);
		UpscreenClose();
		UpscreenShow("item_perforator_01","item");
		TextShow("Item",0);
	}

    public void GetTicket01()
    {
		st01_ticket.SetActive(false);
		// This is the only place the cloth's collider is switched on, so the cloth can be picked
		// up only after the ticket.
		st01_cloth.GetComponent<Collider>().enabled=true;
		ItemGet("item_ticket_01",true);
		UpscreenClose();
		UpscreenShow("Sc00_Box","soundoff");
		UpscreenShow("item_ticket_01","item");
		TextShow("Item",2);
	}

	public void GetTicket02()
    {
		ItemGet("item_ticket_02",true);
		UpscreenClose();
		UpscreenShow("item_ticket_02","item");
		TextShow("Item",4);
	}

	public void GetCloth01()
	{
		st01_cloth.SetActive(false);
		ItemGet("item_cloth_01",true);
		UpscreenClose();
		UpscreenShow("item_cloth_01","item");
		TextShow("Item",6);
	}

	public void GetCloth02()
	{
		ItemGet("item_cloth_02",true);
		UpscreenClose();
		UpscreenShow("item_cloth_02","item");
		TextShow("Item",8);
	}

	public void GetUsemono()
	{
		st01_usemono[0].SetActive(false);
		st01_usemono[1].SetActive(false);
		ItemGet("item_usemono_01",true);
		UpscreenClose();
		UpscreenShow("item_usemono_01","item");
		TextShow("Item_01",0);
	}

	public void UsePerforator()
	{
		// Only the perforator is checked; perforator and ticket_01 are then both consumed and
		// exchanged for ticket_02.
		if (item.item_state.Contains ("item_perforator_01")) 
		{ 
			ItemUse("item_perforator_01");
			ItemUse("item_ticket_01");
			GetTicket02();
		}
		else
		{
			TextShow("Stage",0);
		}
	}

	public void UseTicket()
	{
		// Same exchange as UsePerforator, but it checks ticket_01 and shows no message when that
		// is missing.
		if(item.item_state.Contains("item_ticket_01"))
		{
			ItemUse("item_perforator_01");
			ItemUse("item_ticket_01");
			GetTicket02();
		}
	}

	public void UseCloth01()
	{
		// Cloth chain: cloth_01 used on the raindrop becomes cloth_02, which UseCloth02 then
		// spends on the dirt.
		if (item.item_state.Contains ("item_cloth_01")) 
		{ 
			ItemUse("item_cloth_01");		
			GetCloth02();
		}
		else
		{
			TextShow("Stage",2);
		}
	}	

	public void UseCloth02()
	{
		if (item.item_state.Contains ("item_cloth_02")) 
		{
			ItemUse("item_cloth_02");		
			StartCoroutine(CleanDirt());
		}
		else
		{
			TextShow("Stage",4);
		}
	}	

	public void UseUsemono()
	{
		if (item.item_state.Contains ("item_usemono_01")) 
		{  
			ItemUse("item_usemono_01");		
			StartCoroutine(ClearEvent());
		}
		else
		{
			UpscreenShow("TextUp","upscreen");
			TextShow("Usemono",0);
            TextCharaFace("think", SelectCharacter.Kasa);
		}
	}
	#endregion

	#region INPUT
	public void InputAction01(int num)
	{
		AudioController.Play("input_01");
		
		// Each tap cancels the pending check and starts a new 0.5s one, so three quick taps
		// produce a single check 0.5s after the last.
		if (invoke_check != null) 
		{
		StopCoroutine(invoke_check);
		}
		invoke_check = null;
		invoke_check = CheckInvoke();

		// Both button limiters stay on until InputClear01 or InputFaild01 switches them off.
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		st01_input_01.ToggleInput(num);
		StartCoroutine(invoke_check);
	}

	public void InputClear01()
	{
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine(OpenLockBox());
	}

	public void InputFaild01()
	{
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}

	IEnumerator CheckInvoke()
	{
		yield return new WaitForSeconds(0.5f);
		st01_input_01.ToggleCheck();
	}

	public void InputAction02(int num)
	{
		AudioController.Play("input_02");
		// A pressed key is disabled and its sprite lit, so each key can be entered once per
		// attempt; FaildEvent02 re-enables them all.
		st01_input_btns[num].GetComponent<Collider>().enabled=false;
		st01_input_btns[num].GetComponent<SpriteRenderer>().enabled=true;
		st01_input_02.TenkeyInput(num);
	}

	public void InputClear02()
	{
		StartCoroutine(OpenLockBag());
	}

	public void InputFaild02()
	{
		StartCoroutine(FaildEvent02());
	}

	IEnumerator InputEvent02(int num)
	{
		AudioController.Play("input_02");
		for(int i = 0; i < st01_input_btns.Length; i++) st01_input_btns[i].GetComponent<Collider>().enabled=false;
		st01_input_btns[num].GetComponent<SpriteRenderer>().enabled=false;
		yield return new WaitForSeconds(0.1f);
		st01_input_btns[num].GetComponent<SpriteRenderer>().enabled=true;
		for(int i = 0; i < st01_input_btns.Length; i++) st01_input_btns[i].GetComponent<Collider>().enabled=true;
		st01_input_02.TenkeyInput(num);
	}

	IEnumerator FaildEvent02()
	{
		// Input is held for 1s after a wrong code, then every key sprite is hidden, every key
		// re-enabled and the entry cleared.
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		AudioController.Play("input_02");
		for(int i = 0; i < st01_input_btns.Length; i++)
		{
			st01_input_btns[i].GetComponent<SpriteRenderer>().enabled=false;
			st01_input_btns[i].GetComponent<Collider>().enabled=true;
		}
		st01_input_02.TenkeyReset();
		TextShow("Common_01",4);
	}

	IEnumerator OpenLockBox()
	{	
		EventMode(true);
		AudioController.Play("unlock_01");
        yield return new WaitForSeconds(1);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc00_Box","upscreen");
		TextShow("Common_01",2);
		// The input object is hidden before the box collider is enabled, so the finished lock
		// takes no more taps.
		st01_input_obj_01.SetActive(false);
		up_screen.sc00_box_open[1].GetComponent<Collider>().enabled=true;
	}

	IEnumerator CleanDirt()
	{	
		EventMode(true);
		AudioController.Play("clean_01");
		// Both dirt tweens play during the 2s wait; the dirt objects are deactivated only
		// afterwards.
		st01_dirt[0].GetComponent<TweenAlpha>().PlayForward();
		st01_dirt[1].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(2f);
		EventMode(false);
		st01_dirt[0].SetActive(false);
		st01_dirt[1].SetActive(false);
		TextShow("Stage",6);
	}

	IEnumerator OpenLockBag()
	{
		EventMode(true);
        // The unlock sound plays midway through a 1s event-mode pause made of two 0.5s waits.
        yield return new WaitForSeconds(0.5f);
		AudioController.Play("unlock_02");
        yield return new WaitForSeconds(0.5f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc00_Bag","upscreen");
		TextShow("Common_01",2);
		opantsu=true;
		st01_input_obj_02.SetActive(false);
		// Both bag-open colliders are disabled before Sc00_Bag_Open(true, true) is called.
		up_screen.sc00_bag_open[0].GetComponent<Collider>().enabled=false;
		up_screen.sc00_bag_open[1].GetComponent<Collider>().enabled=false;
		Sc00_Bag_Open(true, true);
    }
	#endregion
    #region UPdate

	IEnumerator ClearEvent()
    {
		// clear_flg = 1 makes the next back press run ClearEvent2.
		clear_flg = 1;
		// Both limiters go on here; only the bottom one is released after the fades.
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		ScreenActive(false);
		// Top fade, music and rain all fade over 2s at once; only the bottom fade is awaited, and
		// it is then set back in over 0.01s.
		StartCoroutine(top_fade.FadeOut(2f, 1f));
        AudioController.StopMusic(2f);
		AudioController.Stop("rain",2f);
        yield return StartCoroutine(bottom_fade.FadeOut(2f, 1f));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));
		btn.bottom_limiter = false;
		UpscreenShow("TextUp","upscreen");
        TextShow("Clear",0);
        TextCharaFace("talk", SelectCharacter.Kasa);
    }
	IEnumerator ClearEvent2()
    {
		clear_flg = 2;

		AdsBanner(false);

		EventMode(true);
        yield return StartCoroutine(ui.mid_fade.FadeIn(1.5f, 0f));
		// Bloom is turned off on the main camera only after the mid fade completes.
		main_camera.GetComponent<BloomOptimized>().enabled = false;
		EventMode(false);
        UpscreenShow("TextUp","upscreen");
        TextShow("Clear",10);
    }	
	#endregion
}
