/*
 * Runs the ending scene on top of GameManager. Start records a flag in PlayerPrefs, initialises
 * the UI, plays music, runs the top fade's FadeOut and then shows the result panel. The public
 * methods are button handlers that show or hide the result, review, social and credit objects, or
 * record which ending button was chosen. Three base hooks are overridden with empty bodies, so the
 * scene does nothing for them.
 */
using System.Collections;
using UnityEngine;

public class EndingManager : GameManager
{
    private UI_Fade top_fade;

    private UI_Fade bottom_fade;

    public GameObject select_end_obj;

    public GameObject select_btn_frame;

    private int ending_flg;

    public GameObject result_obj;

    public GameObject result_thanks;

    public GameObject[] result_endings;

    public GameObject btn_home;

    public GameObject result_review;

    public GameObject result_sns;

    public GameObject btn_credit;

    public GameObject credit_obj;

    protected override void Awake()
    {
        base.Awake();
    }

    private IEnumerator Event_0101()
    {
        yield return null;
    }

    private IEnumerator EndingShow()
    {
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending", 0);
        AudioController.PlayMusic("ending_select");
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string name3d = string.Empty;
        string name2d = string.Empty;
        if (obj3d != null)
        {
            name3d = obj3d.name;
        }
        if (obj2d != null)
        {
            name2d = obj2d.name;
        }
    }

    public override void LocationEvent(int screen_num)
    {
    }

    /// <summary>
    /// Empty override: the back button does nothing in this scene, because the base implementation
    /// is not called.
    /// </summary>
    public override void BackBtnAction()
    {
    }

    private IEnumerator ResultShow()
    {
        PlayerPrefs.SetString("CheckEnding", "true");
        EventMode(true);
        result_obj.SetActive(true);
        // The review, social and home buttons appear only after four seconds of scaled time, so
        // the result panel is shown alone first.
        yield return new WaitForSeconds(4f);
        result_review.SetActive(true);
        result_sns.SetActive(true);
        btn_home.SetActive(true);
    }

    private IEnumerator SelectEnding()
    {
        EventMode(true);
        yield return new WaitForSeconds(0.5f);
        select_end_obj.SetActive(true);
        yield return new WaitForSeconds(2f);
        select_btn_frame.SetActive(true);
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // Clears text_gimmic only after the base tap handling has run.
        text_gimmic.Clear();
    }

    protected override IEnumerator Start()
    {
        // The value stored is the text true, not an int, so it is read back as a string.
        PlayerPrefs.SetString("ending_flg", "true");
        ui.InitUI();
        yield return new WaitForSeconds(1f);
        AudioController.PlayMusic("ed4");
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
        yield return new WaitForSeconds(1f);
        // Set only after the fade sequence and both waits have finished, just before the result
        // panel appears.
        ads_limiter = true;
        result_obj.SetActive(true);
    }

    protected override void StageUpdate()
    {
    }

    public void ResultClose()
    {
        result_obj.SetActive(false);
    }

    public void ReviewClose()
    {
        result_review.SetActive(false);
        result_thanks.SetActive(false);
        result_sns.SetActive(false);
    }

    public void SelectEnding_01()
    {
        ending_flg = 1;
    }

    public void SelectEnding_02()
    {
        ending_flg = 2;
    }

    public void BtnCreditShow()
    {
        credit_obj.SetActive(true);
    }

    public void BtnCreditClose()
    {
        credit_obj.SetActive(false);
    }
}
