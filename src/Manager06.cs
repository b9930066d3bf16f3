/*
 * Runs one stage's puzzle flow. Start fades both screens in and shows the opening text, and Gimmic
 * then routes each tapped 3D object by its name to item pickups, item uses, tablet screen switches
 * or the ticket keyboard. The item-use handlers check item_state first, and holding item_kippu_03
 * at a use point starts ClearEvent. Text tags in text_gimmic start timed coroutines on the next
 * tap. After the clear, clear_flg moves from 1 to 2 on a back press, which plays the Interlude
 * slides and then StageClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager06 : GameManager
{
	//上下画面でfade名が違うので先に確立
	private UI_Fade top_fade;
	private UI_Fade bottom_fade;

	public GameObject sc05_up_ticket; //ホームのチケット
	public GameObject[] sc05_usemono; //ホームの使い物

	public GameObject st06_monitor_dummy; //テレビ画面ドラム
	/// <summary>
	/// Index 4 is the tablet menu; indices 0 to 3 are the camera, guide, info and photo screens.
	/// The array needs at least five entries.
	/// </summary>
	public GameObject[] st06_monitor; //テレビ画面(状況背景)

	public GameObject st06_use_key; //カプセル
	public GameObject st06_floor; //使い物に柵
	public TweenAlpha[] interludes; //間奏

	/// <summary>
	/// Stays 0 until St06_Guide is first chosen, then becomes 1, so ChangeGuide runs only once.
	/// </summary>
	private int guide_flg = 0; //ガイド用フラグ

	public GameObject st06_ball; //ボール
	public GameObject[] st06_capsule; //カプセル
	public GameObject[] st06_tablet; //タブレット

	public GameObject st06_keyboard_obj; //キー入力用オブジェクト

	protected override void Awake()
	{
		//上下画面で使うフェードを設定
		base.Awake();
		// base.Awake runs first so that ui is ready before the fades are read from it.
		this.top_fade = this.ui.tool.top.obj.GetComponent<UI_Fade>();
		this.bottom_fade = this.ui.tool.bottom.obj.GetComponent<UI_Fade>();

		//初期化状態
		this.top_fade.Init(0f);
		this.bottom_fade.Init(0f);
	}
	protected override IEnumerator Start()
	{
		//初期化
		yield return StartCoroutine(base.Start());

		//BGMスライド
		AudioController.SetCategoryVolume("BGS", 0.5f);

		//BGM設定
		this.StartBGM(6);

		//初期化終了
		yield return StartCoroutine(this.ui.top_fade.FadeOut(2.0f, 1.0f));

		//UI表示
		this.ui.tool.top.obj.SetActive(true);
		// The tool objects are shown only after the ui top fade has finished.
		this.ui.tool.bottom.obj.SetActive(true);

		//フェード
		StartCoroutine(this.top_fade.FadeIn(1f, 0f));
		// The top fade runs alongside the bottom fade; only the bottom one is awaited, and both
		// last 1 second.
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
	/// <summary>
	/// Taps are matched by object name. "Move", "Open" and the empty 2D switch do nothing in this
	/// stage beyond base.Gimmic.
	/// </summary>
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

				//ボールの使用
				case "Sc05_Usemono_01":
					this.UseBall01();
					break;
				case "Sc05_Usemono_0201":
					this.UseBall02();
					break;

				//上段のタブレット使用
				case "St06_Usemono_01":
					this.UseUsemono_01();
					break;
				case "St06_Usemono_02":
					this.UseUsemono_02();
					break;

				//ホームへ戻る
				case "Sc05_Up_Ticket":
					// Event mode stays on while the keyboard is shown; KeyboardFaild01, or
					// WriteKippu after KeyboardClear01, turns it off.
					this.EventMode(true);
					UpscreenShow("TextUp", "upscreen");
					this.st06_keyboard_obj.SetActive(true);
					break;

				//アイテム取得
				case "St06_Ball":
					this.GetBall();
					break;
				case "St06_Capsule":
					this.GetCapsule();
					break;
				case "Up_Capsule_01":
					StartCoroutine(this.OpenCapsule());
					break;
				case "St06_Use_Key":
					this.UseKey();
					break;
				case "Sc05_Tablet_Open":
					this.GetTablet();
					break;

				//タブレットスイッチ
				case "St06_Tablet_Monitor":
					TextClose();
					break;
				// Each tablet tab hides its own screen, shows the menu at index 4 and resets the
				// drum sprite to 0.
				case "St06_Tablet_Camera":
					AudioController.Play("input_03");
					this.st06_monitor[0].SetActive(false);
					this.st06_monitor[4].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(0);
					break;
				case "St06_Tablet_Guide":
					AudioController.Play("input_03");
					this.st06_monitor[1].SetActive(false);
					this.st06_monitor[4].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(0);
					break;
				case "St06_Tablet_Info":
					AudioController.Play("input_03");
					this.st06_monitor[2].SetActive(false);
					this.st06_monitor[4].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(0);
					break;
				case "St06_Tablet_Photo":
					AudioController.Play("input_03");
					this.st06_monitor[3].SetActive(false);
					this.st06_monitor[4].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(0);
					break;
				//監視室
				case "St06_Guide":
					AudioController.Play("input_03");
					this.st06_monitor[4].SetActive(false);
					this.st06_monitor[1].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(2);
					if(this.guide_flg == 0)
					{
						this.guide_flg++;
						StartCoroutine(this.ChangeGuide());
					}
					break;
				//カメラルーム
				case "St06_Camera":
					AudioController.Play("input_03");
					this.st06_monitor[4].SetActive(false);
					this.st06_monitor[0].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(1);
					break;
				//与太郎
				case "St06_Photo":
					AudioController.Play("input_03");
					this.st06_monitor[4].SetActive(false);
					this.st06_monitor[3].SetActive(true);
					this.st06_monitor_dummy.GetComponent<SpriteController>().ChangeNum(4);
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

		// Tags queued by the shown text each start one coroutine. The list is then cleared, so a
		// tag fires only on the tap that follows its text.
		for (int i = 0; i < this.text_gimmic.Count; i++)
		{
			switch (text_gimmic[i])
			{
				case "wait":
					StartCoroutine(ClearWait());
					break;

				case "usemono_ball":
					StartCoroutine(UsemonoBall());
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

		// The first back press only marks the intro as seen. Once clear_flg is 1 it becomes 2
		// before Interlude starts, so a later press cannot start it again.
		if(this.intro_flg == 0)
		{
			this.intro_flg = 1;
		}
		else if(this.clear_flg == 1)
		{
			this.clear_flg = 2;
			StartCoroutine(this.Interlude());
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

	/// <summary>
	/// Item pickups share one pattern: hide the scene object, add the item, reset the upper screen,
	/// show the item and show the text at the given index.
	/// </summary>
	public void GetBall()
	{
		this.st06_ball.SetActive(false);
		ItemGet("item_ball_01");
		UpscreenClose();
		UpscreenShow("item_ball_01", "item");
		TextShow("Item", 0);
	}
	public void GetCapsule()
	{
		this.st06_capsule[0].SetActive(false);
		this.st06_capsule[1].SetActive(false);
		ItemGet("item_capsule_01");
		UpscreenClose();
		UpscreenShow("item_capsule_01", "item");
		TextShow("Item", 2);
	}
	/// <summary>
	/// Reached from OpenCapsule; the capsule is used up and exchanged for item_key_02.
	/// </summary>
	public void GetKey()
	{
		ItemUse("item_capsule_01");
		ItemGet("item_key_02");
		UpscreenClose();
		UpscreenShow("item_key_02", "item");
		TextShow("Item", 4);
	}
	public void GetTablet()
	{
		this.st06_tablet[0].SetActive(false);
		this.st06_tablet[1].SetActive(false);
		this.st06_tablet[2].SetActive(false);
		ItemGet("item_tablet_01");
		UpscreenClose();
		UpscreenShow("item_tablet_01", "item");
		TextShow("Item", 6);
	}
	/// <summary>
	/// There is no scene object to hide; the ticket comes only from WriteKippu after the keyboard
	/// succeeds.
	/// </summary>
	public void GetKippu()
	{
		ItemGet("item_kippu_03");
		UpscreenClose();
		UpscreenShow("item_kippu_03", "item");
		TextShow("Item_01", 0);
	}

	//使い物
	public void UseBall01()
	{
		if (this.item.item_state.Contains("item_ball_01"))
		{
			this.ItemUse("item_ball_01");
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Event_01", 0);
		}
		else if (this.item.item_state.Contains("item_kippu_03"))
		{
			this.ItemUse("item_kippu_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono_01", 0);
			this.TextCharaFace("talk_01", SelectCharacter.Neko01);
		}
	}
	/// <summary>
	/// Same order as UseBall01, but with a different fallback text and character face.
	/// </summary>
	public void UseBall02()
	{
		if (this.item.item_state.Contains("item_ball_01"))
		{
			this.ItemUse("item_ball_01");
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Event_01", 0);
		}
		else if (this.item.item_state.Contains("item_kippu_03"))
		{
			this.ItemUse("item_kippu_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono_02", 0);
			this.TextCharaFace("smile_02", SelectCharacter.Neko02);
		}
	}
	public void UseKey()
	{
		if (this.item.item_state.Contains("item_key_02"))
		{
			this.ItemUse("item_key_02");
			StartCoroutine(this.OpenLockInfomation());
		}
		else
		{
			this.TextShow("Common_01", 0);
		}
	}
	public void UseUsemono_01()
	{
		// The photo shows only when the tablet is held and camera screen 0 is active on the
		// monitor; otherwise the ticket or the hint at index 10 is used.
		if (this.item.item_state.Contains("item_tablet_01") && this.st06_monitor[0].activeSelf)
		{
			this.UpscreenShow("St06_Photo_01", "upscreen");
			this.TextShow("Stage", 0);
		}
		else if (this.item.item_state.Contains("item_kippu_03"))
		{
			this.ItemUse("item_kippu_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono_01", 10);
			this.TextCharaFace("talk_01", SelectCharacter.Neko01);
		}
	}
	public void UseUsemono_02()
	{
		if (this.item.item_state.Contains("item_tablet_01") && this.st06_monitor[0].activeSelf)
		{
			this.UpscreenShow("St06_Photo_02", "upscreen");
			this.TextShow("Stage", 0);
		}
		else if (this.item.item_state.Contains("item_kippu_03"))
		{
			this.ItemUse("item_kippu_03");
			StartCoroutine(this.ClearEvent());
		}
		else
		{
			this.UpscreenShow("TextUp", "upscreen");
			this.TextShow("Usemono_02", 10);
			this.TextCharaFace("cry_02", SelectCharacter.Neko02);
		}
	}

	//ロック解除
	public void InputAction01(int num)
	{
		// This stage has no numeric lock, so the input callbacks here do nothing.
		switch (num)
		{

			default:
				break;
		}
	}
	public void InputClear01()
	{
	}
	public void InputFaild01()
	{
	}

	//キーボード専用ロック解除
	public void KeyboardClear01()
	{
		// The ticket collider is turned off so the ticket cannot start the keyboard again after
		// success.
		st06_keyboard_obj.SetActive(false);
		sc05_up_ticket.GetComponent<Collider>().enabled = false;
		StartCoroutine(this.WriteKippu());
	}
	public void KeyboardFaild01()
	{
		// Ends the event mode started by the ticket tap and shows the failure text at index 6.
		this.EventMode(false);
		st06_keyboard_obj.SetActive(false);
		UpscreenClose();
		UpscreenShow("TextUp", "upscreen");
		this.TextShow("Common_01", 6);
	}

	/// <summary>
	/// Blocks input for 2 seconds while the sound plays, then grants the ticket.
	/// </summary>
	private IEnumerator WriteKippu()
	{
		UpscreenClose();
		this.EventMode(true);
		AudioController.Play("kippu_02");
		yield return new WaitForSeconds(2f);
		this.EventMode(false);
		GetKippu();
	}
	private IEnumerator UsemonoBall()
	{
		this.EventMode(true);
		// Started by the "usemono_ball" text tag. Both use-point colliders are turned off before
		// they fade, so the ball event cannot be tapped twice.
		sc05_usemono[0].GetComponent<Collider>().enabled = false;
		sc05_usemono[1].GetComponent<Collider>().enabled = false;
		sc05_usemono[0].GetComponent<TweenAlpha>().PlayForward();
		sc05_usemono[1].GetComponent<TweenAlpha>().PlayForward();
		sc05_usemono[2].SetActive(true);
		st06_floor.SetActive(true);
		yield return new WaitForSeconds(2f);
		this.EventMode(false);
		UpscreenShow("TextUp", "upscreen");
		TextShow("Event_01", 10);
	}
	/// <summary>
	/// The key reward is given after a 1 second pause with input blocked.
	/// </summary>
	private IEnumerator OpenCapsule()
	{
		this.UpscreenClose();
		this.UpscreenShow("St06_GetKey", "soundoff");
		this.EventMode(true);
		AudioController.Play("open_11");
		yield return new WaitForSeconds(1f);
		this.EventMode(false);
		this.GetKey();
	}
	private IEnumerator OpenLockInfomation()
	{
		this.EventMode(true);
		// The key slot collider is turned off first, so no repeat tap happens during the two 1
		// second waits.
		st06_use_key.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(1.0f);
		AudioController.Play("unlock_03");
		st06_use_key.GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(1.0f);
		this.EventMode(false);
		this.TextShow("Common_01", 2);
		// Only after the unlock is the upper-screen info object at index 1 made tappable.
		this.up_screen.sc05_info_open[1].GetComponent<Collider>().enabled = true;
	}
	private IEnumerator ChangeGuide()
	{
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		AudioController.Play("input_03");
		// Runs once, from the first St06_Guide tap; it changes guide screen 1 to sprite 1 and
		// makes it tappable.
		this.st06_monitor[1].GetComponent<SpriteController>().ChangeNum(1);
		this.st06_monitor[1].GetComponent<Collider>().enabled = true;
	}
	private IEnumerator ClearEvent()
	{
		// clear_flg 1 makes the next back press start Interlude. Both button limiters are set, and
		// only the bottom one is released after the fades.
		clear_flg = 1;
		this.btn.top_limiter = true;
		this.btn.bottom_limiter = true;

		//タッチ不可
		this.ScreenActive(false);
		AudioController.StopMusic(2f);
		AudioController.Stop("ambient_01", 2f);

		//フェードアウト
		StartCoroutine(this.top_fade.FadeOut(2.0f, 1.0f));
		yield return StartCoroutine(this.bottom_fade.FadeOut(2.0f, 1.0f));
		// The bottom screen fades out over 2 seconds, then fades back in almost at once (0.01), so
		// the clear text appears on it.
		yield return StartCoroutine(this.bottom_fade.FadeIn(0.01f, 0f));
		this.btn.bottom_limiter = false;

		AudioController.PlayMusic("ed1");
		UpscreenShow("TextUp", "upscreen");
		this.TextShow("Clear", 0);
		this.TextCharaFace("talk", SelectCharacter.Neko02);
	}
	private IEnumerator ClearWait()
	{
		// Started by the "wait" text tag: input is blocked for 1 second, then the clear text at
		// index 10 is shown.
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		this.TextShow("Clear", 10);
	}

	/// <summary>
	/// Input stays blocked from this point, and ed3 plays under the slides after the move to
	/// location "10".
	/// </summary>
	public IEnumerator Interlude()
	{
		//広告非表示
		this.AdsBanner(false);

		//フェードアウトのためのイベント
		this.EventMode(true);

		//BGMフェードアウト
		AudioController.StopMusic(2f);

		//フェードアウト
		yield return StartCoroutine(this.ui.mid_fade.FadeIn(1.5f, 0f));

		//イベント終了
		this.LocationMove("10");

		yield return new WaitForSeconds(1f);

		AudioController.PlayMusic("ed3");

		//フェードアウト
		yield return StartCoroutine(this.ui.mid_fade.FadeOut(2.0f, 1.0f));

		//スライド開始
		interludes[0].PlayForward();
		// interludes must hold at least one tween, because index 0 is played before the loop.
		yield return new WaitForSeconds(4f);

		// Each step reverses the previous slide and plays the next, 4 seconds apart. With three
		// tweens, slide 1 starts at 4s, slide 2 at 8s and the music stops at 12s. The last slide
		// is never reversed.
		for(int i = 1; i < interludes.Length; i++)
		{
			//前のTween戻す
			interludes[i-1].PlayReverse();
			//新しいTween再生
			interludes[i].PlayForward();
			yield return new WaitForSeconds(4f);
		}

		AudioController.StopMusic(2f);
		yield return new WaitForSeconds(2f);

		yield return StartCoroutine(this.StageClear());
	}
}
