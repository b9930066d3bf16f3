/*
 * Runs a hint window with three tabs: tab 0 shows hint_text, tab 1 hint_text2 and tab 2
 * answer_text. Tab 0 is always viewable. The others need this stage's PlayerPrefs key
 * "Hint"+stage_num to read "unlock", and otherwise show movie_window. Init relocks the key; for
 * non-purchasers it subscribes to the static ad event, and for purchasers it unlocks at once.
 * HintAds plays an ad or reveals directly, and the FINISH or CLOSE ad events call AnswerActive,
 * which stores the unlock and shows the selected view. Audio is paused one frame after an ad
 * starts and resumed one frame after it ends or is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class UI_Hint : MonoBehaviour {

	/// <summary>
	/// オブジェクトの取得
	/// </summary>

	public GameObject obj;
	public GameObject hint_frame;
	public GameObject[] hint_view;
	public GameObject[] hint_tab;
	public UILabel[] hint_label;
	public GameObject[] rect_frame;
	public GameObject movie_window;
	/// <summary>
	/// Per-tab flag so the relayout coroutine runs only the first time each tab is opened; it is
	/// indexed by tab number, so its length must cover the tabs.
	/// </summary>
	public bool[] OnceMolding = new bool[3];

	/// <summary>
	/// 初期化関数
	/// </summary>

	public void Init()
	{
		ResetHintFlag();

		// The default "Faild" means no stored purchase counts as not purchased.
		if(PlayerPrefs.GetString("Purchase", "Faild") != "Success"){
			AdInterstitial.Instance.MovieDispose();
			// Removed first, so repeated Init calls subscribe it once.
			AdInterstitial.OnMovieEvent -= MovieAdsEvents;
			AdInterstitial.OnMovieEvent += MovieAdsEvents;
		}
		else
		{
			// Undoes the lock that ResetHintFlag just wrote, so purchasers see every tab.
			PlayerPrefs.SetString("Hint"+SingletonMonoBehaviour<GameManager>.Instance.stage_num, "unlock");
		}
	}

	/// <summary>
	/// A destroyed hint window no longer takes the static ad event.
	/// </summary>

	void OnDestroy()
	{
		AdInterstitial.OnMovieEvent -= MovieAdsEvents;
	}

	/// <summary>
	/// ヒントテキスト初期化
	/// </summary>

	public void SetHintText(string hint_text, string answer_text, string hint_text2)
	{
		// Each label grows in height to fit its text, its collider follows, and its scroll view
		// returns to the top.
		hint_label[0].text = hint_text;
		hint_label[0].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[0].ResizeCollider();
		hint_view[0].GetComponent<UIScrollView>().ResetPosition();

		hint_label[1].text = hint_text2;
		hint_label[1].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[1].ResizeCollider();
		hint_view[1].GetComponent<UIScrollView>().ResetPosition();

		hint_label[2].text = answer_text;
		hint_label[2].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[2].ResizeCollider();
		hint_view[2].GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// タブ切り替え
	/// </summary>
	/// <param name="tab_num">Tab number.</param>

	public void TabChange(int tab_num)
	{
		// Bounded by hint_tab.Length but also indexes hint_view, so hint_view needs at least as
		// many entries.
		for(int i = 0; i < hint_tab.Length; i++){
			hint_tab[i].SetActive(false);
			hint_view[i].SetActive(false);
		}

		hint_tab[tab_num].SetActive(true);
		movie_window.SetActive(false);

		// Tab 0 always opens; tabs 1 and 2 open only once unlocked, otherwise the ad prompt is
		// shown instead.
		if(tab_num == 0 || PlayerPrefs.GetString("Hint"+SingletonMonoBehaviour<GameManager>.Instance.stage_num, "lock") == "unlock"){
			hint_view[tab_num].SetActive(true);
			if(!OnceMolding[tab_num]){
				OnceMolding[tab_num] = true;
				StartCoroutine(HintLabelMolding());
			}
		}
		else{
			movie_window.SetActive(true);
		}
	}

	/// <summary>
	/// 広告ボタン
	/// </summary>

	public void HintAds()
	{
		if(AdInterstitial.IsMovie){
			// In hint_mode 0 the reveal waits for the ad event; in any other mode the answer is
			// revealed at once as well.
			if(Act.ActData.GetInt("hint_mode") == 0){
				MovieAds();
				StartCoroutine(MovieStartPause());
			}
			else{
				MovieAds();

				AnswerActive();
				StartCoroutine(MovieStartPause());
			}
		}
		else{
			// With no ad ready, the answer is revealed without one.
			AnswerActive();
		}
	}

	/// <summary>
	/// 広告 キャンセル
	/// </summary>

	public void HintAdsCansel()
	{
		movie_window.SetActive(false);
		TabChange(0);
	}

	/// <summary>
	/// ヒントテキスト表示更新
	/// </summary>

	public IEnumerator HintLabelMolding()
	{
		// Each 0.01 s wait puts the next step on a later frame than the change before it.
		yield return new WaitForSeconds(.01f);
		// Only the first active tab, in order 0, 1, 2, is relaid out.
		if(hint_tab[0].activeSelf){
			hint_label[0].overflowMethod = UILabel.Overflow.ResizeHeight;
			hint_label[0].ResizeCollider();
			yield return new WaitForSeconds(.01f);
			hint_view[0].GetComponent<UIScrollView>().ResetPosition();
		}
		else if(hint_tab[1].activeSelf){
			hint_label[1].overflowMethod = UILabel.Overflow.ResizeHeight;
			hint_label[1].ResizeCollider();
			yield return new WaitForSeconds(.01f);
			hint_view[1].GetComponent<UIScrollView>().ResetPosition();
		}
		else if(hint_tab[2].activeSelf){
			hint_label[2].overflowMethod = UILabel.Overflow.ResizeHeight;
			hint_label[2].ResizeCollider();
			yield return new WaitForSeconds(.01f);
			hint_view[2].GetComponent<UIScrollView>().ResetPosition();
		}
	}

	/// <summary>
	/// ヒントテキスト表示更新
	/// </summary>

	public IEnumerator HintLabelMolding2()
	{
		// Unlike HintLabelMolding, this relays out all three labels whatever tab is active.
		yield return new WaitForSeconds(.01f);
		hint_label[0].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[0].ResizeCollider();
		yield return new WaitForSeconds(.01f);
		hint_view[0].GetComponent<UIScrollView>().ResetPosition();

		hint_label[1].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[1].ResizeCollider();
		yield return new WaitForSeconds(.01f);
		hint_view[1].GetComponent<UIScrollView>().ResetPosition();

		hint_label[2].overflowMethod = UILabel.Overflow.ResizeHeight;
		hint_label[2].ResizeCollider();
		yield return new WaitForSeconds(.01f);
		hint_view[2].GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// ヒントフレームサイズ拡張
	/// </summary>

	public void HintFrameResize()
	{
		// Sets the frame's bottom anchor offset to 20.
		hint_frame.GetComponent<UI2DSprite>().bottomAnchor.absolute = 20;
	}

	/// <summary>
	/// ボタンフレームの切り替え
	/// </summary>

	public void BtnFrameChange()
	{
		rect_frame[0].SetActive(false);
		rect_frame[1].SetActive(true);
	}

	/// <summary>
	/// 広告を再生
	/// </summary>

	void MovieAds()
	{
		if(PlayerPrefs.GetString("Purchase", "Faild") != "Success"){
			if(AdInterstitial.Instance != null){
				if (AdInterstitial.IsMovie) {
					AdInterstitial.Instance.MovieShow ();
					AdInterstitial.IsExclusion = true;
				} else {
					// With no movie available, the reveal and audio resume happen right away.
					AnswerActive ();
					StartCoroutine (MovieNoneUnpause ());
				}
			}
		}
	}

	/// <summary>
	/// 広告イベントハンドル
	/// </summary>

	void MovieAdsEvents(string movietype, AdExtension.MovieState state, object log){
		// Both an ad watched to the end and an ad closed early reveal the answer; other states are
		// ignored.
		switch(state) {
		case AdExtension.MovieState.FINISH:
			AnswerActive ();
			StartCoroutine (MovieFinishUnpause ());
			break;
		case AdExtension.MovieState.CLOSE:
			AnswerActive ();
			StartCoroutine (MovieCloseUnpause ());
			break;
		}
	}

	/// <summary>
	/// 解答を表示する
	/// </summary>

	public void AnswerActive()
	{
		// The unlock is stored first, so later TabChange calls open tabs 1 and 2 directly.
		PlayerPrefs.SetString("Hint"+SingletonMonoBehaviour<GameManager>.Instance.stage_num, "unlock");
		for(int i = 0; i < hint_tab.Length; i++){
			hint_view[i].SetActive(false);
		}
		movie_window.SetActive(false);
		// Only the view of the selected tab 1 or 2 is shown again.
		if(hint_tab[1].activeSelf){
			hint_view[1].SetActive(true);
		}
		else if(hint_tab[2].activeSelf){
			hint_view[2].SetActive(true);
		}
		StartCoroutine(HintLabelMolding());
	}

	/// <summary>
	/// ヒントフラグリセット
	/// </summary>

	void ResetHintFlag()
	{
		// Every pass writes the same stage key, leaving it as "lock".
		for(int i = 0; i < 8; i++){
			PlayerPrefs.SetString("Hint"+SingletonMonoBehaviour<GameManager>.Instance.stage_num, "lock");
		}
	}

	/// <summary>
	/// 見終わった場合のコールチン
	/// </summary>

	IEnumerator MovieFinishUnpause()
	{
		yield return null;
		// Audio resumes one frame after the ad event, balancing the pause done in
		// MovieStartPause.
		AudioController.UnpauseAll(0);
	}

	/// <summary>
	/// 終了した場合のコールチン
	/// </summary>

	IEnumerator MovieCloseUnpause()
	{
		yield return null;
		AudioController.UnpauseAll(0);
	}

	/// <summary>
	/// 広告が見れない場合のコールチン
	/// </summary>

	IEnumerator MovieNoneUnpause()
	{
		yield return null;
		AudioController.UnpauseAll(0);
	}

	/// <summary>
	/// 広告が流れたのでSEをとめる
	/// </summary>

	IEnumerator MovieStartPause()
	{
		// Pauses all audio one frame after the ad is requested.
		yield return null;
		AudioController.PauseAll(0);
	}

}
