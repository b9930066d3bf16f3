/*
 * Sets up one stage on top of GameManager. Awake looks up the fade components on the top and
 * bottom tool bars and initialises them with 0. Start then runs the base start-up, fades out the
 * top overlay, shows both bars, fades them in, and only after that turns on the screen and the
 * move tool. Taps, the back button and location changes go through the base handlers first and
 * then through this stage's own name switches. GetTest and UseTest show how a stage gives the
 * player an item and then uses it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;

public class Manager00 : GameManager
{

// 初期化

    #region //起動の初期化

    UI_Fade top_fade;
    UI_Fade bottom_fade;
    /// <summary>
    /// base.Awake runs before the fade lookups, which read ui.tool.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //ステージ固有の初期化
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0.0f);
        bottom_fade.Init(0.0f);
    }

    #endregion

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());

        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);

        // The top fade is started without waiting, so both bars fade in together. Only the bottom
        // fade is awaited, and both take 1.0, so they finish at the same time.
        StartCoroutine(top_fade.FadeIn(1.0f));
        yield return StartCoroutine(bottom_fade.FadeIn(1.0f));

        // The screen and the move tool are enabled only after the fades have finished.
        ScreenActive(true);
        ui.tool.move.obj.SetActive(true);
    }

// ここから下にストーリーを記入

    #region //クリックなどをトリガーにしてイベントを進行/戻る/スキップする

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d,obj2d);
        string name3d = string.Empty;
        string name2d = string.Empty;

        if (obj3d != null)
        {
            name3d = obj3d.name;
            switch (name3d)
            {
                case "Move":
                    break;

                case "Open":
                    break;

                case "Text":
                    break;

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

    #region //マウスクリックやタップでステージを操作を設定する

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Each queued text gimmick name is handled once, and then the list is cleared so the same
        // names are not handled again on the next tap.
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
        base.BackBtnAction();
        // The first back press sets intro_flg and the second sets clear_flg. Later presses change
        // neither flag.
        if(intro_flg == 0)
        {
            intro_flg = 1;
        }
        else if (clear_flg == 0)
        {
            clear_flg = 1;
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            
        }
    }

    #endregion

// イベント

    #region //テキストベースで進行するイベントを記述

    public GameObject dummy;

    /// <summary>
    /// GetTest
    /// </summary>
    public void GetTest()
    {
        // The dummy object is hidden as its item is taken. The upper screen is closed before it is
        // shown again with the item image.
        dummy.SetActive(false);
        ItemGet("item_dummy_01", true);
        UpscreenClose();
        UpscreenShow("item_dummy_01", "item");
        TextShow("Common", 4);
    }

    /// <summary>
    /// UseTest
    /// </summary>
    public void UseTest()
    {
        if (item.item_state.Contains("item_dummy_01"))
        {
            ItemUse("item_dummy_01");
            UpscreenShow("item_dummy_01", "upscreen");
            TextShow("Common", 6);
        }
        else
        {
            TextShow("Common", 0);
        }
    }

    #endregion

    #region //

    public void InputAction01(int num)
    {

    }

    public void InputClear01()
    {

    }

    public void InputFaild01()
    {

    }

    #endregion
}
