/*
 * Positions and toggles the top and bottom toolbars and their button groups. Init applies anchor
 * offsets through ToolderSetting, then hides the bars and groups. The top bar spans 192 units and
 * the bottom bar 256. Both are shifted by the Act.ActData values tool_top and tool_bottom, chosen
 * by the PlayerPrefs "use_terminal" value. The Change methods swap the move and action groups or
 * show a single button, and RePosition restores the unshifted anchors.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UI_Toolbar : MonoBehaviour {

	/// <summary>
	/// コンポーネントオブジェクトの取得
	/// </summary>

	public GameObject obj;

	/// <summary>
	/// Serializable structs group the inspector references for each bar and button group.
	/// </summary>
	[System.Serializable]
	public struct TopToolbar
	{
		public GameObject obj;
		public GameObject menu;
		public GameObject hint;
		public GameObject location_frame;
		public UILabel location_label;
	}
	public TopToolbar top;

	[System.Serializable]
	public struct BottomToolbar
	{
		public GameObject obj;
		public GameObject text_frame;
		public GameObject chara_frame;
	}
	public BottomToolbar bottom;

	[System.Serializable]
	public struct BtnMove
	{
		public GameObject obj;
		public GameObject btn_left;
		public GameObject btn_right;
		public GameObject btn_center;
	}
	public BtnMove move;

	[System.Serializable]
	public struct BtnAction
	{
		public GameObject obj;
		public GameObject btn_tap;
		public GameObject btn_back;
		public GameObject btn_close;
		public GameObject btn_skip;
	}
	public BtnAction action;

	/// <summary>
	/// 初期化
	/// </summary>

	public void Init()
	{
		ToolderSetting();
		top.obj.SetActive(false);
		bottom.obj.SetActive(false);
		move.obj.SetActive(false);
		action.obj.SetActive(false);
		bottom.text_frame.SetActive(false);
	}

	/// <summary>
	/// ツールバーセッティング
	/// </summary>

	public void ToolderSetting()
	{
		// These values act as anchor offsets, read again on every call.
		int setting_tool_top = Act.ActData.GetInt("tool_top");
		int setting_tool_bottom = Act.ActData.GetInt("tool_bottom");
		UI2DSprite top_ui2d = top.obj.GetComponent<UI2DSprite>();
		UI2DSprite bottom_ui2d = bottom.obj.GetComponent<UI2DSprite>();

		// These base offsets are overwritten by the smartphone and Android-tablet branches below.
		if(SingletonMonoBehaviour<GameManager>.Instance.stage_num == -1){//スタジオ
			top_ui2d.topAnchor.absolute = 0;
			top_ui2d.bottomAnchor.absolute = -192;
			bottom_ui2d.topAnchor.absolute = 256;
			bottom_ui2d.bottomAnchor.absolute = 0;
		}

		// A "use_terminal" value matching no branch leaves the anchors as set above.
		if (PlayerPrefs.GetString ("use_terminal", "smartphone") == "smartphone") {
			// For example, tool_top 40 gives top -40 and bottom -232, keeping the 192 span;
			// tool_bottom 30 gives bottom 30 and top 286.
			top_ui2d.topAnchor.absolute = -1 * setting_tool_top;
			top_ui2d.bottomAnchor.absolute = -192 + -1 * setting_tool_top;
			bottom_ui2d.topAnchor.absolute = 256 + setting_tool_bottom;
			bottom_ui2d.bottomAnchor.absolute = setting_tool_bottom;

		}else if (PlayerPrefs.GetString ("use_terminal", "smartphone") == "and_tablet") {
			top_ui2d.topAnchor.absolute = -1 * setting_tool_top;
			top_ui2d.bottomAnchor.absolute = -192 + -1 * setting_tool_top;
			bottom_ui2d.topAnchor.absolute = 256 + setting_tool_bottom;
			bottom_ui2d.bottomAnchor.absolute = setting_tool_bottom;

		} else if (PlayerPrefs.GetString ("use_terminal", "smartphone") == "ios_tablet") {
			// iOS tablets shift only the bottom bar, using their own key; the top bar keeps its
			// earlier anchors.
			setting_tool_bottom = Act.ActData.GetInt ("tool_bottom_ipad");
			bottom_ui2d.topAnchor.absolute = 256 + setting_tool_bottom;
			bottom_ui2d.bottomAnchor.absolute = setting_tool_bottom;
		}
	}

	/// <summary>
	/// ボタン変更
	/// </summary>
	/// <param name="mode">Mode.</param>

	public void ChangeBtnMode(string mode)
	{
		// Any other mode string leaves both groups as they are.
		if(mode == "action"){
			move.obj.SetActive(false);
			action.obj.SetActive(true);
		}
		else if(mode == "move"){
			move.obj.SetActive(true);
			action.obj.SetActive(false);
		}
	}

	/// <summary>
	/// アクションボタン変更
	/// </summary>

	public void ChangeBtnAction(string btn_name)
	{
		// All three are hidden first, so at most one shows; btn_skip is never touched here.
		action.btn_tap.SetActive(false);
		action.btn_back.SetActive(false);
		action.btn_close.SetActive(false);

		if(btn_name == "tap"){action.btn_tap.SetActive(true);}
		else if(btn_name == "back"){action.btn_back.SetActive(true);}
		else if(btn_name == "close"){action.btn_close.SetActive(true);}
	}

	/// <summary>
	/// 移動ボタン変更
	/// </summary>

	public void ChangeBtnMove(int screen_num)
	{
		move.btn_left.SetActive(false);
		move.btn_right.SetActive(false);
		move.btn_center.SetActive(false);

		// Screens 1 and 5 show the centre button; 2, 6 and 8 show right; 3, 7 and 9 show left; 0,
		// 4 and any other value show none.
		switch(screen_num){
		case 0:
			break;
		case 1:
			move.btn_center.SetActive(true);
			break;
		case 2:
			move.btn_right.SetActive(true);
			break;
		case 3:
			move.btn_left.SetActive(true);
			break;
		case 4:
			break;
		case 5:
			move.btn_center.SetActive(true);
			break;
		case 6:
			move.btn_right.SetActive(true);
			break;
		case 7:
			move.btn_left.SetActive(true);
			break;
		case 8:
			move.btn_right.SetActive(true);
			break;
		case 9:
			move.btn_left.SetActive(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// ロケーション名変更
	/// </summary>

	public void ChangeLocationLabel(string name)
	{
		top.location_label.text = name;
	}


	/// <summary>
	/// スクリーン補正
	/// </summary>

	public void RePosition()
	{

		UI2DSprite top_ui2d = top.obj.GetComponent<UI2DSprite>();
		UI2DSprite bottom_ui2d = bottom.obj.GetComponent<UI2DSprite>();

		// Same unshifted anchors as the studio base in ToolderSetting.
		top_ui2d.topAnchor.absolute = 0;
		top_ui2d.bottomAnchor.absolute = -192;
		bottom_ui2d.topAnchor.absolute = 256;
		bottom_ui2d.bottomAnchor.absolute = 0;
	}

}
