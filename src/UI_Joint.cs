using UnityEngine;
using System.Xml.Serialization;

public class UI_Joint : MonoBehaviour {

	/// <summary>
	/// オブジェクトの取得
	/// </summary>

	public GameObject obj;
	public GameObject[] btn_frame;
	public GameObject[] rect_frame;
	public UISprite st_num_01;

	/// <summary>
	/// 初期化
	/// </summary>

	public void Init()
	{
		// Only the ones digit picks the sprite, e.g. stage 12 gives "stage_num_02".
		int num_1 = SingletonMonoBehaviour<GameManager>.Instance.stage_num % 10;
		// A negative stage_num yields a negative remainder, e.g. -1 gives "stage_num_0-1".
		st_num_01.spriteName = "stage_num_0" + num_1;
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
