/*
 * Shows close-up screens by moving a child object onto this manager's x and y, and hides one by
 * moving it back to its recorded world position. UpscreenSet fills objects and positions side by
 * side, so it must run while every screen sits in its hidden place. Show, Change and Back keep a
 * stack of opened names in up_data, with now_up as its top and prev_up as the entry under it.
 * Close empties all three.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpscreenManager : MonoBehaviour
{

	#region //アップスクリーンの生成、取得

	//アップスクリーンをリストデータとする
	public GameObject blocker;          // タップ無効オブジェクト
	public GameObject limiter;          // 可動域のオブジェクト
	// 各アップスクリーンのタップ可能オブジェクト
	public GameObject[] sc00_bag_open;
	public GameObject[] sc00_box_open;
	public GameObject[] sc00_office_open;
	public GameObject[] sc00_case_open;
	public GameObject[] sc00_book_open;
	public TweenAlpha[] sc00_raindrop;
	public GameObject[] sc01_plant;
	public GameObject[] sc01_lever;
	public GameObject sc01_lamp;
	public GameObject[] sc01_flog;
	public GameObject[] sc02_case_open;
	public GameObject sc02_key;
	public GameObject[] sc02_adboard;
	public GameObject[] sc03_locker_open;
	public GameObject[] sc03_trashcan_open;
	public GameObject[] sc04_panel_open;
	public GameObject[] sc04_handle_open;
	public GameObject[] sc05_heater_open;
	public GameObject[] sc05_info_open;
	public GameObject[] sc05_pouch_open;
	public GameObject[] sc06_box_open;
	public GameObject[] sc06_trank_open;
	public GameObject[] sc07_counter_open;

	/// <summary>
	/// Index i in objects pairs with index i in positions; UpscreenSet appends to both and never
	/// clears them.
	/// </summary>
	public List<GameObject> objects = new List<GameObject>();
	public List<Vector3> positions = new List<Vector3>();

	#region //up管理の為のデータ

	public List<string> up_data
	{
		get;
		private set;
	}

	public string now_up
	{
		get;
		private set;
	}

	public string prev_up
	{
		get;
		private set;
	}

	#endregion

	/// <summary>
	/// アップスクリーンの初期化
	/// </summary>
	public void InitUpscreen()
	{
		now_up = string.Empty;
		prev_up = string.Empty;

		up_data = new List<string>();
		UpscreenSet();
	}

	#endregion

	#region //アップスクリーンの表示、非表示

	/// <summary>
	/// アップスクリーンを表示させる
	/// </summary>
	public void Show(string upscreen_name)
	{
		// With nothing open only the new screen moves in; otherwise the current one is moved out
		// and becomes prev_up.
		if (now_up == string.Empty)
		{
			UpscreenEnable(upscreen_name);       //アップ画面を表示させる
			up_data.Add(upscreen_name);        //開いたアップスクリーンをスタックに記録する
			now_up = upscreen_name;

			return;
		}
		else
		{
			UpscreenDisable(now_up);
			UpscreenEnable(upscreen_name);
			up_data.Add(upscreen_name);        //開いたアップスクリーンをスタックに記録する
			prev_up = now_up;
			now_up = upscreen_name;

			return;
		}
	}

	/// <summary>
	/// アップスクリーンを切り替える
	/// </summary>
	public void Change(string upscreen_name)
	{
		UpscreenDisable(now_up);
		UpscreenEnable(upscreen_name);

		// Replaces the top of the stack, so prev_up stays the same and Back returns past the
		// replaced screen.
		up_data[up_data.Count - 1] = upscreen_name;          //開いたアップスクリーンをスタックに記録する

		now_up = upscreen_name;
	}

	/// <summary>
	/// アップスクリーンを前の段階に戻す
	/// </summary>
	public void Back()
	{
		// For a stack A, B, C, Back shows B and leaves A, B with prev_up A; a second Back leaves
		// just A with prev_up empty.
		UpscreenDisable(now_up);
		UpscreenEnable(prev_up);

		up_data.RemoveAt(up_data.Count - 1);        //データ上一つ前のアップスクリーンを削除する
		now_up = prev_up;
		if (up_data.Count > 1)
		{
			prev_up = up_data[up_data.Count - 2];
		}
		else
		{
			prev_up = string.Empty;
		}
	}

	/// <summary>
	/// 一旦アップスクリーンを閉じる（データ保存の時）
	/// </summary>
	public void Close()
	{
		UpscreenDisable(now_up);

		up_data.Clear();
		now_up = string.Empty;
		prev_up = string.Empty;
	}

	/// <summary>
	/// アップスクリーンを画面内のカメラ上で表示させる
	/// </summary>
	private void UpscreenEnable(string screen_name)
	{
		float _x = gameObject.transform.localPosition.x;
		float _y = gameObject.transform.localPosition.y;

		//リスト毎にアップスクリーンをセットにして
		for (int i = 0; i < objects.Count; i++)
		{
			//名前が同じなら動かす
			if (screen_name == objects[i].transform.name)
			{
				float _z = objects[i].transform.position.z;

				// The manager's local x and y are written as a world position, keeping the
				// screen's own z; only the first object with the name moves.
				objects[i].transform.position = new Vector3(_x, _y, _z);
				break;
			}
		}
	}

	/// <summary>
	/// アップスクリーンを隠す
	/// </summary>
	private void UpscreenDisable(string screen_name)
	{
		for (int i = 0; i < objects.Count; i++)
		{
			if (screen_name == objects[i].transform.name)
			{
				objects[i].transform.position = positions[i];
				break;
			}
		}
	}

	/// <summary>
	/// アップスクリーンをリストに追加
	/// </summary>
	public void UpscreenSet()
	{
		List<Transform> children = MyExtention.GetChildrenWithoutGrandchildren<Transform>(transform);
		for (int i = 0; i < children.Count; i++)
		{
			// Children of Common count as screens themselves, and the helper children named below
			// are skipped.
			if (children[i].name == "Common")
			{
				List<Transform> children_ = MyExtention.GetChildrenWithoutGrandchildren<Transform>(transform.Find("Common"));

				for (int j = 0; j < children_.Count; j++)
				{
					objects.Add(children_[j].gameObject);
					positions.Add(children_[j].position);
				}
			}
			else if (children[i].name == "Blocker" || children[i].name == "Limiter" || children[i].name == "Up Camera")
				continue;
			else
			{
				objects.Add(children[i].gameObject);
				positions.Add(children[i].position);
			}
		}
	}
	#endregion
}
