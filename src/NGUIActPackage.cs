/*
 * Shows an ad web page in a frame placed over an NGUI sprite. Awake hides the frame, reads a
 * display rate and a package name from PlayerPrefs, and creates the install checker and web view.
 * When EnableDisplay decides to show the ad, it fits the web view to the sprite's screen rectangle
 * and loads the page, which sets isinit. Display and Close act only after that load succeeded, and
 * they show or hide the frame and web view together through ViewStat.
 */
using System;
using System.Text;
using UnityEngine;
using AdExtension;

public class NGUIActPackage : MonoBehaviour 
{
    public delegate void UniWebComplete(bool success);

    [SerializeField]
    private GameObject frame;
    [SerializeField]
    private UIBasicSprite sprite;

    private bool view_stat;
    private bool autoshow;
    private int rate;
    private string installed;
    private InstallCheckPlugin ic;
    private WebViewObject webviewobj;
    private UniWebView uniwebview;
    private string errmessage;
    private Collider2D spritecoll2d;
    private bool isinit;

    private UniWebViewEdgeInsets insets;
    public UniWebComplete OnUniWebComplete;

    /// <summary>
    /// The getter reads only the frame's state; the setter keeps the frame and the web view in
    /// step.
    /// </summary>
    public bool ViewStat
    {
        get { return frame.activeSelf; }
        set
        {
            frame.SetActive(value);
            if (webviewobj != null)
            {
                webviewobj.SetVisibility(value);
            }
        }
    }

    private void Awake()
    {
        errmessage = string.Empty;
        if (frame.activeSelf)
            frame.SetActive(false);

        // With the default rate of 10, the random draw in EnableDisplay always passes.
        rate = PlayerPrefs.GetInt("actadrate", 10);
        installed = PlayerPrefs.GetString("actadpackage", string.Empty);
        ic = gameObject.AddComponent<InstallCheckPlugin>();
        spritecoll2d = sprite.GetComponent<Collider2D>();

        if (webviewobj == null)
        {
            webviewobj = gameObject.AddComponent<WebViewObject>();
            webviewobj.Init((msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            }, false, string.Empty, null, null, true);
        }
    }

    private static Action<string> re;

    void Start()
    {
    }

    public bool EnableDisplay()
    {
        // Integer Random.Range excludes its upper bound, so it returns 1 to 9. With rate 3, only
        // draws of 1 and 2 pass, about 2 times in 9.
        if (AdUtility.IsAd && !ic.isInstalled(installed)
            && (UnityEngine.Random.Range(1, 10) < rate))
        {
            SetUniWebViewMargin();
            Debug.Log("ActAd: Display OK");
            return true;
        }
        else
        {
            Debug.Log("ActAd: dont Displayed");
            // The sprite's collider is disabled on both paths, here and in SetUniWebViewMargin.
            spritecoll2d.enabled = false;
        }
        return false;
    }

    public void Display()
    {
        if (!isinit)
        {
            AdDebug.LogWarning("ActPackage--->Init Err!!");
            return;
        }

        Debug.Log("ActPackage--->Display start!!!!!!!");

        ViewStat = true;
    }

    public void Close()
    {
        if (!isinit)
        {
            AdDebug.LogWarning("ActPackage--->Init Err!!");
            return;
        }

        Debug.Log("ActPackage--->Close start!!!!!!!");
        ViewStat = false;
    }

    void SetUniWebViewMargin()
    {
        // Margins are pixel distances from each screen edge. For example, a sprite spanning x 100
        // to 500 on a 1080-wide screen gives left 100 and right 580.
        Vector3 min = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.min);
        Vector3 max = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.max);

        int left = (int)min.x;
        int bottom = (int)min.y;
        int right = Screen.width - (int)max.x;
        int top = Screen.height - (int)max.y;

        spritecoll2d.enabled = false;
        webviewobj.SetMargins(left, top, right, bottom);

        // isinit records only whether LoadURLWithData threw; Display and Close do nothing while it
        // is false.
        try
        {
            webviewobj.LoadURLWithData(GetAccessURL());
            isinit = true;
        }
        catch (Exception)
        {
            isinit = false;
        }
    }

    private string GetAccessURL()
    {
       string activity_device_id = "10250";
       string url = PublicMethod.StringBuild( 
                                          ServerExamination.BaseURL.TrimEnd('/').Replace("usemono2",string.Empty),
                                         "api/escape/actpackage.php",
                                         "?fid=", activity_device_id,
                                         "&os=", "android",
                                         "&version=", "103",
                                         "&unique_id=", Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
      
       // The URL is cut before unique_id so that value is left out of the log.
       int cut = url.IndexOf("&unique_id=");
       string logurl = cut >= 0 ? url.Substring(0, cut) : url;
       Debug.Log("ActWebViewURL------>URL：" + logurl);
       return url;
    }

    public void LoadUniWebView()
    {
        ViewStat = true;
    }

    public void Reload()
    {
    }
}
