/*
 * Drives real scenes through the Play.Game host: load a scene, press handlers or tap objects,
 * sometimes let time pass with Game.Wait, then read back UI state, item slots, the audio record
 * and PlayerPrefs. The helpers at the top turn toolbar state into plain strings, such as the
 * location label or the list of visible move buttons, so each assertion compares simple values.
 * Content hooks scene builds, so it must run before Game.Load. Open leaves a stage at its first
 * screen. Do acts without the host's settling, for tests that time a fade or scroll themselves.
 * Most tests end with NoErrors, which checks the engine log.
 */
using System.Linq;
using System.Threading;
using Play;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Escape.Tests
{
    /// <summary>Opening, Select and Result, the moves, views, text, items and menu of a stage, and the rules under them.</summary>
    public class SceneJobsTests : GameTest
    {
        /// <summary>
        /// Read fresh on every use through Manager, so it follows the manager of whichever scene is
        /// loaded at the time.
        /// </summary>
        static UI_Toolbar Tool { get { return Manager.ui.tool; } }
        /// <summary>
        /// The text frame's label; the scene data's lines read like "Opening 0", and the tests
        /// compare against those strings.
        /// </summary>
        static string Label { get { return Manager.ui.text.text_labels.text; } }
        static string Scene { get { return SceneManager.GetActiveScene().name; } }
        /// <summary>
        /// A null object counts as hidden, and activeInHierarchy also treats a child under an
        /// inactive parent as hidden; tests use activeSelf where an object's own flag is what
        /// matters.
        /// </summary>
        static bool Shown(GameObject go) { return go != null && go.activeInHierarchy; }
        /// <summary>
        /// A view counts as open when it sits at the Built.Up anchor's position; closing moves it
        /// back to its home position. Vector3 == is Unity's approximate comparison.
        /// </summary>
        static bool OnUp(string view) { return Game.Built.Views[view].transform.position == Game.Built.Up.transform.position; }
        /// <summary>
        /// Null while the location frame is hidden, as when a close-up view is open; otherwise the
        /// label, e.g. "Screen 2".
        /// </summary>
        static string Location { get { return Shown(Tool.top.location_frame) ? Tool.top.location_label.text : null; } }

        /// <summary>
        /// Visible move buttons in the fixed order left, right, center, joined by spaces; with only
        /// the right button shown this gives "right", and with none it gives "".
        /// </summary>
        static string Moves()
        {
            var m = Tool.move;
            return string.Join(" ", new[] { ("left", m.btn_left), ("right", m.btn_right), ("center", m.btn_center) }
                .Where(b => Shown(b.Item2)).Select(b => b.Item1));
        }

        /// <summary>
        /// Each tag code is added with an empty target, which is enough for gimmick tags such as
        /// "stop_bgm" or face codes that name no word in the line.
        /// </summary>
        static TextParameter Line(string text, params string[] tags)
        {
            var p = Scenes.Line(text);
            foreach (string t in tags)
                p.tags.Add(new TextTag { tag_code = t, target = "" });
            return p;
        }

        /// <summary>Replaces this text event in every scene built from now on.</summary>
        static void Content(string name, params TextParameter[] lines)
        {
            var ev = new TextEvent { event_name = name };
            ev.parameters.AddRange(lines);
            // The End entry follows the given lines, so the event stops right after the last one
            // and the tests see the Back button there.
            ev.parameters.Add(new TextParameter { character = SelectCharacter.End });
            // The hook fires on each build, so Content must come before Game.Load; TextGimmicTags
            // registers one hook per event name.
            EngineHost.SceneBuilt += s => Game.Built.SetText(ev);
        }

        /// <summary>Loads a scene and closes its opening text, if any.</summary>
        static void Open(string scene)
        {
            Game.Load(scene);
            // Only a shown Back button is pressed; a stage whose opening text still offers Tap
            // stays as loaded.
            if (Shown(Tool.action.btn_back))
                Assert.True(Game.Press("BtnBack"), Game.LastError);
        }

        /// <summary>Presses a button (its handler) or taps an object, without letting the game settle.</summary>
        static void Do(string action)
        {
            // The name must be a public parameterless BtnManager method, since Invoke gets no
            // arguments; an unknown name makes GetMethod return null and the Invoke call throw.
            // Any name without the "Btn" prefix is tapped instead.
            if (action.StartsWith("Btn")) typeof(BtnManager).GetMethod(action).Invoke(Game.Built.Btn, null);
            else Assert.True(EngineHost.TapObject(action), action);
        }

        #region jobs

        [Fact]
        public void Opening_FadesIn_PlaysTitleAndText_BackLoadsStage01()
        {
            Game.Load("Opening");
            // Captured right after loading, so a failing assertion reports the state at load
            // rather than a later one.
            string seen = Game.Describe();
            Assert.Equal("title", AudioController.Music);
            // An alpha below 0.01 means the fade-in has already ended by the time Load returns.
            Assert.True(Manager.ui.top_fade.GetComponent<UIWidget>().alpha < 0.01f, seen);
            Assert.Equal("TextUp", Manager.up_screen.now_up);
            Assert.Equal("Opening 0", Label);
            Assert.True(Shown(Tool.action.btn_back) && !Shown(Tool.action.btn_tap), seen);
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.Equal("Stage01", Scene);
            NoErrors();
        }

        [Fact]
        public void Select_ClearedStagesShowBadgeAndNextButton_StageButtonLoadsStage()
        {
            // Clearing stage 1 unlocks stage 2 only: badge 01 and button 02 show, while badge 02
            // and button 03 stay hidden.
            PlayerPrefs.SetString("ClearStage1", "Clear");
            Game.Load("Select");
            Assert.True(Shown(EngineHost.Find("ClearBadge01")));
            Assert.False(Shown(EngineHost.Find("ClearBadge02")));
            Assert.True(Shown(EngineHost.Find("BtnStage02")));
            Assert.False(Shown(EngineHost.Find("BtnStage03")));
            // With no purchase, loading Select counts exactly one interstitial; compare
            // Select_NoInterstitialOncePurchased.
            Assert.Equal(1, AdInterstitial.Instance.InterstitialCount);
            Assert.False(Game.Press("BtnStage", "3"));   // still locked
            Assert.True(Game.Press("BtnStage", "2"), Game.LastError);
            Assert.Equal("Stage02", Scene);
            NoErrors();
        }

        [Fact]
        public void Result_ShowsResultsWithEndingMusic_PanelsOpenAndClose()
        {
            Game.Load("Result");
            // Result runs an EndingManager, so the cast gives access to its result, review, SNS,
            // thanks and credit panels.
            var e = (EndingManager)Manager;
            Assert.Equal("ed4", AudioController.Music);
            Assert.True(Shown(e.result_obj), Game.Describe());
            // Loading Result alone stores ending_flg as "true".
            Assert.Equal("true", PlayerPrefs.GetString("ending_flg"));
            Assert.False(Game.Press("ReviewClose"));  // the review panel never shows by itself
            Assert.True(Shown(e.result_obj) && !Shown(e.result_review) && !Shown(e.result_sns) && !Shown(e.result_thanks));
            Assert.True(Game.Press("ResultClose"));
            Assert.False(Shown(e.result_obj));
            Assert.True(Game.Press("BtnCreditShow"));
            Assert.True(Shown(e.credit_obj));
            Assert.True(Game.Press("BtnCreditClose"));
            Assert.False(Shown(e.credit_obj));
            NoErrors();
        }

        [Fact]
        public void Move_LeftAndRight_LabelAndButtonsFollow()
        {
            Open("Stage04");
            // Stage04 opens on screen 2, where only the right button is shown.
            Assert.Equal("Screen 2", Location);
            Assert.Equal("right", Moves());
            // Cleared so the assertion below sees only this move's sound.
            AudioController.Played.Clear();
            Assert.True(Game.Press("BtnMoveRight"), Game.LastError);
            Assert.Equal("Screen 3", Location);
            Assert.Equal("left", Moves());
            Assert.Contains("btn_move_01", AudioController.Played);
            // Screen 3 has no right button, so Press finds nothing and returns false.
            Assert.False(Game.Press("BtnMoveRight"));
            Assert.True(Game.Press("BtnMoveLeft"), Game.LastError);
            Assert.Equal("Screen 2", Location);
            NoErrors();
        }

        [Fact]
        public void CloseUp_TapOpensView_BagOpens_BackPutsItBack()
        {
            Open("Stage01");
            // Index 0 is the opened object and index 1 the closed one: tapping Close shows 0 and
            // hides 1, and Back swaps them again.
            var bag = Manager.up_screen.sc00_bag_open;
            Assert.True(Game.Tap("Sc00_Bag"));
            Assert.Equal("Sc00_Bag", Manager.up_screen.now_up);
            Assert.True(OnUp("Sc00_Bag"));
            // The location frame hides while a close-up view is up.
            Assert.Null(Location);
            Assert.True(Game.Press("BtnTap"), Game.LastError);   // the bag's event text has a second line
            Assert.False(((Manager01)Manager).event_block.activeSelf);   // its event_block tag lifts the block
            AudioController.Played.Clear();
            Assert.True(Game.Tap("Sc00_Bag_Close"));
            Assert.True(bag[0].activeSelf && !bag[1].activeSelf);
            Assert.Contains("open_01", AudioController.Played);
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            // An empty now_up means no view is open.
            Assert.Equal("", Manager.up_screen.now_up);
            Assert.False(OnUp("Sc00_Bag"));
            Assert.Equal("Screen 0", Location);
            Assert.True(!bag[0].activeSelf && bag[1].activeSelf);
            NoErrors();
        }

        [Fact]
        public void TapWhileTheEventTextRuns_IsRefused_TapAndBackGoOn()
        {
            Open("Stage01");
            Assert.True(Game.Tap("Sc00_Bag"));
            string first = Label;
            // Run reports a refusal through the out string rather than failing, and the message is
            // compared word for word below.
            Game.Run("tap Sc00_Bag_Close", out string error);
            Assert.Equal("the screen is blocked now (a text, window or event is on); Sc00_Bag_Close is not tapped", error);
            // The unchanged label shows that the refused tap did not advance the text either.
            Assert.Equal(first, Label);
            Assert.True(Game.Press("BtnTap"), Game.LastError);
            Assert.NotEqual(first, Label);
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.Equal("", Manager.up_screen.now_up);
            NoErrors();
        }

        [Fact]
        public void Text_ScrollsIn_TapCompletesAndAdvances_SkipShowsAll_LastLineGivesBack()
        {
            // The first line names Kasa as speaker and sets red, so the assertions can see both go
            // away on the next line.
            var first = Line("Hello there");
            first.character = SelectCharacter.Kasa;
            first.situation = SelectSituation.Single_Left;
            first.text_color = new Color(1f, 0f, 0f, 1f);
            const string second = "A rather long second line that scrolls in", third = "And a third line that also scrolls";
            Content("Intro", first, Line(second), Line(third));
            Game.Load("Stage01");
            var kasa = Manager.ui.chara.setting.First(c => c.tag == SelectCharacter.Kasa).chara_obj;
            Assert.Equal("Hello there", Label);
            Assert.Equal(new Color(1f, 0f, 0f, 1f), Manager.ui.text.text_labels.color);
            Assert.True(Shown(kasa));
            Assert.True(Shown(Tool.action.btn_tap) && !Shown(Tool.action.btn_back), Game.Describe());

            // BtnTap is called directly rather than through Press, so the scroll is not run to its
            // end; after 0.1 s the label is a non-empty prefix shorter than the second line.
            Game.Built.Btn.BtnTap();
            Game.Wait(0.1f);
            Assert.True(Label.Length > 0 && Label.Length < second.Length && second.StartsWith(Label), Label);
            // The second line sets no character, so Kasa's picture is hidden.
            Assert.False(Shown(kasa));
            // Skip is shown only while a line is still scrolling.
            Assert.True(Shown(Tool.action.btn_skip));
            Game.Built.Btn.BtnTap();   // completes
            Game.Wait(0.1f);
            Assert.Equal(second, Label);
            Assert.True(Shown(Tool.action.btn_tap) && !Shown(Tool.action.btn_skip));

            Game.Built.Btn.BtnTap();   // advances
            Game.Wait(0.1f);
            // 0.1 s is not enough for the third line to finish; BtnSkip then shows it in full.
            Assert.NotEqual(third, Label);
            Game.Built.Btn.BtnSkip();
            Game.Wait(0.05f);
            Assert.Equal(third, Label);
            // On the last line Back replaces Tap, and pressing it hides the text frame.
            Assert.True(Shown(Tool.action.btn_back) && !Shown(Tool.action.btn_tap));
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.False(Shown(Tool.bottom.text_frame));
            NoErrors();
        }

        [Fact]
        public void Items_PickUp_SelectTwiceZooms_UseConsumes()
        {
            Open("Stage01");
            var items = Manager.item;
            AudioController.Played.Clear();
            // The first pickup goes to slot 0, enables its sprite, plays item_get and opens a zoom
            // view named after the item.
            Assert.True(Game.Tap("St01_Perforator"));
            Assert.Equal("item_perforator_01", items.box_state[0]);
            Assert.True(items.item_sprite[0].enabled);
            Assert.Contains("item_get", AudioController.Played);
            Assert.Equal("item_perforator_01", Manager.up_screen.now_up);
            // Press results are not checked here; after the ticket two Back presses are needed
            // before the second slot is asserted.
            Game.Press("BtnBack");
            Assert.True(Game.Tap("St01_Ticket"));
            Game.Press("BtnBack");
            Game.Press("BtnBack");
            Assert.Equal("item_ticket_01", items.box_state[1]);

            // The first select marks the item with "_use" and opens nothing; a second select of
            // the same slot zooms it and shows its description.
            Assert.True(Game.Press("BtnItemSelect", "0"), Game.LastError);
            Assert.Equal("item_perforator_01_use", items.item_state);
            Assert.Equal("", Manager.up_screen.now_up);   // selected, not zoomed
            Assert.True(Game.Press("BtnItemSelect", "0"), Game.LastError);
            Assert.Equal("item_perforator_01", Manager.up_screen.now_up);
            Assert.Equal("Placeholder description of item_perforator_01.", Label);
            Game.Press("BtnItemSelect", "1");
            Game.Press("BtnItemSelect", "1");   // the ticket's zoomed view replaces the perforator's
            Assert.Equal("item_ticket_01", Manager.up_screen.now_up);
            Assert.Equal("Placeholder description of item_ticket_01.", Label);
            // One press is enough to select the perforator again after the ticket's zoom.
            Game.Press("BtnItemSelect", "0");
            Assert.Equal("item_perforator_01_use", items.item_state);

            Assert.True(Game.Tap("Up_Ticket_01"));   // the perforator punches the ticket
            // The result takes the perforator's slot 0, and the ticket's slot 1 empties, with its
            // sprite disabled.
            Assert.Equal("item_ticket_02", items.box_state[0]);
            Assert.Equal("none", items.box_state[1]);
            Assert.False(items.item_sprite[1].enabled);
            NoErrors();
        }

        [Fact]
        public void Menu_ShowsWithRectangle_BlocksScreens_CloseRestores()
        {
            Open("Stage09");
            Assert.True(Game.Press("BtnMenuShow"), Game.LastError);
            Assert.True(Shown(Manager.ui.menu.obj));
            // While the menu is open, only the rectangle ad is listed as showing.
            Assert.Equal(new[] { "レクタングル" }, AdManager.Instance.Showing);
            // The menu raises both blockers, so neither screen takes taps.
            Assert.True(Manager.screen.blocker.activeSelf && Manager.up_screen.blocker.activeSelf);
            Assert.True(Game.Press("BtnMenuClose"), Game.LastError);
            Assert.False(Shown(Manager.ui.menu.obj));
            // After closing, the two banners show again; OrderBy makes the check independent of
            // their order.
            Assert.Equal(new[] { "上段バナー", "下段バナー" }, AdManager.Instance.Showing.OrderBy(s => s));
            Assert.False(Manager.screen.blocker.activeSelf || Manager.up_screen.blocker.activeSelf);

            Game.Tap("Sc00_Bag");   // with a view open the screen stays blocked
            Game.Press("BtnMenuShow");
            Game.Press("BtnMenuClose");
            // Closing the menu lowers only the up_screen blocker here, because the bag view is
            // still open.
            Assert.True(Manager.screen.blocker.activeSelf);
            Assert.False(Manager.up_screen.blocker.activeSelf);
            NoErrors();
        }

        #endregion

        #region rules: Select

        [Fact]
        public void Select_NoInterstitialOncePurchased()
        {
            // A stored purchase turns the interstitial off, so the count stays 0.
            PlayerPrefs.SetString("Purchase", "Success");
            Game.Load("Select");
            Assert.Equal(0, AdInterstitial.Instance.InterstitialCount);
        }

        [Fact]
        public void Select_Stage09_LoadsAtTheEndOfTheFade_WithoutClearHide()
        {
            // Clearing stage 8 unlocks the Stage09 button.
            PlayerPrefs.SetString("ClearStage8", "Clear");
            Game.Load("Select");
            ((SelectManager)Manager).BtnStage(EngineHost.Find("BtnStage09"));
            Game.Wait(2.2f);
            Assert.Equal("Stage09", Scene);
            NoErrors();
        }

        #endregion

        #region rules: LocationMove

        /// <summary>
        /// Each row jumps to a screen, makes a move, and expects the new screen and its buttons: 6
        /// right gives 7 with only left, 7 left gives 6 with only right, and 1 center gives 0 with
        /// no move buttons.
        /// </summary>
        [Theory]
        [InlineData(6, "BtnMoveRight", 7, "left")]
        [InlineData(7, "BtnMoveLeft", 6, "right")]
        [InlineData(1, "BtnMoveCenter", 0, "")]
        public void LocationMove_MapsScreens_LabelAndButtonsFollow(int from, string action, int to, string buttons)
        {
            Open("Stage09");
            Manager.LocationMove(from.ToString());
            // Cleared after the jump so only the tested move's sound is checked.
            AudioController.Played.Clear();
            Do(action);
            // Do does not settle, so a short wait lets the move finish.
            Game.Wait(0.1f);
            Assert.Equal(to, Manager.screen.now_screen);
            Assert.Equal("Screen " + to, Location);
            Assert.Equal(buttons, Moves());
            Assert.Contains("btn_move_01", AudioController.Played);
        }

        [Fact]
        public void LocationMove_NoMatchKeepsScreen_Stage1LocksSc00Move()
        {
            Open("Stage01");
            // "left" and "center" match no mapping on screen 4, so the screen stays 4, which shows
            // no move buttons.
            Manager.LocationMove("4");
            Manager.LocationMove("left");
            Manager.LocationMove("center");
            Assert.Equal(4, Manager.screen.now_screen);
            Assert.Equal("", Moves());
            Manager.LocationMove("0");
            // In Stage01, Sc00_Move does not leave screen 0; it opens TextUp with the line
            // "Common_02 2" instead.
            Assert.True(Game.Tap("Sc00_Move"));
            Assert.Equal(0, Manager.screen.now_screen);
            Assert.Equal("TextUp", Manager.up_screen.now_up);
            Assert.Equal("Common_02 2", Label);
        }

        /// <summary>
        /// Columns: start screen, action, target screen, expected move buttons, move sound, ambient
        /// clip and the BGS category volume after the move.
        /// </summary>
        [Theory]
        [InlineData(5, "BtnMoveCenter", 4, "", "btn_door_01", "ambient_01", 1.0f)]
        [InlineData(4, "Sc04_Move", 5, "center", "btn_door_01", "ambient_01", 0.5f)]
        [InlineData(8, "BtnMoveRight", 9, "left", "btn_move_01", "ambient_03", 0.5f)]
        [InlineData(9, "BtnMoveLeft", 8, "right", "btn_move_01", "ambient_03", 1.0f)]
        public void LocationFade_CoversTheMove_SetsAmbience_ThenLabelAndButtons(int from, string action, int to, string buttons,
            string sound, string ambient, float volume)
        {
            Open("Stage09");
            Manager.LocationMove(from.ToString());
            string before = "Screen " + from;
            // Set to 0.25 first, so ending at 1.0 or 0.5 proves the move set the volume.
            AudioController.SetCategoryVolume("BGS", 0.25f);
            AudioController.Played.Clear();
            Do(action);
            // 0.3 s into the move both toolbars are hidden and the fade alpha is partway through.
            Game.Wait(0.3f);
            Assert.False(Shown(Tool.top.obj) || Shown(Tool.bottom.obj));
            Assert.InRange(Manager.ui.top_fade.GetComponent<UIWidget>().alpha, 0.1f, 0.9f);
            // At 0.9 s the screen has switched, but the label still shows the old screen until the
            // fade ends.
            Game.Wait(0.6f);
            Assert.Equal(to, Manager.screen.now_screen);
            Assert.Equal(before, Tool.top.location_label.text);
            // By 2.1 s the label shows the new screen and the toolbars are back.
            Game.Wait(1.2f);
            Assert.Equal("Screen " + to, Location);
            Assert.True(Shown(Tool.top.obj) && Shown(Tool.bottom.obj));
            // Exactly two clips in this order: the move or door sound, then the ambient one.
            Assert.Equal(new[] { sound, ambient }, AudioController.Played);
            Assert.Equal(volume, AudioController.GetCategoryVolume("BGS"));
            Assert.Equal(buttons, Moves());
            NoErrors();
        }

        #endregion

        #region rules: containers and view stack

        [Fact]
        public void Containers_CloseTapOpensWithSound_BackPutsEachBack()
        {
            Open("Stage09");
            var up = Manager.up_screen;
            // Each prop name paired with the sound its Close tap must play.
            var props = new[] { ("Sc00_Bag", "open_01"), ("Sc00_Box", "open_08"), ("Sc00_Office", "open_03"), ("Sc00_Case", "open_04"),
                ("Sc00_Book", "page_01"), ("Sc02_Case", "open_05"), ("Sc03_Locker", "open_06"), ("Sc03_Trashcan", "open_07"),
                ("Sc04_Panel", "open_02"), ("Sc04_Handle", "faucet_01"), ("Sc05_Heater", "open_13"), ("Sc05_Info", "open_08"),
                ("Sc05_Pouch", "open_09"), ("Sc06_Box", "open_04"), ("Sc06_Trank", "open_05"), ("Sc07_Counter", "drawer_01") };
            foreach (var (name, sound) in props)
            {
                // The field name comes from the prop name, "Sc00_Bag" giving "sc00_bag_open"; a
                // prop with no such field makes GetField return null and the GetValue call throw.
                var pair = (GameObject[])typeof(UpscreenManager).GetField(name.ToLower() + "_open").GetValue(up);
                Assert.True(Game.Tap(name), name);
                Assert.Equal(name, up.now_up);
                AudioController.Played.Clear();
                Assert.True(Game.Tap(name + "_Close"), name);
                Assert.True(pair[0].activeSelf && !pair[1].activeSelf, name);
                Assert.Contains(sound, AudioController.Played);
                if (name == "Sc00_Book")
                {
                    Assert.True(Game.Tap("Sc00_Book_Open"));   // turns the page
                    Assert.Equal(1, pair[0].GetComponent<SpriteController>().GetNowSpriteNum());
                }
                // The faucet starts a looping water sound, which must stop once its view is closed
                // (checked after the loop).
                if (name == "Sc04_Handle") Assert.Contains("water_01", AudioController.Playing);
                AudioController.Played.Clear();
                Assert.True(Game.Press("BtnBack"), name + ": " + Game.LastError);
                Assert.True(!pair[0].activeSelf && pair[1].activeSelf, name);
                // Back plays exactly one clip, btn_close.
                Assert.Equal(new[] { "btn_close" }, AudioController.Played);
                Assert.Equal("", up.now_up);
            }
            Assert.Equal(0, up.sc00_book_open[0].GetComponent<SpriteController>().GetNowSpriteNum());
            Assert.DoesNotContain("water_01", AudioController.Playing);
            NoErrors();
        }

        /// <summary>
        /// In Stage01 each Close tap leaves the prop shut and shows a lock view instead; for
        /// Sc05_Info it stays on its own view and shows "Common_01 0".
        /// </summary>
        [Theory]
        [InlineData("Sc00_Office", "Sc00_Lock", null)]
        [InlineData("Sc07_Counter", "Sc07_Lock_02", null)]
        [InlineData("Sc05_Info", "Sc05_Info", "Common_01 0")]
        public void Containers_LockedBeforeTheirStage(string name, string view, string text)
        {
            Open("Stage01");
            Game.Tap(name);
            Assert.True(Game.Tap(name + "_Close"));
            var pair = (GameObject[])typeof(UpscreenManager).GetField(name.ToLower() + "_open").GetValue(Manager.up_screen);
            Assert.False(pair[0].activeSelf);
            Assert.Equal(view, Manager.up_screen.now_up);
            if (text != null) Assert.Equal(text, Label);
        }

        [Fact]
        public void UpscreenStack_ShowChangeBackClose()
        {
            Open("Stage09");
            var up = Manager.up_screen;
            // Home positions before any view opens, to check that views leaving the top go back.
            var home = Game.Built.Views.ToDictionary(v => v.Key, v => v.Value.transform.position);
            Manager.UpscreenChange("Sc00_Bag");   // nothing open: a change shows
            // Show pushes: Case goes on top with Box as prev_up, and Box returns to its home
            // position.
            Manager.UpscreenShow("Sc00_Box");
            Manager.UpscreenShow("Sc00_Case");
            Assert.Equal(("Sc00_Case", "Sc00_Box"), (up.now_up, up.prev_up));
            Assert.True(OnUp("Sc00_Case"));
            Assert.Equal(home["Sc00_Box"], Game.Built.Views["Sc00_Box"].transform.position);

            // Back pops one level: Box is on top again and Bag becomes prev_up.
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.Equal(("Sc00_Box", "Sc00_Bag"), (up.now_up, up.prev_up));
            Assert.True(OnUp("Sc00_Box"));
            Assert.Equal(home["Sc00_Case"], Game.Built.Views["Sc00_Case"].transform.position);

            // Change swaps the top view in place: Book replaces Box, Box goes home, and the stack
            // holds just Bag and Book.
            Manager.UpscreenChange("Sc00_Book");
            Assert.Equal(("Sc00_Book", "Sc00_Bag"), (up.now_up, up.prev_up));
            Assert.Equal(home["Sc00_Box"], Game.Built.Views["Sc00_Box"].transform.position);
            Assert.Equal(new[] { "Sc00_Bag", "Sc00_Book" }, up.up_data);

            // Popping past Bag empties the stack and both names become "".
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.Equal(("Sc00_Bag", ""), (up.now_up, up.prev_up));
            Assert.True(OnUp("Sc00_Bag"));
            Assert.True(Game.Press("BtnBack"), Game.LastError);
            Assert.Equal(("", ""), (up.now_up, up.prev_up));
            Assert.Empty(up.up_data);
            Assert.Equal(home["Sc00_Bag"], Game.Built.Views["Sc00_Bag"].transform.position);
            // Stage09 starts on screen 8; with every view gone the move toolbar returns, the
            // action toolbar hides and the blocker is lowered.
            Assert.Equal("Screen 8", Location);
            Assert.True(Shown(Tool.move.obj) && !Shown(Tool.action.obj));
            Assert.False(Manager.screen.blocker.activeSelf);
            NoErrors();
        }

        #endregion

        #region rules: items

        [Fact]
        public void Items_UseUpNoneCycle_SwitchSlots_FullSlotsDrop()
        {
            Open("Stage09");
            var items = Manager.item;
            Manager.ItemGet("item_clock_01");
            Assert.Equal("item_clock_01_use", items.item_state);   // a new item comes selected
            AudioController.Played.Clear();
            // With false as the second argument, no item_get plays and the current selection is
            // kept.
            Manager.ItemGet("item_holder_01", false);
            Assert.DoesNotContain("item_get", AudioController.Played);
            Assert.Equal("item_clock_01_use", items.item_state);

            // Pressing the selected slot cycles its state: "_use" to "_up" (zoomed), then "" with
            // the ItemSelect marker off, then "_use" again.
            Game.Press("BtnItemSelect", "0");
            Assert.Equal("item_clock_01_up", items.item_state);
            Assert.Equal("item_clock_01", Manager.up_screen.now_up);
            Game.Press("BtnItemSelect", "0");
            Assert.Equal("", items.item_state);
            Assert.False(items.item_box[0].transform.Find("ItemSelect").gameObject.activeSelf);
            Game.Press("BtnItemSelect", "0");
            Assert.Equal("item_clock_01_use", items.item_state);
            // Selecting another slot moves the selection and turns slot 0's marker off.
            Game.Press("BtnItemSelect", "1");
            Assert.Equal("item_holder_01_use", items.item_state);
            Assert.False(items.item_box[0].transform.Find("ItemSelect").gameObject.activeSelf);

            // Together with the clock and holder these make eight items, and the ninth is not
            // placed in any slot.
            foreach (string id in new[] { "item_lantern_01", "item_stamp_01", "item_key_04", "item_broom_01", "item_kippu_05", "item_card_02" })
                Manager.ItemGet(id);
            Manager.ItemGet("item_spoon_01");   // a ninth item finds no slot
            Assert.DoesNotContain("item_spoon_01", items.box_state);
            // Using the stamp empties its slot 3, disables that slot's collider and clears the
            // selection.
            Manager.ItemUse("item_stamp_01");
            Assert.Equal("none", items.box_state[3]);
            Assert.False(items.item_box[3].GetComponent<Collider2D>().enabled);
            Assert.Equal("", items.item_state);
            // The freed slot 3 takes the next item, and its sprite comes back on.
            Manager.ItemGet("item_spoon_01");
            Assert.Equal("item_spoon_01", items.box_state[3]);
            Assert.True(items.item_sprite[3].enabled);
            NoErrors();
        }

        #endregion

        #region rules: text

        /// <summary>
        /// Rows give the line text, an optional tag code and target, the expected label, and
        /// whether a [w…] tag slows the scroll; a color tag wraps each matched word in
        /// [c][color]…[-][/c], and a "/" target picks the "cat" after "the" while the first "cat"
        /// stays plain.
        /// </summary>
        [Theory]
        [InlineData("the red cat", "[ff0000]", "red", "the [c][ff0000]red[-][/c] cat", false)]
        [InlineData("cat and the cat", "[ff0000]", "cat/the cat", "cat and the [c][ff0000]cat[-][/c]", false)]
        [InlineData("ab here cd", "[w0.5]", "here", "ab here cd", true)]
        [InlineData("one\ntwo\nthree", null, null, "one\ntwo\nthree", false)]
        [InlineData("a [b", null, null, "a [b", false)]
        public void TextTags_RebuildAndSplit_ScrollAndSkipShowTheSameText(string text, string code, string target, string shown, bool slow)
        {
            var line = Line(text);
            if (code != null) line.tags.Add(new TextTag { tag_code = code, target = target });
            Content("Intro", line);
            // Loading on a background thread with a 60 s join makes a scroll that never ends fail
            // the test instead of hanging it.
            var load = new Thread(() => Game.Load("Stage01")) { IsBackground = true };
            load.Start();
            Assert.True(load.Join(60000), "the scroll hangs");
            Assert.Equal(shown, Label);   // scrolled in
            // Skipping must give the same label as the scroll, tags rebuilt the same way.
            Manager.TextSkip();
            Assert.Equal(shown, Label);   // shown at once
            Manager.TextShow("Intro", 0);
            Game.Wait(1f);
            Assert.Equal(slow, !Manager.ui.text.text_completed);
            Assert.DoesNotContain("[w", Label);
            Assert.StartsWith(Label, shown);
            // Three more seconds are enough for even the slow line to finish.
            Game.Wait(3f);
            Assert.Equal(shown, Label);
            NoErrors();
        }

        [Fact]
        public void TextGimmicTags_Bgm_Faces_ItemBlock_TextOnly()
        {
            // The f2_smile code changes Neko01's face and f_think changes the speaker's, which is
            // Kasa.
            var four = Line("four", "f2_smile", "f_think");
            four.character = SelectCharacter.Kasa;
            four.situation = SelectSituation.Single_Left;
            Content("Intro", Line("one"), Line("two", "stop_bgm"), Line("three", "start_bgm"), four, Line("five", "item_block"));
            Content("Event_01", Line("bag"), Line("only text", "text_only"));
            Game.Load("Stage01");
            var chara = Manager.ui.chara.setting;
            string Face(SelectCharacter c) { return chara.First(x => x.tag == c).chara_face.sprite2D.name; }
            // The cloth fills slot 0 quietly, so the item_block line below has a slot to refuse.
            Manager.ItemGet("item_cloth_01", false);
            Assert.Equal("stage", AudioController.Music);
            Game.Press("BtnTap");
            Assert.Equal("two", Label);
            // stop_bgm clears the music; start_bgm on the next line brings "stage" back.
            Assert.Null(AudioController.Music);
            Game.Press("BtnTap");
            Assert.Equal("stage", AudioController.Music);
            Game.Press("BtnTap");
            Assert.Equal("usemono_face_smile", Face(SelectCharacter.Neko01));
            Assert.Equal("usemono_face_think", Face(SelectCharacter.Kasa));
            Game.Press("BtnTap");
            Assert.Equal("five", Label);
            Assert.True(Shown(Tool.action.btn_back));
            Assert.False(Game.Press("BtnItemSelect", "0"));   // the last line keeps the items blocked
            Game.Press("BtnBack");

            // Event_01 is the bag's text; its text_only line moves the screen from the bag to
            // TextUp.
            Game.Tap("Sc00_Bag");
            Assert.Equal("Sc00_Bag", Manager.up_screen.now_up);
            Game.Press("BtnTap");
            Assert.Equal("TextUp", Manager.up_screen.now_up);
            Assert.False(OnUp("Sc00_Bag"));
            Game.Press("BtnBack");   // the view was changed, not stacked
            Assert.Equal("", Manager.up_screen.now_up);
            NoErrors();
        }

        #endregion
    }
}
