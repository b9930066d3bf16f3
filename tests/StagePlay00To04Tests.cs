/*
 * Plays stages 00, 01, 02 and 04 by tapping objects and pressing handlers by name through Game.
 * After each step it checks the zoomed view, the shown text, the held items, the sounds heard and
 * the saved progress. The helpers read all of this from Manager and its ui, up_screen and item
 * parts. Every failed check appends Game.Describe, so the failure message shows the whole screen
 * state. Content must hook EngineHost.SceneBuilt before Game.Load, because its text events are put
 * in while the scene is built. The wrong-answer tests play only as far as a lock, give a wrong
 * code and check that the lock stays shut and its input resets, often followed by the right code.
 */
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Escape.Tests
{
    /// <summary>Stages 00, 01, 02 and 04 played as a player would, through the start's builders, and their locks' wrong answers.</summary>
    public class StagePlay00To04Tests : GameTest
    {
        #region helpers

        /// <summary>
        /// Every other helper routes its failure through here, so each assertion message ends with
        /// the current game description and not just the short reason.
        /// </summary>
        static void Check(bool ok, string what)
        {
            if (!ok) Assert.Fail(what + "\n" + Game.Describe());
        }

        /// <summary>
        /// Game.Tap returns false when the named object can't be tapped right now. Steps that
        /// expect a refused tap therefore call Game.Tap inside Assert.False instead of this helper.
        /// </summary>
        static void Tap(string name) { Check(Game.Tap(name), "cannot tap " + name); }

        static void Press(string handler, string arg = null)
        {
            // Game.LastError is read right after the failed press, so the message says why the
            // handler refused. A null arg simply shows as nothing in the message.
            Check(Game.Press(handler, arg), handler + " " + arg + ": " + Game.LastError);
        }

        /// <summary>
        /// The name of the zoomed screen now shown; an empty string means no zoomed view is open,
        /// as the back press in Stage00 shows.
        /// </summary>
        static string View { get { return Manager.up_screen.now_up; } }

        static string Text
        {
            // The label only counts while the bottom text frame is active in the hierarchy, so
            // text left in a hidden frame reads as empty.
            get { return Manager.ui.tool.bottom.text_frame.activeInHierarchy ? Manager.ui.text.text_labels.text : ""; }
        }

        static void Sees(string view, string text)
        {
            // Both must match exactly, so passing an empty text also proves the text frame is
            // closed.
            Check(View == view && Text == text, "expected view " + view + ", text \"" + text + "\"");
        }

        static List<string> Items
        {
            get
            {
                var it = Manager.item;
                // Walks every slot in order and keeps box_state[i] only where item_sprite[i] is
                // enabled. For example, sprites [on, off, on] with box_state [a, b, c] give [a,
                // c].
                return Enumerable.Range(0, it.item_sprite.Count).Where(i => it.item_sprite[i].enabled).Select(i => it.box_state[i]).ToList();
            }
        }

        /// <summary>
        /// SequenceEqual makes slot order part of the check. Holds() with no arguments asserts that
        /// nothing is held.
        /// </summary>
        static void Holds(params string[] items) { Check(Items.SequenceEqual(items), "expected items " + string.Join(" ", items)); }

        /// <summary>Selects the item by pressing its slot (unless it is already selected); zoom presses again for its view.</summary>
        static void Select(string item, bool zoom = false)
        {
            // item_state is the item name plus _use after one press on its slot and _up after a
            // second. The first press is skipped when the item is already in use, so an extra
            // press never lands by mistake. The slot is found with box_state.IndexOf and sent as
            // the handler's string argument.
            if (Manager.item.item_state != item + "_use")
                Press("BtnItemSelect", Manager.item.box_state.IndexOf(item).ToString());
            if (zoom) Press("BtnItemSelect", Manager.item.box_state.IndexOf(item).ToString());
            // Proves the presses landed: the state must end in _up for a zoom and in _use
            // otherwise.
            Check(Manager.item.item_state == item + (zoom ? "_up" : "_use"), "cannot select " + item);
        }

        /// <summary>
        /// Contains only asks whether the sound played at some point, not its order or how often.
        /// </summary>
        static void Heard(string sound) { Check(AudioController.Played.Contains(sound), "did not hear " + sound); }

        /// <summary>A text event whose parts start at 0, 10, 20...; lines split by ';', "line#tag" carries a gimmick tag.</summary>
        static TextEvent Ev(string name, params string[] parts)
        {
            var ev = new TextEvent { event_name = name };
            // Before part p its lines are padded with End up to index p*10. For example, parts
            // "A;B" and "C" give A at 0, B at 1, End from 2 to 9, C at 10 and End at 11. A part
            // longer than ten lines pushes the next one past p*10, since the loop only pads.
            for (int p = 0; p < parts.Length; p++)
            {
                while (ev.parameters.Count < p * 10) ev.parameters.Add(new TextParameter { character = SelectCharacter.End });
                foreach (string l in parts[p].Split(';'))
                {
                    // Only the text before the first '#' becomes the line and only the piece right
                    // after it becomes the tag; the tag's target is left empty.
                    string[] s = l.Split('#');
                    var line = Scenes.Line(s[0]);
                    if (s.Length > 1) line.tags.Add(new TextTag { tag_code = s[1], target = "" });
                    ev.parameters.Add(line);
                }
                // Each part is closed by its own End, which is what the padding for the next part
                // then builds on.
                ev.parameters.Add(new TextParameter { character = SelectCharacter.End });
            }
            return ev;
        }

        /// <summary>Scene text events set before the scene wakes.</summary>
        static void Content(string scene, params TextEvent[] events)
        {
            // The handler runs for every built scene and acts only when the name matches, so
            // Content must be called before Game.Load. SetText then puts each event into the scene
            // before it wakes.
            EngineHost.SceneBuilt += s =>
            {
                if (s != scene) return;
                foreach (var e in events) Game.Built.SetText(e);
            };
        }

        /// <summary>Clear text, then the tagged line's wait, the second part, a back press: the stage's clear ends on the clear screen.</summary>
        static void ClearsWithWait(int stage)
        {
            // Plays ClearWait: the "..." line carries the wait tag, so one BtnTap moves straight
            // to the second part at index 10. The ending music ed1 must already be playing on the
            // first line.
            Sees("TextUp", "We made it.");
            Assert.Equal("ed1", AudioController.Music);
            Press("BtnTap");
            Sees("TextUp", "Time to go.");
            // Back on the last line ends the event; ed3 must have sounded before the clear screen
            // is checked.
            Press("BtnBack");
            Heard("ed3");
            Cleared(stage);
        }

        static void Cleared(int stage)
        {
            // Besides the clear screen, the checks cover the active scene staying on the stage and
            // the PlayerPrefs progress stored under ClearStage{n} and LastStage.
            Check(Manager.ui.clear.obj.activeInHierarchy, "no clear screen");
            // The name is built as Stage0 plus the number, e.g. 4 gives Stage04, so it fits
            // single-digit stages only.
            Assert.Equal("Stage0" + stage, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("Clear", PlayerPrefs.GetString("ClearStage" + stage));
            Assert.Equal(stage, PlayerPrefs.GetInt("LastStage"));
            Heard("stage_clear");
            NoErrors();
        }

        /// <summary>
        /// A fresh event is built on each read; stages 02 and 04 both use it as their Clear text.
        /// </summary>
        static TextEvent ClearWait => Ev("Clear", "We made it.;...#wait", "Time to go.");

        #endregion

        [Fact]
        public void Stage00_SampleStartGetAndUse()
        {
            Game.Load("Stage00");
            var m = (Manager00)Manager;
            // A started stage shows the move toolbar and the label of the first screen.
            Check(Manager.ui.tool.move.obj.activeInHierarchy && Manager.ui.tool.top.location_label.text == "Screen 0", "stage not started");
            Holds();

            Press("GetTest");
            Sees("item_dummy_01", "Common 4");
            Holds("item_dummy_01");
            // Taking the item hides its object in the scene.
            Assert.False(m.dummy.activeSelf);
            Heard("item_get");
            Press("BtnBack");
            Assert.Equal("", View);

            Press("UseTest");
            Sees("item_dummy_01", "Common 6");
            Holds();
            Press("BtnBack");
            Press("UseTest");   // nothing left to use
            // With nothing left to use, the handler still succeeds but shows the Common 0 line.
            Assert.Equal("Common 0", Text);
            NoErrors();
        }

        [Fact]
        public void Stage01_FromIntroToStageClear()
        {
            // Event_01's second line carries the event_block tag; the tap that passes it is what
            // hides m.event_block below.
            Content("Stage01", Ev("Event_01", "A bag.;Something clicks.#event_block"));
            Game.Load("Stage01");
            var m = (Manager01)Manager;
            Sees("TextUp", "Intro 0");
            // The stage opens on its intro text with the stage music already playing.
            Assert.Equal("stage", AudioController.Music);
            Press("BtnBack");

            Tap("Sc00_Bag");
            Sees("Sc00_Bag", "A bag.");
            Press("BtnTap");
            Assert.False(m.event_block.activeSelf);
            Press("BtnBack");

            Tap("St01_Perforator");
            Sees("item_perforator_01", "Item 0");
            Press("BtnBack");

            // Dial lock on the box: each dial turned once.
            Assert.False(Game.Tap("Sc00_Box_Close"));
            // The box stays shut until the dial lock is solved; the lid tap is refused first to
            // prove it.
            Tap("St01_Input_01");
            // Dials 0 to 3 are pressed once each; only the fourth press completes the code,
            // switching the view to the box with the unlock message and sound.
            for (int i = 0; i < 4; i++) Press("InputAction01", i.ToString());
            Sees("Sc00_Box", "Common_01 2");
            Heard("unlock_01");
            Assert.False(m.st01_input_obj_01.activeSelf);
            // The cloth can't be reached until the box lid is opened.
            Assert.False(Game.Tap("St01_Cloth"));
            Tap("Sc00_Box_Close");
            Tap("St01_Ticket");
            Sees("item_ticket_01", "Item 2");
            Holds("item_perforator_01", "item_ticket_01");

            // The perforator punches the zoomed ticket.
            Select("item_ticket_01", zoom: true);
            // The zoom stays open while the perforator is selected, so tapping the zoomed ticket
            // uses it on the ticket; both are replaced by item_ticket_02.
            Select("item_perforator_01");
            Tap("Up_Ticket_01");
            Sees("item_ticket_02", "Item 4");
            Holds("item_ticket_02");
            Press("BtnBack");

            Tap("St01_Cloth");
            // Tapping the rain drop with the cloth turns it into item_cloth_02, which then wipes
            // the dirt.
            Tap("Sc00_RainDrop");
            Sees("item_cloth_02", "Item 8");
            Press("BtnBack");
            Tap("St01_Dirt");
            Heard("clean_01");
            // Wiping hides the first dirt object and shows the Stage 6 line.
            Assert.False(m.st01_dirt[0].activeSelf);
            Assert.Equal("Stage 6", Text);
            Tap("St01_Tag");
            Sees("item_usemono_01", "Item_01 0");
            Holds("item_ticket_02", "item_usemono_01");
            Press("BtnBack");

            // Ten-key lock on the bag.
            Tap("St01_Input_02");
            // Scenes.TenkeyAnswer is sent one key per press.
            foreach (char c in Scenes.TenkeyAnswer) Press("InputAction02", c.ToString());
            Sees("Sc00_Bag", "Common_01 2");
            Assert.True(Manager.up_screen.sc00_bag_open[0].activeSelf);
            Press("BtnBack");

            Select("item_ticket_02");
            // Using the ticket here only gets the Usemono 0 line. The usemono item starts the
            // clear and the ticket stays held.
            Tap("Sc00_Usemono_01");
            Sees("TextUp", "Usemono 0");
            Press("BtnBack");
            Select("item_usemono_01");
            Tap("Sc00_Usemono_01");
            Sees("TextUp", "Clear 0");
            Holds("item_ticket_02");
            Press("BtnBack");
            // The clear event's second part shows after one back press, and by then the bloom
            // effect on the main camera is off.
            Sees("TextUp", "Clear 10");
            Assert.False(Game.Built.MainCamera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled);
            Press("BtnBack");
            Cleared(1);
        }

        [Fact]
        public void Stage01_WrongCodesLeaveTheLocksShut()
        {
            Game.Load("Stage01");
            var m = (Manager01)Manager;
            Press("BtnBack");

            Tap("St01_Input_01");
            // One dial press is not the code, so the lock object stays shown.
            Press("InputAction01", "0");
            Assert.True(m.st01_input_obj_01.activeSelf);
            Press("BtnMenuShow");   // the dial press held the toolbars; the failed check lets go
            Check(Manager.ui.menu.obj.activeSelf, "toolbar still held after a wrong dial code");
            Press("BtnMenuClose");

            Tap("St01_Input_02");
            // 1235 is judged after its fourth key. The view stays on the pad with Common_01 4, and
            // every key gets its collider back with its sprite off, ready for new input.
            foreach (char c in "1235") Press("InputAction02", c.ToString());
            Sees("St01_Input_02", "Common_01 4");
            Assert.True(m.st01_input_obj_02.activeSelf);
            Assert.All(m.st01_input_btns, b => Assert.True(b.GetComponent<Collider>().enabled && !b.GetComponent<SpriteRenderer>().enabled));
            // The right code still works after the reset.
            foreach (char c in Scenes.TenkeyAnswer) Press("InputAction02", c.ToString());
            Sees("Sc00_Bag", "Common_01 2");
            NoErrors();
        }

        [Fact]
        public void Stage02_FromIntroToStageClear()
        {
            // Stage02 ends through ClearWait, so its clear is played by ClearsWithWait.
            Content("Stage02", ClearWait);
            Game.Load("Stage02");
            var m = (Manager02)Manager;
            Sees("TextUp", "Intro 0");
            Press("BtnBack");

            Tap("Sc00_Move");
            Assert.Equal("Screen 1", Manager.ui.tool.top.location_label.text);
            Assert.False(Game.Tap("Sc01_Plant_02") || Game.Tap("St02_Lever"));   // in order: plant, plant, lever
            Tap("Sc01_Plant_01");
            Tap("Sc01_Plant_02");
            // Tapping both plants in order shows both water rings, which makes the lever tappable.
            Assert.True(m.st02_waterrings[0].activeSelf && m.st02_waterrings[1].activeSelf);
            Tap("St02_Lever");
            Sees("item_lever_01", "Item 0");
            Press("BtnBack");
            Assert.False(Game.Tap("Sc01_Lever_01"));   // no lever on the machine yet
            // Setting the lever on the machine shows Stage 2; only then can the machine lever be
            // pulled for the four coins.
            Tap("St02_Set_Lever");
            Assert.Equal("Stage 2", Text);
            Tap("Sc01_Lever_01");
            Sees("St02_Coins", "Item 2");
            Holds("item_coin_01", "item_coin_02", "item_coin_03", "item_coin_04");
            Press("BtnBack");

            // Coin n into slot n-1.
            Tap("St02_Input_01");
            // The fourth drop completes the check: all coins are used up, the view returns to the
            // office and the coin dummy shows.
            for (int i = 0; i < 4; i++)
            {
                Select("item_coin_0" + (i + 1));
                Press("InputAction01", i.ToString());
            }
            Sees("Sc00_Office", "Common_01 2");
            Holds();
            Assert.True(m.st02_set_coin_dummy.activeSelf);
            Press("BtnBack");

            // Switch panel: four switches turned once.
            Tap("St02_Input_02");
            // The fourth switch completes the code and opens the office.
            for (int i = 0; i < 4; i++) Press("InputAction02", i.ToString());
            Sees("Sc00_Office", "Common_01 2");
            Heard("unlock_02");
            Assert.True(Manager.up_screen.sc00_office_open[0].activeSelf);
            Press("BtnBack");

            Tap("Sc00_Up_Ticket");
            // The whole answer goes in one TextInput press, followed by a separate TextCheck.
            Press("TextInput", Scenes.KeyboardAnswer);
            Press("TextCheck");
            Sees("item_kippu_01", "Item_01 0");
            Assert.False(m.st02_keyboard_obj.activeSelf);
            // After the ticket is given the keyboard can't be opened again.
            Assert.False(Game.Tap("Sc00_Up_Ticket"));
            Press("BtnBack");

            Tap("Sc00_Usemono_01");
            Holds();
            ClearsWithWait(2);
            // After the clear, the location label reads Screen 10.
            Assert.Equal("Screen 10", Manager.ui.tool.top.location_label.text);
        }

        [Fact]
        public void Stage02_WrongCoinsSwitchesAndTicket()
        {
            Game.Load("Stage02");
            var m = (Manager02)Manager;
            Press("BtnBack");
            // Replays the way to the four coins with no checks along the way.
            foreach (string t in new[] { "Sc00_Move", "Sc01_Plant_01", "Sc01_Plant_02", "St02_Lever" }) Tap(t);
            Tap("St02_Set_Lever");
            Tap("Sc01_Lever_01");
            Press("BtnBack");
            string[] coins = { "item_coin_01", "item_coin_02", "item_coin_03", "item_coin_04" };

            // Leaving the panel with a coin in it hands the coin back.
            Tap("St02_Input_01");
            Select("item_coin_03");
            Press("InputAction01", "0");
            // The coin dropped into slot 0 leaves the inventory at once. Backing out returns it,
            // and the lists are sorted because only the set of coins is checked, not their slots.
            Holds("item_coin_01", "item_coin_02", "item_coin_04");
            Press("BtnBack");
            Assert.Equal(coins.OrderBy(c => c), Items.OrderBy(c => c));

            // Coins 2,1,3,4: all four come back, the slots empty, the message shows.
            Tap("St02_Input_01");
            for (int slot = 0; slot < 4; slot++)
            {
                // Slots 0, 1, 2 and 3 get coins 2, 1, 3 and 4: slot < 2 ? 1 - slot : slot swaps
                // the first two.
                Select(coins[slot < 2 ? 1 - slot : slot]);
                Press("InputAction01", slot.ToString());
            }
            // The wrong order is judged after the fourth coin: all four come back, the slot keys
            // reset and the coin dummy stays hidden.
            Assert.Equal("Common_01 4", Text);
            Assert.Equal(coins.OrderBy(c => c), Items.OrderBy(c => c));
            Assert.All(m.st02_input_btns, b => Assert.True(b.GetComponent<Collider>().enabled && !b.GetComponent<SpriteRenderer>().enabled));
            Assert.False(m.st02_set_coin_dummy.activeSelf);
            Press("BtnBack");

            Tap("St02_Input_02");
            // One switch press is not the code, so the office stays shut.
            Press("InputAction02", "0");
            Assert.False(Manager.up_screen.sc00_office_open[0].activeSelf);
            Press("BtnMenuShow");
            Check(Manager.ui.menu.obj.activeSelf, "toolbar still held after a wrong switch code");
            Press("BtnMenuClose");
            Press("BtnBack");

            Tap("Sc00_Up_Ticket");
            // A wrong word closes the keyboard and shows Common_01 6. It brings back the top bar
            // and back button and gives no ticket.
            Press("TextInput", "wrong");
            Press("TextCheck");
            Sees("TextUp", "Common_01 6");
            Assert.False(m.st02_keyboard_obj.activeSelf);
            Check(Manager.ui.tool.top.obj.activeSelf && Manager.ui.tool.action.btn_back.activeInHierarchy, "toolbars not back");
            Assert.DoesNotContain("item_kippu_01", Items);
            Press("BtnBack");
            // The ticket can be tried again after a wrong word.
            Tap("Sc00_Up_Ticket");
            Assert.True(m.st02_keyboard_obj.activeSelf);
            NoErrors();
        }

        [Fact]
        public void Stage04_FromIntroToStageClear()
        {
            // Event_01 has a part at 0 with the get_book tag and a part at 10 with read_qr. The
            // first use of Sc02_Usemono_02 gives the book, and the second, with the QR selected,
            // turns it into item_qr_03.
            Content("Stage04", ClearWait, Ev("Event_01", "Scan it.;A book!#get_book", "Again.;It reads.#read_qr"));
            Game.Load("Stage04");
            var m = (Manager04)Manager;
            Sees("TextUp", "Intro 0");
            // The stage starts with item_case_03 already held.
            Holds("item_case_03");
            Press("BtnBack");
            Assert.Equal("Screen 2", Manager.ui.tool.top.location_label.text);

            Tap("St04_Card");
            Sees("item_card_01", "Item 0");
            Holds("item_card_01");
            Press("BtnBack");
            Tap("Sc02_Store");
            Assert.Equal("Sc02_Register", View);
            Tap("Sc02_Up_Register");
            // Using the register takes the card, leaving nothing held.
            Sees("St04_Store", "Stage 0");
            Holds();
            Heard("card_01");

            Tap("St04_Drink_02");
            Sees("item_drink_02", "Item 2");
            Tap("St04_Drink_01");   // one drink only
            Assert.Equal("Stage 2", Text);
            Press("BtnBack");
            Select("item_drink_02", zoom: true);
            Tap("Up_Drink_02");
            // Tapping the zoomed drink shows the first QR item, and tapping that gives item_qr_02.
            Sees("item_qr_01", "Item 4");
            Tap("Up_QR_01");
            Sees("item_qr_02", "Item 6");
            Press("BtnBack");

            Tap("Sc02_Usemono_02");
            Sees("TextUp", "Scan it.");
            Press("BtnTap");
            Sees("item_book_01", "A book!");
            Holds("item_qr_02", "item_book_01");
            Press("BtnBack");
            Select("item_qr_02");
            Tap("Sc02_Usemono_02");
            Sees("TextUp", "Again.");
            Press("BtnTap");
            Holds("item_qr_03", "item_book_01");
            Press("BtnBack");

            // Book lock.
            Assert.False(Game.Tap("St04_Book_Close"));
            Tap("St04_Input");
            // Same ten-key answer as stage 01, sent through InputAction01. Solving it hides
            // lock[0] and shows lock[1].
            foreach (char c in Scenes.TenkeyAnswer) Press("InputAction01", c.ToString());
            Sees("item_book_01", "Common_01 2");
            Assert.True(!m.st04_lock[0].activeSelf && m.st04_lock[1].activeSelf);
            Tap("St04_Book_Close");
            Assert.Equal("Stage 8", Text);
            Assert.True(m.st04_book_open[0].activeSelf);
            // Backing out closes the book again.
            Press("BtnBack");
            Assert.False(m.st04_book_open[0].activeSelf);

            // The word from the book, typed on the kana keyboard.
            Tap("Sc02_Usemono_02");
            Assert.True(m.st04_keyboard_obj_01.activeSelf);
            // The kana are sent one character per TextInput press, then checked once.
            foreach (char c in "かこのしゃしん") Press("TextInput", c.ToString());
            Press("TextCheck");
            Sees("item_album_01", "Item 8");
            Assert.False(m.st04_keyboard_obj_01.activeSelf);
            Press("BtnBack");

            Select("item_album_01", zoom: true);
            // All four album spots are tapped before the photo is given.
            for (int i = 1; i <= 4; i++) Tap("St04_Album_0" + i);
            Sees("item_photo_01", "Item 10");
            Holds("item_qr_03", "item_book_01", "item_photo_01");
            Press("BtnBack");

            // The photo on the mark shows the ticket's word; backing out takes the photo back.
            Tap("Sc02_Store");
            Tap("Sc02_Up_Mark");
            Assert.True(m.st04_use_photo.activeSelf);
            // Putting the photo on the mark takes it from the inventory; backing out hides it and
            // returns it.
            Assert.DoesNotContain("item_photo_01", Items);
            Press("BtnBack");
            Assert.False(m.st04_use_photo.activeSelf);
            Assert.Contains("item_photo_01", Items);

            Press("BtnMoveRight");
            // The right move goes to Screen 3, where the ticket keyboard is.
            Assert.Equal("Screen 3", Manager.ui.tool.top.location_label.text);
            Tap("Sc03_Up_Ticket");
            Press("TextInput", Scenes.KeyboardAnswer);
            Press("TextCheck");
            Sees("item_kippu_02", "Item_01 0");
            Assert.False(Game.Tap("Sc03_Up_Ticket"));
            Press("BtnBack");
            Press("BtnMoveLeft");

            Tap("Sc02_Usemono_02");
            // Using the ticket takes it and starts the clear.
            Assert.DoesNotContain("item_kippu_02", Items);
            ClearsWithWait(4);
        }

        [Fact]
        public void Stage04_WrongCodeAndWords()
        {
            Game.Load("Stage04");
            var m = (Manager04)Manager;
            Press("BtnBack");

            Tap("St04_Input");
            // A wrong code keeps the lock and its input view shown and empties input_text.
            foreach (char c in "1235") Press("InputAction01", c.ToString());
            Sees("St04_Input", "Common_01 4");
            Assert.True(m.st04_input_obj.activeSelf && m.st04_lock[0].activeSelf);
            Assert.Equal("", m.st04_input.input_text);
            Press("BtnBack");

            Tap("Sc02_Usemono_02");
            // A wrong kana word shows Usemono_01 28, closes the keyboard, empties its label and
            // gives back the top bar, with no item given.
            foreach (char c in "あいう") Press("TextInput", c.ToString());
            Press("TextCheck");
            Sees("TextUp", "Usemono_01 28");
            Assert.False(m.st04_keyboard_obj_01.activeSelf);
            Assert.Equal("", m.st04_keyboard_obj_01.GetComponent<St04_SoftKeyboard>().input_label.text);
            Check(Manager.ui.tool.top.obj.activeSelf, "toolbars not back");
            Holds("item_case_03");
            Press("BtnBack");

            Press("BtnMoveRight");
            Tap("Sc03_Up_Ticket");
            // Same wrong-word handling as stage 02's ticket: message, keyboard closed, nothing
            // gained.
            Press("TextInput", "wrong");
            Press("TextCheck");
            Sees("TextUp", "Common_01 6");
            Assert.False(m.st04_keyboard_obj_02.activeSelf);
            Holds("item_case_03");
            NoErrors();
        }

        [Fact]
        public void Stage04_KanaWordsShowTheirOwnTalkAndFace()
        {
            Game.Load("Stage04");
            // The Smaho character's face is read once before the loop and checked after every
            // word.
            var face = Manager.ui.chara.setting.First(c => c.tag == SelectCharacter.Smaho).chara_face;
            Press("BtnBack");
            // Each word shows its own line and face, closes the keyboard, gives no item.
            foreach (string[] w in "あやかし 8 think,ゆめきち 22 trouble,かこのたい 24 talk,しゃしん 26 trouble".Split(',').Select(x => x.Split(' ')))
            {
                // Each entry reads "word line face". For example, the second entry types its word
                // and expects Usemono_01 22 and the sprite usemono_face_trouble.
                Tap("Sc02_Usemono_02");
                foreach (char c in w[0]) Press("TextInput", c.ToString());
                Press("TextCheck");
                Sees("TextUp", "Usemono_01 " + w[1]);
                // The keyboard must be closed again after each word, so the next pass can reopen
                // it from Sc02_Usemono_02.
                Check(face.sprite2D.name == "usemono_face_" + w[2] && !((Manager04)Manager).st04_keyboard_obj_01.activeSelf, w[0]);
                Holds("item_case_03");
                Press("BtnBack");
            }
            NoErrors();
        }
    }
}
