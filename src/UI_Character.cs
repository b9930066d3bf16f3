/*
 * Places dialogue characters at left, right or center anchors and swaps their face sprites,
 * finding each one in the setting list by its SelectCharacter tag. Init must run first, because it
 * captures the three anchor positions from the placeholder sprites. CharacterShow offsets from
 * those anchors and records now_position, which CharacterHide later uses to find whom to hide. The
 * name and color lookups return a default when no entry has the tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Character : MonoBehaviour
{
	[System.Serializable]
	public class Character
	{
		public string name;
		/// <summary>
		/// Set by CharacterShow to "left", "right" or "center", and never cleared by CharacterHide.
		/// </summary>
		[HideInInspector]
		public string now_position;
		public GameObject chara_obj;
		public UI2DSprite chara_face;
		/// <summary>
		/// Added to the anchor x when the character is shown.
		/// </summary>
		public int chara_indent;
		public Color chara_color;
		public SelectCharacter tag;
	}

	public UI2DSprite chara_left;
	public UI2DSprite chara_right;
	public UI2DSprite chara_center;

	public GameObject name_frame;
	public UILabel name_labels;
	public UI_SpriteController name_text;
	
	public List<Character> setting;

	/// <summary>
	/// These stay zero until Init runs.
	/// </summary>
	private Vector3 pos_left;
	private Vector3 pos_right;
	private Vector3 pos_center;

	public void Init()
	{
		pos_left = chara_left.transform.localPosition;
		pos_right = chara_right.transform.localPosition;
		pos_center = chara_center.transform.localPosition;
	}

	/// <summary>
	/// 名前指定で表示する（起動に時間かかる）
	/// </summary>
	public void CharacterShow(SelectCharacter tag_name, string situation)
	{
		// For the known situations only the first entry with the tag is handled, as each branch
		// breaks out of the loop; an unknown string matches no branch and the loop goes on.
		for (int i = 0; i < setting.Count; i++)
		{
			if (setting[i].tag == tag_name)
			{
				if (situation == "None")
				{
					// CharacterSpot with no sprite returns at once, so "None" changes nothing.
					CharacterSpot();
					break;
				}
				else if (situation == "TextOnly")
				{
					break;
				}
				else if (situation == "Left")
				{
					if (setting[i].chara_obj != null)
					{
						Vector3 localpos = setting[i].chara_obj.transform.localPosition;
						int indent = setting[i].chara_indent;
						// Only x comes from the anchor; y and z keep the object's own values. For
						// example, anchor x -300 and indent 20 give x -280.
						var _pos = new Vector3(pos_left.x + indent, localpos.y, localpos.z);

						setting[i].chara_obj.transform.localPosition = _pos;
						setting[i].chara_obj.SetActive(true);
						setting[i].now_position = "left";
						// CharacterSpot resets the shown sprite's color to white.
						CharacterSpot(setting[i].chara_obj.GetComponent<UI2DSprite>());
					}
					break;
				}
				else if (situation == "Right")
				{
					if (setting[i].chara_obj != null)
					{
						Vector3 localpos = setting[i].chara_obj.transform.localPosition;
						int indent = setting[i].chara_indent;
						var _pos = new Vector3(pos_right.x + indent, localpos.y, localpos.z);

						setting[i].chara_obj.transform.localPosition = _pos;
						setting[i].chara_obj.SetActive(true);
						setting[i].now_position = "right";
						CharacterSpot(setting[i].chara_obj.GetComponent<UI2DSprite>());
					}
					break;
				}
				else if (situation == "Center")
				{
					if (setting[i].chara_obj != null)
					{
						Vector3 localpos = setting[i].chara_obj.transform.localPosition;
						int indent = setting[i].chara_indent;
						var _pos = new Vector3(pos_center.x + indent, localpos.y, localpos.z);

						setting[i].chara_obj.transform.localPosition = _pos;
						setting[i].chara_obj.SetActive(true);
						setting[i].now_position = "center";
						CharacterSpot(setting[i].chara_obj.GetComponent<UI2DSprite>());
					}
					break;
				}
			}
		}

	}

	public void CharacterHide(string tag_name)
	{
		// Each position check is separate, so "all" runs all three loops, and an entry already
		// hidden is simply set inactive again.
		if (tag_name == "all" || tag_name == "left")
		{
			for (int i = 0; i < setting.Count; i++)
			{
				if (setting[i].now_position == "left")
				{
					setting[i].chara_obj.SetActive(false);
				}
			}
		}

		if (tag_name == "all" || tag_name == "right")
		{
			for (int i = 0; i < setting.Count; i++)
			{
				if (setting[i].now_position == "right")
				{
					setting[i].chara_obj.SetActive(false);
				}
			}
		}

		if (tag_name == "all" || tag_name == "center")
		{
			for (int i = 0; i < setting.Count; i++)
			{
				if (setting[i].now_position == "center")
				{
					setting[i].chara_obj.SetActive(false);
				}
			}
		}
	}

	public void CharacterSpot(UI2DSprite chara_sprt = null)
	{
		if (chara_sprt == null)
		{
			return;
		}
		// 喋っているキャラの色を変更できるようにする
		chara_sprt.color = Color.white;
	}

	/// <summary>
	/// 画像指定で表示差分を変更する
	/// </summary>
	public void CharacterFace(SelectCharacter tag_name, Sprite face_sprite)
	{
		// Unlike the lookups below, this applies to every entry with the tag.
		for (int i = 0; i < setting.Count; i++)
		{
			if (setting[i].tag == tag_name)
			{
				setting[i].chara_face.sprite2D = face_sprite;
			}
		}
	}

	/// <summary>
	/// テキストボックスのスプライトを切り替える
	/// </summary>
	/// <param name="tag_name">キャラタグ名</param>
	/// <param name="face_name">スプライト名</param>
	public void CharacterFace(SelectCharacter tag_name, string face_name)
	{
		for (int i = 0; i < setting.Count; i++)
		{
			if (setting[i].tag == tag_name)
			{
				var sprite_con = setting[i].chara_face.GetComponent<UI_SpriteController>();

				// SpriteCheck returns -1 for an unknown name, and the face then falls back to
				// sprite index 0.
				if (sprite_con.SpriteCheck(face_name) != -1)
				{
					setting[i].chara_face.GetComponent<UI_SpriteController>().Change(face_name);
				}
				else
				{
					setting[i].chara_face.GetComponent<UI_SpriteController>().ChangeNum(0);
				}
			}
		}
	}

	/// <summary>
	/// キャラクター名を取得
	/// </summary>
	public string CharacterName(SelectCharacter tag_name)
	{
		for (int i = 0; i < setting.Count; i++)
		{
			if (setting[i].tag == tag_name)
			{
				return setting[i].name;
			}
		}
		// A tag with no entry gives an empty name; GetCharacterColor likewise falls back to white.
		return string.Empty;
	}

	/// <summary>
	/// タグ指定でキャラクターの色を取得
	/// </summary>
	public Color GetCharacterColor(SelectCharacter tag_name)
	{
		for (int i = 0; i < setting.Count; i++)
		{
			if (setting[i].tag == tag_name)
			{
				return setting[i].chara_color;
			}
		}
		return UnityEngine.Color.white;
	}
}
