/*
 * Holds references to the game screen's UI panels and fades, starts each panel that is assigned,
 * and hides the purchase banners and buttons once a purchase is recorded in PlayerPrefs.
 */
using UnityEngine;
using EscapeSystem;


/// <summary>
/// ゲーム画面のUIを管理する
/// </summary>
public class UIManager : MonoBehaviour
{

	#region //var

	public UI_Toolbar tool;
	public UI_Menu menu;
	public UI_Joint joint;
	public UI_Hint hint;
	public UI_Clear clear;
	public UI_Text text;
	public UI_Character chara;
	public UI_IAP iap;
	public UI_Fade mid_fade;	//ミドルクラスのフェード；ユニティちゃん用
	public UI_Fade top_fade;    //トップクラスのフェード；その他のレイヤー
	public GameObject[] purchase_banner;
	public GameObject[] btn_purchase;
	public GameObject[] btn_restore;
	public HintTextDL text_dl;

	private TextEvent text_event;      //テキスト内のイベントを処理


	#endregion

	#region //フレーム関連

	public void InitUI()
	{
		if (tool != null)
		{
			tool.Init();
		}
		if (clear != null)
		{
			clear.Init();
		}
		if (menu != null)
		{
			menu.Init();
		}
		if (joint != null)
		{
			joint.Init();
		}
		if (chara != null)
		{
			chara.Init();
		}
		if (hint != null)
		{
			hint.Init();
		}
		// The key defaults to "Faild", so only a stored "Success" removes the banners.
		if (PlayerPrefs.GetString("Purchase", "Faild") == "Success")
		{
			RemovePurchase();
		}
	}


	/// <summary>
	/// 黒塗りの画面を表示
	/// </summary>
	public void SetBlackScreen()
	{
		// Init(1) takes the top fade to full opacity almost at once, covering the screen.
		top_fade.tween.gameObject.SetActive(true);
		top_fade.Init(1);
	}


	/// <summary>
	/// 広告を消去する
	/// </summary>
	public void RemovePurchase()
	{
		// btn_purchase and btn_restore are indexed by the banner count, so they need at least as
		// many entries; tool is laid out again once per banner.
		for (int i = 0; i < purchase_banner.Length; i++)
		{
			purchase_banner[i].SetActive(false);
			btn_purchase[i].SetActive(false);
			btn_restore[i].SetActive(false);

			tool.RePosition();
		}
	}


	#endregion
}
