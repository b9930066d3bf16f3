/*
 * Runs the fourth stage on top of the shared GameManager. Gimmic sends taps on named 3D objects to
 * item handlers, TapBtnAction runs text-driven gimmick tokens, and BackBtnAction closes open views
 * and advances the intro and clear flags. Items move through chains in which each step uses one
 * inventory entry and grants the next: case to card, drink to qr_01 to qr_02 to qr_03, album to
 * photo, and kippu to the clear. The private counters get_drink and qr_event gate repeatable
 * actions. The inherited clear_flg carries the ending from ClearEvent through BackBtnAction into
 * Interlude and then StageClear, while the tenkey and soft keyboard call back into the public
 * Input and Keyboard methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第四階層のマネージャー
/// </summary>
public class Manager04 : GameManager
{
    // フェードアウト処理
    private UI_Fade top_fade;
    /// <summary>
    /// Both fades are taken from the top and bottom tool objects in Awake and reused by Start and
    /// ClearEvent.
    /// </summary>
    private UI_Fade bottom_fade;

    // 本（アルバム）
    public GameObject[] st04_albums;
    /// <summary>
    /// Matched to st04_albums by index: turning page n lights entry n, and AlbumPage(-1) turns the
    /// first three off.
    /// </summary>
    public GameObject[] st04_lits;
    /// <summary>
    /// Index 0 is shown while the book is locked and index 1 after OpenLockBook swaps them.
    /// </summary>
    public GameObject[] st04_lock;

    // 使用処理
    public GameObject st04_use_card;
    /// <summary>
    /// The active state of these objects also works as a flag. Sc02_Store picks its upscreen from
    /// st04_use_card.activeSelf, and BackBtnAction returns the photo only while st04_use_photo is
    /// active.
    /// </summary>
    public GameObject st04_use_photo;

    // アドオン
    public GameObject sc02_up_mark;
    public GameObject sc03_up_ticket;
    /// <summary>
    /// Played in order by Interlude, each one crossfading into the next; the array needs at least
    /// one element.
    /// </summary>
    public TweenAlpha[] interludes;//34F

    // フラグ
    private int get_drink = 0;
    /// <summary>
    /// qr_event is 0 until the first QR talk at the usemono, 1 after it, and 2 once GetAlbum has
    /// granted the album; UseUsemono and UsemonoWord branch on these values.
    /// </summary>
    private int qr_event = 0;

    // ギミック
    public GameObject st04_card;//10F
    /// <summary>
    /// Three drink pickups at indexes 0 to 2. get_drink becomes 1 on the first pickup, so only one
    /// drink can be taken, and the others then show Stage text 2.
    /// </summary>
    public GameObject[] st04_drink;
    public GameObject[] st04_book_open;
    public GameObject st04_input_obj;
    public St04_Input st04_input;
    /// <summary>
    /// Tenkey buttons whose colliders InputEvent01 switches together and whose SpriteRenderer
    /// flashes on a press; the index passed to InputAction01 must fall inside this array.
    /// </summary>
    public GameObject[] st04_input_btns;
    /// <summary>
    /// Soft keyboard whose typed word UsemonoWord reads; the 02 object is the ticket keyboard,
    /// closed by KeyboardClear01 or KeyboardFaild01.
    /// </summary>
    public GameObject st04_keyboard_obj_01;
    public GameObject st04_keyboard_obj_02;
    private static Dictionary<string, int> qr;//キッピョウのQRと本の本文の対応
    private static Dictionary<string, int> qs;//本文ページ指定

    /// <summary>
    /// Caches the top and bottom tool fades and initialises both at 0.0f, so Start can later fade
    /// them in from that state.
    /// </summary>
    protected override void Awake()
    {
        // 親のAwake関数を呼ぶ関数
        base.Awake();

        // フェードの初期化
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0.0f);
        bottom_fade.Init(0.0f);
    }
    protected override IEnumerator Start()
    {
        // Waits for the base start-up to finish before any stage-specific setup.
        yield return StartCoroutine(base.Start());//ゲーム起動
        StartBGM(3);
        // The stage begins by granting item_case_03, which GetCard later uses up.
        ItemGet("item_case_03", false);
        // The ui-level top fade runs out first, then the tool bars are activated and both tool
        // fades run in together; only the bottom one is awaited because both last 1.0 second.
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        StartCoroutine(top_fade.FadeIn(1.0f, 0.0f));
        yield return StartCoroutine(bottom_fade.FadeIn(1.0f, 0.0f));
        AdsBanner(true);
        ScreenActive(true);
        // Input is switched on before the intro text opens.
        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }

    // Update is called once per frame
    protected override void StageUpdate()
    {
        // 親のUpdate処理を呼ぶ
        base.StageUpdate();
    }

    // ギミック
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        // 親のギミック処理を呼ぶ
        base.Gimmic(obj3d, obj2d);

        // 新規部分
        string obj_name_3d = string.Empty;
        string obj_name_2d = string.Empty;
        // Dispatch is by GameObject name, so renaming a scene object cuts it off from its case.
        if (obj3d != null)
        {
            obj_name_3d = obj3d.name;
            switch (obj_name_3d)
            {
                // ムーブ系処理
                case "Move":
                    {
                        break;
                    }
                //開く系処理
                case "St04_Book_Open":
                    {
                        // Tapping the object named St04_Book_Open calls St04_Book_Open(false),
                        // which hides st04_book_open[0] and shows [1]; the St04_Book_Close case
                        // does the reverse.
                        TextClose();
                        St04_Book_Open(false, true);
                        break;
                    }
                case "St04_Book_Close":
                    {
                        TextShow("Stage", 8);
                        St04_Book_Open(true, true);
                        break;
                    }

                //使用処理
                case "Sc02_Usemono_02":
                    {
                        UseUsemono();
                        break;
                    }
                case "Sc02_Store":
                    {
                        // Only RegisterCard activates st04_use_card, so once the card has been
                        // used the store upscreen replaces the register one.
                        if (st04_use_card.activeSelf)
                        {
                            UpscreenShow("St04_Store", "upscreen");
                        }
                        else
                        {
                            UpscreenShow("Sc02_Register", "upscreen");
                        }
                        break;
                    }
                case "Sc02_Up_Mark":
                    {
                        UsePhoto();
                        break;
                    }
                case "Sc02_AdBoard":
                    {
                        _sc02_adboard = Sc02_AdBoard(0, 3.0f);
                        StartCoroutine(_sc02_adboard);
                        break;
                    }
                case "St04_Input":
                    {
                        TextClose();
                        break;
                    }
                case "St04_Card":
                    {
                        GetCard();
                        break;
                    }
                case "Sc02_Up_Register":
                    {
                        UseCard();
                        break;
                    }
                case "St04_Drink_01":
                    {
                        // get_drink is 0 only until a drink is taken; after that every drink
                        // object shows Stage text 2 instead.
                        if (get_drink == 0)
                        {
                            GetDrink01();
                        }
                        else
                        {
                            TextShow("Stage", 2);
                        }
                        break;
                    }
                case "St04_Drink_02":
                    {
                        if (get_drink == 0)
                        {
                            GetDrink02();
                        }
                        else
                        {
                            TextShow("Stage", 2);
                        }
                        break;
                    }
                case "St04_Drink_03":
                    {
                        if (get_drink == 0)
                        {
                            GetDrink03();
                        }
                        else
                        {
                            TextShow("Stage", 2);
                        }
                        break;
                    }
                case "Up_Drink_01":
                    {
                        // Each Up_Drink case trades its own drink for the same item_qr_01.
                        GetQR01();
                        break;
                    }
                case "Up_Drink_02":
                    {
                        GetQR02();
                        break;
                    }
                case "Up_Drink_03":
                    {
                        GetQR03();
                        break;
                    }
                case "Up_QR_01":
                    {
                        OpenQR();
                        break;
                    }
                case "St04_Album_01":
                    {
                        // Only the first page closes the text box before turning.
                        TextClose();
                        // Pages 0 to 2 advance to the next page, while the fourth page gives the
                        // photo instead of turning.
                        AlbumPage(0);
                        break;
                    }
                case "St04_Album_02":
                    {
                        AlbumPage(1);
                        break;
                    }
                case "St04_Album_03":
                    {
                        AlbumPage(2);
                        break;
                    }
                case "St04_Album_04":
                    {
                        GetPhoto();
                        break;
                    }
                case "Sc03_Up_Ticket":
                    {
                        // Locks other input and opens the ticket keyboard; KeyboardClear01 or
                        // KeyboardFaild01 ends this mode.
                        EventMode(true);
                        UpscreenShow("TextUp", "upscreen");
                        st04_keyboard_obj_02.SetActive(true);
                        break;
                    }
            }
        }
        if (obj2d != null)
        {
            obj_name_2d = obj2d.name;
            switch (obj_name_2d)
            {

            }
        }
    }
    public override void TapBtnAction()
    {
        base.TapBtnAction();//親のボタンギミック
        // Runs each known token in text_gimmic in list order; tokens not named here are ignored.
        for (int i = 0; i < text_gimmic.Count; i++)
        {
            switch (text_gimmic[i])
            {
                case "get_book":
                    {
                        GetBook();
                        break;
                    }
                case "read_qr":
                    {
                        ReadQR();
                        break;
                    }
                case "wait":
                    {
                        StartCoroutine(ClearWait());
                        break;
                    }
            }
        }
        // Clearing the list afterwards keeps the same tokens from firing again on the next tap.
        text_gimmic.Clear();
    }
    public override void BackBtnAction()
    {
        base.BackBtnAction();//親のボタンギミック
        //本を戻す
        if (intro_flg == 0)
        {
            // The first back press after the intro only marks the intro as seen. The clear check
            // sits in the same else-if chain, so one press moves at most one flag.
            intro_flg = 1;
        }
        else if (clear_flg == 1)
        {
            // Moving clear_flg from 1 to 2 before starting Interlude means the ending starts once,
            // even if back is pressed again.
            clear_flg = 2;
            StartCoroutine(Interlude());
        }
        // An open book view is closed with no sound.
        if (st04_book_open[0].activeSelf)
        {
            St04_Book_Open(false, false);//本を開く
        }
        // With no argument, AlbumPage resets the album to its first page on every back press.
        AlbumPage();//アルバムを戻す
        //写真戻る
        if (st04_use_photo.activeSelf)
        {
            // Undoes the photo placement: the photo goes back into the inventory, its object is
            // hidden and moved to its start position, and the mark collider is switched on again
            // so UsePhoto can run again.
            ItemGet("item_photo_01", false);
            st04_use_photo.SetActive(false);
            st04_use_photo.transform.localPosition = new Vector3(-1.5f, 1.5f, -0.01f);
            sc02_up_mark.GetComponent<Collider>().enabled = true;
        }
    }

    public override void LocationEvent(int screen_num = 0)
    {
        base.LocationEvent(screen_num);//親のボタンギミック

        switch (screen_num)
        {
            //追加部分
        }
    }

    // 本獲得
    public void GetBook()
    {
        // Runs from the get_book text token.
        ItemGet("item_book_01", true);
        UpscreenChange("item_book_01", "upscreen");
    }

    //カード獲得
    public void GetCard()
    {
        // Hides the card in the scene and swaps item_case_03 for item_card_01.
        st04_card.SetActive(false);
        ItemUse("item_case_03");
        ItemGet("item_card_01");
        UpscreenClose();
        UpscreenShow("item_card_01", "item");
        TextShow("Item", 0);
    }

    //飲み物獲得
    public void GetDrink01()
    {
        // Setting get_drink blocks the other two drink cases in Gimmic.
        get_drink = 1;
        st04_drink[0].SetActive(false);
        ItemGet("item_drink_01");
        UpscreenClose();
        UpscreenShow("item_drink_01", "item");
        TextShow("Item", 2);
    }
    public void GetDrink02()
    {
        get_drink = 1;
        st04_drink[1].SetActive(false);
        ItemGet("item_drink_02");
        UpscreenClose();
        UpscreenShow("item_drink_02", "item");
        TextShow("Item", 2);
    }
    public void GetDrink03()
    {
        get_drink = 1;
        st04_drink[2].SetActive(false);
        ItemGet("item_drink_03");
        UpscreenClose();
        UpscreenShow("item_drink_03", "item");
        TextShow("Item", 2);
    }

    // チラシ獲得
    public void GetQR01()
    {
        // Uses this drink and gives the shared item_qr_01; GetQR02 and GetQR03 differ only in the
        // drink used.
        ItemUse("item_drink_01");
        ItemGet("item_qr_01");
        UpscreenClose();
        UpscreenShow("item_qr_01", "item");
        TextShow("Item", 4);
    }
    public void GetQR02()
    {
        ItemUse("item_drink_02");
        ItemGet("item_qr_01");
        UpscreenClose();
        UpscreenShow("item_qr_01", "item");
        TextShow("Item", 4);
    }
    public void GetQR03()
    {
        ItemUse("item_drink_03");
        ItemGet("item_qr_01");
        UpscreenClose();
        UpscreenShow("item_qr_01", "item");
        TextShow("Item", 4);
    }

    // 2段階状態の解除
    public void OpenQR()
    {
        // Second QR step: item_qr_01 becomes item_qr_02, the item UseUsemono checks for its QR
        // talk.
        ItemUse("item_qr_01");
        ItemGet("item_qr_02");
        UpscreenClose();
        UpscreenShow("item_qr_02", "item");
        TextShow("Item", 6);
    }

    // QRコードを読み取る
    public void ReadQR()
    {
        // Runs from the read_qr text token. Afterwards item_qr_02 is gone, so UseUsemono no longer
        // takes its QR branches.
        ItemUse("item_qr_02");
        ItemGet("item_qr_03", false);
    }

    // アルバム取得
    public void GetAlbum()
    {
        // qr_event 2 makes a later entry of the album word in UsemonoWord show Stage text 4
        // instead of granting another album.
        qr_event = 2;
        ItemGet("item_album_01");
        UpscreenClose();
        UpscreenShow("item_album_01", "item");
        TextShow("Item", 8);
    }

    // 写真を入れる
    public void GetPhoto()
    {
        // Trades the album for the photo that UsePhoto later places.
        ItemUse("item_album_01");
        ItemGet("item_photo_01");
        UpscreenClose();
        UpscreenShow("item_photo_01", "item");
        TextShow("Item", 10);
    }

    // 今回の切符作成
    public void GetKippu()
    {
        // Granted after WriteKippu; holding item_kippu_02 is what lets UseUsemono start
        // ClearEvent.
        ItemGet("item_kippu_02");
        UpscreenClose();
        UpscreenShow("item_kippu_02", "item");
        TextShow("Item_01", 0);
    }

    // カードを使用する
    public void UseCard()
    {
        // Without the card, Common_02 text 4 is shown and no state changes.
        if (item.item_state.Contains("item_card_01"))
        {
            ItemUse("item_card_01");
            StartCoroutine(RegisterCard());
        }
        else
        {
            TextShow("Common_02", 4);
        }
    }

    // 使用モノに使う
    public void UseUsemono()
    {
        // Checks run in priority order, so holding item_kippu_02 ends the stage even if item_qr_02
        // is also held. Example: with qr_02 held and qr_event 0, Event_01 text 0 shows and
        // qr_event becomes 1; the next use shows text 10; without either item, the word keyboard
        // opens.
        if (item.item_state.Contains("item_kippu_02"))
        {
            ItemUse("item_kippu_02");
            StartCoroutine(ClearEvent());
        }

        else if (item.item_state.Contains("item_qr_02") && qr_event == 0)
        {
            qr_event = 1;
            UpscreenShow("TextUp", "upscreen");
            TextShow("Event_01", 0);
            TextCharaFace("talk", SelectCharacter.Smaho);
        }

        else if (item.item_state.Contains("item_qr_02") && qr_event == 1)
        {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Event_01", 10);
            TextCharaFace("smile", SelectCharacter.Smaho);
        }
        else
        {
            EventMode(true);
            UpscreenShow("TextUp", "upscreen");
            st04_keyboard_obj_01.SetActive(true);
        }
    }
    // 写真を貼る
    public void UsePhoto()
    {
        // Placing the photo switches off the mark's collider, and BackBtnAction switches it back
        // on.
        if (item.item_state.Contains("item_photo_01"))
        {
            ItemUse("item_photo_01");
            st04_use_photo.SetActive(true);
            sc02_up_mark.GetComponent<Collider>().enabled = false;
        }
        else
        {
            TextShow("Common_02", 6);
        }
    }

    // テンキーからの信号
    public void InputAction01(int num)
    {
        // Called by the tenkey buttons with the index of the pressed button.
        AudioController.Play("input_02");
        StartCoroutine(InputEvent01(num));
    }
    // テンキークリア
    public void InputClear01()
    {
        // Callback for a correct tenkey code; InputFaild01 is the callback for a wrong code.
        StartCoroutine(OpenLockBook());
    }
    // テンキー失敗
    public void InputFaild01()
    {
        StartCoroutine(FaildEvent01());
    }

    //テンキー処理
    private IEnumerator InputEvent01(int num)
    {
        // Every button collider is off during the 0.1 second flash, and the number reaches
        // st04_input only after they are switched back on.
        for (int i = 0; i < st04_input_btns.Length; i++)
        {
            st04_input_btns[i].GetComponent<Collider>().enabled = false;
        }
        st04_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        st04_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
        for (int i = 0; i < st04_input_btns.Length; i++)
        {
            st04_input_btns[i].GetComponent<Collider>().enabled = true;
        }
        st04_input.TenkeyInput(num);
    }

    //テンキー失敗処理
    private IEnumerator FaildEvent01()
    {
        // Holds EventMode for one second, then resets the tenkey entry and shows Common_01 text 4.
        EventMode(true);
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        st04_input.TenkeyReset();
        TextShow("Common_01", 4);
    }

    //キーボードクリア処理
    public void KeyboardClear01()
    {
        // Hides the ticket keyboard and switches off the ticket's collider before WriteKippu runs.
        st04_keyboard_obj_02.SetActive(false);
        sc03_up_ticket.GetComponent<Collider>().enabled = false;
        StartCoroutine(WriteKippu());
    }

    //キーボード失敗処理
    public void KeyboardFaild01()
    {
        // Unlike KeyboardClear01, this leaves the ticket collider enabled and only closes the
        // keyboard with Common_01 text 6.
        EventMode(false);
        st04_keyboard_obj_02.SetActive(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Common_01", 6);
    }

    // 開閉処理
    public void St04_Book_Open(bool open, bool sound = true)
    {
        // st04_book_open[0] and [1] are always set opposite to each other, so after each call
        // exactly one of them is active.
        if (sound) AudioController.Play("open_05");
        st04_book_open[0].SetActive(open);
        st04_book_open[1].SetActive(!open);
    }
    public void AlbumPage(int num = -1)
    {
        // -1 is the reset used by BackBtnAction; it assumes at least four pages and three lits.
        if(num == -1)
        {
            for(int i = 0; i < 3; i++)
            {
                st04_albums[i].SetActive(false);
                st04_lits[i].SetActive(false);
            }
            st04_albums[3].SetActive(false);
            st04_albums[0].SetActive(true);
        }
        else
        {
            // Turns page num to num+1 and lights lit num. For example, num 2 hides page 2, shows
            // page 3 and lights lit 2, so num must be 0 to 2 here.
            AudioController.Play("page_01");
            st04_albums[num].SetActive(false);
            st04_albums[num + 1].SetActive(true);
            st04_lits[num].SetActive(true);
        }
    }

    // 入力語句の分岐
    public void UsemonoWord()
    {
        // Branches on the word typed in the soft keyboard; every branch ends EventMode, hides the
        // keyboard and closes the upscreen before showing its reply.
        switch (st04_keyboard_obj_01.GetComponent<St04_SoftKeyboard>().input_label.text)
        {
            case "しゃしん":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 26);
                    TextCharaFace("trouble", SelectCharacter.Smaho);
                    break;
                }
            case "かこのしゃしん":
                {
                    // A first correct entry grants the album through GetAlbum, which sets qr_event
                    // to 2; later entries show only Stage text 4.
                    if(qr_event == 2)
                    {
                        EventMode(false);
                        st04_keyboard_obj_01.SetActive(false);
                        UpscreenClose();
                        UpscreenShow("TextUp", "upscreen");
                        TextShow("Stage", 4);
                    }
                    else
                    {
                        EventMode(false);
                        st04_keyboard_obj_01.SetActive(false);
                        UpscreenClose();
                        GetAlbum();
                    }
                    break;
                }
            // あそびごころ
            case "あそびごころ":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 0);
                    TextCharaFace("smile", SelectCharacter.Smaho);
                    break;
                }
            // もっちー
            case "もっちー":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 2);
                    TextCharaFace("smile", SelectCharacter.Smaho);
                    break;
                }
            // もっちい
            case "もっちい":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 4);
                    TextCharaFace("smile", SelectCharacter.Smaho);
                    break;
                }
            // うせもの
            case "うせもの":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 6);
                    TextCharaFace("talk", SelectCharacter.Smaho);
                    break;
                }
            // あやかし
            case "あやかし":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 8);
                    TextCharaFace("think", SelectCharacter.Smaho);
                    break;
                }
            // らっきー
            case "らっきー":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 10);
                    TextCharaFace("think", SelectCharacter.Smaho);
                    break;
                }
            // かんせん
            case "かんせん":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 12);
                    TextCharaFace("talk", SelectCharacter.Smaho);
                    break;
                }
            // きかい
            case "きかい":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 14);
                    TextCharaFace("think", SelectCharacter.Smaho);
                    break;
                }
            // たいよう
            case "たいよう":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 16);
                    TextCharaFace("smile", SelectCharacter.Smaho);
                    break;
                }
            // しゅうり
            case "しゅうり":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 18);
                    TextCharaFace("talk", SelectCharacter.Smaho);
                    break;
                }
            // どろぼう
            case "どろぼう":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 20);
                    TextCharaFace("talk", SelectCharacter.Smaho);
                    break;
                }
            // ゆめきち
            case "ゆめきち":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 22);
                    TextCharaFace("trouble", SelectCharacter.Smaho);
                    break;
                }
            // かこのたい
            case "かこのたい":
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 24);
                    TextCharaFace("talk", SelectCharacter.Smaho);
                    break;
                }
            // Any word not listed gets Usemono_01 text 28.
            default:
                {
                    EventMode(false);
                    st04_keyboard_obj_01.SetActive(false);
                    UpscreenClose();
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Usemono_01", 28);
                    TextCharaFace("trouble", SelectCharacter.Smaho);
                    break;
                }
        }
        // The keyboard input is reset after every branch, including the default one.
        st04_keyboard_obj_01.GetComponent<St04_SoftKeyboard>().InitInput();
    }

    // 使用処理
    private IEnumerator RegisterCard()
    {
        // Shows the used card under EventMode for one second, then switches to the store upscreen
        // and hides the action tool.
        EventMode(true);
        st04_use_card.SetActive(true);
        AudioController.Play("card_01");
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("St04_Store", "upscreen");
        TextShow("Stage", 0);
        ui.tool.action.obj.SetActive(false);
    }

    // 本の鍵を外す
    private IEnumerator OpenLockBook()
    {
        // After one second of the unlock sound, the lock objects swap and the collider on
        // st04_book_open[1] is switched on.
        EventMode(true);
        AudioController.Play("unlock_02");
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("item_book_01", "upscreen");
        TextShow("Common_01", 2);
        st04_input_obj.SetActive(false);
        st04_lock[0].SetActive(false);
        st04_lock[1].SetActive(true);
        st04_book_open[1].GetComponent<Collider>().enabled = true;
    }

    // 今回の切符の作成
    private IEnumerator WriteKippu()
    {
        // Closes the upscreen first, plays the ticket sound under EventMode for two seconds, then
        // grants the ticket.
        UpscreenClose();
        EventMode(true);
        AudioController.Play("kippu_02");
        yield return new WaitForSeconds(2.0f);
        EventMode(false);
        GetKippu();
    }

    // クリア処理
    private IEnumerator ClearEvent()
    {
        // clear_flg 1 is what makes the next back press start Interlude.
        clear_flg = 1;
        // Both limiters are set before the fade, and only the bottom one is released: the bottom
        // fade returns in 0.01 seconds while the top stays faded.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        AudioController.StopMusic(2.0f);
        AudioController.Stop("ambient_02", 2.0f);
        // The top fade runs alongside the awaited bottom fade, with the same 2.0 second duration.
        StartCoroutine(top_fade.FadeOut(2.0f, 1.0f));
        yield return StartCoroutine(bottom_fade.FadeOut(2.0f, 1.0f));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));
        btn.bottom_limiter = false;
        AudioController.PlayMusic("ed1");
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
        TextCharaFace("talk", SelectCharacter.Smaho);
    }

    //クリア後の待機処理
    private IEnumerator ClearWait()
    {
        // Runs from the wait text token, holding one second under EventMode before Clear text 10.
        EventMode(true);
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        TextShow("Clear", 10);
        TextCharaFace("talk", SelectCharacter.Smaho);
    }


    // ここから間章の処理
    public IEnumerator Interlude()
    {
        // Started from BackBtnAction when clear_flg goes from 1 to 2.
        AdsBanner(false);
        EventMode(true);
        AudioController.StopMusic(2.0f);
        yield return StartCoroutine(ui.mid_fade.FadeIn(1.5f, 0f));
        // The location changes while the mid fade covers the screen.
        LocationMove("10");
        yield return new WaitForSeconds(1.0f);
        AudioController.PlayMusic("ed3");
        yield return StartCoroutine(ui.mid_fade.FadeOut(2.0f, 1.0f));
        // Tweens play in sequence, four seconds each, and each step reverses the previous tween
        // while playing the next. With three elements that is 4 + 4 + 4 = 12 seconds.
        interludes[0].PlayForward();
        yield return new WaitForSeconds(4.0f);
        for (int i = 1; i < interludes.Length; i++)
        {
            interludes[i - 1].PlayReverse();
            interludes[i].PlayForward();
            yield return new WaitForSeconds(4.0f);
        }
        AudioController.StopMusic(2.0f);
        yield return new WaitForSeconds(2.0f);
        // Waits two seconds while the music fades out, then hands over to StageClear.
        yield return StartCoroutine(StageClear());
    }
}
