/*
 * Runs a stage with a coin lock, a locked trunk, an envelope and a set of office doors. Gimmic
 * routes taps by object name to pickups of item_flag_01 to 04, the key, the envelope and the
 * knife, and to the doors. InputAction01 feeds the flags into lamp buttons, and st07_input
 * receives each insertion and check. InputClear01 opens the box; InputFaild01 gives the inserted
 * flags back. Using item_envelope_02 at the door starts the clear, and later back presses move
 * clear_flg from 1 to 2 to 3, ending in StageClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager07 : GameManager
{
	//上下画面でfade名が違うので先に確立
	private UI_Fade top_fade;
	private UI_Fade bottom_fade;

    /// <summary>
    /// Tapping the card hides index 0 and shows index 1.
    /// </summary>
    public GameObject[] st07_card; //カード
	public GameObject sc06_parts_dummmy; //ドラムトランプ
	public GameObject st07_lock; //トランク

	/// <summary>
	/// Indices 0 to 3 are the four doors; index 4 is an object shown when door 1 opens, so the
	/// array needs at least five entries.
	/// </summary>
	public GameObject[] sc07_office_close; //事務所閉鎖ドア

	public GameObject sc07_light; //事務所照明
	public GameObject sc07_counter; //業務カウンター

	/// <summary>
	/// 0 until the ticket is first tapped; after that, tapping the ticket does nothing.
	/// </summary>
	private int ticket_flg = 0; //スタッフオンリー設定用フラグ

	public GameObject[] st07_parts; //ドラムトランプの数字
    public GameObject[] st07_parts_dummy; //ドラムトランプのダミー
    public GameObject st07_key; //鍵
    public GameObject st07_letter; //畳まれた紙
    public GameObject st07_knife; //ナイフ

	public GameObject st07_input_obj; //入力用オブジェクト
	/// <summary>
	/// Receives ToggleInput with the button index and the flag number, plus ToggleCheck and
	/// TenkeyReset.
	/// </summary>
	public St07_Input st07_input; //入力用クラス
    public GameObject[] st07_input_btns; //ランプ付きボタン
    public GameObject st07_input_check; //チェックボタン

	/// <summary>
	/// Goes up by one for each flag inserted and is reset to 0 in FaildEvent01.
	/// </summary>
	private int input_cnt = 0; //コイン挿入カウンター

	protected override void Awake()
	{
		//上下画面で使うフェードを設定
		base.Awake();
		this.top_fade = this.ui.tool.top.obj.GetComponent<UI_Fade>();
		this.bottom_fade = this.ui.tool.bottom.obj.GetComponent<UI_Fade>();

		//初期化状態
		this.top_fade.Init(0f);
		this.bottom_fade.Init(0f);
	}
	/// <summary>
	/// Follows the same start order as the other stages, with BGM 7 and no BGS volume change.
	/// </summary>
	protected override IEnumerator Start()
	{
		//初期化
		yield return StartCoroutine(base.Start());

		//BGM設定
		this.StartBGM(7);

		//初期化終了
		yield return StartCoroutine(this.ui.top_fade.FadeOut(2.0f, 1.0f));

		//UI表示
		this.ui.tool.top.obj.SetActive(true);
		this.ui.tool.bottom.obj.SetActive(true);

		//フェード
		StartCoroutine(this.top_fade.FadeIn(1f, 0f));
		yield return StartCoroutine(this.bottom_fade.FadeIn(1f, 0f));

		//広告出す
		this.AdsBanner(true);

		//上下タッチ開始
		this.ScreenActive(true);

		//オープニング
		UpscreenShow("TextUp", "upscreen");
		this.TextShow("Intro", 0);
	}
	protected override void StageUpdate()
	{
		base.StageUpdate();
	}
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);

		string obj_3d = string.Empty;
		string obj_2d = string.Empty;

		//3Dオブジェクト
		if (obj3d != null)
		{
			obj_3d = obj3d.name;
			switch (obj_3d)
			{
				//移動タグ
				case "Move":
					break;

				//扉が開く
				case "Open":
					break;

				//扉の前の使い物
				case "Sc06_Usemono_04":
					this.UseUsemono();
					break;

				// Tapping the input object only closes the current text.
				case "St07_Input":
					TextClose();
					break;

				//アイテム取得
				case "St07_Parts_01":
                    this.GetParts01();
                    break;
                case "St07_Parts_02":
                    this.GetParts02();
                    break;
                case "St07_Parts_03":
                    this.GetParts03();
                    break;
                case "St07_Parts_04":
                    this.GetParts04();
                    break;
				case "St07_Key":
					this.GetKey();
					break;
				case "St07_Up_Lock":
					this.UseKey();
					break;
				case "St07_Letter":
					this.GetLetter();
					break;
				case "Up_Envelope_01":
					this.UseKnife();
					break;

				//事務所のドア閉鎖
				case "Sc07_Office_Close_01":
					TextClose();
					StartCoroutine(OfficeNonOpen(0));
					break;
				case "Sc07_Office_Close_02":
					TextClose();
					StartCoroutine(OfficeNonOpen(1));
					break;
				case "Sc07_Office_Close_03":
					TextClose();
					StartCoroutine(OfficeNonOpen(2));
					break;
				case "Sc07_Office_Close_04":
					TextClose();
					StartCoroutine(OfficeNonOpen(3));
					break;

				//ギミック
				case "St07_Knife":
					this.GetKnife();
					break;
				case "St07_Card_01":
					// The card flip can run again only if card index 0 is still tappable, because
					// it is hidden here.
					AudioController.Play("card_02");
					this.st07_card[0].SetActive(false);
					this.st07_card[1].SetActive(true);
					this.TextShow("Item_01", 0);
					break;
				case "Sc07_Ticket":
					// The staff-only text at index 16 appears only on the first tap.
					if(ticket_flg == 0)
					{
						ticket_flg = 1;
						this.TextShow("Common_01", 16);
					}
					break;

				default:
					break;
			}
		}
		//2Dオブジェクト
		if (obj2d != null)
		{
			obj_2d = obj2d.name;
			switch (obj_2d)
			{
				default:
					break;
			}
		}
	}
	public override void TapBtnAction()
	{
		base.TapBtnAction();

		for (int i = 0; i < this.text_gimmic.Count; i++)
		{
			switch (text_gimmic[i])
			{
				default:
					break;
			}
		}
		text_gimmic.Clear();
	}
	public override void BackBtnAction()
	{
		base.BackBtnAction();

		// clear_flg 1 runs ClearEvent2 and clear_flg 2 runs StageClear. Each branch moves the flag
		// on first, so every stage runs once.
		if(this.intro_flg == 0)
		{
			this.intro_flg = 1;
		}
		else if(this.clear_flg == 1)
		{
			this.clear_flg = 2;
			StartCoroutine(this.ClearEvent2());
		}
		else if(this.clear_flg == 2)
		{
			this.clear_flg = 3;
			StartCoroutine(this.StageClear());
		}
	}
	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);

		switch(screen_num)
		{
			//ホーム

			//監視室

			//カメラルーム

			//与太郎の部屋
		}
	}

	//ドラムトランプ
	public void GetParts01()
	{
		this.st07_parts[0].SetActive(false);
		ItemGet("item_flag_01");
		UpscreenClose();
		UpscreenShow("Sc06_Direction","soundoff");
		UpscreenShow("item_flag_01", "item");
		TextShow("Item", 0);
	}
	public void GetParts02()
	{
		this.st07_parts[1].SetActive(false);
		this.st07_parts_dummy[0].SetActive(false);
		ItemGet("item_flag_02");
		UpscreenClose();
		UpscreenShow("Sc06_Direction","soundoff");
		UpscreenShow("item_flag_02", "item");
		TextShow("Item", 2);
	}
	public void GetParts03()
	{
		this.st07_parts[2].SetActive(false);
		this.st07_parts_dummy[1].SetActive(false);
		ItemGet("item_flag_03");
		UpscreenClose();
		UpscreenShow("Sc06_Direction","soundoff");
		UpscreenShow("item_flag_03", "item");
		TextShow("Item", 4);
	}
	public void GetParts04()
	{
		this.st07_parts[3].SetActive(false);
		ItemGet("item_flag_04");
		UpscreenClose();
		UpscreenShow("Sc06_Direction","soundoff");
		UpscreenShow("item_flag_04", "item");
		TextShow("Item", 6);
	}

    //鍵
    public void GetKey()
	{
        // Opens the trunk only through UseKey, which uses up this key.
        this.st07_key.SetActive(false);
        ItemGet("item_key_03");
        this.UpscreenClose();
        this.UpscreenShow("item_key_03", "item");
        this.TextShow("Item", 8);
	}

    //手紙
    public void GetLetter()
	{
		this.st07_letter.SetActive(false);
        ItemGet("item_envelope_01");
        this.UpscreenClose();
        this.UpscreenShow("item_envelope_01", "item");
        this.TextShow("Item", 10);
	}

    //ナイフ
    public void GetKnife()
	{
        this.st07_knife.SetActive(false);
        ItemGet("item_knife_01");
        this.UpscreenClose();
        this.UpscreenShow("item_knife_01", "item");
        this.TextShow("Item", 12);
	}

    //行李使い物
    public void UseKey()
	{
		if (this.item.item_state.Contains("item_key_03"))
		{
			this.ItemUse("item_key_03");
			StartCoroutine(this.OpenLockSuitcase());
		}
		else
		{
			this.TextShow("Common_01", 0);
		}
	}


    //手紙
    public void UseKnife()
    {
        // On success the knife and item_envelope_01 are used up and replaced by item_envelope_02.
        // No item text is shown; only the cut sound plays and the new item appears.
        if (this.item.item_state.Contains("item_knife_01"))
        {
            this.ItemUse("item_knife_01");
            this.ItemUse("item_envelope_01");
            this.ItemGet("item_envelope_02", false);
            AudioController.Play("cut_03");
            this.UpscreenClose();
            this.UpscreenShow("item_envelope_02","soundoff");
        }
        else
        {
            this.TextShow("Stage", 0);
        }
    }

	public void UseUsemono()
	{
		// Only the opened envelope clears the stage; anything else shows the hint at index 0 with
		// the Orgel face.
		if(this.item.item_state.Contains("item_envelope_02"))
		{
			this.ItemUse("item_envelope_02");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono", 0);
			this.TextCharaFace("think", SelectCharacter.Orgel);
		}
	}
	
	//ロック解除
	public void InputAction01(int num)
	{
		// The lowest-numbered flag held is inserted first. If item_flag_02 and item_flag_04 are
		// held, flag 2 goes in and ToggleInput(num, 2) is called. The lamp is lit and the collider
		// turned off, so one button takes only one flag. With no flags held, nothing happens.
		if (this.item.item_state.Contains("item_flag_01"))
		{
			AudioController.Play("coin_01");
			this.input_cnt++;
			this.ItemUse("item_flag_01");
			this.st07_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
			this.st07_input_btns[num].GetComponent<Collider>().enabled = false;
			this.st07_input.ToggleInput(num, 1);
		}
		else if (this.item.item_state.Contains("item_flag_02"))
		{
			AudioController.Play("coin_01");
			this.input_cnt++;
			this.ItemUse("item_flag_02");
			this.st07_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
			this.st07_input_btns[num].GetComponent<Collider>().enabled = false;
			this.st07_input.ToggleInput(num, 2);
		}
		else if (this.item.item_state.Contains("item_flag_03"))
		{
			AudioController.Play("coin_01");
			this.input_cnt++;
			this.ItemUse("item_flag_03");
			this.st07_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
			this.st07_input_btns[num].GetComponent<Collider>().enabled = false;
			this.st07_input.ToggleInput(num, 3);
		}
		else if (this.item.item_state.Contains("item_flag_04"))
		{
			AudioController.Play("coin_01");
			this.input_cnt++;
			this.ItemUse("item_flag_04");
			this.st07_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
			this.st07_input_btns[num].GetComponent<Collider>().enabled = false;
			this.st07_input.ToggleInput(num, 4);
		}
	}
	public void InputCheck01()
    {
        // The check button is flashed before st07_input is asked to check.
        StartCoroutine(this.CheckEvent01());
    }
	public void InputClear01()
	{
		StartCoroutine(this.OpenLockBox());
	}
	public void InputFaild01()
	{
		StartCoroutine(this.FaildEvent01());
	}

	private IEnumerator CheckEvent01()
    {
        AudioController.Play("input_02");
        this.st07_input_check.GetComponent<SpriteRenderer>().enabled = true;
		// The collider is off during the 0.1 second flash, which stops double presses.
		this.st07_input_check.GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        this.st07_input_check.GetComponent<SpriteRenderer>().enabled = false;
		this.st07_input_check.GetComponent<Collider>().enabled = true;
        this.st07_input.ToggleCheck();
    }

	private IEnumerator FaildEvent01()
	{
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);

		// After 1 second with input blocked, every button is made tappable again.
		for(int i = 0; i < this.st07_input_btns.Length; i++)
		{
			this.st07_input_btns[i].GetComponent<Collider>().enabled = true;
		}

		for(int i = 0; i < this.st07_input_btns.Length; i++)
		{
			SpriteRenderer lamp = this.st07_input_btns[i].GetComponent<SpriteRenderer>();
			if(lamp.enabled)
			{
				SpriteController button = this.st07_input_btns[i].GetComponent<SpriteController>();
				//キーのアイテム再獲得
				lamp.enabled = false;
				// The flag is given back by the button's current sprite number, 1 to 4. For
				// example, a lit button showing sprite 3 returns item_flag_03. Any other number
				// turns the lamp off but returns nothing.
				switch(button.GetNowSpriteNum())
				{
					case 1:
						ItemGet("item_flag_01",false);
						break;
					case 2:
						ItemGet("item_flag_02",false);
						break;
					case 3:
						ItemGet("item_flag_03",false);
						break;
					case 4:
						ItemGet("item_flag_04",false);
						break;
				}
			}
		}
		input_cnt = 0;
		// Clears the entered state in st07_input, so the next attempt starts from no insertions.
		this.st07_input.TenkeyReset();
		TextShow("Common_01",4);
	}

	private IEnumerator OpenLockBox()
	{
		EventMode(true);
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("unlock_02");
		yield return new WaitForSeconds(0.5f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc06_Bench","upscreen");
		TextShow("Common_01", 2);
		// The lock panel is hidden, the drum cards are shown, and the box object at upper-screen
		// index 1 becomes tappable.
		this.st07_input_obj.SetActive(false);
		this.sc06_parts_dummmy.SetActive(true);
		this.up_screen.sc06_box_open[1].GetComponent<Collider>().enabled = true;
	}	

	private IEnumerator OpenLockSuitcase()
	{
		EventMode(true);
		AudioController.Play("unlock_03");
		yield return new WaitForSeconds(1f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc06_Trunk","upscreen");
		TextShow("Common_01", 2);
		// The lock is removed, and the trunk object at upper-screen index 1 becomes tappable.
		this.st07_lock.SetActive(false);
		this.up_screen.sc06_trank_open[1].GetComponent<Collider>().enabled = true;
	}

	private IEnumerator OfficeNonOpen(int num)
	{
		// Only door 1 opens: it changes to sprite 1, and the extra object, the light and the
		// counter are shown, the counter 0.1 seconds later. Other doors show sprite 1 for 0.1
		// seconds, then go back to 0.
		if(num == 1)
		{
			AudioController.Play("unlock_04");
			sc07_office_close[num].GetComponent<SpriteController>().ChangeNum(1);
			sc07_office_close[4].SetActive(true);
			sc07_light.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			sc07_counter.SetActive(true);
		}
		else
		{
			AudioController.Play("lock_01");
			sc07_office_close[num].GetComponent<SpriteController>().ChangeNum(1);
			yield return new WaitForSeconds(0.1f);
			sc07_office_close[num].GetComponent<SpriteController>().ChangeNum(0);
		}
	}

	private IEnumerator ClearEvent()
	{
		// Same as the other stage's clear, but it stops ambient_02 and plays no ending music. Only
		// the bottom limiter is released, so the top stays limited.
		clear_flg = 1;
		this.btn.top_limiter = true;
		this.btn.bottom_limiter = true;

		//タッチ不可
		this.ScreenActive(false);

		//フェードアウト
		StartCoroutine(this.top_fade.FadeOut(2.0f, 1.0f));
		AudioController.StopMusic(2f);
		AudioController.Stop("ambient_02", 2f);
		yield return StartCoroutine(this.bottom_fade.FadeOut(2.0f, 1.0f));
		yield return StartCoroutine(this.bottom_fade.FadeIn(0.01f, 0f));
		this.btn.bottom_limiter = false;

		UpscreenShow("TextUp", "upscreen");
		this.TextShow("Clear", 0);
		this.TextCharaFace("talk", SelectCharacter.Orgel);
	}

	private IEnumerator ClearEvent2()
	{
		// The flag is already 2 from BackBtnAction. This fades the middle screen in, then shows
		// the clear text at index 10, and the next back press calls StageClear.
		clear_flg = 2;
		this.AdsBanner(false);

		//フェードアウトのためのイベント
		this.EventMode(true);

		//フェードアウト
		yield return StartCoroutine(this.ui.mid_fade.FadeIn(1.5f, 0f));

		//イベント終了
		EventMode(false);

		UpscreenShow("TextUp", "upscreen");
		this.TextShow("Clear", 10);
	}
}
