/*
 * Tweens one sprite object between its starting color and change_color. Init must run first to
 * cache the components and the starting color. Each tween enables the object's collider only for
 * its duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Color : MonoBehaviour
{

	public GameObject obj;
	public UI2DSprite sprite { get; set; }
	public TweenColor tween { get; set; }
	public Collider2D col2d { get; set; }
	public Color change_color;       // 変化色指定用
	private Color origin_color;     // 元色

	public void Init()
	{
		sprite = obj.GetComponent<UI2DSprite>();
		tween = obj.GetComponent<TweenColor>();
		col2d = obj.GetComponent<Collider2D>();

		origin_color = sprite.color;
	}

	public IEnumerator ColorChange(float time)
	{
		// The collider is on while the color moves and off again after time seconds.
		col2d.enabled = true;

		tween.from = origin_color;
		tween.to = change_color;
		tween.duration = time;
		tween.ResetToBeginning();
		tween.PlayForward();

		yield return new WaitForSeconds(time);

		col2d.enabled = false;
	}

	public IEnumerator ColorReturn(float time)
	{
		col2d.enabled = true;

		// Starts from change_color, not the current color, so a call during ColorChange jumps
		// first.
		tween.from = change_color;
		tween.to = origin_color;
		tween.duration = time;
		tween.ResetToBeginning();
		tween.PlayForward();

		yield return new WaitForSeconds(time);

		col2d.enabled = false;
	}
}
