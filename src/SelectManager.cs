/*
 * Runs the stage-select screen. Awake unlocks buttons from saved clear flags. Start may show an
 * interstitial ad, waits a frame, then runs the top fade's FadeOut. BtnStage turns a tapped
 * button's name into a scene name and disables further taps.
 */
using System.Collections;
using UnityEngine;

public class SelectManager : GameManager
{
    public GameObject btn_home;

    public GameObject select_frame;

    public GameObject[] btn_stages;

    public GameObject[] btn_clear;

    public void BtnStage(GameObject obj)
    {
        if (!btn.system_limiter)
        {
            AudioController.StopMusic(2f);
            AudioController.Play("btn_start");
            // Example: the name BtnStage03 gives 03 and loads scene Stage03; stage 09 loads
            // Stage09s instead.
            string stage_no = obj.name.Replace("BtnStage", string.Empty);
            if (stage_no != "09")
            {
                StartCoroutine(SceneMove("Stage" + stage_no, ui.top_fade.FadeIn(2f, 0f)));
            }
            else
            {
                StartCoroutine(SceneMove("Stage09s", ui.top_fade.FadeIn(2f, 0f)));
            }
            btn_home.GetComponent<Collider2D>().enabled = false;
            int i = 0;
            while (i < 7)
            {
                btn_stages[i].GetComponent<Collider2D>().enabled = false;
                i++;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SelectInit();
    }

    private void SelectInit()
    {
        btn_stages[0].SetActive(true);
        for (int i = 0; i < 9; i++)
        {
            // Only the presence of the key counts. For example, ClearStage3 gives i = 2, which
            // shows btn_clear[2] and unlocks btn_stages[3].
            if (PlayerPrefs.HasKey("ClearStage" + (i + 1)))
            {
                btn_clear[i].SetActive(true);
                if (i < 8)
                {
                    btn_stages[i + 1].SetActive(true);
                }
            }
        }
    }

    private void RandomSelectInst()
    {
        int show_rate = PlayerPrefs.GetInt("stselect_showrate", 100);
        // Random.Range with ints excludes 100 and returns 1 to 99. The default rate of 100
        // therefore shows the ad on every visit unless Purchase is Success, and a rate of 50 shows
        // it on 49 of 99.
        if (PlayerPrefs.GetString("Purchase", "Faild") != "Success" && UnityEngine.Random.Range(1, 100) < show_rate)
        {
            AdExtension.Singleton<AdInterstitial>.Instance.StageSelectAdShow();
        }
    }

    protected override IEnumerator Start()
    {
        RandomSelectInst();
        yield return null;
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
    }
}
