using UnityEngine;
using System.Xml.Serialization;

public class UI_Menu : MonoBehaviour {

	/// <summary>
	/// オブジェクト取得
	/// </summary>

	public GameObject obj;
	public GameObject close;
	public GameObject iap_frame;
	public GameObject[] btn_frame;
	public GameObject[] rect_frame;
	public UISprite st_num_01;

	/// <summary>
	/// 初期化
	/// </summary>

	public void Init()
	{
		// Same as UI_Joint: only the ones digit is shown, so stage 27 gives the sprite "stage_num_07".
		int num_1 = SingletonMonoBehaviour<GameManager>.Instance.stage_num % 10;
		st_num_01.spriteName = "stage_num_0" + num_1;
	}

	/// <summary>
	/// メニュー表示切り替え
	/// </summary>

	public void MenuChange(bool enable)
	{
		// Shows or hides the whole menu root.
		obj.SetActive (enable);
	}

	/// <summary>
	/// ボタンフレームの切り替え
	/// </summary>

	public void BtnFrameChange()
	{
		btn_frame[0].SetActive(false);
		btn_frame[1].SetActive(true);
		
		rect_frame[0].SetActive(false);
		rect_frame[1].SetActive(true);
	}

}
