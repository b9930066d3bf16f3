/*
 * Plays the stage clear screen as coroutines. ClearShow fades in a base and a button, then slides
 * and fades in two decorations before making the button tappable. The hide coroutines slide the
 * decorations across to each other's start and fade the button out over a given or random time;
 * only the A version also deactivates the screen. StageSave and ServerSend record the cleared
 * stage in PlayerPrefs and post it through ActTransmission.
 */
using System.Collections;
using UnityEngine;

public class UI_Clear : MonoBehaviour
{

	#region //var

	public GameObject obj;					// クリア画面
	public GameObject bases;
	public GameObject btn_clear;

	public GameObject deco_left;
	public GameObject deco_right;

	#endregion
	
	#region //Enterコルーチン
	
	/// <summary>
	/// クリア画面を初期化
	/// </summary>
	public void Init()
	{
		// Starts the base and the button fully transparent, so the alpha tweens in ClearShow fade
		// them in.
		bases.GetComponent<UI2DSprite>().color = Color.clear;
		btn_clear.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
	}

	/// <summary>
	/// クリア画面を表示する
	/// </summary>
	public IEnumerator ClearShow(float time = -1)
	{
		TweenAlpha clear_base = bases.GetComponent<TweenAlpha>();
		TweenAlpha clear_tween = btn_clear.GetComponent<TweenAlpha>();
		TweenPosition _left = deco_left.GetComponent<TweenPosition>();
		TweenPosition _right = deco_right.GetComponent<TweenPosition>();

		obj.SetActive(true);

		clear_base.PlayForward();
		// The steps run in sequence, and the second wait reuses the base tween's duration rather
		// than the button tween's.
		yield return new WaitForSeconds(clear_base.duration);

		AudioController.Play("stage_clear");
		clear_tween.PlayForward();
		yield return new WaitForSeconds(clear_base.duration);

		// The decoration tweens start from wherever the decorations sit now.
		_left.from = deco_left.transform.localPosition;
		_right.from = deco_right.transform.localPosition;
		_left.PlayForward();
		_right.PlayForward();
		_left.GetComponent<TweenAlpha>().PlayForward();
		_right.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(_left.duration);

		// The collider is enabled only after the whole animation, so the button can't be tapped
		// while the screen is still appearing.
		btn_clear.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// クリア画面を隠す
	/// </summary>
	/// <param name="time">フェードアウトの時間</param>
	public IEnumerator ClearHide_A(float time = -1)
	{
		float min = PlayerPrefs.GetFloat("fade_min", 1.4f);
		float max = PlayerPrefs.GetFloat("fade_max", 2f);

		TweenPosition _left = deco_left.GetComponent<TweenPosition>();
		TweenPosition _right = deco_right.GetComponent<TweenPosition>();

		// These two lines must read the from values before they are overwritten below. The left
		// decoration heads to the right one's start x and the right one to the left's, so starts
		// at -400 and 400 swap sides.
		_left.to = new Vector3(_right.from.x, _left.from.y, _left.from.z);
		_right.to = new Vector3(_left.from.x, _right.from.y, _right.from.z);

		_left.from = _left.transform.localPosition;
		_right.from = _right.transform.localPosition;

		_left.ResetToBeginning();
		_right.ResetToBeginning();

		_left.PlayForward();
		_right.PlayForward();
		// Reversed alpha tweens fade the decorations out while they move.
		_left.GetComponent<TweenAlpha>().PlayReverse();
		_right.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(_left.duration);
		// -1 means a random fade time between the fade_min and fade_max prefs, which default to
		// 1.4 and 2 seconds.
		if (time == -1)
		{
			time = UnityEngine.Random.Range(min, max);
			btn_clear.GetComponent<TweenAlpha>().duration = time;
		}
		else
		{
			btn_clear.GetComponent<TweenAlpha>().duration = time;
		}

		btn_clear.GetComponent<TweenAlpha>().from = 1f;
		btn_clear.GetComponent<TweenAlpha>().to = 0f;
		btn_clear.GetComponent<TweenAlpha>().ResetToBeginning();
		btn_clear.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(time);

		// The clear screen object is hidden only after the button fade has had its full time.
		obj.SetActive(false);
	}

	/// <summary>
	/// Runs the same steps as ClearHide_A but leaves the clear screen object active.
	/// </summary>
	public IEnumerator ClearHide_B(float time = -1)
	{
		float min = PlayerPrefs.GetFloat("fade_min", 1.4f);
		float max = PlayerPrefs.GetFloat("fade_max", 2f);

		TweenPosition _left = deco_left.GetComponent<TweenPosition>();
		TweenPosition _right = deco_right.GetComponent<TweenPosition>();

		_left.to = new Vector3(_right.from.x, _left.from.y, _left.from.z);
		_right.to = new Vector3(_left.from.x, _right.from.y, _right.from.z);

		_left.from = _left.transform.localPosition;
		_right.from = _right.transform.localPosition;

		_left.ResetToBeginning();
		_right.ResetToBeginning();

		_left.PlayForward();
		_right.PlayForward();
		_left.GetComponent<TweenAlpha>().PlayReverse();
		_right.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(_left.duration);
		if (time == -1)
		{
			time = UnityEngine.Random.Range(min, max);
			btn_clear.GetComponent<TweenAlpha>().duration = time;
		}
		else
		{
			btn_clear.GetComponent<TweenAlpha>().duration = time;
		}

		btn_clear.GetComponent<TweenAlpha>().from = 1f;
		btn_clear.GetComponent<TweenAlpha>().to = 0f;
		btn_clear.GetComponent<TweenAlpha>().ResetToBeginning();
		btn_clear.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// PlayerPrefsへの保存
	/// </summary>
	public void StageSave()
	{
		//ステージのクリア情報を保存
		PlayerPrefs.SetString("ClearStage" + SingletonMonoBehaviour<GameManager>.Instance.stage_num, "Clear");

		//最後にプレイしたステージを保存しておく
		PlayerPrefs.SetInt("LastStage", SingletonMonoBehaviour<GameManager>.Instance.stage_num);
	}

	/// <summary>
	/// サーバーへのPost
	/// </summary>
	public IEnumerator ServerSend()
	{
		//ユーザー情報のPost
		ActTransmission.PostData clearstage = new ActTransmission.PostData("clearstage",
			SingletonMonoBehaviour<GameManager>.Instance.stage_num);
		// Waits until the log coroutine finishes, then one more frame before ending.
		yield return StartCoroutine(ActTransmission.DataTransmission.LogToServer(new ActTransmission.PostData[] { clearstage }));
		yield return null;
	}
	#endregion
}
