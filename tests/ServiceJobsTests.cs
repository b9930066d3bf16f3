using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EscapeSystem;
using Play;
using UnityEngine;
using Xunit;

namespace Escape.Tests
{
    /// <summary>Hints, the store, stage clear, ads, links, settings and the house-ad panel, and their rules.</summary>
    public class ServiceJobsTests : GameTest, IDisposable
    {
        /// <summary>
        /// The game is pointed at a server through this environment variable. WithServer sets it
        /// and always restores the previous value.
        /// </summary>
        const string ServerVar = "ESCAPE_SERVER_URL";
        /// <summary>
        /// Temporary server folders made by Folder during one test. xUnit creates a new instance
        /// for each test, so Dispose only deletes that test's folders.
        /// </summary>
        readonly List<string> folders = new List<string>();

        public void Dispose()
        {
            foreach (string dir in folders)
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Names of the ads currently showing, comma-joined in the manager's order. An empty string
        /// means no ad is shown.
        /// </summary>
        static string Ads { get { return string.Join(",", AdManager.Instance.Showing); } }
        /// <summary>
        /// How many interstitials have been shown so far. Tests compare it before and after a
        /// resume or a button press.
        /// </summary>
        static int Interstitials { get { return AdInterstitial.Instance.InterstitialCount; } }

        static void Press(string handler, string arg = null)
        {
            // Fails the test when the press is refused, and reports the handler, the harness's
            // last error and a description of the scene, so a failed step shows why.
            Assert.True(Game.Press(handler, arg), handler + ": " + Game.LastError + "\n" + Game.Describe());
        }

        /// <summary>Loads a stage and closes its opening text.</summary>
        static void StartStage(string scene = "Stage01")
        {
            Game.Load(scene);
            // Closes the opening text. Without this the opening view's ad set stays up and the
            // stage's buttons are not reached.
            Press("BtnBack");
        }

        static void Resume()
        {
            // Pausing then unpausing stands in for leaving and returning to the app. The
            // interstitial rules in these tests are checked on this resume.
            Game.Pause(true);
            Game.Pause(false);
        }

        /// <summary>Runs body with ESCAPE_SERVER_URL set to url, restoring it after.</summary>
        static void WithServer(string url, Action body)
        {
            // The old value may be null. Passing null back to SetEnvironmentVariable removes the
            // variable, so an unset variable is also restored.
            string old = Environment.GetEnvironmentVariable(ServerVar);
            Environment.SetEnvironmentVariable(ServerVar, url);
            // The finally block restores the value even when an assertion in body throws, so later
            // tests never inherit the URL.
            try { body(); }
            finally { Environment.SetEnvironmentVariable(ServerVar, old); }
        }

        /// <summary>A temp server folder holding the given files; returns its file:// URL.</summary>
        string Folder(params (string name, string text)[] files)
        {
            // The "N" format gives 32 hex digits with no hyphens, which yields a fresh, unique
            // folder name for each call.
            string dir = Path.Combine(Path.GetTempPath(), "escape-" + Guid.NewGuid().ToString("N"));
            // Recorded before the folder is created, so Dispose still removes it if a later write
            // throws.
            folders.Add(dir);
            // File.WriteAllText does not create directories. The hint subfolder is made up front
            // so names such as "hint/a.txt" can be written.
            Directory.CreateDirectory(Path.Combine(dir, "hint"));
            foreach (var f in files)
                File.WriteAllText(Path.Combine(dir, f.name), f.text);
            // The trailing slash lets a relative file name be appended to the base, e.g. the
            // folder URL plus "init_and.php".
            return "file://" + dir + "/";
        }

        /// <summary>A loopback HTTP server that records each request ("METHOD path body") and answers "ok", or never answers.</summary>
        sealed class Listener : IDisposable
        {
            readonly HttpListener http = new HttpListener();
            public readonly List<string> Requests = new List<string>();
            public readonly string Url;

            public Listener(bool answer)
            {
                // Binding to port 0 makes the OS pick a free port. The listener reads that port
                // and then stops, so HttpListener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // HttpListener prefixes must end in a slash. The same string is handed to the game
                // as the server base.
                Url = "http://127.0.0.1:" + port + "/";
                http.Prefixes.Add(Url);
                http.Start();
                // A background thread, so a blocked GetContext never keeps the test process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // Blocks until a request arrives. After Dispose aborts the listener,
                            // this call throws, and the empty catch ends the loop.
                            var ctx = http.GetContext();
                            // Reads the whole request body. A POST to /log.php with body
                            // "clearstage=1" is stored as "POST /log.php clearstage=1".
                            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                            // The lock is needed because the test thread reads Requests while this
                            // thread appends; tests take the same lock.
                            lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + body);
                            // When answer is false, the response is never closed, so the client
                            // waits with no reply. The settings timeout test relies on this.
                            if (!answer) continue;
                            var bytes = System.Text.Encoding.UTF8.GetBytes("ok");
                            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            ctx.Response.Close();
                        }
                    }
                    catch (Exception) { }   // closed
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { http.Abort(); }
        }

        #region jobs

        [Fact]
        public void HintsAreDownloadedAndAVideoUnlocksTheLockedTabsUntilTheNextStageStart()
        {
            // Opening the hint menu shows tab 0 filled with the stage's downloaded first hint.
            StartStage();
            var hint = Manager.ui.hint;
            Press("BtnHintMenuShow");
            Assert.True(hint.obj.activeInHierarchy && hint.hint_view[0].activeInHierarchy, Game.Describe());
            Assert.Equal("Placeholder hint 1 for stage 01.", hint.hint_label[0].text);

            // Hint 2 is locked, so pressing its tab opens the video window instead of the tab.
            // Declining goes back to tab 0.
            Press("BtnHint2");
            Assert.True(hint.movie_window.activeInHierarchy && !hint.hint_view[1].activeSelf, Game.Describe());
            Press("BtnHintNo");
            Assert.True(hint.hint_view[0].activeSelf && !hint.movie_window.activeSelf, Game.Describe());

            Press("BtnAnswer");
            // The hint stays "lock" while the video plays. Only after the 3 seconds of play time
            // pass does it become "unlock" and the answer tab open.
            Press("BtnHintYes");                       // the video plays for 3 s
            Assert.Equal("lock", PlayerPrefs.GetString("Hint1"));
            Game.Wait(3f);
            Assert.Equal("unlock", PlayerPrefs.GetString("Hint1"));
            Assert.True(hint.hint_view[2].activeInHierarchy && !hint.movie_window.activeSelf, Game.Describe());
            Assert.Equal("Placeholder answer for stage 01.", hint.hint_label[2].text);
            Press("BtnHint2");
            Assert.True(hint.hint_view[1].activeInHierarchy, Game.Describe());
            Assert.Equal("Placeholder hint 2 for stage 01.", hint.hint_label[1].text);
            Press("BtnHintMenuClose");
            Assert.False(hint.obj.activeSelf);

            // Starting the stage again resets Hint1 to "lock", so the answer tab asks for a video
            // once more.
            StartStage();
            Assert.Equal("lock", PlayerPrefs.GetString("Hint1"));
            Press("BtnHintMenuShow");
            Press("BtnAnswer");
            Assert.True(Manager.ui.hint.movie_window.activeInHierarchy, Game.Describe());
            NoErrors();
        }

        [Fact]
        public void RemoveAdsFailsUnpaidThenAPaidPurchaseRemovesAdsAndIsHonouredAtTheNextStage()
        {
            StartStage();
            var ui = Manager.ui;
            Press("BtnMenuShow");
            // Buying while unpaid shows error text 0 and writes no Purchase key. After the store
            // closes, the open menu's ad set remains.
            Press("BtnPurchase");
            Assert.True(ui.iap.window_error.activeInHierarchy && ui.iap.error_texts[0].activeSelf, Game.Describe());
            Assert.False(PlayerPrefs.HasKey("Purchase"));
            Press("BtnIAPClose");
            Assert.False(ui.iap.obj.activeSelf);
            Assert.Equal("レクタングル", Ads);

            // Makes the store report a paid purchase. It succeeds, saves "Success", unlocks the
            // hints and hides every purchase, restore and banner object.
            IAPSystem.SetPaidForTest(true);
            Press("BtnPurchase");
            Assert.Equal("Success", PlayerPrefs.GetString("Purchase"));
            Assert.Equal("unlock", PlayerPrefs.GetString("Hint1"));
            Assert.True(ui.iap.window_thanks.activeInHierarchy && !ui.iap.window_error.activeSelf, Game.Describe());
            Assert.All(ui.btn_purchase.Concat(ui.btn_restore).Concat(ui.purchase_banner), b => Assert.False(b.activeSelf));
            Press("BtnIAPClose");
            Press("BtnMenuClose");
            // With the purchase saved and the menu closed, no ad is shown.
            Assert.Equal("", Ads);
            Press("BtnHintMenuShow");
            Press("BtnAnswer");
            Assert.True(ui.hint.hint_view[2].activeInHierarchy, Game.Describe());
            Press("BtnHintMenuClose");

            // The store is unpaid again, yet the saved Purchase key still applies at Stage02: its
            // hint is unlocked, no ads show, and a resume shows no interstitial.
            IAPSystem.SetPaidForTest(false);
            StartStage("Stage02");
            ui = Manager.ui;
            Assert.Equal("unlock", PlayerPrefs.GetString("Hint2"));
            Assert.Equal("", Ads);
            Assert.All(ui.btn_purchase, b => Assert.False(b.activeSelf));
            Resume();
            Assert.Equal(0, Interstitials);
            NoErrors();
        }

        [Fact]
        public void StageClearSavesPostsShowsTheClearScreenThenShareAndNextLoadsTheNextStage()
        {
            StartStage();
            // Gives the needed item, then tapping the object starts the clear event. The two
            // BtnBack presses step through its two parts.
            Manager.ItemGet("item_usemono_01");
            Assert.True(Game.Tap("Sc00_Usemono_01"));  // the clear event
            Press("BtnBack");                          // its second part
            // The server is set only around the last press, because StageClear saves progress and
            // posts the clear log at that point.
            using (var server = new Listener(true))
                WithServer(server.Url, () =>
                {
                    Press("BtnBack");                  // StageClear
                    var clear = Manager.ui.clear;
                    Assert.True(clear.obj.activeInHierarchy && clear.btn_clear.GetComponent<Collider2D>().enabled, Game.Describe());
                    Assert.Contains("stage_clear", AudioController.Played);
                    Assert.Equal("Clear", PlayerPrefs.GetString("ClearStage1"));
                    Assert.Equal(1, PlayerPrefs.GetInt("LastStage"));
                    // Locked because the listener thread writes the list.
                    lock (server.Requests) Assert.Contains("POST /log.php clearstage=1", server.Requests);
                });

            // The clear button moves to the joint screen, which carries the rectangle ad. BtnNext
            // then loads the next stage.
            Press("BtnClear");
            Assert.True(Manager.ui.joint.obj.activeInHierarchy && !Manager.ui.clear.obj.activeSelf, Game.Describe());
            Assert.Equal("レクタングル", Ads);
            Press("BtnNext");
            Assert.Equal("Stage02", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Fact]
        public void BannersAndRectanglesFollowTheScreensAndTheInterstitialShowsOnResume()
        {
            Game.Load("Stage01");
            // Each screen has its own ad set. The opening text, the stage view, the menu and the
            // hint menu each show different names.
            Assert.Equal("上段バナー,下段バナーUP", Ads);   // the opening text's view
            Press("BtnBack");
            Assert.Equal("上段バナー,下段バナー", Ads);
            Press("BtnMenuShow");
            Assert.Equal("レクタングル", Ads);
            // Resuming while a panel is open shows no interstitial. After the panels close, the
            // next resume shows one.
            Resume();                                  // a panel is open: no interstitial
            Assert.Equal(0, Interstitials);
            Press("BtnMenuClose");
            Assert.Equal("上段バナー,下段バナー", Ads);
            Press("BtnHintMenuShow");
            Assert.Equal("上段レクタングル", Ads);
            Press("BtnHintMenuClose");
            Assert.Equal("上段バナー,下段バナー", Ads);
            Resume();
            Assert.Equal(1, Interstitials);
            Press("BtnMenuShow");
            // The more-apps button also shows an interstitial, which takes the count to 2.
            Press("BtnMoreApp");
            Assert.Equal(2, Interstitials);
            NoErrors();
        }

        [Fact]
        public void EachLinkOpensItsUrlAndExcludesTheNextInterstitial()
        {
            StartStage();
            var expected = new Dictionary<string, string>
            {
                ["PreReview"] = "https://example.invalid/review",
                ["PreReport"] = "mailto:support@mail.example?subject=%e3%81%86%e3%81%9b%e3%82%82%e3%81%ae%ef%bc%92%ef%bc%9a%e4%b8%8d%e5%85%b7%e5%90%88%e5%a0%b1%e5%91%8averandroid_103",
                ["PreAsobi"] = "https://play.google.com/store/apps/details?id=jp.example.usemono",
                ["PreTwitter"] = "http://links.example/twitter",
            };
            // Each link opens its URL and excludes the following resume's interstitial, so the
            // count stays 0 through all four.
            foreach (var kv in expected)
            {
                Press("BtnMenuShow");                  // the links sit in the menu
                Press(kv.Key);
                Assert.Equal(kv.Value, EngineHost.OpenedUrls.Last());
                Press("BtnMenuClose");
                Resume();
                Assert.Equal(0, Interstitials);
            }
            // The review link records that a review was offered.
            Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
            // The last exclusion was used by the loop's final resume, so this resume shows an
            // interstitial.
            Resume();                                  // the exclusion was used up
            Assert.Equal(1, Interstitials);
            Press("BtnMenuShow");
            Press("BtnStamp");
            Assert.Equal("https://line.me/S/sticker/4563311", EngineHost.OpenedUrls.Last());
            NoErrors();
        }

        [Fact]
        public void SettingsXmlSetsTheValuesAndACheckedFetchWithinAMinuteIsSkipped()
        {
            // {0} fills the review URL, and {1} fills both tool_top and hint_mode, so one number
            // checks both fields.
            string xml = "<settings><reviewurl>{0}</reviewurl><game><tool_top>{1}</tool_top><tool_bottom>3</tool_bottom>"
                + "<tool_bottom_ipad>4</tool_bottom_ipad><hint_mode>{1}</hint_mode></game></settings>";
            string first = Folder(("init_and.php", string.Format(xml, "https://review.example/a", 1)));
            string second = Folder(("init_and.php", string.Format(xml, "https://review.example/b", 2)));
            // A first fetch with the check on still loads. Fetching again with the check on,
            // within a minute, is skipped and keeps URL a. With the check off, URL b and hint_mode
            // 2 are loaded.
            WithServer(first, () => LoadSettings(true));
            Assert.Equal("https://review.example/a", Act.ActData.GetString("reviewurl"));
            Assert.Equal(1, Act.ActData.GetInt("tool_top"));
            Assert.Equal(3, Act.ActData.GetInt("tool_bottom"));
            Assert.Equal(4, Act.ActData.GetInt("tool_bottom_ipad"));
            Assert.Equal(1, Act.ActData.GetInt("hint_mode"));

            WithServer(second, () => LoadSettings(true));  // fetched less than a minute ago
            Assert.Equal("https://review.example/a", Act.ActData.GetString("reviewurl"));
            WithServer(second, () => LoadSettings(false));
            Assert.Equal("https://review.example/b", Act.ActData.GetString("reviewurl"));
            Assert.Equal(2, Act.ActData.GetInt("hint_mode"));
            NoErrors();
        }

        static void LoadSettings(bool check, float seconds = 1f)
        {
            // A temporary host runs the loading coroutine, and Wait advances game time so the
            // coroutine can finish. The host is destroyed afterwards so hosts don't pile up across
            // calls.
            var host = new GameObject("SettingsHost").AddComponent<BootHost>();
            host.StartCoroutine(LoadXmlUtility.ILoad(check));
            Game.Wait(seconds);
            UnityEngine.Object.Destroy(host.gameObject);
        }

        /// <summary>The house-ad panel on its own: a UI camera, the panel's frame and its sprite (screen box 0..300 x 100..500).</summary>
        static NGUIActPackage HousePanel()
        {
            // A UI camera is needed for NGUI input on the panel.
            new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
            var go = new GameObject("ActPackage");
            // The object starts inactive, so the panel's Awake is delayed until activation. By
            // then its frame and sprite fields are already set.
            go.SetActive(false);
            var panel = go.AddComponent<NGUIActPackage>();
            var frame = new GameObject("Frame");
            frame.transform.SetParent(go.transform, false);
            var sprite = new GameObject("Sprite").AddComponent<UI2DSprite>();
            // Centred at (150, 300) with a 300 by 400 box, the sprite spans x 0..300 and y
            // 100..500.
            sprite.transform.position = new Vector3(150, 300, 0);
            sprite.gameObject.AddComponent<Collider2D>().size = new Vector2(300, 400);
            // SceneBuilder.Set assigns the panel's fields by name; SceneBuilder.Get reads them
            // back.
            SceneBuilder.Set(panel, "frame", frame);
            SceneBuilder.Set(panel, "sprite", sprite);
            go.SetActive(true);
            return panel;
        }

        [Fact]
        public void HousePanelLoadsItsPageInTheSpriteBoxAndShowsAndCloses()
        {
            var panel = HousePanel();
            var web = panel.GetComponent<WebViewObject>();
            var frame = (GameObject)SceneBuilder.Get(panel, "frame");
            // The frame stays hidden until Display is called.
            Assert.False(frame.activeSelf);
            // The page sits beside the game's folder on the server (the stored id is not decoded here).
            WithServer("http://127.0.0.1:9/usemono2/", () => Assert.True(panel.EnableDisplay()));
            // The page is reached under the server's host, beside the game's folder, with fid, os,
            // version and an empty unique_id in the query.
            Assert.Equal("http://127.0.0.1:9/api/escape/actpackage.php?fid=10250&os=android&version=103&unique_id=", web.Url);
            // Left 0 and bottom 100 equal the sprite box's left and lower edges. Top and right are
            // counted from the far screen edges to the box's 500 and 300 edges.
            Assert.Equal((0, 834, 450, 100), (web.MarginLeft, web.MarginTop, web.MarginRight, web.MarginBottom));
            // Display shows the frame and the web view and sets ViewStat. Close hides both, and
            // LoadUniWebView shows them again.
            panel.Display();
            Assert.True(frame.activeSelf && web.Visible && panel.ViewStat);
            panel.Close();
            Assert.False(frame.activeSelf || web.Visible);
            panel.LoadUniWebView();
            Assert.True(frame.activeSelf && web.Visible);
            NoErrors();
        }

        #endregion

        #region rules

        [Fact]
        public void HintText_SplitsOnTheTagsAndFullWidthEquals_SkipsCommentsAndShortChunks_FailedDownloadChangesNothing()
        {
            string url = Folder(
                ("hint/a.txt", "hint_01＝line one0x0Aline two\r\n// a note\r\nanswer_01＝ans＝dropped\nz\n\nhint_05＝five\n"),
                ("hint/b.txt", "hint_07=half-width sign\n"));
            var dl = new GameObject("HintTextDL").AddComponent<HintTextDL>();
            // Sets the separators the downloaded text is cut on into chunks.
            SceneBuilder.Set(dl, "splittags", new List<string> { "\r\n", "\n" });
            WithServer(url, () =>
            {
                dl.Init(1, "a");
                Game.Wait(0.1f);
                Assert.Equal("line one\nline two", dl.GetData("hint"));
                Assert.Equal("ans", dl.GetData("answer"));
                Assert.Equal("five", dl.GetData("hint", 5));
                // An index with no entry returns "None".
                Assert.Equal("None", dl.GetData("hint", 2));
                // A missing file fails to download and leaves the loaded hints as they were.
                dl.Init(1, "missing");
                Game.Wait(0.1f);
                Assert.Equal("line one\nline two", dl.GetData("hint"));
                dl.Init(1, "b");                       // no ＝: the stage's loaded hint stays
                Game.Wait(0.1f);
                Assert.Equal("line one\nline two", dl.GetData("hint"));
                Assert.Equal("None", dl.GetData("hint", 7));
            });
            NoErrors();
        }

        [Theory]
        [InlineData("Stage08", "BtnNext", "Result")]
        [InlineData("Stage02", "BtnRetry", "Stage02")]
        [InlineData("Stage02", "BtnStart", "Opening")]
        [InlineData("Stage02", "BtnStageSelect", "Select")]
        public void SceneMove_NamesLoadTheirScenes(string from, string handler, string expected)
        {
            Game.Load(from);
            // The old Manager is kept to prove that a new scene replaced it, not just renamed it.
            var before = Manager;
            Press("BtnMenuShow");                      // a stage's scene buttons sit in the menu
            Press(handler);
            Assert.Equal(expected, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.NotSame(before, Manager);
            NoErrors();
        }

        [Fact]
        public void StoreResults_RestoreShowsNoneOrThanks_RetryAfterNoneBuysAgain_TitleCloseCloses()
        {
            StartStage();
            var iap = Manager.ui.iap;
            // Summarises the store's state as a string. For example, an open store with
            // error_texts[2] active reads "open error2", and an open store with the thanks window
            // reads "open thanks".
            Func<string> window = () => (iap.obj.activeInHierarchy ? "open" : "closed") + (iap.window_thanks.activeSelf ? " thanks" : "")
                + (iap.window_error.activeSelf ? " error" + string.Concat(iap.error_texts.Select((e, i) => e.activeSelf ? i.ToString() : "")) : "");
            Press("BtnMenuShow");
            // Restoring while unpaid shows error 2. Retrying the purchase from there shows error
            // 0, and the title's close button closes the store without saving.
            Press("BtnRestore");
            Assert.Equal("open error2", window());      // none
            Press("BtnPurchaseRetry");
            Assert.Equal("open error0", window());      // purchase_faild
            Press("BtnTitleIAPClose");
            Assert.Equal("closed", window());
            Assert.False(PlayerPrefs.HasKey("Purchase"));

            IAPSystem.SetPaidForTest(true);
            // A paid restore shows thanks, saves "Success", unlocks the hints and hides the
            // restore buttons.
            Press("BtnRestore");
            Assert.Equal("open thanks", window());      // success
            Assert.Equal("Success", PlayerPrefs.GetString("Purchase"));
            Assert.Equal("unlock", PlayerPrefs.GetString("Hint1"));
            Assert.All(Manager.ui.btn_restore, b => Assert.False(b.activeSelf));
            NoErrors();
        }

        [Fact]
        public void Press_ReachesOnlyAButtonsHandler_OpantsuIsRefusedAndThePurchaseStaysUnpaid()
        {
            StartStage();
            // A handler wired to no button here is refused with this error, and no purchase or ad
            // state changes.
            Assert.False(Game.Press("Opantsu"));
            Assert.Equal("no button wired to Opantsu here", Game.LastError);
            Assert.False(PlayerPrefs.HasKey("Purchase"));
            Assert.Equal("上段バナー,下段バナー", Ads);
        }

        [Fact]
        public void Review_NoInterstitialOnResumeOutsideAStage_OpensTheSettingsUrlAgainOnceRecorded()
        {
            WithServer(Folder(("init_and.php", "<settings><reviewurl>https://review.example/c</reviewurl></settings>")), () => LoadSettings(false));
            // The Select scene is not a stage, so a resume shows no interstitial.
            Game.Load("Select");
            int shown = Interstitials;
            Resume();
            Assert.Equal(shown, Interstitials);
            // The first review press records the review. The second still opens the settings URL,
            // so it is opened twice.
            Press("PreReview");   // the first is recorded
            Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
            Press("PreReview");
            Assert.Equal(2, EngineHost.OpenedUrls.Count(u => u == "https://review.example/c"));
            NoErrors();
        }

        [Fact]
        public void Settings_BadXmlOrATimeoutKeepTheValues()
        {
            string xml = "<settings><reviewurl>{0}</reviewurl><game><hint_mode>{1}</hint_mode></game></settings>";
            WithServer(Folder(("init_and.php", string.Format(xml, "https://review.example/a", 1))), () => LoadSettings(false));
            // Removing </game> makes the XML malformed, so the loaded values stay from the first
            // fetch.
            WithServer(Folder(("init_and.php", string.Format(xml, "https://review.example/bad", 2).Replace("</game>", ""))), () => LoadSettings(false));
            Assert.Equal("https://review.example/a", Act.ActData.GetString("reviewurl"));
            Assert.Equal(1, Act.ActData.GetInt("hint_mode"));
            // This server never answers, and the 11 seconds of waiting end in a timeout. The flag
            // is set and the values are kept.
            using (var server = new Listener(false))
                WithServer(server.Url, () => LoadSettings(false, 11f));
            Assert.True(LoadXmlUtility.IsTimeout);
            Assert.Equal("https://review.example/a", Act.ActData.GetString("reviewurl"));
            NoErrors();
        }

        [Fact]
        public void HousePanel_ARateOfOneIsNeverShown_AndDisplayDoesNothingThen()
        {
            // With a rate of 1, EnableDisplay refuses, the sprite's collider is disabled and no
            // URL is set. Display then leaves ViewStat false.
            PlayerPrefs.SetInt("actadrate", 1);
            var panel = HousePanel();
            Assert.False(panel.EnableDisplay());
            Assert.False(((UIBasicSprite)SceneBuilder.Get(panel, "sprite")).GetComponent<Collider2D>().enabled);
            Assert.Null(panel.GetComponent<WebViewObject>().Url);
            panel.Display();
            Assert.False(panel.ViewStat);
            NoErrors();
        }

        #endregion
    }
}
