/*
 * Runs the opening scene. Awake initialises the top and bottom bar fades with 0. Start does its
 * own set-up without calling base.Start: it initialises the UI, items, screen and upper screen,
 * moves to the start location, then after a pause starts the title music and fades out the top
 * overlay. It then activates the bottom bar and launches Opening_01, which shows the first opening
 * text. A back press leaves for "Stage01".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;

public class OpeningManager : GameManager
{
    /// <summary>
    /// 上フェイド
    /// </summary>
    UI_Fade top_fade;

    /// <summary>
    /// 下フェイド
    /// </summary>
    UI_Fade bottom_fade;

    /// <summary>
    /// 起動の初期化
    /// </summary>
    protected override void Awake()
    {
        // base.Awake runs before ui.tool is read for the bar fades.
        base.Awake();
        //ステージ固有の初期化
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0.0f);
        bottom_fade.Init(0.0f);
    }

    /// <summary>
    /// ゲームフロー
    /// </summary> 
    protected override IEnumerator Start()
    {
        //ui初期化
        ui.InitUI();
        // The item, screen and upper-screen set-up must finish before LocationMove shows the start
        // location.
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();

        //ロケーション移動
        LocationMove(start_location.ToString());

        yield return new WaitForSeconds(1.0f);

        AudioController.PlayMusic("title");

        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

        yield return new WaitForSeconds(1.0f);

        // The bottom bar object is activated before Opening_01 runs that bar's fade-in.
        bottom_fade.gameObject.SetActive(true);

        ads_limiter = true;
        // Opening_01 is started without a yield, so Start ends while the opening text sequence
        // goes on by itself.
        StartCoroutine(Opening_01());
    }

    // ここから下にストーリーを記入

    #region //クリックなどをトリガーにしてイベントを進行/戻る/スキップする

    protected override void StageUpdate()
    {

    }

    /// <summary>
    /// ギミック（直接指定）
    /// </summary>
    /// <param name="obj3d"></param>
    /// <param name="obj2d"></param>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string name3d = string.Empty;
        string name2d = string.Empty;

        if (obj3d != null)
        {
            name3d = obj3d.name;
            switch (name3d)
            {

                default:

                    break;
            }
        }

        if (obj2d != null)
        {
            name2d = obj2d.name;

            switch (name2d)
            {

                default:
                    break;
            }
        }
    }

    #endregion

    // クリック操作

    #region //マウスクリックやタップでステージを操作を設定する

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Any queued text gimmick names are walked once and then cleared, so a name is not seen
        // again on the next tap.
        if (text_gimmic.Count > 0)
        {
            for (int i = 0; i < text_gimmic.Count; i++)
            {
                string gimmic_name = text_gimmic[i];
                switch (gimmic_name)
                {

                    default:
                        break;
                }
            }
            text_gimmic.Clear();
        }
    }

    public override void BackBtnAction()
    {
        // Only the first back press acts, so later presses cannot start a second scene move. It
        // stops the music with 2.0 and starts SceneMove to "Stage01", passing the top fade-in
        // coroutine. Unlike the other back handlers, base.BackBtnAction is not called here.
        if (intro_flg == 0)
        {
            intro_flg = 1;
            AudioController.StopMusic(2.0f);
            StartCoroutine(SceneMove("Stage01", ui.top_fade.FadeIn(2.0f)));
        }
    }

    #endregion

    // ロケーション移動

    #region //ロケーション移動

    /// <summary>
    /// ロケーション移動
    /// </summary>
    /// <param name="screen_num"></param>
    public override void LocationEvent(int screen_num)
    {

        switch (screen_num)
        {

        }
    }

    #endregion

    // テキスト進行

    #region //テキストベースで進行するイベントを記述

    IEnumerator Opening_01()
    {
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f));
        UpscreenShow("TextUp", "upscreen");
        TextShow("Opening", 0);
    }

    #endregion
}
