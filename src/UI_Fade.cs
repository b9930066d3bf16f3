/*
 * Drives a full-screen TweenAlpha: Init jumps it to a given opacity, FadeIn raises it to 1 and
 * FadeOut lowers it to 0, and each coroutine waits out the fade time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面全体を徐々に暗転させるときに使用.
/// </summary>
[RequireComponent(typeof(TweenAlpha))]
public class UI_Fade : MonoBehaviour
{
	public TweenAlpha tween;

	/// <summary>
	/// TweenAlphaを触る初期化
	/// </summary>
	/// <param name="alpha">不透明度</param>
	public void Init(float alpha)
	{
		tween.from = 0f;
		tween.to = alpha;
		// A near-zero duration makes the tween land on alpha almost at once, e.g. Init(1) for a
		// black screen.
		tween.duration = 0.001f;
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	/// <summary>
	/// アルファを上げてフェードインする
	/// </summary>
	/// <param name="duration">フェード時間</param>
	/// <param name="alpha">不透明度</param>
	public IEnumerator FadeIn(float duration, float alpha = 0f)
	{
		// If the object has a collider, it is enabled before fading in and disabled only after
		// fading out, so it is on whenever the screen is covered.
		if(tween.GetComponent<Collider2D>() != null)
		{
			var col = tween.GetComponent<Collider2D>();
			col.enabled = true;
		}
		tween.from = alpha;
		tween.to = 1f;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.PlayForward();
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// アルファを下げてフェードアウトする
	/// </summary>
	/// <param name="duration">フェード時間</param>
	/// <param name="alpha">不透明度</param>
	public IEnumerator FadeOut(float duration, float alpha = 1f)
	{
		tween.from = alpha;
		tween.to = 0;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.PlayForward();
		yield return new WaitForSeconds(duration);

		if (tween.GetComponent<Collider2D>() != null)
		{
			var col = tween.GetComponent<Collider2D>();
			col.enabled = false;
		}
	}
}
