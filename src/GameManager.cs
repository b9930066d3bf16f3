/*
 * Runs one stage scene: taps on scene objects open close-up (UpScreen) pictures, play scripted
 * text events, move between numbered screens, and switch ads and purchase state. Awake reads the
 * stage number from the scene name. Start sets up the UI, item, screen and UpScreen managers in
 * that order, moves to start_location, loads hint texts and only then calls InitStage. A click in
 * Update goes to Gimmic and on to CommonGimmic, which dispatches by object name; paired open/close
 * objects on up_screen are toggled there and reset by BackBtnAction. Text flows TextShow → TextRun
 * → TextChange/TextSkip → TextClose, with TapBtnAction applying each line's tags, and virtual
 * hooks let a subclass add per-stage behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using AdExtension;
using System.Linq;

/// <summary>
/// ゲームマネージャー
/// </summary>
public class GameManager
    : SingletonMonoBehaviour<GameManager>
{
    #region "変数"

    #region "インスペクタから登録"
    /// <summary>
    /// UIマネージャー
    /// </summary>
    public UIManager ui;
    /// <summary>
    /// ボタンマネージャー
    /// </summary>
    public BtnManager btn;
    /// <summary>
    /// スクリーンマネージャー
    /// </summary>
    public ScreenManager screen;
    /// <summary>
    /// UpScreenマネージャー
    /// </summary>
    public UpscreenManager up_screen;
    /// <summary>
    /// アイテムマネージャー
    /// </summary>
    public ItemManager item;
    /// <summary>
    /// 文章イベントリスト
    /// </summary>
    public List<TextEvent> stage_text;
    /// <summary>
    /// ゲーム開始時の場所
    /// </summary>
    public int start_location;
    #endregion

    #region "ステージ情報"
    /// <summary>
    /// ステージ番号を設定・取得
    /// </summary>
    /// <value>The stage number.</value>
    public int stage_num { get; set; }
    
    /// <summary>
    /// 現在表示中の文章イベントデータを取得
    /// </summary>
    /// <value>The temporary text deta.</value>
    public TextEvent temp_text_deta { get; set; }
    /// <summary>
    /// 現在メニュー画面が表示されているかを設定・取得
    /// </summary>
    /// <value><c>true</c> if this instance is menu; otherwise, <c>false</c>.</value>
    public bool ismenu { get; set; }
    /// <summary>
    /// 現在共有画面が表示されているかを設定・取得
    /// </summary>
    /// <value><c>true</c> if this instance is joint; otherwise, <c>false</c>.</value>
    public bool isjoint { get; set; }
    /// <summary>
    /// 現在ヒント・攻略画面が表示されているかを設定・取得
    /// </summary>
    /// <value><c>true</c> if this instance is hint; otherwise, <c>false</c>.</value>
    public bool ishint { get; set; }
    /// <summary>
    /// 現在表示されている文章イベントのポインタを設定・取得
    /// </summary>
    /// <value>The text pointer.</value>
    public int text_pointer { get; set; }
    /// <summary>
    /// Tags attached to the current text line. TapBtnAction refills this from ui.text.GetGimmicTag
    /// each time the text advances, then acts on each tag in order.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// ギミック文章に含まれているギミック情報のリスト
    /// </summary>
    public List<string> text_gimmic;

    #endregion

    #region "その他（ゲーム情報など）"

    /// <summary>
    /// ギミック作動を許可するかどうか
    /// </summary>
    public bool gimmic_limiter { get; set; }
    /// <summary>
    /// アイテム購入済みかどうか
    /// </summary>
    private bool isnonebuy;

    /// <summary>
    /// パンツ取り外しOKかどうか
    /// </summary>
    public bool opantsu;

    /// <summary>
    /// 広告表示を許可するかどうか
    /// </summary>
    /// <value><c>true</c> if this instance is ads limiter; otherwise, <c>false</c>.</value>
    public bool ads_limiter { get; set; }

    #endregion

    #region "起動時イントロ用"

    /// <summary>
    /// 起動時に「イントロが再生済みかどうか」を確認するフラグ
    /// </summary>
    public int intro_flg { get; set; }

    /// <summary>
    /// 起動時に「クリア画面内からの次のステージ開始」を確認するフラグ
    /// </summary>
    public int clear_flg { get; set; }

    #endregion

    /// <summary>
    /// メインのカメラ情報
    /// </summary>
    public GameObject main_camera;
    
    /// <summary>
    /// UI用のカメラ情報
    /// </summary>
    public GameObject ui_camera;

    /// <summary>
    /// UP用のカメラ情報
    /// </summary>
    public GameObject up_camera;

    /// <summary>
    /// ステージ02の看板描画のコルーチン
    /// </summary>
    public IEnumerator _sc02_adboard;

    /// <summary>
    /// ヒント更新用のjsonパス
    /// </summary>
    /// <value>The hin t_dl.</value>
    public string hint_dl { get; set; }
    /// <summary>
    /// 答え更新用のjsonパス
    /// </summary>
    /// <value>The answer_dl.</value>
    public string answer_dl { get; set; }
    
    /// <summary>
    /// 2ヒント更新用のjsonパス
    /// </summary>
    /// <value>The hin t2 DL.</value>
    public string hint2_dl { get; set; }

    /// <summary>
    /// 初回起動時用のフラグ
    /// </summary>
    [HideInInspector]
    public int first_look;
    #endregion

    #region "メソッド"

    #region "BehaviourMethod"
    
    /// <summary>
    /// 起動時に走る
    /// </summary>
    protected virtual void Awake()
    {
        // Any scene whose name contains Stage is treated as a stage. Substring(5) assumes the name
        // starts with the five letters of Stage followed by digits. For example, "Stage03" gives
        // 3. Any other text after those five characters makes int.Parse throw.
        if(SceneManager.GetActiveScene().name.Contains ("Stage"))
        {
            // For "Stage09" this yields 9. SceneMove's "Next" case compares stage_num with 8, and
            // Next_Retry builds the next scene name from this value.
            stage_num = int.Parse (SceneManager.GetActiveScene().name.Substring (5));
        }
        else
        {
            // A stage_num of -1 marks a scene that is not a stage. OnApplicationPause checks
            // stage_num > 0 before it shows an interstitial.
            stage_num = -1;
        }

        // Runs in Awake, so the black screen is in place before Start on this object begins the
        // manager set-up below.
        ui.SetBlackScreen ();
    }

    /// <summary>
    /// 開始時に走る
    /// </summary>
    protected virtual IEnumerator Start()
    {
        // The managers are set up before the first move because LocationMove reads
        // screen.now_screen and screen.settings and drives ui.tool. Moving earlier would work on
        // uninitialised state.
        ui.InitUI();
        item.InitItem ();
        screen.InitScreen ();
        up_screen.InitUpscreen ();
        // Blocks taps on the main screen while the start-up wait and hint loading run.
        screen.blocker.SetActive(true);
        // start_location goes through LocationMove's numeric default branch. For example, 0
        // becomes "0", which int.Parse turns into ScreenMove(0), followed by a label, button and
        // LocationEvent refresh.
        LocationMove(start_location.ToString ());
        yield return new WaitForSeconds(1.0f);
        // The default "Faild" means a missing key counts as not purchased. Ads are set up only
        // when the stored value is exactly "Success".
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success") {
            // AdsInit is started but not awaited, so hint loading begins at the same point.
            StartCoroutine (AdsInit ());
        }
        // This is awaited, so InitStage, with its purchase UI changes and the rain loop, runs only
        // after all three hint texts are loaded.
        yield return StartCoroutine (HintTextInit(stage_num));
        InitStage ();
    }

    /// <summary>
    /// 毎フレーム実行
    /// </summary>
    void Update()
    {
        // Only the frame the left button or a touch goes down is handled, so holding does not
        // repeat the gimmick.
        if (Input.GetMouseButtonDown (0)) {
			
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The 2D test uses the UI camera's world point, while the 3D ray comes from
            // Camera.main. The two layers are therefore hit-tested through different cameras.
            Camera _camera = ui_camera.GetComponent<Camera> ();
            Vector3 _pos = _camera.ScreenToWorldPoint (Input.mousePosition);
            Collider2D collider = Physics2D.OverlapPoint(_pos);
			
            // A 2D collider wins. The 3D raycast is tried only when no 2D collider lies under the
            // point, so UI overlays shadow objects behind them.
            if (collider) {
                Gimmic(null, collider.transform);
            } else {
                if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                    Gimmic(hit.transform, null);
                }
            }
        }

        // The per-frame stage hook runs after click handling every frame. The base version is
        // empty.
        StageUpdate ();
    }
    #endregion

    /// <summary>
    /// 毎フレーム実行可能関数
    /// </summary>
    protected virtual void StageUpdate()
    {

    }

    #region "アイテム処理"

    /// <summary>
    /// アイテムを獲得する
    /// </summary>
    /// <param name="item_name">Item name.</param>
    /// <param name="use">If set to <c>true</c> use.</param>
    public void ItemGet(string item_name, bool use = true)
    {
        // Stops the tap sound before the item sound. With use false no sound plays and the flag is
        // passed to ItemEnable.
        AudioController.Stop ("btn_tap");
        if (use) {
            AudioController.Play ("item_get");
        }
        item.ItemEnable (item_name, use);
    }

    /// <summary>
    /// アイテムスロットを選択
    /// </summary>
    /// <param name="item_num">Item number.</param>
    public void ItemSelect(int item_num)
    {
        // Updates the slot's state first; the "_up" test below reads the item_state this call
        // leaves.
        item.ChangeItemState(item_num, "");
        AudioController.Play ("btn_item");

        // A close-up and description are shown only when the item state contains "_up". Other
        // states just play the button sound.
        if (item.item_state.Contains ("_up")) {
            string spr_name = item.item_sprite [item_num].GetAtlasSprite ().name;
            // If an item close-up is already open, UpscreenBack steps back through its history
            // before showing the new one. Otherwise UpscreenClose resets the toolbar, blockers and
            // any text first.
            if (up_screen.now_up.Contains ("item")) {
                UpscreenBack ();
                // The "soundoff" situation makes UpscreenSituation play nothing, so only btn_item
                // is heard.
                UpscreenShow (spr_name, "soundoff");
            } else {
                UpscreenClose ();
                UpscreenShow (spr_name, "soundoff");
            }

            UILabel text = ui.text.text_labels;
            ItemDataList data_list = item.item_setting.data;
            string select_text = "";
            // Linear search for the first entry whose sprite_name equals the slot's box_state.
            // With no match, select_text stays empty and an empty description is shown.
            for (int i = 0; i < data_list.Count; i++) {
                if (data_list [i].sprite_name == item.box_state [item_num]) {
                    select_text = data_list [i].text;
                    break;
                }
            }

            // Any running text scroll is stopped first, since the description is written straight
            // into the same label without TextRun.
            ui.text.StopScroll ();
            // The close-up blocker is cleared so the picture stays tappable while the description
            // shows.
            up_screen.blocker.SetActive (false);
            text.color = Color.white;
            text.text = "";
            text.text = select_text;
            text.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Center;
            ui.tool.bottom.text_frame.SetActive (true);
            ui.tool.bottom.chara_frame.SetActive (true);
            ui.tool.ChangeBtnAction ("back");
        }
    }

    /// <summary>
    /// アイテムを使用
    /// </summary>
    /// <param name="item_name">Item name.</param>
    public void ItemUse(string item_name)
    {
        item.ItemDisable (item_name);
    }
    #endregion

    #region "文章処理"

    /// <summary>
    /// 文章を表示・再生
    /// </summary>
    /// <param name="text_name">Text name.</param>
    /// <param name="text_num">Text number.</param>
    public void TextShow(string text_name, int text_num = -1)
    {
        // -1 is the default and starts the event at its first line. Any other value starts
        // mid-event, as CommonGimmic does with ("Common_02", 2).
        if (text_num == -1) {
            text_pointer = 0;
        } else {
            text_pointer = text_num;
        }

        // The frames and button state are set before the event is looked up. An unknown text_name
        // therefore leaves the frames open with no text started.
        ui.tool.bottom.text_frame.SetActive (true);
        ui.tool.bottom.chara_frame.SetActive (true);
        ui.tool.ChangeBtnAction ("");

        // Blocks taps on the close-up while lines scroll. TextRun clears the blocker again on the
        // event's last line.
        if (up_screen != null) {
            up_screen.blocker.SetActive (true);
        }

        // Only the first event with a matching event_name runs; later duplicates are never
        // reached.
        for (int i = 0; i < stage_text.Count; i++) {
            if (stage_text [i].event_name == text_name) {
                temp_text_deta = stage_text [i];
                // TextRun executes synchronously up to its first yield, so ui.text.now_event and
                // the character display are already set when this call returns.
                StartCoroutine (TextRun (stage_text [i], text_pointer, "scroll"));
                // The skip button is shown for the scroll. TextRun hides it again once the line
                // has finished showing in either mode.
                ui.tool.action.btn_skip.SetActive (true);
                break;
            }
        }
    }

    /// <summary>
    ///　文章再生中にタップした時に働く。
    /// </summary>
    public void TextChange()
    {
        // now_event is the event TextRun last started, not temp_text_deta.
        TextEvent now_event = ui.text.now_event;
        // A tap on a finished line advances to the next one. A tap while the line is still
        // scrolling runs the same line in skip mode to show it at once.
        if (ui.text.text_completed) {
            text_pointer++;
            StartCoroutine (TextRun (now_event, text_pointer, "scroll"));
            TapBtnAction ();
            ui.tool.action.btn_skip.SetActive (true);
        } else if(!ui.text.text_completed) {
            StartCoroutine (TextRun (now_event, text_pointer, "skip"));
        }
    }

    /// <summary>
    /// skipボタンを押した時に働く。
    /// </summary>
    public void TextSkip()
    {
        // Skip shows the whole current line but does not advance text_pointer.
        TextEvent now_event = ui.text.now_event;
        StartCoroutine (TextRun (now_event, text_pointer, "skip"));
    }

    /// <summary>
    /// 文章再生を終了する
    /// </summary>
    public void TextClose()
    {
        // Undoes the state TextShow and TextRun set. temp_text_deta becomes null, so TapBtnAction
        // and the one-argument TextCharaFace must not run until the next TextShow.
        text_pointer = 0;
        temp_text_deta = null;
        ui.tool.bottom.text_frame.SetActive (false);
        ui.tool.bottom.chara_frame.SetActive (false);
        ui.text.now_event = null;
        ui.chara.CharacterHide ("all");
    }

    /// <summary>
    /// 文章タップ時の挙動
    /// </summary>
    /// <param name="obj_name">Object name.</param>
    public void CommonText(string obj_name)
    {
        // now_up is passed from BackBtnAction. "TextUp" closes the whole close-up, and
        // UpscreenClose also calls TextClose. Any other name only ends the text.
        switch (obj_name) {
        case "TextUp":
            UpscreenClose ();
            break;
        default:
            TextClose ();
            break;
        }
    }

    /// <summary>
    /// 文章再生
    /// </summary>
    /// <returns>The run.</returns>
    /// <param name="text_event">Text event.</param>
    /// <param name="text_num">Text number.</param>
    /// <param name="mode">Mode.</param>
    private IEnumerator TextRun(TextEvent text_event, int text_num, string mode)
    {
        //情報を設定
        UILabel label = ui.text.text_labels;
        // text_num indexes the event's parameter list: 0 is the first line.
        SelectCharacter chara = text_event.parameters [text_num].character;
        SelectSituation situ = text_event.parameters [text_num].situation;
        Color text_color = text_event.parameters [text_num].text_color;
        // Looks one entry ahead, so every shown line needs a following entry, and the event ends
        // with a SelectCharacter.End entry. For example, with [A, B, End] and text_num 1, endmode
        // is true.
        bool endmode = text_event.parameters [text_num + 1].character == SelectCharacter.End;

        //キャラクターの表示（名前表示可能）
        Color chara_color = ui.chara.GetCharacterColor (chara);
        // The character and name label are updated before the label colour and face are applied.
        TextCharacter (chara, situ);

        ui.text.now_event = text_event;
        

        label.color = text_color;
        // The character's colour replaces the line colour unless the character colour is white.
        if (chara_color != Color.white) {
            label.color = chara_color;
        }

        // A face sprite is applied only when the line has one. Otherwise the current face stays.
        if (text_event.parameters [text_num].face != null) {
            Sprite sp = text_event.parameters [text_num].face;
            ui.chara.CharacterFace (chara, sp);
        }
        
        // Item buttons are enabled only on the event's last line, so items cannot be used
        // mid-conversation.
        if (endmode) {
            item.ItemBtnActive (true);
        } else {
            item.ItemBtnActive (false);
        }
        
        label.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Center;
        // Scroll mode waits for the scroll coroutine to finish. Skip mode shows the full line and
        // carries on in the same frame. Any other mode shows no text but still runs the end step.
        if (mode == "scroll") {
            yield return StartCoroutine (ui.text.TextScrollShow (label, text_event, text_num));
        } else if (mode == "skip") {
            ui.text.TextSkipShow (label, text_event, text_num);
        }

        // After the line is fully shown: on the last line the close-up blocker is lifted and the
        // button becomes "back"; otherwise it becomes "tap" for the next line.
        if (endmode) {
            if (up_screen != null) {
                up_screen.blocker.SetActive (false);
            }
            
            ui.tool.ChangeBtnAction ("back");
            ui.tool.action.btn_skip.SetActive (false);
        } else {
            ui.tool.ChangeBtnAction ("tap");
            ui.tool.action.btn_skip.SetActive (false);
        }


    }

    /// <summary>
    /// 文章のキャラクターイベント
    /// </summary>
    /// <param name="select_chara">Select chara.</param>
    private void TextCharacter(SelectCharacter select_chara, SelectSituation select_situ)
    {
        // The enum member's name is what the name label receives.
        string chara_name = select_chara.ToString ();

        if (ui.chara.name_text != null) {
            ui.chara.name_text.Change (chara_name);
        }

        // Single_* and TextOnly hide every character first. Multi_* hide only the slot they fill,
        // so other characters stay on screen. None hides nothing.
        switch (select_situ) {
        case SelectSituation.None:
            ui.chara.CharacterShow (select_chara, "None");
            break;
        case SelectSituation.Single_Left:
            ui.chara.CharacterHide ("all");
            ui.chara.CharacterShow (select_chara, "Left");
            break;
        case SelectSituation.Single_Right:
            ui.chara.CharacterHide ("all");
            ui.chara.CharacterShow (select_chara, "Right");
            break;
        case SelectSituation.Single_Center:
            ui.chara.CharacterHide ("all");
            ui.chara.CharacterShow (select_chara, "Center");
            break;
        case SelectSituation.Multi_Left:
            ui.chara.CharacterHide ("left");
            ui.chara.CharacterShow (select_chara, "Left");
            break;
        case SelectSituation.Multi_Right:
            ui.chara.CharacterHide ("right");
            ui.chara.CharacterShow (select_chara, "Right");
            break;
        case SelectSituation.Multi_Center:
            ui.chara.CharacterHide ("center");
            ui.chara.CharacterShow (select_chara, "Center");
            break;
        case SelectSituation.TextOnly:
            ui.chara.CharacterHide ("all");
            ui.chara.CharacterShow (select_chara, "TextOnly");
            break;
        }
    }

    /// <summary>
    /// 文章のキャラクターの表情を変化させる
    /// </summary>
    /// <param name="face">Face.</param>
    private void TextCharaFace(string face)
    {
        // Uses the character of the current line in temp_text_deta, so it is only valid while a
        // text event is running.
        SelectCharacter _chara = temp_text_deta.parameters [text_pointer].character;
        // The sprite name is built from the tag. For example, face "smile" gives
        // "usemono_face_smile".
        ui.chara.CharacterFace (_chara, "usemono_face_" + face);

    }

    /// <summary>
    /// 文章のキャラクターの表情を変化させる
    /// </summary>
    /// <param name="face">Face.</param>
    /// <param name="chara">Chara.</param>
    public void TextCharaFace(string face, SelectCharacter chara)
    {
        // Same sprite naming as the private overload, but the character is given, so it works
        // without a current text event.
        ui.chara.CharacterFace (chara, "usemono_face_" + face);

    }

    #endregion;

    #region "UpScreen処理"

    /// <summary>
    /// UpScreen-Illustを表示
    /// </summary>
    /// <param name="upscreen_name">Upscreen name.</param>
    /// <param name="situation">Situation.</param>
    public void UpscreenShow(string upscreen_name, string situation = "upscreen")
    {
        // Opening a close-up blocks the main screen beneath it. UpscreenClose releases this
        // blocker.
        if (screen != null) {
            screen.blocker.SetActive (true);
        }
        
        // The toolbar switches to action mode with a back button while the close-up is open.
        ui.tool.ChangeBtnMode ("action");
        ui.tool.ChangeBtnAction ("back");
        up_screen.Show (upscreen_name);
        // The situation only decides the sound. Only "upscreen" plays one.
        UpscreenSituation (situation);
        // Unless ads_limiter is set, the bottom banner is swapped for its UpScreen variant.
        // UpscreenClose swaps it back.
        if (!ads_limiter) {
            AdsUpBanner (true);
        }
        
        // The location label is hidden during a close-up and shown again by UpscreenClose.
        if (ui.tool.top.location_frame != null) {
            ui.tool.top.location_frame.SetActive (false);
        }
    }

    /// <summary>
    /// UpScreen-Illustを変更
    /// </summary>
    /// <param name="upscreen_name">Upscreen name.</param>
    /// <param name="situation">Situation.</param>
    public void UpscreenChange(string upscreen_name, string situation = "upscreen")
    {
        // An empty now_up means no close-up is open, so the full show path runs, with blockers,
        // toolbar and ads. Otherwise only the picture changes.
        if (up_screen.now_up == "") {
            UpscreenShow (upscreen_name, situation);
        } else {
            up_screen.Change (upscreen_name);
        }
    }

    /// <summary>
    /// UpScreen-Illustを前に戻す
    /// </summary>
    public void UpscreenBack()
    {
        // With no previous picture, going back closes the close-up entirely.
        if (up_screen.prev_up == "") {
            UpscreenClose ();
        } else {
            up_screen.Back ();
        }
    }

    /// <summary>
    /// UpScreen-Illustを終了
    /// </summary>
    public void UpscreenClose()
    {
        // Mirrors UpscreenShow: releases the main screen, restores the move toolbar and closes the
        // picture.
        if (screen != null) {
            screen.blocker.SetActive (false);
        }
        
        ui.tool.ChangeBtnAction ("all");
        ui.tool.ChangeBtnMode ("move");
        up_screen.Close ();
        // Closing a close-up always ends any text event too.
        TextClose ();
        if (!ads_limiter) {
            AdsUpBanner (false);
        }

        if (ui.tool.top.location_frame != null) {
            ui.tool.top.location_frame.SetActive (true);
        }
        
    }

    /// <summary>
    /// UpScreen表示時の状況に応じた処理
    /// </summary>
    /// <param name="situation">Situation.</param>
    private void UpscreenSituation(string situation)
    {
        // Only "upscreen" plays a sound. "item", "soundoff" and unknown values are silent.
        switch (situation) {
        case "upscreen":
            AudioController.Play ("upscreen");
            break;
        case "item":
            break;
        case "soundoff":
            break;
        default:
            break;
        }
    }
    #endregion

    #region "共通処理"

    /// <summary>
    /// 場所移動
    /// </summary>
    /// <param name="upscreen_name">Upscreen name.</param>
    /// <param name="situation">Situation.</param>
    public void LocationMove(string move)
    {
        // The current screen chooses the destination for the direction words.
        int temp_screen = screen.now_screen;

        // Direction words move only from the listed screens: left 3→2, 7→6, 9→8; right 2→3, 6→7,
        // 8→9; center 1→0, 5→4. From any other screen the word does nothing, but the label refresh
        // below still runs.
        switch (move) {
        case "left":
            switch (temp_screen) {
            case 3:
                AudioController.Play ("btn_move_01");
                screen.ScreenMove (2);
                break;
            case 7:
                AudioController.Play ("btn_move_01");
                screen.ScreenMove (6);
                break;
            case 9:
                AudioController.Play ("btn_move_01");
                // Fade moves return early because LocationFade updates the label, buttons and
                // LocationEvent itself once the fade is done.
                StartCoroutine (LocationFade (8));
                return;
            default:
                break;
            }
            break;
        case "right":
            switch (temp_screen) {
            case 2:
                AudioController.Play ("btn_move_01");
                screen.ScreenMove (3);
                break;
            case 6:
                AudioController.Play ("btn_move_01");
                screen.ScreenMove (7);
                break;
            case 8:
                AudioController.Play ("btn_move_01");
                StartCoroutine (LocationFade (9));
                return;
            default:
                break;
            }
            break;
        case "center":
            switch (temp_screen) {
            case 1:
                AudioController.Play ("btn_move_01");
                screen.ScreenMove (0);
                break;
            case 5:
                AudioController.Play ("btn_door_01");
                StartCoroutine (LocationFade (4));
                return;
            default:
                break;
            }
            break;

        default:
            // Any other string must be an integer screen number, such as "1" from CommonGimmic.
            // Text that is not a number makes int.Parse throw.
            int move_num = int.Parse (move);
            screen.ScreenMove (move_num);
            break;
        }

        // Re-read after the move, so the label, buttons and LocationEvent reflect where the screen
        // ended up.
        temp_screen = screen.now_screen;
        ui.tool.ChangeLocationLabel (screen.settings [temp_screen].name);
        ui.tool.ChangeBtnMove (screen.now_screen);
        LocationEvent (temp_screen);
    }

    /// <summary>
    /// 場所移動
    /// </summary>
    /// <param name="upscreen_name">Upscreen name.</param>
    /// <param name="situation">Situation.</param>
    public IEnumerator LocationFade(int move, float time = 0.6f, bool bgs = true)
    {
        // Toolbars are hidden for the whole fade and shown again only at the end.
        ui.tool.top.obj.SetActive (false);
        ui.tool.bottom.obj.SetActive (false);
        // Background sounds fade out over the same time as the screen fade.
        AudioController.StopCategory ("BGS", time);

        // The screen is covered before the move, so the switch is not seen.
        yield return StartCoroutine (ui.top_fade.FadeIn(time));

        screen.ScreenMove (move);
        int now_location = screen.now_screen;

        // With the default time of 0.6 the screen stays covered for 0.5 seconds after the move.
        yield return new WaitForSeconds (time - 0.1f);

        // Destination 4 or 8 plays its ambient at full volume, and 5 or 9 at half. Other
        // destinations start no background sound.
        if (move == 4) {
            AudioController.SetCategoryVolume ("BGS", 1.0f);
            AudioController.Play ("ambient_01");
        } else if (move == 5) {
            AudioController.SetCategoryVolume ("BGS", 0.5f);
            AudioController.Play ("ambient_01");
        } else if (move == 8) {
            AudioController.SetCategoryVolume ("BGS", 1.0f);
            AudioController.Play ("ambient_03");
        } else if (move == 9) {
            AudioController.SetCategoryVolume ("BGS", 0.5f);
            AudioController.Play ("ambient_03");
        }

        yield return StartCoroutine (ui.top_fade.FadeOut (time));


        ui.tool.top.obj.SetActive (true);
        ui.tool.bottom.obj.SetActive (true);

        // now_location was captured right after the move, so this refresh matches the destination
        // even though time has passed.
        ui.tool.ChangeLocationLabel (screen.settings [now_location].name);
        ui.tool.ChangeBtnMove (screen.now_screen);
        LocationEvent (now_location);
    }

    /// <summary>
    /// 場所移動時に実行される。
    /// </summary>
    /// <param name="screen_num">Screen number.</param>
    public virtual void LocationEvent(int screen_num)
    {
        // The base version does nothing; a stage subclass overrides this to react to arriving on a
        // screen.
        switch (screen_num) {
        default:
            break;
        }
    }

    /// <summary>
    /// シーン移動
    /// </summary>
    /// <returns>The move.</returns>
    /// <param name="scene_name">Scene name.</param>
    public IEnumerator SceneMove(string scene_name, IEnumerator fade = null)
    {
        // All buttons are locked first so nothing else can be triggered while the scene change
        // runs.
        btn.AllBtnLimiter (true);
        // Both rectangle ads are hidden before leaving, since menu, share and hint views may have
        // shown them.
        if (AdManager.Instance != null) {
            AdManager.Instance.RectangleHide ("レクタングル");
            AdManager.Instance.RectangleHide ("上段レクタングル");
        }

		// Only the exact name "Stage09" hides the clear screen with ClearHide_B first. "Stage09s"
		// skips this step but still loads Stage09 below.
		if (scene_name == "Stage09") {
			yield return StartCoroutine (ui.clear.ClearHide_B ());
		}

        // An optional fade coroutine is awaited before loading.
        if (fade != null) {
            yield return StartCoroutine (fade);
        } 

        // "Stage09s" must be tested before the Contains check; otherwise it would be passed to
        // LoadScene unchanged.
        if (scene_name == "Stage09s") {
			SceneManager.LoadScene ("Stage09");
		} else if (scene_name.Contains ("Stage")) {
            SceneManager.LoadScene (scene_name);
        } else {
            switch (scene_name) {
            case "Opening":
                break;
            case "Title":
                SceneManager.LoadScene ("Title");
                break;
            case "Select":
                SceneManager.LoadScene ("Select");
                break;
            case "Next":
                // From stage 8, "Next" goes to Result instead of a next stage.
                if (stage_num == 8) {
                    SceneManager.LoadScene ("Result");
                } else {
                    Next_Retry ("next");
                }
                break;
            case "Retry":
                // Retry reloads the current stage through the same name-building as Next.
                Next_Retry ("retry");
                break;
            case "Result":
                SceneManager.LoadScene ("Result");
                break;
            case "Ending":
                SceneManager.LoadScene ("Ending");
                break;
            case "Start":
                SceneManager.LoadScene ("Opening");
                break;
            case "Stage01":
                SceneManager.LoadScene ("Stage01");
                break;
			case "Stage09":
				SceneManager.LoadScene ("Stage09");
				break;
            }
        }
    }

    private void Next_Retry(string mode)
    {
        // Builds a two-digit scene name from stage_num.
        int ten_num = 0;
        int one_num = 0;

        if (mode == "next") {
            // Next uses stage_num + 1. For stage 3: (4 / 10) % 10 = 0 and 4 % 10 = 4, giving
            // "Stage04".
            ten_num = (stage_num + 1) / 10 % 10;
            one_num = (stage_num + 1) % 10;
        } else if (mode == "retry") {
            // Retry keeps the number. For stage 12: 12 / 10 % 10 = 1 and 12 % 10 = 2, giving
            // "Stage12".
            ten_num = stage_num / 10 % 10;
            one_num = stage_num % 10;
        }

        SceneManager.LoadScene ("Stage" + ten_num + "" + one_num);
    }

    /// <summary>
    /// ポーズ時に動く処理
    /// </summary>
    /// <param name="Pause">If set to <c>true</c> pause.</param>
    private void OnApplicationPause(bool Pause)
    {
        // Everything here, including pausing audio, happens only while AdUtility.IsAd is true.
        if (AdUtility.IsAd) {
            if (Pause == false) {
                AudioController.UnpauseAll();
                if (stage_num > 0) {
                    // When the app resumes inside a stage, an interstitial appears only if the ads
                    // have not been bought, no hint, menu or share screen is open, and ads_limiter
                    // is off.
                    if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && !ui.hint.obj.activeSelf && !ui.menu.obj.activeSelf && !ui.joint.obj.activeSelf && !ads_limiter) {
                        AdInterstitial.Instance.InterstitialShow ();
                    }
                }

            } else {
                // Pausing stops all audio; the resume branch above restores it before any
                // interstitial.
                AudioController.PauseAll ();
            }
        }
    }

    /// <summary>
    /// メニューを見る
    /// </summary>
    public void MenuShow()
    {
        // While the menu is open the banners are hidden and the rectangle is shown, unless
        // ads_limiter is set.
        if (!ads_limiter) {
            AdsBanner (false);
            AdsRectangle (true);
        }

        // Both the main screen and the close-up are blocked while the menu is open.
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.menu.MenuChange(true);
        ismenu = true;
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
    public void MenuClose()
    {
        if (!ads_limiter) {
            AdsBanner (true);
            AdsRectangle (false);
        }

        // The close-up is always unblocked, but the main screen only when no close-up is open,
        // since an open close-up keeps it blocked.
        up_screen.blocker.SetActive(false);
        if (up_screen.now_up == "") {
            screen.blocker.SetActive (false);
        }
        ui.menu.MenuChange(false);
        ismenu = false;

    }

    /// <summary>
    /// 共有画面を開く
    /// </summary>
    /// <returns>The joint.</returns>
    public IEnumerator ShowJoint()
    {
		// With clear_mode unset or 0, the clear screen is hidden first, and the share screen opens
		// only after that finishes.
		if (PlayerPrefs.GetInt ("clear_mode", 0) == 0) {
			yield return StartCoroutine (ui.clear.ClearHide_A ());
		}

		// btn.system_limiter is cleared so the share screen's buttons respond.
		btn.system_limiter = false;
        ui.joint.obj.SetActive (true);
        isjoint = true;
        // Same ad swap as MenuShow: banners off, rectangle on, unless ads_limiter is set.
        if (!ads_limiter) {
            AdsBanner (false);
            AdsRectangle (true);
        }
    }

    /// <summary>
    /// ヒント・攻略画面を開く
    /// </summary>
    public void HintMenuShow()
    {
        // The hint view uses its own rectangle slot through AdsHint instead of the menu's.
        if (!ads_limiter) {
            AdsBanner (false);
            AdsHint (true);
        }

        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ishint = true;
        ui.hint.obj.SetActive (true);
        // OnceMolding[0] makes HintLabelMolding start only on the first opening while the flag
        // stays true.
        if (!ui.hint.OnceMolding [0]) {
            ui.hint.OnceMolding [0] = true;
            StartCoroutine (ui.hint.HintLabelMolding ());
        }
        // ScreenActive(false) turns both blockers on, matching the two lines above.
        ScreenActive (false);
    }

    /// <summary>
    /// ヒント・攻略画面を閉じる
    /// </summary>
    public void HintMenuClose()
    {
        if (!ads_limiter) {
            AdsBanner (true);
            AdsHint (false);
        }

        // Same release rule as MenuClose: the main screen stays blocked if a close-up is open.
        up_screen.blocker.SetActive(false);
        if (up_screen.now_up == "") {
            screen.blocker.SetActive (false);
        }
        ishint = false;
        ui.hint.obj.SetActive (false);

    }

    /// <summary>
    /// ヒント・攻略画面の表示画面を変更
    /// </summary>
    /// <param name="tab_num">Tab number.</param>
    public void HintTabChange(int tab_num)
    {
        ui.hint.TabChange (tab_num);
    }

    /// <summary>
    /// クリア時の挙動をまとめたコルーチン
    /// </summary>
    /// <returns>The clear.</returns>
    public IEnumerator StageClear()
    {
        // Audio stops first, each with a one-second fade. The "ending" clip is stopped only if it
        // is playing.
        AudioController.StopCategory ("BGS", 1.0f);
        AudioController.StopMusic (1.0f);
        if (AudioController.IsPlaying ("ending")) {
            AudioController.Stop ("ending", 1.0f);
        }
        // The close-up and any text are closed, and the stage is blocked before the clear screen
        // appears.
        UpscreenClose ();
        ScreenActive (false);
        ui.tool.bottom.obj.SetActive (false);
        AdsBanner (false);
        // ServerSend is started but not awaited, so StageSave and ClearShow run without waiting
        // for it.
        StartCoroutine (ui.clear.ServerSend ());
        ui.clear.StageSave ();
        // ads_limiter is cleared, so later ad calls guarded by it run again after a clear.
        ads_limiter = false;
        yield return StartCoroutine (ui.clear.ClearShow ());
    }

    /// <summary>
    /// ボタン類の描画をすべて止める
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void ScreenActive(bool enable)
    {
        // The argument is inverted: ScreenActive(false) turns both blockers on and makes the stage
        // untouchable.
        screen.blocker.SetActive (!enable);
        up_screen.blocker.SetActive (!enable);
    }
    #endregion

    #region "広告処理"

    /// <summary>
    /// 広告表示
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void AdsBanner(bool show)
    {
        // Every ad helper checks both that ads are not purchased and that AdManager.Instance
        // exists before calling it.
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && AdManager.Instance != null) {
            if (show) {
                // On "ios_tablet" the upper banner is never shown or hidden here; only the bottom
                // banners change.
                if (PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerShow ("上段バナー");
                }
                AdManager.Instance.BannerShow ("下段バナー");
            } else {
                if (PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerHide ("上段バナー");
                }
                AdManager.Instance.BannerHide ("下段バナー");
                // Hiding also hides the UpScreen variant, so no bottom banner stays after a hide,
                // whichever one was showing.
                AdManager.Instance.BannerHide ("下段バナーUP");
            }
        }
    }

    /// <summary>
    /// UpScreen表示中の広告表示
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void AdsUpBanner(bool show)
    {
        // Swaps between the normal and the UpScreen bottom banner. Exactly one of the two is
        // requested at a time.
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && AdManager.Instance != null) {
            if (show) {
                AdManager.Instance.BannerHide ("下段バナー");
                AdManager.Instance.BannerShow ("下段バナーUP");
            } else {
                AdManager.Instance.BannerHide ("下段バナーUP");
                AdManager.Instance.BannerShow ("下段バナー");
            }
        }
    }

    /// <summary>
    /// レクタングル用バナー広告
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void AdsRectangle(bool show)
    {
        // The show and hide calls use different AdManager method names, RectanShow and
        // RectangleHide, as they stand.
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && AdManager.Instance != null) {
            if (show) {
                AdManager.Instance.RectanShow ("レクタングル");
            } else {
                AdManager.Instance.RectangleHide ("レクタングル");
            }
        }
    }

    /// <summary>
    /// ヒント等で使用する広告バナー表示
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void AdsHint(bool show)
    {
        // Controls the upper rectangle that the hint view uses.
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && AdManager.Instance != null) {
            if (show) {
                AdManager.Instance.RectanShow ("上段レクタングル");
            } else {
                AdManager.Instance.RectangleHide ("上段レクタングル");
            }
        }
    }
    #endregion

    #region "購入まわり"

    /// <summary>
    /// 購入時にパンツ解除を行わせる
    /// </summary>
    public void Opantsu()
    {
        // Stores the purchase, so every later ad check sees "Success".
        PlayerPrefs.SetString ("Purchase", "Success");
        ui.hint.HintFrameResize ();
        // Unlocks the hint for the current stage only. For example, at stage 3 the key is "Hint3".
        PlayerPrefs.SetString ("Hint" + GameManager.Instance.stage_num, "unlock");
        ui.RemovePurchase ();
        ui.iap.ThanksShow ();
        ui.menu.BtnFrameChange ();
        ui.joint.BtnFrameChange ();
        ui.hint.BtnFrameChange ();
        ui.tool.RePosition ();
        ui.hint.movie_window.SetActive (false);
        ui.hint.TabChange (0);

        return;
    }

    /// <summary>
    /// アイテムを購入する
    /// </summary>
    /// <returns>The item.</returns>
    public IEnumerator PurchaseItem()
    {
        string _result = "";
        // The purchase coroutine is awaited, then its outcome is read from purchase_result.
        yield return StartCoroutine (GetComponent<IAPSystem> ().Purchase ("remove_ads"));
        _result = GetComponent<IAPSystem> ().purchase_result;
        // A success runs the same unlock steps as Opantsu. Failures show an IAP dialog, and
        // "receipt_faild" and "init_error" show the same one. Any other result shows nothing.
        switch (_result) {
        case "success":
            PlayerPrefs.SetString ("Purchase", "Success");
            ui.hint.HintFrameResize ();
            PlayerPrefs.SetString ("Hint" + GameManager.Instance.stage_num, "unlock");
            ui.RemovePurchase ();
            ui.iap.ThanksShow ();
            ui.menu.BtnFrameChange ();
            ui.joint.BtnFrameChange ();
            ui.hint.BtnFrameChange ();
            ui.tool.RePosition ();
            ui.hint.movie_window.SetActive (false);
            ui.hint.TabChange (0);
            break;
        case "purchase_faild":
            ui.iap.PurchaseShow ();
            break;
        case "receipt_faild":
            ui.iap.ReceiptShow ();
            break;
        case "init_error":
            ui.iap.ReceiptShow ();
            break;
        case "none":
            ui.iap.PurchaseNoneShow ();
            break;
        }
        yield return null;
    }

    /// <summary>
    /// アイテムを復元する
    /// </summary>
    public IEnumerator RestoreItem()
    {
        string _result = "";
        // ReceiptCheckRetry is a plain call, so purchase_result is read right after it returns, in
        // the same frame.
        GetComponent<IAPSystem> ().ReceiptCheckRetry ();
        _result = GetComponent<IAPSystem> ().purchase_result;
        switch (_result) {
        case "success":
            PlayerPrefs.SetString ("Purchase", "Success");
            ui.hint.HintFrameResize ();
            PlayerPrefs.SetString ("Hint" + GameManager.Instance.stage_num, "unlock");
            ui.RemovePurchase ();
            ui.iap.ThanksShow ();
            ui.menu.BtnFrameChange ();
            ui.joint.BtnFrameChange ();
            ui.hint.BtnFrameChange ();
            ui.tool.RePosition ();
            ui.hint.movie_window.SetActive (false);
            ui.hint.TabChange (0);
            break;
        case "purchase_faild":
            ui.iap.PurchaseShow ();
            break;
        case "receipt_faild":
            ui.iap.ReceiptShow ();
            break;
        case "init_error":
            ui.iap.ReceiptShow ();
            break;
        case "none":
            ui.iap.PurchaseNoneShow ();
            break;
        }
        yield return null;
    }

    /// <summary>
    /// iOS用レシートチェック再挑戦
    /// </summary>
    public void IAPRecepitRetry()
    {
        GetComponent<IAPSystem> ().ReceiptCheckRetry ();
    }

    #endregion

    #region "起動時処理"

    /// <summary>
    /// ステージ開始時に1度だけ動く処理
    /// </summary>
    protected void InitStage()
    {

        // A stored purchase removes the purchase UI at stage start. Unlike a fresh purchase, the
        // hint unlock key is not written here.
        if (PlayerPrefs.GetString ("Purchase", "Faild") == "Success") {
            ui.hint.HintFrameResize ();
            ui.RemovePurchase ();
            ui.iap.ThanksShow ();
            ui.menu.BtnFrameChange ();
            ui.joint.BtnFrameChange ();
            ui.hint.BtnFrameChange ();
        }
        
        // The rain loop runs for the life of this behaviour.
        StartCoroutine (RainDrop ());
    }

    /// <summary>
    /// 広告初期化
    /// </summary>
    protected IEnumerator AdsInit()
    {
        if (AdManager.Instance != null) {
            AdManager.Instance.Init ();
        }
        yield return null;
    }

    protected IEnumerator HintTextInit(int num)
    {
        // Each Init is awaited and its value read before the next Init. The first and third reads
        // both use the key "hint" and differ only in which Init came before them.
        yield return ui.text_dl.Init (num, new string[]{ "hint01" });
        hint_dl = ui.text_dl.GetData ("hint");

        yield return ui.text_dl.Init (num, new string[]{ "answer" });
        answer_dl = ui.text_dl.GetData ("answer");

        yield return ui.text_dl.Init (num, new string[]{ "hint02" });
        hint2_dl = ui.text_dl.GetData ("hint");

        // The three texts are handed to the hint view only after all three have loaded.
        ui.hint.SetHintText (hint_dl, answer_dl, hint2_dl);
    }

    #endregion

    #region "ギミック処理"

    /// <summary>
    /// ギミック
    /// </summary>
    /// <param name="obj3d">Obj3d.</param>
    /// <param name="obj2d">Obj2d.</param>
    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string _name = "";
        string objname2 = "";

        //ギミック発動許可の確認
        if (gimmic_limiter) {
            // While the 0.05-second limiter runs, every tap is ignored.
            return;
        }

        //3D物体クリック時のイベント
        if (obj3d != null) {
            _name = obj3d.name;

            // Each UpScreen object whose name matches the tapped 3D object opens that close-up.
            for (int i = 0; i < up_screen.objects.Count; i++) {                
                if (up_screen.objects [i].transform.name == _name) {
                    UpscreenShow (_name);
                }
            }

            // CommonGimmic runs for every 3D hit, whether or not a close-up opened, so a name can
            // both open a picture and trigger an action.
            CommonGimmic (_name);
            // The short lock stops one click from triggering the same gimmick twice.
            StartCoroutine (GimmicLimiter ());
        }

        // 2D物体タップ時の処理
        if (obj2d != null) {
            objname2 = obj2d.name;
        }
    }

    /// <summary>
    /// 全ステージ共通のギミック処理
    /// </summary>
    /// <param name="obj_name">Object name.</param>
    public void CommonGimmic(string obj_name)
    {
        switch (obj_name) {
        case "Sc00_Move":
            if (stage_num == 2) {
                AudioController.Play ("btn_move_01");
                LocationMove ("1");
            } else {
                UpscreenShow ("TextUp");
                TextShow ("Common_02", 2);
            }
            break;
        case "Sc04_Move":
            AudioController.Play ("btn_door_01");
            // Leads to screen 5 through the fade path with the door sound.
            StartCoroutine (LocationFade (5));
            break;
        // 袋の中
        case "Sc00_Bag_Open":
            // Tapping the object named ..._Open calls its helper with open false, which shows
            // element [1] and hides [0]. The ..._Close cases do the reverse.
            Sc00_Bag_Open (false, true);
            break;
        case "Sc00_Bag_Close":
            // Any text is ended before opening, so a line left over from an earlier tap does not
            // stay on screen.
            TextClose ();
            Sc00_Bag_Open (true, true);
            break;
        // 段ボール
        case "Sc00_Box_Open":
            Sc00_Box_Open (false, true);
            break;
        case "Sc00_Box_Close":
            TextClose ();
            Sc00_Box_Open (true, true);
            break;
        // 事務所
        case "Sc00_Office_Open":
            Sc00_Office_Open (false, true);
            break;
        case "Sc00_Office_Close":
            // The office opens only after stage 1. Before that, a lock close-up is shown instead.
            if (stage_num > 1) {
                TextClose ();
                Sc00_Office_Open (true, true);
            } else {
                UpscreenShow ("Sc00_Lock");
            }
            break;
        // 台所・冷蔵庫
        case "Sc00_Case_Open":
            Sc00_Case_Open (false, true);
            break;
        case "Sc00_Case_Close":
            TextClose ();
            Sc00_Case_Open (true, true);
            break;
        // 本
        case "Sc00_Book_Open":
            // Tapping the open book turns a page instead of closing it.
            Sc00_Book_Page (-1, true);
            break;
        case "Sc00_Book_Close":
            TextClose ();
            Sc00_Book_Open (true, true);
            break;
        // ステージ02
        // お菓子ケース
        case "Sc02_Case_Open":
            Sc02_Case_Open (false, true);
            break;
        case "Sc02_Case_Close":
            TextClose ();
            Sc02_Case_Open (true, true);
            break;
        // ステージ03
        // ロッカー
        case "Sc03_Locker_Open":
            Sc03_Locker_Open (false, true);
            break;
        case "Sc03_Locker_Close":
            TextClose ();
            Sc03_Locker_Open (true, true);
            break;
        // ゴミ箱
        case "Sc03_Trashcan_Open":
            Sc03_Trashcan_Open (false, true);
            break;
        case "Sc03_Trashcan_Close":
            TextClose ();
            Sc03_Trashcan_Open (true, true);
            break;
        // ステージ04
        // スイッチボックス
        case "Sc04_Panel_Open":
            Sc04_Panel_Open (false, true);
            break;
        case "Sc04_Panel_Close":
            TextClose ();
            Sc04_Panel_Open (true, true);
            break;
        // ハンドル
        case "Sc04_Handle_Open":
            Sc04_Handle_Open (false, true);
            break;
        case "Sc04_Handle_Close":
            TextClose ();
            Sc04_Handle_Open (true, true);
            break;
        // ステージ05
        // 電気ストーブ
        case "Sc05_Heater_Open":
            Sc05_Heater_Open (false, true);
            break;
        case "Sc05_Heater_Close":
            TextClose ();
            Sc05_Heater_Open (true, true);
            break;
        // ポスト
        case "Sc05_Info_Open":
            Sc05_Info_Open (false, true);
            break;
        case "Sc05_Info_Close":
            // Before stage 5 the post only shows Common_01. From stage 5 on it opens.
            if (stage_num < 5) {
                TextShow ("Common_01");
            } else {
                TextClose ();
                Sc05_Info_Open (true, true);
            }
            break;
        // 財布
        case "Sc05_Pouch_Open":
            Sc05_Pouch_Open (false, true);
            break;
        case "Sc05_Pouch_Close":
            TextClose ();
            Sc05_Pouch_Open (true, true);
            break;
        // ステージ06
        // Box
        case "Sc06_Box_Open":
            Sc06_Box_Open (false, true);
            break;
        case "Sc06_Box_Close":
            TextClose ();
            Sc06_Box_Open (true, true);
            break;
        // クーラーボックス
        case "Sc06_Trank_Open":
            Sc06_Trank_Open (false, true);
            break;
        case "Sc06_Trank_Close":
            TextClose ();
            Sc06_Trank_Open (true, true);
            break;
        // ステージ07
        // カウンター
        case "Sc07_Counter_Open":
            Sc07_Counter_Open (false, true);
            break;
        case "Sc07_Counter_Close":
            // Before stage 8 the counter stays shut and shows the second lock close-up.
            if (stage_num < 8) {
                TextClose ();
                UpscreenShow ("Sc07_Lock_02");
            } else {
                TextClose ();
                Sc07_Counter_Open (true, true);
            }
            break;
        // ねこに見せたら反応する場所
        case "Sc00_Up_Lock":
            TextShow ("Common_02", 0);
            break;
        case "Sc00_Up_Ticket":
            // Each ticket line plays only before a given stage, for example this one only in stage
            // 1.
            if (stage_num < 2) {
                TextShow ("Common_01", 8);
            }
            break;
        case "Sc01_Flog_01":
            StartCoroutine (Sc01_Flog ());
            break;
        case "Sc02_Up_Register":
            TextShow ("Common_02", 4);
            break;
        case "Sc02_Up_Mark":
            if (stage_num < 4) {
                TextShow ("Common_02", 6);
            }
            break;
        case "Sc03_Up_Ticket":
            if (stage_num < 4) {
                TextShow ("Common_01", 10);
            }
            break;
        case "Sc05_Up_Ticket":
            if (stage_num < 6) {
                TextShow ("Common_01", 12);
            }
            break;
        case "Sc05_Paper":
            TextClose ();
            break;
        case "Sc07_Up_Tea_01":
            TextShow ("Common_02", 8);
            break;
        case "Sc07_Up_Tea_02":
            TextShow ("Common_02", 10);
            break;
        case "Sc07_Up_Tea_03":
            TextShow ("Common_02", 12);
            break;
        case "Sc07_Up_Lock":
            TextShow ("Common_02", 14);
            break;
        case "Sc07_Up_Lock_02":
            TextShow ("Common_02", 16);
            break;
        case "Sc07_Up_Ticket":
            if (stage_num < 8) {
                TextShow ("Common_01", 14);
            }
            break;

        }
    }

    /// <summary>
    /// ギミック作動を0.05秒の間制限する
    /// </summary>
    /// <returns>The limiter.</returns>
    private IEnumerator GimmicLimiter()
    {
        // gimmic_limiter is the same flag Gimmic checks, so taps are dropped for 0.05 seconds.
        gimmic_limiter = true;
        yield return new WaitForSeconds (0.05f);
        gimmic_limiter = false;
    }

    /// <summary>
    /// 文章を進めた時に発生するギミック作動処理
    /// </summary>
    public virtual void TapBtnAction()
    {
        // The old list is emptied before the field is replaced by the list GetGimmicTag returns
        // for the current line.
        text_gimmic.Clear ();
        text_gimmic = ui.text.GetGimmicTag (temp_text_deta.parameters [text_pointer]);
        for (int i = 0; i < text_gimmic.Count; i++) {
            // Fixed tags change the close-up, item buttons or music. Face tags are checked
            // separately below, so one tag goes through both tests.
            switch (text_gimmic [i]) {
            case "text_only":
                UpscreenChange ("TextUp");
                break;
            case "item_block":
                item.ItemBtnActive (false);
                break;
            case "start_bgm":
                AudioController.PlayMusic ("stage");
                break;
            case "stop_bgm":
                AudioController.StopMusic ();
                break;
            }

            // Contains matches the marker anywhere, and Replace removes every copy. For example,
            // "f2_smile" becomes TextCharaFace("smile", Neko01). The bare "f_" form uses the
            // current line's character.
            if (text_gimmic [i].Contains ("f0_")) {
                TextCharaFace (text_gimmic [i].Replace ("f0_", ""), SelectCharacter.Kasa);
            } else if (text_gimmic [i].Contains ("f1_")) {
                TextCharaFace (text_gimmic [i].Replace ("f1_", ""), SelectCharacter.Smaho);
            } else if (text_gimmic [i].Contains ("f2_")) {
                TextCharaFace (text_gimmic [i].Replace ("f2_", ""), SelectCharacter.Neko01);
            } else if (text_gimmic [i].Contains ("f3_")) {
                TextCharaFace (text_gimmic [i].Replace ("f3_", ""), SelectCharacter.Neko02);
            } else if (text_gimmic [i].Contains ("f4_")) {
                TextCharaFace (text_gimmic [i].Replace ("f4_", ""), SelectCharacter.Orgel);
            } else if (text_gimmic [i].Contains ("f_")) {
                TextCharaFace (text_gimmic [i].Replace ("f_", ""));
            }
        }
    }

    /// <summary>
    /// 戻るボタンを押した時に動くギミック作動処理
    /// </summary>
    public virtual void BackBtnAction()
    {
        // Text is ended or the text close-up closed only when the current line has finished
        // showing.
        if (ui.text.text_completed) {
            CommonText (up_screen.now_up);
        }

        // The ad-board coroutine is stopped and cleared, so a later start does not leave two
        // running.
        if (_sc02_adboard != null) {
            StopCoroutine (_sc02_adboard);
        }
        
        _sc02_adboard = null;
        // Each open gimmick is put back to its tapped-from state with open false and no sound. The
        // bag is left open while opantsu is true.
        if (up_screen.sc00_bag_open [0].activeSelf && !opantsu) {
            Sc00_Bag_Open (false, false);
        }
        
        if (up_screen.sc00_box_open [0].activeSelf) {
            Sc00_Box_Open (false, false);
        }
        
        if (up_screen.sc00_office_open [0].activeSelf) {
            Sc00_Office_Open (false, false);
        }
        
        if (up_screen.sc00_case_open [0].activeSelf) {
            Sc00_Case_Open (false, false);
        }
        
        // The book is also reset to page 0 so it reopens at its first page.
        if (up_screen.sc00_book_open [0].activeSelf) {
            Sc00_Book_Open (false, false);
            Sc00_Book_Page (0, false);
        }
        
        if (up_screen.sc02_case_open [0].activeSelf) {
            Sc02_Case_Open (false, false);
        }
        
        if (up_screen.sc03_locker_open [0].activeSelf) {
            Sc03_Locker_Open (false, false);
        }
        
        if (up_screen.sc03_trashcan_open [0].activeSelf) {
            Sc03_Trashcan_Open (false, false);
        }
        
        if (up_screen.sc04_panel_open [0].activeSelf) {
            Sc04_Panel_Open (false, false);
        }
        
        if (up_screen.sc04_handle_open [0].activeSelf) {
            Sc04_Handle_Open (false, false);
        }
        
        if (up_screen.sc05_heater_open [0].activeSelf) {
            Sc05_Heater_Open (false, false);
        }
        
        if (up_screen.sc05_info_open [0].activeSelf) {
            Sc05_Info_Open (false, false);
        }
        
        if (up_screen.sc05_pouch_open [0].activeSelf) {
            Sc05_Pouch_Open (false, false);
        }
        
        if (up_screen.sc06_box_open [0].activeSelf) {
            Sc06_Box_Open (false, false);
        }
        
        if (up_screen.sc06_trank_open [0].activeSelf) {
            Sc06_Trank_Open (false, false);
        }
        
        if (up_screen.sc07_counter_open [0].activeSelf) {
            Sc07_Counter_Open (false, false);
        }
    }

    #region "開閉ギミックの詳細処理"

    /// <summary>
    /// Each paired gimmick uses element [0] for the open=true look and element [1] for the other.
    /// Exactly one is active after every call.
    /// </summary>
    public void Sc00_Bag_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_01");
        up_screen.sc00_bag_open [0].SetActive (open);
        up_screen.sc00_bag_open [1].SetActive (!open);
    }

    public void Sc00_Box_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_08");
        up_screen.sc00_box_open [0].SetActive (open);
        up_screen.sc00_box_open [1].SetActive (!open);
    }

    public void Sc00_Office_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_03");
        up_screen.sc00_office_open [0].SetActive (open);
        up_screen.sc00_office_open [1].SetActive (!open);
    }

    public void Sc00_Case_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_04");
        up_screen.sc00_case_open [0].SetActive (open);
        up_screen.sc00_case_open [1].SetActive (!open);
    }

    public void Sc00_Book_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("page_01");
        up_screen.sc00_book_open [0].SetActive (open);
        up_screen.sc00_book_open [1].SetActive (!open);
    }

    /// <summary>
    /// A num of -1 advances the page and wraps after page 2. Any other value jumps straight to that
    /// page.
    /// </summary>
    public void Sc00_Book_Page(int num = -1, bool sound = true)
    {
        if (sound)
            AudioController.Play ("page_01");
        SpriteController sc = up_screen.sc00_book_open [0].GetComponent<SpriteController> ();
        if (num != -1) {
            sc.ChangeNum (num);
        } else {
            // Cycle example: page 0 → 1 → 2 → 0.
            if (sc.GetNowSpriteNum () == 2) {
                sc.ChangeNum (0);
            } else {
                sc.ChangeNum (sc.GetNowSpriteNum () + 1);
            }
        }
    }

    /// <summary>
    /// Three raindrop tweens restart 0.15 seconds apart, then pause 1.0 seconds, so one cycle takes
    /// 1.3 seconds. The loop needs at least three entries in sc00_raindrop.
    /// </summary>
    private IEnumerator RainDrop()
    {
        while (true) {
            up_screen.sc00_raindrop [0].ResetToBeginning ();
            up_screen.sc00_raindrop [0].PlayForward ();
            yield return new WaitForSeconds (0.15f);
            up_screen.sc00_raindrop [1].ResetToBeginning ();
            up_screen.sc00_raindrop [1].PlayForward ();
            yield return new WaitForSeconds (0.15f);
            up_screen.sc00_raindrop [2].ResetToBeginning ();
            up_screen.sc00_raindrop [2].PlayForward ();
            yield return new WaitForSeconds (1.0f);
        }
    }

    public void Sc02_Case_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_05");
        up_screen.sc02_case_open [0].SetActive (open);
        up_screen.sc02_case_open [1].SetActive (!open);
    }

    public void Sc03_Locker_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_06");
        up_screen.sc03_locker_open [0].SetActive (open);
        up_screen.sc03_locker_open [1].SetActive (!open);
    }

    public void Sc03_Trashcan_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_07");
        up_screen.sc03_trashcan_open [0].SetActive (open);
        up_screen.sc03_trashcan_open [1].SetActive (!open);
    }

    public void Sc04_Panel_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_02");
        up_screen.sc04_panel_open [0].SetActive (open);
        up_screen.sc04_panel_open [1].SetActive (!open);
    }

    public void Sc04_Handle_Open(bool open, bool sound = true)
    {
        if (sound) {
            AudioController.Play ("faucet_01");
        }
        // The water sound follows the open state even when sound is false, so BackBtnAction's
        // silent reset still stops the water.
        if (open) {
            AudioController.Play ("water_01");
        } else {
            AudioController.Stop ("water_01");
        }
        up_screen.sc04_handle_open [0].SetActive (open);
        up_screen.sc04_handle_open [1].SetActive (!open);
    }

    public void Sc05_Heater_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_13");
        up_screen.sc05_heater_open [0].SetActive (open);
        up_screen.sc05_heater_open [1].SetActive (!open);
    }

    public void Sc05_Info_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_08");
        up_screen.sc05_info_open [0].SetActive (open);
        up_screen.sc05_info_open [1].SetActive (!open);
    }

    public void Sc05_Pouch_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_09");
        up_screen.sc05_pouch_open [0].SetActive (open);
        up_screen.sc05_pouch_open [1].SetActive (!open);
    }

    public void Sc06_Box_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_04");
        up_screen.sc06_box_open [0].SetActive (open);
        up_screen.sc06_box_open [1].SetActive (!open);
    }

    public void Sc06_Trank_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("open_05");
        up_screen.sc06_trank_open [0].SetActive (open);
        up_screen.sc06_trank_open [1].SetActive (!open);
    }

    public void Sc07_Counter_Open(bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("drawer_01");
        up_screen.sc07_counter_open [0].SetActive (open);
        up_screen.sc07_counter_open [1].SetActive (!open);
    }
    #endregion

    #endregion

    #region "ステージ別の処理"

    /// <summary>
    /// イベント中に通常スクリーンを触れなくする
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void EventMode(bool enabled)
    {
        // Ads change only when not purchased and ads_limiter is off. Toolbars and blockers below
        // change in every case.
        if (PlayerPrefs.GetString ("Purchase", "Faild") != "Success" && !ads_limiter) {
            if (enabled) {
                if (PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerHide ("上段バナー");
                }
                AdManager.Instance.BannerHide ("下段バナー");
                AdManager.Instance.BannerHide ("下段バナーUP");
            } else {
                if (PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerShow ("上段バナー");
                }
                AdManager.Instance.BannerShow ("下段バナー");
            }
        }
        
        // Entering an event hides both toolbars, and leaving shows them again.
        ui.tool.top.obj.SetActive (!enabled);
        ui.tool.bottom.obj.SetActive (!enabled);
        // Passing !enabled means enabled true turns both blockers on, because ScreenActive inverts
        // its argument.
        ScreenActive (!enabled);
    }

    /// <summary>
    /// それぞれのステージのBGMを開始する
    /// </summary>
    /// <param name="num">Number.</param>
    public void StartBGM(int num)
    {
        // Stages 1 to 8 start the stage music plus one ambient clip. Stage 9 plays only an ambient
        // clip. Any other number does nothing.
        switch (num) {
        case 1:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("rain");
            break;
        case 2:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_01");
            break;
        case 3:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_02");
            break;
        case 4:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_02");
            break;
        case 5:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_01");
            break;
        case 6:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_01");
            break;
        case 7:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_02");
            break;
        case 8:
            AudioController.PlayMusic ("stage");
            AudioController.Play ("ambient_02");
            break;
        case 9:
            AudioController.Play ("ambient_03");
            break;
        }
    }

    /// <summary>
    /// ステージ02：看板描画用コルーチン
    /// </summary>
    /// <returns>The ad board.</returns>
    /// <param name="start_num">Start number.</param>
    /// <param name="wait_time">Wait time.</param>
    public IEnumerator Sc02_AdBoard(int start_num = 0, float wait_time = 3.0f)
    {
        // All boards are hidden, then start_num is shown. start_num must be a valid index.
        int ad_num = start_num;
        for (int i = 0; i < up_screen.sc02_adboard.Length; i++) {
            up_screen.sc02_adboard [i].SetActive (false);
        }
        up_screen.sc02_adboard [start_num].SetActive (true);
        // Starting on board 2 sets first_look to 1.
        if (ad_num == 2) {
            first_look = 1;
        }

        while (true) {
            yield return new WaitForSeconds (wait_time);

            up_screen.sc02_adboard [ad_num].SetActive (false);
            // The wrap is fixed at 2, so boards 0, 1 and 2 cycle. For example, with start 1 and
            // wait 3: board 1 shows, then board 2 after 3 s, then board 0 after 6 s.
            if (ad_num == 2) {
                ad_num = 0;
            } else {
                ad_num++;
            }
            up_screen.sc02_adboard [ad_num].SetActive (true);
        }
    }

    public IEnumerator Sc01_Flog()
    {
        TweenAlpha tween = up_screen.sc01_flog [1].GetComponent<TweenAlpha> ();
        AudioController.Play ("flog_01");
        tween.ResetToBeginning ();
        tween.PlayForward ();
        // The tap collider is off for one second while the tween plays, so the effect cannot be
        // retriggered mid-way.
        up_screen.sc01_flog [0].GetComponent<Collider> ().enabled = false;
        yield return new WaitForSeconds (1.0f);
        up_screen.sc01_flog [0].GetComponent<Collider> ().enabled = true;
    }
    #endregion

    #endregion
}
