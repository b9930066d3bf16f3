/*
 * Plays Stage08 and Stage09 through the Play host from start to finish, in the fixed step order
 * each stage needs, and walks the failure paths of their locks. Each helper asserts that a tap or
 * press took effect and attaches Game.Describe to any failure, so a broken step reports the whole
 * game state. Items are picked by their current slot index, and codes are typed and then checked
 * through Answer. Most steps depend on earlier ones: a container opens only after its lock, and a
 * prop becomes tappable only once another is cleared. The failure tests check that wrong codes
 * release the button limiters and hand placed items back.
 */
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Escape.Tests
{
    /// <summary>Stage08 and Stage09 played as a player, and their locks' failure paths.</summary>
    public class StagePlay08To09Tests : GameTest
    {
        static string Text => Manager.ui.text.text_labels.text;
        static string View => Manager.up_screen.now_up;
        static bool Holds(string id) => Manager.item.box_state.Contains(id);
        /// <summary>
        /// Defaults to "", so a missing key never equals "Clear" or "true".
        /// </summary>
        static string Pref(string key) => PlayerPrefs.GetString(key, "");

        static void Tap(string name) => Assert.True(Game.Tap(name), "nothing to tap: " + name + "\n" + Game.Describe());

        static void Press(string handler, string arg = null) =>
            Assert.True(Game.Press(handler, arg), handler + " " + arg + ": " + Game.LastError + "\n" + Game.Describe());

        static void Back() => Press("BtnBack");

        /// <summary>A player selects the slot holding that item.</summary>
        static void Select(string id) => Press("BtnItemSelect", Manager.item.box_state.IndexOf(id).ToString());

        /// <summary>
        /// Exact string equality; "Says" checks the label, not the spoken voice.
        /// </summary>
        static void Says(string expected) => Assert.True(expected == Text, "expected \"" + expected + "\"\n" + Game.Describe());

        /// <summary>
        /// The word is typed through the TextInput handler and only then checked.
        /// </summary>
        static void Answer(string word)
        {
            Press("TextInput", word);
            Press("TextCheck");
        }

        [Fact]
        public void Stage08_PlayedToTheEnd_ClearButtonLoadsStage09()
        {
            Game.Load("Stage08");
            var m = (Manager08)Manager;
            Says("Intro 0");
            // Stage08 starts holding item_envelope_03 with the stage music playing.
            Assert.True(Holds("item_envelope_03") && AudioController.Music == "stage", Game.Describe());
            Press("BtnTap");
            Says("Intro 10");   // wait_01 ran
            Back();
            // After the intro the stage is on screen 6.
            Assert.Equal("Screen 6", m.ui.tool.top.location_label.text);

            // Envelope, coin, tea (pays one of the coin's two places), cart (the other).
            Tap("St08_Paper");
            // Each pickup here swaps one item for the next: envelope_03 becomes envelope_04, then
            // the coin turns it into money_01, and the tea turns that into money_03.
            Assert.True(View == "St08_Paper" && Holds("item_envelope_04") && !Holds("item_envelope_03"), Game.Describe());
            Back();
            Tap("St08_Coin_01");
            Assert.True(Holds("item_money_01") && !Holds("item_envelope_04"), Game.Describe());
            Back();
            Tap("Sc07_Up_Tea_01");
            Assert.True(View == "item_tea_01" && Holds("item_money_03") && !Holds("item_money_01"), Game.Describe());
            Back();
            // Paying at the cart lock opens the cart view, hides the cart move, shows the spoon
            // and uses up the money.
            Select("item_money_03");
            Tap("Sc07_Up_Lock");
            Says("Stage 4");
            Assert.True(View == "Sc07_Cart" && !m.sc07_move_cart.activeSelf && m.st08_spoon.activeSelf && !Holds("item_money_03"), Game.Describe());
            Assert.Contains("cart_01", AudioController.Played);
            Back();
            Tap("St08_Spoon");
            Back();
            Tap("St08_Ribbon");
            // The ribbon also replaces tea_01 with tea_02.
            Assert.True(Holds("item_ribbon_01") && Holds("item_tea_02") && !Holds("item_tea_01"), Game.Describe());
            Back();

            // Tea lock: the tea container opens only once it is solved.
            Assert.False(Game.Tap("St08_Tea_Close"), "the tea container opened before its lock");
            Tap("St08_Input_01");
            // Four dials, 0 to 3, then an explicit check; success hides the input and opens the
            // tea_02 view.
            for (int i = 0; i < 4; i++) Press("InputAction01", i.ToString());
            Press("InputCheck01");
            Says("Common_01 2");
            Assert.True(View == "item_tea_02" && !m.st08_input_obj_01.activeSelf, Game.Describe());
            Back();
            Tap("St08_Tea_Close");
            Select("item_spoon_01");
            Tap("St08_Use_Spoon");
            Says("Stage 6");
            // Using the spoon shows the parts and uses the spoon up; taking the parts gives the
            // doll in place of tea_02.
            Assert.True(m.st08_parts.activeSelf && !Holds("item_spoon_01"), Game.Describe());
            Tap("St08_Parts");
            Assert.True(Holds("item_doll_01") && !Holds("item_tea_02"), Game.Describe());
            Back();

            // Parts into the counter's lock, then the counter opens.
            Assert.False(Game.Tap("Sc07_Counter_Close"), "the counter opened before its lock");
            Tap("St08_Set_Parts");
            Tap("St08_Up_Set_Parts");
            // Setting the parts uses up the doll, plays unlock_01 and opens the ticket view.
            Assert.True(View == "Sc07_Ticket" && !Holds("item_doll_01") && AudioController.Played.Contains("unlock_01"), Game.Describe());
            Back();
            Tap("Sc07_Counter_Close");
            Assert.True(m.up_screen.sc07_counter_open[0].activeSelf, Game.Describe());

            // Music box lock checks itself half a second after the last dial, then the drawer opens.
            Assert.False(Game.Tap("St08_Drawer_Close"), "the drawer opened before its lock");
            Tap("St08_Input_02");
            // There is no check press here; the lock checks itself after the last dial, and
            // success also releases both button limiters.
            for (int i = 0; i < 4; i++) Press("InputAction02", i.ToString());
            Assert.True(View == "item_orgel_01" && !m.st08_input_obj_02.activeSelf && !m.btn.top_limiter && !m.btn.bottom_limiter, Game.Describe());
            Back();
            Tap("St08_Drawer_Close");
            Tap("St08_Orgel");
            Back();
            Tap("St08_Card");
            // The card replaces the music box item.
            Assert.True(Holds("item_card_02") && !Holds("item_orgel_01"), Game.Describe());
            Back();
            Tap("St08_Card_Back");
            Tap("St08_Card_Front");
            Says("Stage 10");

            // Ticket keyboard, then the ticket ends the stage.
            Tap("Sc07_Up_Ticket");
            Assert.True(m.st08_keyboard_obj.activeInHierarchy, Game.Describe());
            // The keyboard answer comes from the shared scene data.
            Answer(Scenes.KeyboardAnswer);
            Assert.True(View == "item_kippu_04" && Holds("item_kippu_04") && !m.st08_keyboard_obj.activeSelf, Game.Describe());
            Back();
            Tap("Sc06_Usemono_04");
            // Giving the ticket starts the clear text with the ed2 music.
            Says("Clear 0");
            Assert.Equal("ed2", AudioController.Music);
            Press("BtnTap");
            Says("Clear 10");   // wait_02 ran
            Back();
            Assert.True(m.select_ending.activeSelf, Game.Describe());
            // The ending choice shows first, and its buttons only appear within the 3 s wait.
            Game.Wait(3f);
            Assert.True(m.btn_ending.activeSelf, "the ending buttons did not appear");
            Press("Ending_01");
            Says("Ending_01 0");
            // Ending 1 is saved as 1 and sets the first interlude's sprite to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("ending"));
            Assert.Equal(1, m.interludes[0].GetComponent<SpriteController>().GetNowSpriteNum());

            // Interlude, clear screen, then the clear button goes on to Stage09.
            Back();
            // Closing the ending text shows the clear panel on screen 10, plays ed3 and stores
            // both progress keys.
            Assert.True(m.ui.clear.obj.activeSelf && m.screen.now_screen == 10, Game.Describe());
            Assert.Contains("ed3", AudioController.Played);
            Assert.True(Pref("ClearStage8") == "Clear" && Pref("CheckEnding") == "true", Game.Describe());
            Press("BtnClear");
            Assert.Equal("Stage09", SceneManager.GetActiveScene().name);
            Assert.IsType<Manager09>(Manager);
            NoErrors();
        }

        [Fact]
        public void Stage08_WrongAnswers_FailThenRetry_SecondEnding()
        {
            Game.Load("Stage08");
            var m = (Manager08)Manager;
            Press("BtnTap");
            Back();

            // Tea lock: the check fails, the screen is blocked a second, then the message.
            Tap("St08_Input_01");
            Press("InputAction01", "0");
            Press("InputCheck01");
            // A failed tea check shows "Common_01 4" and leaves the input and its view in place.
            Says("Common_01 4");
            Assert.True(m.st08_input_obj_01.activeSelf && View == "St08_Input_01", Game.Describe());
            Back();

            // Music box lock: a wrong code releases the buttons it locked.
            Tap("St08_Input_02");
            Press("InputAction02", "0");
            // A single wrong dial is enough to release both limiters.
            Assert.False(m.btn.top_limiter || m.btn.bottom_limiter, "buttons stay locked");
            Back();
            Assert.True(View == "" && m.st08_input_obj_02.activeSelf, Game.Describe());

            // Ticket keyboard: wrong word closes it with a message; the right one gives the ticket.
            Tap("Sc07_Up_Ticket");
            Answer("wrong");
            Says("Common_01 6");
            // A wrong word closes the keyboard, brings the top toolbar back and gives no ticket.
            Assert.True(!m.st08_keyboard_obj.activeSelf && m.ui.tool.top.obj.activeSelf && !Holds("item_kippu_04"), Game.Describe());
            Back();
            Tap("Sc07_Up_Ticket");
            Answer(Scenes.KeyboardAnswer);
            Back();

            // The other ending: saved as 2, the interlude keeps its first pictures.
            Tap("Sc06_Usemono_04");
            Press("BtnTap");
            Back();
            Game.Wait(3f);
            Press("Ending_02");
            Says("Ending_02 0");
            Assert.Equal(2, PlayerPrefs.GetInt("ending"));
            // Ending 2 is saved as 2 and the interlude sprite stays at 0.
            Assert.Equal(0, m.interludes[0].GetComponent<SpriteController>().GetNowSpriteNum());
            NoErrors();
        }

        [Fact]
        public void Stage09_PlayedToTheEnd_LastBackSavesAndLoadsResult()
        {
            Game.Load("Stage09");
            var m = (Manager09)Manager;
            // Stage09 starts on screen 8 with ambient_03 playing.
            Assert.True(m.ui.tool.top.location_label.text == "Screen 8" && AudioController.Playing.Contains("ambient_03"), Game.Describe());

            // Dust on the sign, then the cap three times: the mark shows.
            Tap("St09_Sign_Dust");
            Assert.False(m.st09_sign_dust[0].activeSelf);
            // All three cap taps are needed before the mark shows.
            foreach (var n in new[] { "01", "02", "03" }) Tap("St09_Cap_Dust_" + n);
            Assert.True(m.sc09_mark.activeSelf && !m.st09_cap_dust[2].activeSelf, Game.Describe());

            // Broom sweeps the petals off the key; the key opens the lock box and its keyboard.
            Tap("St09_Bloom");
            Back();
            // The key cannot be tapped while the petals cover it.
            Assert.False(Game.Tap("St09_Key"), "the key was taken under the petals");
            Select("item_broom_01");
            Tap("St09_Sakura");
            Assert.True(!m.st09_sakura[0].activeSelf && !m.st09_sakura[1].activeSelf && !Holds("item_broom_01"), Game.Describe());
            Tap("St09_Key");
            Back();
            Select("item_key_04");
            Tap("St09_Lock");
            // The key opens the lock, shows its keyboard and is used up.
            Assert.True(m.st09_keyboard.activeSelf && !m.st09_lock[0].activeSelf && !Holds("item_key_04"), Game.Describe());
            Tap("St09_KeyBoard");
            Answer(Scenes.KeyboardAnswer);
            // The right word gives item_kippu_05, sets clear_flg to 1 and shows sc08_usemono_05.
            Assert.True(View == "item_kippu_05" && Holds("item_kippu_05") && m.clear_flg == 1 && m.sc08_usemono_05[0].activeSelf, Game.Describe());
            Back();

            // Storage lock, then the storage's stamp and items.
            Assert.False(Game.Tap("Sc09_Storage_Close"), "the storage opened before its lock");
            Tap("Sc09_Storage");
            // The storage lock checks itself after the fourth dial, like the music box.
            for (int i = 0; i < 4; i++) Press("InputAction01", i.ToString());
            Assert.True(View == "Sc09_Storage" && !m.st09_input_obj.activeSelf && !m.btn.bottom_limiter, Game.Describe());
            Back();
            Tap("Sc09_Storage_Close");
            Tap("St09_Stamp");
            Back();
            Tap("St09_Items");
            // One tap gives three items at once.
            Assert.True(View == "St09_Get_Items" && Holds("item_clock_01") && Holds("item_lantern_01") && Holds("item_holder_01"), Game.Describe());
            Back();

            // Four items into their slots, each selected first.
            var order = new[] { "item_clock_01", "item_holder_01", "item_lantern_01", "item_stamp_01" };
            // The slot index must match the item's place in this order; a different order is the
            // failure path in the next test.
            for (int i = 0; i < 4; i++)
            {
                Select(order[i]);
                Press("InputAction02", i.ToString());
            }
            Assert.True(m.st09_set_items_dummy[1].activeSelf && !order.Any(Holds), Game.Describe());

            // With the ticket, coming back to screen 8 starts the ending; wait_01..wait_06 step it on.
            Press("BtnMoveRight");
            Assert.Equal(9, m.screen.now_screen);
            Press("BtnMoveLeft");
            Says("Clear_01 0");
            Assert.Equal("ed4", AudioController.Music);
            // Each Tap steps the ending on to the next line, including the jumps from Clear_01 to
            // Clear_02 and from Clear_02 to Clear_03.
            foreach (var line in new[] { "Clear_01 10", "Clear_01 20", "Clear_02 0", "Clear_02 10", "Clear_02 20", "Clear_03 0" })
            {
                Press("BtnTap");
                Says(line);
            }
            // The last Back stores ClearStage9 and LastStage 9, then loads Result.
            Back();
            Assert.Equal("Result", SceneManager.GetActiveScene().name);
            Assert.True(Pref("ClearStage9") == "Clear" && PlayerPrefs.GetInt("LastStage") == 9, Game.Describe());
            NoErrors();
        }

        [Fact]
        public void Stage09_WrongAnswers_GiveItemsBackAndReleaseButtons()
        {
            Game.Load("Stage09");
            var m = (Manager09)Manager;

            // Storage lock: a wrong code releases the buttons; the lock stays.
            Tap("Sc09_Storage");
            // As with the Stage08 music box, one wrong dial releases both limiters, and the
            // storage input stays shown.
            Press("InputAction01", "0");
            Assert.False(m.btn.top_limiter || m.btn.bottom_limiter, "buttons stay locked");
            Back();
            Assert.True(View == "" && m.st09_input_obj.activeSelf, Game.Describe());

            // Two items placed, then leaving a view gives them back.
            Tap("St09_Items");
            Back();
            Select("item_clock_01");
            Press("InputAction02", "0");
            Select("item_lantern_01");
            Press("InputAction02", "1");
            Assert.False(Holds("item_clock_01") || Holds("item_lantern_01"), Game.Describe());
            // Opening another view and leaving it hands back every placed item.
            Tap("St09_Stamp");
            Back();
            Assert.True(Holds("item_clock_01") && Holds("item_lantern_01"), Game.Describe());

            // All four in the wrong order: a message, all four back, the slots empty again.
            var order = new[] { "item_stamp_01", "item_clock_01", "item_holder_01", "item_lantern_01" };
            for (int i = 0; i < 4; i++)
            {
                Select(order[i]);
                Press("InputAction02", i.ToString());
            }
            // When all four are placed in the wrong order, the game shows "Stage 6", returns every
            // item and empties the slots: sprites off, colliders on.
            Says("Stage 6");
            Assert.True(order.All(Holds) && !m.st09_set_items_dummy[1].activeSelf, Game.Describe());
            Assert.True(m.st09_set_items.All(s => !s.GetComponent<SpriteRenderer>().enabled && s.GetComponent<Collider>().enabled), "slots not emptied");

            // Address keyboard: a wrong word closes it with a message and gives no ticket.
            Tap("St09_Bloom");
            Back();
            // A newly taken item comes selected, so the broom and key need no Select here.
            Tap("St09_Sakura");
            Tap("St09_Key");
            Back();
            Tap("St09_Lock");
            Tap("St09_KeyBoard");
            Answer("wrong");
            Says("Stage 12");
            // After a wrong word the keyboard object hides but the lock's keyboard stays, with no
            // ticket and clear_flg still 0.
            Assert.True(!m.st09_keyboard_obj.activeSelf && m.st09_keyboard.activeSelf && !Holds("item_kippu_05") && m.clear_flg == 0, Game.Describe());
            NoErrors();
        }
    }
}
