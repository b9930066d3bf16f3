/*
 * Plays stages 05, 06 and 07 through a small script runner. Each script line is a start command
 * for Game.Run, and the text after => lists pieces that Game.Describe must then contain, or, with
 * a leading !, must not. Each loader hooks EngineHost.SceneBuilt before Game.Load to set the lock
 * answers, some screen names and text events in the built scene. The scripts can therefore type
 * known answers and check named locations. Full-play tests end with Cleared for the saved
 * progress; wrong-answer tests check that the lock resets and the right entry still opens it.
 */
using System.Linq;
using EscapeSystem;
using Play;
using UnityEngine;
using Xunit;

namespace Escape.Tests
{
    /// <summary>
    /// Stages 05, 06 and 07 played as a player plays them, each from its start to the clear
    /// screen, and each stage's wrong answer on its lock or keyboard with the way back from it.
    /// </summary>
    public class StagePlay05To07Tests : GameTest
    {
        /// <summary>
        /// Runs the start's commands, one a line: "command => expected | expected" checks what the player then
        /// sees and hears (Game.Describe); "!text" expects it absent. Every command must be possible.
        /// </summary>
        static void Play(string script)
        {
            // Lines split on '\n' only, and Trim strips the indentation of the verbatim scripts.
            // Blank lines are skipped.
            foreach (string line in script.Split('\n'))
            {
                // Only the text before the first "=>" is run and only parts[1] holds expectations.
                string[] parts = line.Split("=>");
                string cmd = parts[0].Trim();
                if (cmd == "") continue;
                // The description is taken after the command, whether it failed or not. It serves
                // both the failure message and the expectation checks.
                Game.Run(cmd, out string error);
                string seen = Game.Describe();
                Assert.True(error == null, cmd + ": " + error + "\n" + seen);
                if (parts.Length < 2) continue;
                // Expectations split on '|' and are plain substring searches. For example,
                // "!items:" passes only when the description has no items: entry at all.
                foreach (string e in parts[1].Split('|').Select(x => x.Trim()))
                    Assert.True(e.StartsWith("!") ? !seen.Contains(e.Substring(1)) : seen.Contains(e), cmd + " => " + e + "\n" + seen);
            }
        }

        /// <summary>A text event with lines at the given indices (a line may carry a gimmick tag); End elsewhere.</summary>
        static TextEvent Ev(string name, params (int at, string text, string tag)[] lines)
        {
            var ev = new TextEvent { event_name = name };
            // The list holds the largest index plus two End entries, and each given line then
            // overwrites its slot. Indices 0, 1 and 10 make 12 entries, with End from 2 to 9 and
            // at 11. With no lines, Max throws.
            for (int i = 0; i < lines.Max(l => l.at) + 2; i++)
                ev.parameters.Add(new TextParameter { character = SelectCharacter.End });
            foreach (var l in lines)
            {
                var p = Scenes.Line(l.text);
                if (l.tag != null) p.tags.Add(new TextTag { tag_code = l.tag, target = "" });
                // If an index is given twice, the later line wins.
                ev.parameters[l.at] = p;
            }
            return ev;
        }

        static void Cleared(int stage)
        {
            // Only saved progress, the active scene and errors are checked here; each script's
            // last line checks the clear window and its sounds.
            Assert.Equal("Clear", PlayerPrefs.GetString("ClearStage" + stage));
            Assert.Equal(stage, PlayerPrefs.GetInt("LastStage"));
            Assert.Equal("Stage0" + stage, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            NoErrors();
        }

        static void LoadStage05()
        {
            // The handler doesn't look at which scene was built. It sets the case code to 3719 and
            // renames screen settings 4 and 5, which the location label then shows.
            EngineHost.SceneBuilt += s =>
            {
                ((Manager05)Game.Built.Manager).st05_input.answer_text = "3719";
                Game.Built.Screen.settings[4].name = "Station";
                Game.Built.Screen.settings[5].name = "Platform";
            };
            Game.Load("Stage05");
            // Dismisses the intro, leaving the player at Platform.
            Play("press BtnBack => location: Platform | buttons: menu hint center");
        }

        static void LoadStage06()
        {
            // The ticket keyboard accepts only "yotaro". Event_01 tags its second line
            // usemono_ball and has a part at 10. Clear tags its second line wait, so one tap skips
            // to Goodbye.
            EngineHost.SceneBuilt += s =>
            {
                ((Manager06)Game.Built.Manager).st06_keyboard_obj.GetComponent<Gimmic_Keyboard>().answer_text = new[] { "yotaro" };
                Game.Built.Screen.settings[5].name = "Home";
                Game.Built.SetText(Ev("Event_01", (0, "The ball rolls.", null), (1, "Chase it!", "usemono_ball"), (10, "Over the fence.", null)));
                Game.Built.SetText(Ev("Clear", (0, "Thank you.", null), (1, "...", "wait"), (10, "Goodbye.", null)));
            };
            Game.Load("Stage06");
            Play("press BtnBack => location: Home");
        }

        static void LoadStage07()
        {
            EngineHost.SceneBuilt += s =>
            {
                ((Manager07)Game.Built.Manager).st07_input.answer_text = new[] { "3142" };
                Game.Built.Screen.settings[6].name = "Bench";
                Game.Built.Screen.settings[7].name = "Office";
            };
            Game.Load("Stage07");
            // Collects the four flags in order into slots 0 to 3 and ends on the flag input view,
            // where both stage 07 tests begin.
            Play(@"press BtnBack => location: Bench | buttons: menu hint right
                tap St07_Parts_01 => view: item_flag_01 | items: 0:item_flag_01 | heard: item_get
                press BtnBack => view: Sc06_Direction
                tap St07_Parts_02 => items: 0:item_flag_01 1:item_flag_02
                press BtnBack
                tap St07_Parts_03
                press BtnBack
                tap St07_Parts_04 => items: 0:item_flag_01 1:item_flag_02 2:item_flag_03 3:item_flag_04
                press BtnBack
                press BtnBack => location: Bench
                tap St07_Input => view: St07_Input");
        }

        [Fact]
        public void Stage05_PlaysFromStartToClear()
        {
            LoadStage05();
            // The case code at the end is the 3719 set by LoadStage05; the view stays on the input
            // until the fourth key. Snow 03 to 06 clear with no text shown and only the seventh
            // reveals the speaker.
            Play(@"tap Sc05_Heater_Close => heard: open_13
                tap St05_Match => view: item_matches_01 | text: ""Item 0"" | items: 0:item_matches_01 | heard: item_get
                press BtnBack
                tap St05_Use_Match => view: TextUp | text: ""Event_01 0"" | heard: fire_01 | !items:
                press BtnBack
                press BtnMoveCenter => location: Station | heard: btn_door_01
                tap St05_Spanner => view: item_spanner_01 | items: 0:item_spanner_01
                press BtnBack
                tap St05_Bolt_01 => heard: bolt_01 | items: 0:item_spanner_01
                tap St05_Bolt_02 => text: ""Stage 4"" | !items:
                tap Sc04_Panel_Close => heard: open_02
                tap St05_Switch => text: ""Stage 6"" | heard: switch_01
                press BtnBack
                tap St05_Shovel => view: item_shovel_01 | items: 0:item_shovel_01
                press BtnBack
                tap St05_Snow_02 => text: ""Stage 10"" | heard: snow_01, snow_01
                tap St05_Handle => items: 0:item_shovel_01 1:item_handle_01
                press BtnBack
                tap St05_Use_Handle => text: ""Stage 14"" | heard: put_02 | !item_handle_01
                tap Sc04_Handle_Close => text: ""Stage 16"" | heard: faucet_01, water_01
                tap St05_Leaf => items: 0:item_shovel_01 1:item_leaf_01 | heard: item_get
                press BtnBack
                press BtnItemSelect 0 => selected: item_shovel_01_use
                tap St05_Snow_03
                tap St05_Snow_04
                tap St05_Snow_05
                tap St05_Snow_06 => !text:
                tap St05_Snow_07 => view: Sc04_Speaker | text: ""Event_02 0"" | heard: snow_01, speaker_01
                press BtnBack
                press BtnBack
                tap St05_Zipper => items: 0:item_shovel_01 1:item_leaf_01 2:item_zipper_01
                press BtnBack
                tap Sc04_Move => location: Platform
                tap St05_Up_Pouch => view: Sc05_Bench | text: ""Stage 24"" | !item_zipper_01
                press BtnBack
                tap Sc05_Pouch_Close => heard: open_09
                press BtnItemSelect 1 => selected: item_leaf_01_use
                tap St05_Use_Leaf => text: ""Stage 28"" | !item_leaf_01
                tap St05_Case => view: item_case_02 | items: 0:item_shovel_01 1:item_case_02
                press BtnBack
                tap St05_Input => view: St05_Input
                press InputAction01 3
                press InputAction01 7
                press InputAction01 1 => view: St05_Input
                press InputAction01 9 => view: item_case_02 | text: ""Common_01 2"" | heard: input_02, unlock_01
                press BtnBack
                tap St05_Case_Close => heard: open_10
                tap St05_Collar => view: item_usemono_03 | items: 0:item_shovel_01 1:item_usemono_03 | !item_case_02
                press BtnBack
                tap Sc05_Usemono_01 => text: ""Clear 0"" | !item_usemono_03 | !music:
                press BtnBack => text: ""Clear 10""
                press BtnBack => windows: stage clear (clear button) | heard: btn_close, stage_clear | saved: ClearStage5=Clear, LastStage=5");
            Cleared(5);
        }

        [Fact] // a wrong case code holds the pressed keys, then releases them all with a message; the right code still opens it
        public void Stage05_WrongCaseCode_ReleasesKeysAndTellsThePlayer()
        {
            LoadStage05();
            var m = (Manager05)Manager;
            Play(@"tap St05_Input => view: St05_Input
                press InputAction01 1 => heard: input_02");
            // A pressed key turns its collider off and shows sprite 1, so pressing it again is
            // refused and input_cnt stays at 1.
            Assert.False(m.st05_input_btns[1].GetComponent<Collider>().enabled);
            Assert.Equal(1, m.st05_input_btns[1].GetComponent<SpriteController>().GetNowSpriteNum());
            Assert.False(Game.Press("InputAction01", "1"), "a key that is off was pressed");
            Assert.Equal(1, m.st05_input.input_cnt);
            // Keys 1, 2, 4 and 5 are judged wrong on the fourth: the message shows, the toolbar
            // comes back and nothing unlocks.
            Play(@"press InputAction01 2
                press InputAction01 4
                press InputAction01 5 => view: St05_Input | text: ""Common_01 4"" | buttons: menu hint back | !unlock_01");
            // Every key gets its collider back on sprite 0, and the count returns to zero.
            Assert.All(m.st05_input_btns, k => Assert.True(k.GetComponent<Collider>().enabled && k.GetComponent<SpriteController>().GetNowSpriteNum() == 0));
            Assert.Equal(0, m.st05_input.input_cnt);
            Play(@"press InputAction01 3
                press InputAction01 7
                press InputAction01 1
                press InputAction01 9 => view: item_case_02 | unlock_01");
            NoErrors();
        }

        [Fact]
        public void Stage06_PlaysFromStartToClearThroughInterlude()
        {
            LoadStage06();
            // Using the ball plays Event_01 and takes the ball; the BtnTap on the tagged line
            // jumps to the part at index 10.
            Play(@"tap St06_Ball => view: item_ball_01 | items: 0:item_ball_01 | heard: item_get
                press BtnBack
                tap Sc05_Usemono_01 => view: TextUp | text: ""The ball rolls."" | buttons: menu hint tap | !item_ball_01
                press BtnTap => text: ""Over the fence."" | buttons: menu hint back");
            Assert.False(Game.Tap("Sc05_Usemono_01"), "the ball moved the cats away");
            Assert.True(((Manager06)Manager).st06_floor.activeSelf);
            // The tablet's camera is switched on by two taps before St06_Usemono_01 gives the
            // photo instead of its Usemono_01 10 line. The ticket keyboard hides the buttons until
            // its word is checked.
            Play(@"press BtnBack
                tap St06_Capsule => view: item_capsule_01 | items: 0:item_capsule_01
                press BtnBack
                tap Up_Capsule_01 => view: item_key_02 | items: 0:item_key_02 | heard: open_11, item_get
                press BtnBack
                tap St06_Use_Key => text: ""Common_01 2"" | heard: unlock_03 | !item_key_02
                tap Sc05_Info_Close => heard: open_08
                tap Sc05_Tablet_Open => view: item_tablet_01 | items: 0:item_tablet_01
                press BtnBack
                tap St06_Usemono_01 => view: TextUp | text: ""Usemono_01 10""
                press BtnBack
                tap St06_Tablet_Camera => heard: input_03
                tap St06_Camera => heard: input_03
                tap St06_Usemono_01 => view: St06_Photo_01 | text: ""Stage 0""
                press BtnBack
                tap Sc05_Up_Ticket => windows: keyboard | !buttons:
                press TextInput yotaro
                press TextCheck => view: item_kippu_03 | items: 0:item_tablet_01 1:item_kippu_03 | heard: kippu_02, item_get | !keyboard
                press BtnBack
                tap St06_Usemono_01 => text: ""Thank you."" | music: ed1 | !item_kippu_03
                press BtnTap => text: ""Goodbye.""
                press BtnBack => windows: stage clear (clear button) | heard: btn_close, ed3, stage_clear | saved: ClearStage6=Clear, LastStage=6");
            // After the clear, the ticket's collider stays off.
            Assert.False(((Manager06)Manager).sc05_up_ticket.GetComponent<Collider>().enabled);
            Cleared(6);
        }

        [Fact] // a wrong ticket word closes the keyboard with a message and gives the buttons back; the ticket can be tried again
        public void Stage06_WrongTicketWord_ClosesKeyboardWithMessage()
        {
            LoadStage06();
            // The keyboard component is read before the script so its label can be checked after
            // the wrong word.
            var kb = ((Manager06)Manager).st06_keyboard_obj.GetComponent<Gimmic_Keyboard>();
            Play(@"tap Sc05_Up_Ticket => windows: keyboard | !buttons:
                press TextInput kippu => keyboard ""kippu""
                press TextCheck => view: TextUp | text: ""Common_01 6"" | buttons: menu hint back | !keyboard | !item_kippu_03");
            // The wrong word also empties the typed label.
            Assert.Equal("", kb.input_label.text);
            Play(@"press BtnBack => location: Home
                tap Sc05_Up_Ticket => windows: keyboard
                press TextInput yotaro
                press TextCheck => items: 0:item_kippu_03");
            NoErrors();
        }

        [Fact]
        public void Stage07_PlaysFromStartToClear()
        {
            LoadStage07();
            var m = (Manager07)Manager;
            // Flags 3, 1, 4 and 2 go into slots 0 to 3, matching the 3142 set in LoadStage07. Item
            // slots keep their indices after a flag is used, so index 3 still selects flag 4.
            // InputCheck01 judges the order as a separate press.
            Play(@"press BtnItemSelect 2 => selected: item_flag_03_use
                press InputAction01 0 => heard: coin_01 | !item_flag_03
                press BtnItemSelect 0
                press InputAction01 1
                press BtnItemSelect 3
                press InputAction01 2
                press BtnItemSelect 1
                press InputAction01 3 => !items:
                press InputCheck01 => view: Sc06_Bench | text: ""Common_01 2"" | heard: input_02, unlock_02
                press BtnBack
                press BtnMoveRight => location: Office | heard: btn_move_01
                tap Sc07_Office_Close_01 => heard: lock_01");
            // The first office door only sounds locked and the counter stays hidden; the second
            // door's unlock shows counter and light, seen back at Bench.
            Assert.False(m.sc07_counter.activeSelf);
            Play(@"tap Sc07_Office_Close_02 => heard: unlock_04
                press BtnMoveLeft => location: Bench");
            Assert.True(m.sc07_counter.activeSelf && m.sc07_light.activeSelf);
            // Two presses on the envelope's slot zoom it, and the knife selected next cuts the
            // zoomed envelope.
            Play(@"tap Sc06_Box_Close => heard: open_04
                tap St07_Key => view: item_key_03 | items: 0:item_key_03
                press BtnBack
                tap St07_Up_Lock => view: Sc06_Trunk | text: ""Common_01 2"" | heard: unlock_03 | !item_key_03
                press BtnBack
                tap Sc06_Trank_Close => heard: open_05
                tap St07_Letter => view: item_envelope_01 | items: 0:item_envelope_01
                press BtnBack
                tap St07_Knife => items: 0:item_envelope_01 1:item_knife_01
                press BtnBack
                press BtnItemSelect 0
                press BtnItemSelect 0 => view: item_envelope_01 | selected: item_envelope_01_up
                press BtnItemSelect 1 => selected: item_knife_01_use
                tap Up_Envelope_01 => view: item_envelope_02 | items: 0:item_envelope_02 | heard: cut_03 | !item_knife_01
                press BtnBack
                press BtnItemSelect 0 => selected: item_envelope_02_use
                tap Sc06_Usemono_04 => text: ""Clear 0"" | !item_envelope_02 | !music:
                press BtnBack => text: ""Clear 10""
                press BtnBack => windows: stage clear (clear button) | heard: btn_close, stage_clear | saved: ClearStage7=Clear, LastStage=7");
            Cleared(7);
        }

        [Fact] // flags in the wrong order light their lamps; the check gives every flag back, puts the lamps out and frees the slots
        public void Stage07_WrongFlagOrder_GivesFlagsBack()
        {
            LoadStage07();
            var m = (Manager07)Manager;
            // Flag i goes into slot i, giving 1234, which differs from 3142; each slot's lamp
            // lights and its collider turns off.
            for (int i = 0; i < 4; i++)
                Play("press BtnItemSelect " + i + "\npress InputAction01 " + i);
            Assert.All(m.st07_input_btns, b => Assert.True(b.GetComponent<SpriteRenderer>().enabled && !b.GetComponent<Collider>().enabled));
            Play(@"press InputCheck01 => view: St07_Input | text: ""Common_01 4"" | !unlock_02 | items: 0:item_flag_01 1:item_flag_02 2:item_flag_03 3:item_flag_04");
            // The check gives back all four flags in their old slots, hides every lamp and
            // re-enables the slots on sprite 0.
            Assert.All(m.st07_input_btns, b => Assert.True(!b.GetComponent<SpriteRenderer>().enabled && b.GetComponent<Collider>().enabled
                && b.GetComponent<SpriteController>().GetNowSpriteNum() == 0));
            // Each pair is (item slot, input slot), placing flags 3, 1, 4 and 2 into slots 0 to 3:
            // the right order.
            foreach (var (item, slot) in new[] { (2, 0), (0, 1), (3, 2), (1, 3) })
                Play("press BtnItemSelect " + item + "\npress InputAction01 " + slot);
            Play("press InputCheck01 => view: Sc06_Bench | unlock_02");
            NoErrors();
        }
    }
}
