/*
 * Shows and hides the purchase window and its result panels. IAPWindowShow and IAPWindowClose hide
 * the result window and every error text, and they turn the root on or off. ThanksShow shows the
 * success panel. The other three open the error window with one text each: index 0 for a failed
 * purchase, 1 for already purchased, 2 for no item.
 */
using UnityEngine;

public class UI_IAP : MonoBehaviour {

	/// <summary>
	/// オブジェクトの取得
	/// </summary>

	public GameObject obj;
	public GameObject window_thanks;
	public GameObject window_error;
	public GameObject[] error_texts;

	/// <summary>
	/// 課金成功ウィンドウ表示
	/// </summary>

	public void ThanksShow()
	{
		window_thanks.SetActive(true);
		window_error.SetActive(false);
	}

	/// <summary>
	/// 課金失敗表示
	/// </summary>

	public void PurchaseShow()
	{
		window_thanks.SetActive(false);
		window_error.SetActive(true);
		// Only turns this text on; any other text stays as it was, so the window relies on
		// IAPWindowShow having cleared them.
		error_texts[0].SetActive(true);
	}

	/// <summary>
	/// 課金済ウィンドウ表示
	/// </summary>

	public void ReceiptShow()
	{
		window_thanks.SetActive(false);
		window_error.SetActive(true);
		error_texts[1].SetActive(true);
	}

	/// <summary>
	/// 課金アイテムない表示
	/// </summary>

	public void PurchaseNoneShow()
	{
		window_thanks.SetActive(false);
		window_error.SetActive(true);
		error_texts[2].SetActive(true);
	}

	/// <summary>
	/// 課金画面の表示
	/// </summary>

	public void IAPWindowShow()
	{
		obj.SetActive(true);
		window_thanks.SetActive(false);
		window_error.SetActive(false);
		for(int i = 0; i < error_texts.Length; i++){
			error_texts[i].SetActive(false);
		}
	}

	/// <summary>
	/// 課金画面の解除
	/// </summary>

	public void IAPWindowClose()
	{
		obj.SetActive(false);
		window_thanks.SetActive(false);
		window_error.SetActive(false);
		for(int i = 0; i < error_texts.Length; i++){
			error_texts[i].SetActive(false);
		}
	}

}
