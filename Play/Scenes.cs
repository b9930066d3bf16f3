// The scene data the absent Unity scene files held, in its plainest placeholder form: which objects
// a player can tap, which close-up views exist, which objects start hidden, the locks' answers and
// the text events. Read from the managers' code (Gimmic switches, UpscreenShow/TextShow calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Play
{
    /// <summary>What one scene holds besides the common UI.</summary>
    public sealed class SceneSpec
    {
        public string Name;
        public Type Manager;
        public bool Stage;                  // a Stage scene: common taps, views and props
        public int StartLocation;           // GameManager.start_location: the screen the stage starts on
        public string[] Taps = new string[0];   // objects tapped by name (the manager's Gimmic switch)
        public string[] Views = new string[0];  // close-up views shown by name
        public string[] Items = new string[0];  // item ids the scene hands out (each has its zoomed view)
        public string[] Inactive = new string[0]; // "field" or "field[i]" that start hidden
        public string[] CollidersOff = new string[0]; // tap targets whose collider starts off (the code turns it on as a gate)
        public string[] Windows = new string[0];  // manager fields the start reports when shown
        public (string ev, int start, string tag)[] Tags = new (string, int, string)[0]; // text gimmick tags
    }

    /// <remarks>
    /// A stage plays on the pair of screens its objects are named after (Sc04_/Sc05_ objects: screens 4
    /// and 5): start_location is the first of them, or the one its start-up ambience belongs to (Stage05
    /// and Stage06 set the ambience to half volume, as screen 5 does).
    /// </remarks>
    public static class Scenes
    {
        /// <summary>Every scene with a manager in src, by scene name.</summary>
        public static readonly Dictionary<string, SceneSpec> All = new Dictionary<string, SceneSpec>();

        /// <summary>Objects tapped in every stage (GameManager.CommonGimmic).</summary>
        public static readonly string[] CommonTaps = Split(@"Sc00_Move Sc04_Move Sc00_Bag_Open Sc00_Bag_Close
            Sc00_Box_Open Sc00_Box_Close Sc00_Office_Open Sc00_Office_Close Sc00_Case_Open Sc00_Case_Close
            Sc00_Book_Open Sc00_Book_Close Sc02_Case_Open Sc02_Case_Close Sc03_Locker_Open Sc03_Locker_Close
            Sc03_Trashcan_Open Sc03_Trashcan_Close Sc04_Panel_Open Sc04_Panel_Close Sc04_Handle_Open
            Sc04_Handle_Close Sc05_Heater_Open Sc05_Heater_Close Sc05_Info_Open Sc05_Info_Close Sc05_Pouch_Open
            Sc05_Pouch_Close Sc06_Box_Open Sc06_Box_Close Sc06_Trank_Open Sc06_Trank_Close Sc07_Counter_Open
            Sc07_Counter_Close Sc00_Up_Lock Sc00_Up_Ticket Sc01_Flog_01 Sc02_Up_Register Sc02_Up_Mark
            Sc03_Up_Ticket Sc05_Up_Ticket Sc05_Paper Sc07_Up_Tea_01 Sc07_Up_Tea_02 Sc07_Up_Tea_03 Sc07_Up_Lock
            Sc07_Up_Lock_02 Sc07_Up_Ticket");

        /// <summary>Views every stage shows by name (GameManager).</summary>
        public static readonly string[] CommonViews = { "TextUp", "Sc00_Lock", "Sc07_Lock_02" };

        /// <summary>Array lengths by field name; each covers every index the code uses.</summary>
        public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
        {
            // UI
            ["purchase_banner"] = 3, ["btn_purchase"] = 3, ["btn_restore"] = 3, ["btn_frame"] = 2,
            ["rect_frame"] = 2, ["hint_view"] = 3, ["hint_tab"] = 3, ["hint_label"] = 3, ["error_texts"] = 3,
            // up screen
            ["sc00_raindrop"] = 3, ["sc02_adboard"] = 3, ["sc01_lever"] = 2, ["sc01_flog"] = 2, ["sc01_plant"] = 2,
            // managers
            ["interludes"] = 3, ["st01_input_btns"] = 10, ["st02_input_btns"] = 4, ["st04_input_btns"] = 10,
            ["st05_input_btns"] = 10, ["st07_input_btns"] = 4, ["st09_set_items"] = 4, ["st04_albums"] = 4,
            ["st04_lits"] = 3, ["st04_drink"] = 3, ["st05_snow"] = 9, ["sc05_usemono"] = 3, ["st06_monitor"] = 5,
            ["st06_tablet"] = 3, ["sc07_office_close"] = 5, ["st07_parts"] = 4, ["st09_cap_dust"] = 3,
            ["sc08_usemono_05"] = 4, ["btn_stages"] = 9, ["btn_clear"] = 9,
            // lock internals
            ["input_objs"] = 4, ["change_sprt"] = 4, ["tenkey_obj"] = 10, ["display_num"] = 4,
            ["change_transform"] = 10, ["change_color"] = 10,
        };
        public const int DefaultCount = 2;

        /// <summary>Manager fields that are the tapped object itself, where the names differ.</summary>
        public static readonly Dictionary<string, string> Bind = new Dictionary<string, string>
        {
            ["st01_perforator[0]"] = "St01_Perforator", ["st01_usemono[0]"] = "St01_Tag", ["st01_dirt[0]"] = "St01_Dirt",
            ["st02_plant[0]"] = "Sc01_Plant_01", ["st02_plant[1]"] = "Sc01_Plant_02",
            ["sc01_lever[0]"] = "Sc01_Lever_01", ["sc01_flog[0]"] = "Sc01_Flog_01",
            ["st04_albums[0]"] = "St04_Album_01", ["st04_albums[1]"] = "St04_Album_02",
            ["st04_albums[2]"] = "St04_Album_03", ["st04_albums[3]"] = "St04_Album_04",
            ["st05_spanner[0]"] = "St05_Spanner", ["st05_usemono"] = "St05_Collar",
            ["sc05_use_match"] = "St05_Use_Match", ["sc05_use_handle"] = "St05_Use_Handle",
            ["st05_snow[2]"] = "St05_Snow_02", ["st05_snow[3]"] = "St05_Snow_03", ["st05_snow[4]"] = "St05_Snow_04",
            ["st05_snow[5]"] = "St05_Snow_05", ["st05_snow[6]"] = "St05_Snow_06", ["st05_snow[7]"] = "St05_Snow_07",
            ["st06_capsule[0]"] = "St06_Capsule", ["st06_tablet[0]"] = "Sc05_Tablet_Open",
            ["sc05_usemono[0]"] = "Sc05_Usemono_01", ["sc05_usemono[1]"] = "Sc05_Usemono_0201",
            ["st07_lock"] = "St07_Up_Lock",
            ["st08_card_flip[0]"] = "St08_Card_Front", ["st08_card_flip[1]"] = "St08_Card_Back",
            ["sc07_use_spoon"] = "St08_Use_Spoon", ["st08_set_parts[0]"] = "St08_Set_Parts",
            ["st08_set_parts[1]"] = "St08_Up_Set_Parts",
            ["st09_sign_dust[0]"] = "St09_Sign_Dust", ["st09_stamp[0]"] = "St09_Stamp",
            ["st09_sakura[1]"] = "St09_Sakura", ["st09_lock[0]"] = "St09_Lock",
        };

        /// <summary>Up-screen fields that start hidden in every stage (besides each "_open"[0]).</summary>
        public static readonly string[] CommonInactive = { "sc01_lever[0]", "sc01_lever[1]" };

        /// <summary>Start index of each part of each text event the code plays (TextShow calls).</summary>
        public static readonly Dictionary<string, int[]> TextStarts = new Dictionary<string, int[]>
        {
            ["Opening"] = new[] { 0 }, ["Intro"] = new[] { 0, 10 }, ["Clear"] = new[] { 0, 10 },
            ["Clear_01"] = new[] { 0, 10, 20 }, ["Clear_02"] = new[] { 0, 10, 20 }, ["Clear_03"] = new[] { 0 },
            ["Common"] = new[] { 0, 4, 6 }, ["Common_01"] = Even(16), ["Common_02"] = Even(16),
            ["Ending"] = new[] { 0 }, ["Ending_01"] = new[] { 0 }, ["Ending_02"] = new[] { 0 },
            ["Event_01"] = new[] { 0, 10 }, ["Event_02"] = new[] { 0 }, ["Item"] = Even(12),
            ["Item_01"] = new[] { 0 }, ["Item_02"] = new[] { 0 }, ["Stage"] = Even(30),
            ["Usemono"] = new[] { 0, 2, 4, 6 }, ["Usemono_01"] = Even(28), ["Usemono_02"] = new[] { 0, 10 },
        };

        /// <summary>Answers of the placeholder locks and keyboards (the scenes' real ones are not here).</summary>
        public const string DialAnswer = "1111";     // ToggleInputBase, St01_Input_01: four dials, each turned once
        public const string TenkeyAnswer = "1234";   // TenKeyInputBase, St01_Input_02, St04_Input: keys 1,2,3,4
        public const string SwitchAnswer = "111100"; // St02_Input_02: four switches, each turned once
        public const string CoinAnswer = "0123";     // St02_Input_01: coin 1..4 into slot 0..3
        public const string FlagAnswer = "1234";     // St07_Input: flag 1..4 into slot 0..3
        public const string SetItemAnswer = "0123";  // SetItem: clock, holder, lantern, stamp into slot 0..3
        public const string KeyboardAnswer = "answer"; // Gimmic_Keyboard (ticket/address keyboards)

        /// <summary>
        /// The scene manager's own buttons by scene: the handler, the close-up view it sits in (null: any)
        /// and the manager field (a path) of what is pressed: one object, or the lock's keys indexed by
        /// the argument. A manager method not listed is no button's handler.
        /// </summary>
        public static readonly Dictionary<string, (string handler, string view, string key)[]> Buttons = new Dictionary<string, (string, string, string)[]>
        {
            ["Select"] = new[] { ("BtnStage", (string)null, (string)null) },
            ["Result"] = new[] { ("ResultClose", (string)null, "result_obj"), ("ReviewClose", null, "result_review"),
                ("SelectEnding_01", null, "select_btn_frame"), ("SelectEnding_02", null, "select_btn_frame"),
                ("BtnCreditShow", null, "btn_credit"), ("BtnCreditClose", null, "credit_obj") },
            ["Stage00"] = new[] { ("GetTest", (string)null, (string)null), ("UseTest", null, null) },
            ["Stage01"] = new[] { ("InputAction01", "St01_Input_01", "st01_input_01.input_objs"), ("InputAction02", "St01_Input_02", "st01_input_btns") },
            ["Stage02"] = new[] { ("InputAction01", "St02_Input_01", "st02_input_btns"), ("InputAction02", "St02_Input_02", "st02_input_02.input_objs") },
            ["Stage04"] = new[] { ("InputAction01", "St04_Input", "st04_input_btns") },
            ["Stage05"] = new[] { ("InputAction01", "St05_Input", "st05_input_btns") },
            ["Stage07"] = new[] { ("InputAction01", "St07_Input", "st07_input_btns"), ("InputCheck01", "St07_Input", "st07_input_check") },
            ["Stage08"] = new[] { ("InputAction01", "St08_Input_01", "st08_input_01.input_objs"), ("InputCheck01", "St08_Input_01", "st08_input_check"),
                ("InputAction02", "St08_Input_02", "st08_input_02.input_objs"), ("Ending_01", null, "btn_ending"), ("Ending_02", null, "btn_ending") },
            ["Stage09"] = new[] { ("InputAction01", "Sc09_Storage", "st09_input.input_objs"), ("InputAction02", null, "st09_set_items") },
        };

        static Scenes()
        {
            Add(new SceneSpec { Name = "Opening", Manager = typeof(OpeningManager) });
            Add(new SceneSpec
            {
                Name = "Select", Manager = typeof(SelectManager),
                Inactive = Idx("btn_stages", 9).Concat(Idx("btn_clear", 9)).ToArray(),
            });
            Add(new SceneSpec
            {
                Name = "Result", Manager = typeof(EndingManager),
                Inactive = Split("result_obj result_thanks result_review result_sns btn_home credit_obj select_end_obj select_btn_frame"),
                Windows = Split("result_obj result_thanks result_review result_sns btn_home credit_obj select_end_obj select_btn_frame"),
            });
            Add(new SceneSpec { Name = "Stage00", Manager = typeof(Manager00), Stage = true, Taps = Split("Move Open Text"),
                Items = Split("item_dummy_01") });
            Add(new SceneSpec
            {
                Name = "Stage01", Manager = typeof(Manager01), Stage = true,
                Taps = Split(@"Move Open Sc00_Usemono_01 St01_Input_01 St01_Input_02 Sc00_Pouch Sc00_Up_Ticket Sc00_Bag
                    St01_Perforator St01_Ticket St01_Cloth Up_Perforator_01 Up_Ticket_01 Sc00_RainDrop St01_Dirt St01_Tag
                    St01_Tag_Dummy Sc00_Ticket"),
                Views = Split("Sc00_Bag Sc00_Box"),
                CollidersOff = Split("Sc00_Box_Close St01_Cloth"),
                Items = Split("item_cloth_01 item_cloth_02 item_perforator_01 item_ticket_01 item_ticket_02 item_usemono_01"),
                Tags = new[] { ("Event_01", 0, "event_block") },
            });
            Add(new SceneSpec
            {
                Name = "Stage02", Manager = typeof(Manager02), Stage = true,
                Taps = Split(@"Move Open Sc00_Usemono_01 St02_Input_01 St02_Input_02 St02_Lever St02_Set_Lever Sc01_Plant_01
                    Sc01_Plant_02 Sc01_Lever_01 St02_Octagon St02_Set_Octagon St02_Sunglasses St02_Set_Sunglass Sc00_Up_Ticket"),
                Views = Split("Sc00_Office St02_Coins"),
                Items = Split("item_coin_01 item_coin_02 item_coin_03 item_coin_04 item_kippu_01 item_lever_01 item_octagon_01 item_sunglasses_01"),
                Inactive = Split("st02_waterrings[0] st02_waterrings[1] st02_set_coin_dummy st02_flog st02_keyboard_obj sc01_star"),
                CollidersOff = Split("Sc01_Plant_02 St02_Lever Sc00_Office_Close Sc00_Case_Close"),
                Tags = new[] { ("Clear", 0, "wait") },
            });
            Add(new SceneSpec
            {
                Name = "Stage04", Manager = typeof(Manager04), Stage = true, StartLocation = 2,
                Taps = Split(@"Move St04_Book_Open St04_Book_Close Sc02_Usemono_02 Sc02_Store Sc02_Up_Mark Sc02_AdBoard
                    St04_Input St04_Card Sc02_Up_Register St04_Drink_01 St04_Drink_02 St04_Drink_03 Up_Drink_01 Up_Drink_02
                    Up_Drink_03 Up_QR_01 St04_Album_01 St04_Album_02 St04_Album_03 St04_Album_04 Sc03_Up_Ticket"),
                Views = Split("Sc02_Register St04_Store Sc02_AdBoard"),
                Items = Split(@"item_album_01 item_book_01 item_card_01 item_case_03 item_drink_01 item_drink_02 item_drink_03
                    item_kippu_02 item_photo_01 item_qr_01 item_qr_02 item_qr_03"),
                Inactive = Split(@"st04_use_card st04_use_photo st04_lock[1] st04_albums[1] st04_albums[2] st04_albums[3]
                    st04_lits[0] st04_lits[1] st04_lits[2] st04_keyboard_obj_01 st04_keyboard_obj_02"),
                CollidersOff = Split("St04_Book_Close"),
                Tags = new[] { ("Clear", 0, "wait"), ("Event_01", 0, "get_book"), ("Event_01", 10, "read_qr") },
            });
            Add(new SceneSpec
            {
                Name = "Stage05", Manager = typeof(Manager05), Stage = true, StartLocation = 5,
                Taps = Split(@"Move St05_Case_Open St05_Case_Close Sc05_Usemono_01 Sc05_Usemono_0201 Sc05_Usemono_0202 St05_Input
                    Sc05_Info St05_Match St05_Use_Match St05_Spanner St05_Bolt_01 St05_Bolt_02 St05_Switch St05_Shovel St05_Snow_02
                    St05_Handle St05_Use_Handle Sc04_Handle_Close St05_Leaf St05_Snow_03 St05_Snow_04 St05_Snow_05 St05_Snow_06
                    St05_Snow_07 St05_Zipper St05_Pouch St05_Up_Pouch St05_Case St05_Use_Leaf Sc05_Alter St05_Collar Sc05_Ticket"),
                Views = Split("Sc04_Speaker Sc05_Bench St05_RailRoad"),
                Items = Split("item_case_02 item_handle_01 item_leaf_01 item_matches_01 item_shovel_01 item_spanner_01 item_usemono_03 item_zipper_01"),
                Inactive = Split("sc05_fire[1] sc05_cat[1] sc05_bench st05_shovel sc04_ice[0] sc05_leaf[0] sc05_leaf[1] sc05_zipper[0] sc05_zipper[1]"),
                CollidersOff = Split(@"Sc04_Panel_Close St05_Handle Sc04_Handle_Close St05_Leaf St05_Snow_04 St05_Snow_05 St05_Snow_06
                    St05_Snow_07 St05_Zipper Sc05_Pouch_Close St05_Case_Close"),
            });
            Add(new SceneSpec
            {
                Name = "Stage06", Manager = typeof(Manager06), Stage = true, StartLocation = 5,
                Taps = Split(@"Move Open Sc05_Usemono_01 Sc05_Usemono_0201 St06_Usemono_01 St06_Usemono_02 Sc05_Up_Ticket St06_Ball
                    St06_Capsule Up_Capsule_01 St06_Use_Key Sc05_Tablet_Open St06_Tablet_Monitor St06_Tablet_Camera St06_Tablet_Guide
                    St06_Tablet_Info St06_Tablet_Photo St06_Guide St06_Camera St06_Photo"),
                Views = Split("St06_GetKey St06_Photo_01 St06_Photo_02"),
                Items = Split("item_ball_01 item_capsule_01 item_key_02 item_kippu_03 item_tablet_01"),
                Inactive = Split("st06_monitor[0] st06_monitor[1] st06_monitor[2] st06_monitor[3] sc05_usemono[2] st06_floor st06_keyboard_obj"),
                CollidersOff = Split("Sc05_Info_Close"),
                Tags = new[] { ("Clear", 0, "wait"), ("Event_01", 0, "usemono_ball") },
            });
            Add(new SceneSpec
            {
                Name = "Stage07", Manager = typeof(Manager07), Stage = true, StartLocation = 6,
                Taps = Split(@"Move Open Sc06_Usemono_04 St07_Input St07_Parts_01 St07_Parts_02 St07_Parts_03 St07_Parts_04 St07_Key
                    St07_Up_Lock St07_Letter Up_Envelope_01 Sc07_Office_Close_01 Sc07_Office_Close_02 Sc07_Office_Close_03
                    Sc07_Office_Close_04 St07_Knife St07_Card_01 Sc07_Ticket"),
                Views = Split("Sc06_Bench Sc06_Direction Sc06_Trunk"),
                Items = Split("item_envelope_01 item_envelope_02 item_flag_01 item_flag_02 item_flag_03 item_flag_04 item_key_03 item_knife_01"),
                Inactive = Split("st07_card[1] sc07_office_close[4] sc07_light sc07_counter sc06_parts_dummmy"),
                CollidersOff = Split("Sc06_Box_Close Sc06_Trank_Close"),
            });
            Add(new SceneSpec
            {
                Name = "Stage08", Manager = typeof(Manager08), Stage = true, StartLocation = 6,
                Taps = Split(@"Move St08_Tea_Open St08_Tea_Close St08_Orgel_Open St08_Orgel_Close St08_Drawer_Open St08_Drawer_Close
                    St08_Card_Front St08_Card_Back Sc06_Usemono_04 St08_Hint_01 St08_Hint_02 St08_Input_01 St08_Input_02 Sc07_Up_Tea_01
                    Sc07_Up_Tea_02 Sc07_Up_Tea_03 St08_Paper St08_Coin_01 St08_Ribbon St08_Spoon St08_Use_Spoon St08_Parts Sc07_Up_Lock
                    St08_Set_Parts St08_Up_Set_Parts St08_Orgel St08_Lyrics St08_Card Sc07_Up_Ticket"),
                Views = Split("Sc07_Cart Sc07_Office Sc07_Ticket St08_Paper"),
                Items = Split(@"item_card_02 item_doll_01 item_envelope_03 item_envelope_04 item_kippu_04 item_money_01 item_money_02
                    item_money_03 item_orgel_01 item_ribbon_01 item_spoon_01 item_tea_01 item_tea_02"),
                Inactive = Split("st08_spoon st08_chain[1] st08_parts select_ending btn_ending st08_card_flip[0] st08_keyboard_obj"),
                CollidersOff = Split("St08_Tea_Close St08_Drawer_Close Sc07_Counter_Close"),
                Windows = Split("select_ending"),
                Tags = new[] { ("Intro", 0, "wait_01"), ("Clear", 0, "wait_02") },
            });
            Add(new SceneSpec
            {
                Name = "Stage09", Manager = typeof(Manager09), Stage = true, StartLocation = 8,
                Taps = Split(@"Move Sc09_Storage_Open Sc09_Storage_Close St09_Sign_Dust St09_Cap_Dust_01 St09_Cap_Dust_02
                    St09_Cap_Dust_03 St09_Bloom St09_Stamp St09_Items St09_Sakura St09_Key St09_Lock St09_KeyBoard Sc09_Storage"),
                Views = Split("St09_Get_Items Sc09_Storage"),
                Items = Split("item_broom_01 item_clock_01 item_holder_01 item_key_04 item_kippu_05 item_lantern_01 item_stamp_01"),
                Inactive = Split(@"st09_cap_dust[1] st09_cap_dust[2] sc09_mark st09_set_items_dummy[1] st09_set_items[0] st09_set_items[1]
                    st09_set_items[2] st09_set_items[3] st09_keyboard st09_keyboard_obj sc08_usemono_05[0]"),
                CollidersOff = Split("Sc09_Storage_Close St09_Key"),
                Tags = new[] { ("Clear_01", 0, "wait_01"), ("Clear_01", 10, "wait_02"), ("Clear_01", 20, "wait_03"),
                    ("Clear_02", 0, "wait_04"), ("Clear_02", 10, "wait_05"), ("Clear_02", 20, "wait_06") },
            });
        }

        /// <summary>Every item id any scene hands out (the item table's rows).</summary>
        public static IEnumerable<string> AllItems
        {
            get { return All.Values.SelectMany(s => s.Items).Distinct(); }
        }

        /// <summary>Tap names of a scene: its own, plus for a stage the common ones and each common container X (of X_Open).</summary>
        public static List<string> TapsOf(SceneSpec s)
        {
            var taps = new List<string>(s.Taps);
            if (s.Stage)
                taps.AddRange(CommonTaps.Concat(Containers(CommonTaps)));
            return taps.Distinct().ToList();
        }

        /// <summary>Close-up views of a scene: TextUp, the views the code shows, each container, each lock, each item.</summary>
        public static List<string> ViewsOf(SceneSpec s)
        {
            var views = new List<string> { "TextUp" };
            if (s.Stage)
            {
                var taps = TapsOf(s);
                views.AddRange(CommonViews);
                views.AddRange(Containers(CommonTaps));
                views.AddRange(taps.Where(t => System.Text.RegularExpressions.Regex.IsMatch(t, @"^St\d\d_(Input|Hint)")));
            }
            views.AddRange(s.Views);
            views.AddRange(s.Items);
            return views.Distinct().ToList();
        }

        static IEnumerable<string> Containers(IEnumerable<string> taps)
        {
            return taps.Where(t => t.EndsWith("_Open")).Select(t => t.Substring(0, t.Length - 5));
        }

        static void Add(SceneSpec s) { All[s.Name] = s; }

        static string[] Split(string s)
        {
            return s.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static int[] Even(int max) { return Enumerable.Range(0, max / 2 + 1).Select(i => i * 2).ToArray(); }

        static IEnumerable<string> Idx(string field, int n) { return Enumerable.Range(0, n).Select(i => field + "[" + i + "]"); }

        /// <summary>
        /// The placeholder text of a scene: every event the code plays, one line at each start index
        /// followed by its End entry (every other index is End); a tagged start gets a second line
        /// carrying the gimmick tag, reached by a tap, before its End.
        /// </summary>
        public static List<TextEvent> Text(SceneSpec s)
        {
            var list = new List<TextEvent>();
            foreach (var kv in TextStarts)
            {
                int len = kv.Value.Max() + 3;
                var ev = new TextEvent { event_name = kv.Key };
                for (int i = 0; i < len; i++)
                    ev.parameters.Add(new TextParameter { character = SelectCharacter.End });
                foreach (int start in kv.Value)
                    ev.parameters[start] = Line(kv.Key + " " + start);
                foreach (var t in s.Tags.Where(t => t.ev == kv.Key))
                {
                    var p = Line(kv.Key + " " + (t.start + 1));
                    p.tags.Add(new TextTag { tag_code = t.tag, target = "" });
                    ev.parameters[t.start + 1] = p;
                }
                list.Add(ev);
            }
            return list;
        }

        /// <summary>One placeholder line spoken by the System with no portrait.</summary>
        public static TextParameter Line(string text)
        {
            return new TextParameter { character = SelectCharacter.System, situation = SelectSituation.TextOnly, text = text };
        }
    }
}
