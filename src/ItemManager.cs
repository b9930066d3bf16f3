/*
 * Keeps a fixed row of item slots and tracks which item name each slot holds and which slot is
 * selected. Each slot is a scene object with a sprite, a selection marker, a blocker and a 2D
 * collider. InitItem must run first, because it builds the lists item_sprite, item_select,
 * item_blocker and box_state from item_box, all indexed by slot. ItemEnable and ItemDisable fill
 * and empty slots, ChangeItemState moves the selection and writes item_state, and the reset
 * methods clear names and selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{

	#region //var

	public ItemSetting item_setting;
	public string item_state;           //現在使用中のアイテム

	/// <summary>
	/// Slot roots. Each needs children named UseItem, ItemSelect and SelectBlock plus a Collider2D,
	/// or the Find and GetComponent calls in InitItem fail.
	/// </summary>
	public List<GameObject> item_box = new List<GameObject>();

	/// <summary>
	/// アイテムのスプライト
	/// </summary>
	public List<UISprite> item_sprite
	{
		get;
		set;
	}

	/// <summary>
	/// 選択中表示のスプライト
	/// </summary>
	private List<GameObject> item_select
	{
		get;
		set;
	}

	/// <summary>
	/// 非アクティブ時アイテムを隠す
	/// </summary>
	private List<GameObject> item_blocker
	{
		get;
		set;
	}

	/// <summary>
	/// 各アイテムのデータ
	/// </summary>
	public List<string> box_state
	{
		get;
		set;
	}

	/// <summary>
	/// 前回選択したアイテムの番号
	/// </summary>
	private int pre_item_state = -1;

	#endregion

	#region //アイテム関連

	/// <summary>
	/// アイテム初期化
	/// </summary>
	public void InitItem()
	{
		item_sprite = new List<UISprite>();
		item_select = new List<GameObject>();
		item_blocker = new List<GameObject>();
		box_state = new List<string>();

		// Every slot starts empty: its name is "none", its sprite and marker are hidden, and its
		// collider is off so it can't be tapped.
		for (int i = 0; i < item_box.Count; i++)
		{
			UISprite sprt = item_box[i].transform.Find("UseItem").GetComponent<UISprite>();
			GameObject select = item_box[i].transform.Find("ItemSelect").gameObject;
			GameObject block = item_box[i].transform.Find("SelectBlock").gameObject;

			item_sprite.Add(sprt);
			item_select.Add(select);
			item_blocker.Add(block);
			box_state.Add("none");

			item_sprite[i].enabled = false;
			item_select[i].SetActive(false);

			//ボタン無効化
			item_box[i].GetComponent<Collider2D>().enabled = false;


			// Called once per slot; with true it hides every blocker, so the row accepts input.
			ItemBtnActive(true);
		}
	}

	/// <summary>
	/// アイテム取得
	/// </summary>
	public void ItemEnable(string item_name, bool use = true)
	{
		// A slot counts as free when its sprite is disabled, not by its name, so the first hidden
		// sprite wins and the same name may fill several slots.
		for (int i = 0; i < item_sprite.Count; i++)
		{
			if (item_sprite[i].enabled == false)
			{
				box_state[i] = item_name;

				item_sprite[i].spriteName = item_name;
				item_sprite[i].enabled = true;

				item_box[i].GetComponent<Collider2D>().enabled = true;
				// With use left true the new item becomes the selection at once, so item_state
				// reads e.g. "key_use".
				if (use)
				{
					ChangeItemState(i, "use");
				}
				return;
			}
		}
		// Reached only when every slot sprite is already showing.
		Debug.Log("その番号のアイテムはデータに存在しません");
	}

	/// <summary>
	/// アイテム破棄
	/// </summary>
	public void ItemDisable(string item_name)
	{
		// Only the first slot holding the name is cleared, and the selection is dropped even if
		// another slot was selected, because the "none" branch empties item_state.
		for (int i = 0; i < box_state.Count; i++)
		{
			if (box_state[i] == item_name)
			{
				ChangeItemState(i, "none");
				box_state[i] = "none";

				item_sprite[i].enabled = false;

				item_box[i].GetComponent<Collider2D>().enabled = false;
				return;
			}
		}
		Debug.Log("その番号のアイテムはボックスに存在しません");
	}

	/// <summary>
	/// アイテムボックス内の番号からアイテムの状態を変更
	/// </summary>
	public void ChangeItemState(int box_num, string state = "")
	{
		string _str = box_state[box_num];

		// Every marker is hidden first, so at most one shows after any branch.
		for (int i = 0; i < item_select.Count; i++)
		{
			item_select[i].SetActive(false);
		}

		if (state == "none")
		{
			item_state = string.Empty;
			pre_item_state = -1;
			return;
		}
		else if (state == "use")
		{
			item_state = box_state[box_num] + "_use";
			item_select[box_num].SetActive(true);
			pre_item_state = box_num;
			return;
		}
		else if (state == "up")
		{
			item_state = box_state[box_num] + "_up";
			item_select[box_num].SetActive(true);
			pre_item_state = box_num;
			return;
		}
		else if (pre_item_state != box_num)
		{
			item_state = box_state[box_num] + "_use";
			item_select[box_num].SetActive(true);
			pre_item_state = box_num;
			return;
		}
		else if (pre_item_state == box_num && item_state == box_state[box_num] + "_up")
		{
			item_state = string.Empty;
			pre_item_state = -1;
			return;
		}
		else if (pre_item_state == box_num)
		{
			item_state = box_state[box_num] + "_up";
			item_select[box_num].SetActive(true);
			pre_item_state = box_num;
			return;
		}
	}

	/// <summary>
	/// アイテム状態を元に戻す
	/// </summary>
	public void ItemStateReset()
	{
		// Names go back to "none", but sprites and colliders stay as they are; ItemAllReset also
		// hides those.
		item_state = string.Empty;
		pre_item_state = -1;

		for (int i = 0; i < item_select.Count; i++)
		{
			item_select[i].SetActive(false);
		}

		for (int i = 0; i < box_state.Count; i++)
		{
			box_state[i] = "none";
		}
	}

	/// <summary>
	/// アイテムを全て消す
	/// </summary>
	public void ItemAllReset()
	{
		ItemStateReset();

		for (int i = 0; i < box_state.Count; i++)
		{
			item_sprite[i].enabled = false;
			item_box[i].GetComponent<Collider2D>().enabled = false;
		}
	}

	/// <summary>
	/// アイテムを持っているかの確認
	/// </summary>
	public bool ItemHaving(string item_name)
	{
		// Compares stored names only, so asking for "none" is true while any slot is empty.
		for (int i = 0; i < box_state.Count; i++)
		{
			if (box_state[i] == item_name)
			{
				return true;
			}
		}
		return false;
	}

	public void ItemBtnActive(bool active)
	{
		for (int i = 0; i < item_blocker.Count; i++)
		{
			// true hides every blocker; false shows them to cover the items.
			item_blocker[i].SetActive(!active);
		}
	}

	#endregion
}
