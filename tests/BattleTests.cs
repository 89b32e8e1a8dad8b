// The single-player battle: the player's tank, its HUD, firing, damage, the end of a life, quitting,
// messages, the trial gate, the supply box, god mode and the follow objects.
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Every path starts with a slash, so GameObject.Find resolves it from a scene root. Lives
        /// holds the life counter (for example "X3") and HpLabel the "hp/max" readout.
        /// </summary>
        const string Hud = "/UI Root/Panel_normal_control/";
        const string Lives = Hud + "Panel_blood/Label_lifes", HpLabel = Hud + "Panel_blood/Progress Bar Blood/Label_blood_Num";

        /// <summary>
        /// The prefs strings are key=value pairs, as in "data1=1-0-0-1-1-0-1". This overload passes
        /// null for the action that the other overload takes; the tests use that action to set
        /// SET_arg fields such as json_can_god_mode.
        /// </summary>
        static GameObject Level(string level, params string[] prefs) { return Play.Level(level, null, prefs); }
        static GameObject Level(string level, System.Action before, params string[] prefs) { return Play.Level(level, before, prefs); }

        static string Text(string path) { return Play.Get<UILabel>(path).text; }
        /// <summary>
        /// Returns false both when nothing is found at the path and when the object or any ancestor
        /// is inactive, so a hidden panel and a missing one read the same.
        /// </summary>
        static bool Active(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }
        // The messages the message label goes through over the next seconds, in order.
        static System.Collections.Generic.List<string> Shown(float seconds)
        {
            var seen = new System.Collections.Generic.List<string>();
            // Reads the label before each Host.Frame call until simulated time reaches the start
            // time plus seconds, so the first reading is taken before any frame runs.
            for (float end = Time.time + seconds; Time.time < end; Host.Frame())
            {
                string t = Text(Hud + "Label_Message");
                // Empty text is skipped and a repeat of the last kept entry is dropped. Readings
                // "a", "a", "", "a", "b", "a" give [a, b, a], so a stretch of empty text does not
                // split one message into two entries.
                if (t != "" && (seen.Count == 0 || seen[seen.Count - 1] != t)) seen.Add(t);
            }
            return seen;
        }

        static main_HP_manager Hp(GameObject tank) { return tank.GetComponent<main_HP_manager>(); }
        /// <summary>
        /// Counts every live bullet, grenades included, so a shell and a grenade in flight together
        /// count as 2. Grenades narrows the count to type_of_bullet 2.
        /// </summary>
        static int Shells() { return Object.FindObjectsOfType<bullet>().Length; }
        static int Grenades() { return Object.FindObjectsOfType<bullet>().Count(b => b.type_of_bullet == 2); }

        // An enemy building on the enemies' layer, with its hit points.
        static House_HP House(float x, float z, int hp)
        {
            // The box collider is 3 wide, 4 high and 3 deep at (x, 0, z). The tests read game_HP
            // back after shots land.
            GameObject go = new GameObject("house");
            go.layer = LayerMask.NameToLayer("Enemy_AI");
            go.transform.position = new Vector3(x, 0, z);
            go.AddComponent<BoxCollider>().size = new Vector3(3, 4, 3);
            go.AddComponent<TNObject>();
            House_HP house = go.AddComponent<House_HP>();
            house.game_HP = hp;
            return house;
        }

        // ---- 1. spawn and HUD ----

        [Fact]
        public void Tank_spawns_for_the_local_player_with_its_HUD()
        {
            // The tank is reached through the menu rather than Play.Level. A second player is
            // added before the level is chosen, so the online label reads 2 players; after that
            // player is removed, the label must read 1 once 11 s have passed.
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat");
            TNet.Player mate = TNManager.AddPlayer("mate");
            Play.Do("choose /UI Root/Panel/Level_Popup List 第一关", "click /Main Camera host_start_game", "wait 0.1");
            GameObject tank = Player_control.local_player.gameObject;
            Assert.Equal("Player", tank.tag);
            // The tank spawns within 0.01 units of the /Player_creater marker.
            Assert.InRange(Vector3.Distance(GameObject.Find("/Player_creater").transform.position, tank.transform.position), 0f, 0.01f);
            Assert.Equal("X3", Text(Lives));
            Assert.Equal("100/100", Text(HpLabel));
            Assert.Equal(1f, Play.Get<UISlider>(Hud + "Panel_blood/Progress Bar Blood").value);
            Assert.False(Active(Hud + "Panel_blood/Sprite_TNT"));
            Play.Do("wait 10");
            // The clock text is one or two hour digits and two minute digits, for example "9:05"
            // or "21:40".
            Assert.Matches(@"^\d{1,2}:\d\d$", Text(Hud + "Panel_battery_time/label_time"));
            // The expected battery text depends on the machine. Where the Linux battery capacity
            // file exists, it is what BatteryAndTime reports; otherwise it is "/".
            string battery = System.IO.File.Exists("/sys/class/power_supply/battery/capacity") ? Play.Get<BatteryAndTime>("/Every_level_have_me").batteryText : "/";
            Assert.Equal(battery, Text(Hud + "Panel_battery_time/label_battery"));
            Assert.Equal("在线:2人", Text(Hud + "Label_player_num"));
            TNManager.RemovePlayer(mate);
            Play.Do("wait 11");
            Assert.Equal("在线:1人", Text(Hud + "Label_player_num"));
            Assert.Equal("Ping: 0", Text(Hud + "Label_ping"));
        }

        [Fact]
        public void Intro_panels_open_at_11_3_s_and_step_on_to_how_to_play()
        {
            // The two waits bound the timing: panel3 is still hidden at 11 s and shown by 11.3 s.
            Level("level_1");
            Play.Do("wait 11");
            Assert.False(Active("/UI Root/Panel_story/panel3"));
            Play.Do("wait 0.3");
            Assert.True(Active("/UI Root/Panel_story/panel3"));
            // Each touch button steps to the next panel, from panel3 to panel2 to panel1, and the
            // start message is up while panel1 shows.
            Play.Do("click /UI Root/Panel_story B_Touch_Msg1");
            Assert.True(Active("/UI Root/Panel_story/panel2"));
            Play.Do("click /UI Root/Panel_story B_Touch_Msg2");
            Assert.True(Active("/UI Root/Panel_story/panel1"));
            Assert.Equal("游戏开始！", Text(Hud + "Label_Message"));
            Play.Do("click /UI Root/Panel_story B_Touch_Msg3");
            // After the third button, none of the three panels is still active.
            Assert.False(Active("/UI Root/Panel_story/panel1") || Active("/UI Root/Panel_story/panel2") || Active("/UI Root/Panel_story/panel3"));
            Play.Do("wait 6.3");
            Assert.Equal("滑动摇杆使坦克移动！", Text(Hud + "Label_Message"));
        }

        [Fact]
        public void How_to_play_panel_opens_presses_its_stick_and_closes()
        {
            Level("level_1");
            // B_down shows the pressed stick sprite yao_gan_down in place of yao_gan, and B_up
            // swaps them back.
            Play.Do("click /UI_NGUI_Manger B_how_to_play", "click /UI_NGUI_Manger B_down");
            Assert.True(Active("/UI Root/Panel_how_to_play/yao_gan_down"));
            Assert.False(Active("/UI Root/Panel_how_to_play/yao_gan"));
            Play.Do("click /UI_NGUI_Manger B_up");
            Assert.True(Active("/UI Root/Panel_how_to_play/yao_gan"));
            Play.Do("click /UI_NGUI_Manger B_quit");
            Assert.False(Active("/UI Root/Panel_how_to_play"));
        }

        // ---- 2. driving ----

        [Fact]
        public void Joystick_forward_moves_the_tank_and_a_sideways_push_turns_it()
        {
            // One second of full forward stick puts the tank between z 12 and 14.
            GameObject tank = Level("level_1");
            Play.Do("joystick 0 1", "wait 1");
            Assert.InRange(tank.transform.position.z, 12f, 14f);
            // A pure sideways push for 1 s yaws the tank to 70–80° while z stays in the same
            // window, so the push turns the tank instead of driving it along z.
            Play.Do("joystick 1 0", "wait 1");
            Assert.InRange(tank.transform.eulerAngles.y, 70f, 80f);
            Assert.InRange(tank.transform.position.z, 12f, 14f);
        }

        [Fact]
        public void Tap_mode_drives_to_the_tapped_point_and_stops_within_half_a_unit()
        {
            // The data1 pref starts with "1-0-0-1", the prefix the tap-mode checkbox writes in the
            // settings test. The 13 s wait runs past the stage show before the tap is sent
            // straight to the tank's handler.
            GameObject tank = Level("level_1", "data1=1-0-0-1-1-0-1");
            Play.Do("wait 13");
            Vector3 target = new Vector3(20, 0, 20);
            Host.Send(tank, "TMode_when_touch_sendRFC", target);
            Play.Do("wait 4");
            // The second check, 1 s later, shows that the tank stays within half a unit instead of
            // drifting past the point.
            Assert.InRange(Vector3.Distance(tank.transform.position, target), 0f, 0.5f);
            Play.Do("wait 1");
            Assert.InRange(Vector3.Distance(tank.transform.position, target), 0f, 0.5f);
        }

        [Fact]
        public void Settings_switch_the_follow_camera_to_tap_mode_and_back()
        {
            GameObject tank = Level("level_1");
            SmoothFollow1 cam = tank.GetComponent<Player_control>().camera_SmoothFollow;
            // Checkbox_control12 turns on tap mode: the camera rises to 45 and targets the
            // touch-mode anchor. Checkbox_control11 turns it off again and restores
            // SET_arg.camera_height and the follow anchor.
            Play.Do("wait 12", "click /UI_NGUI_Manger B_show_set_page", "click /UI Root/set_page/Checkbox_control12", "click /UI Root/set_page quit_setting");
            Assert.Equal(45f, cam.height);
            Assert.Equal("for_Touch_Mode_camera", cam.targetpos.name);
            Assert.StartsWith("1-0-0-1", PlayerPrefs.GetString("data1", ""));
            Play.Do("click /UI_NGUI_Manger B_show_set_page", "click /UI Root/set_page/Checkbox_control11", "click /UI Root/set_page quit_setting");
            Assert.Equal(SET_arg.camera_height, cam.height);
            Assert.Equal("for_camera_follow", cam.targetpos.name);
        }

        [Fact]
        public void A_flipped_tank_is_put_back_upright_at_its_last_place_on_the_ground()
        {
            GameObject tank = Level("level_1");
            // The 6.5 s wait lets the tank settle at its start place before it is rolled 90° and
            // lifted to (5, 3, 5).
            Play.Do("wait 6.5");
            tank.transform.eulerAngles = new Vector3(0, 0, 90);
            tank.transform.position = new Vector3(5, 3, 5);
            Play.Do("wait 6");
            // Within 6 s the tank is upright with zero angles and x is back near 0, the place it
            // held rather than the x of 5 it was moved to. The relocation message is shown.
            Assert.Equal(Vector3.zero, tank.transform.eulerAngles);
            Assert.InRange(tank.transform.position.x, -0.1f, 0.1f);
            Assert.Contains("位置异常，重新定位", Text(Hud + "Label_Message"));
        }

        // ---- 3. firing ----

        [Fact]
        public void Fire_buttons_send_their_shells_then_cool_down()
        {
            Level("level_1");
            // The fire buttons work from 12 s on; the next test shows them still off at 11.8 s.
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt");
            Assert.Equal(1, Shells());
            Play.Do("wait 0.5");
            // 0.5 s after the shot the label shows 0.7s left, about 1.2 s of cooldown in all, and
            // a click inside that time leaves the count at one.
            Assert.Equal("0.7s", Text(Hud + "Label_cd"));
            Play.Do("click /EasyTouch/fire_button_straigt");
            Assert.Equal(1, Shells());
            // At 1.5 s the gun is ready again, and the grenade click launches one grenade.
            Play.Do("wait 1", "click /EasyTouch/fire_button_straigt", "click /EasyTouch/fire_button_shoulei");
            Assert.Equal(1, Grenades());
            // A grenade click 2.9 s after the first is refused, and the first grenade is gone by
            // then. At 3.1 s the label reads 3s and the click fires, so the grenade cooldown ends
            // between 2.9 and 3.1 s.
            Play.Do("wait 2.9", "click /EasyTouch/fire_button_shoulei");
            Assert.Equal(0, Grenades());
            Play.Do("wait 0.2");
            Assert.Equal("3s", Text(Hud + "Label_cd_shoulei"));
            Play.Do("click /EasyTouch/fire_button_shoulei");
            Assert.Equal(1, Grenades());
        }

        [Fact]
        public void Fire_buttons_stay_hidden_until_the_stage_show_ends()
        {
            Level("level_1");
            Play.Do("wait 11.8", "click /EasyTouch/fire_button_straigt");
            // At 11.8 s a click fires nothing, and the cooldown label has font size 0, which is
            // how it is hidden.
            Assert.Equal(0, Shells());
            Assert.Equal(0, Play.Get<UILabel>(Hud + "Label_cd").fontSize);
        }

        // ---- 4. hits ----

        [Fact]
        public void A_shell_hurts_every_enemy_in_its_blast_once_after_0_12_s()
        {
            Level("level_1");
            // Distances from the hit house at (0, 30): near at (5, 32) is √29 ≈ 5.4 away and
            // inside the blast, while far at (12, 32) is √148 ≈ 12.2 away and outside it.
            House_HP hit = House(0, 30, 75), near = House(5, 32, 75), far = House(12, 32, 75);
            // After firing, frames run one by one until no bullet is left, which marks the impact.
            // Damage then lands between 0.08 and 0.12 s later.
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt");
            while (Shells() > 0) Host.Frame();
            Play.Do("wait 0.08");
            Assert.Equal(75, hit.game_HP);
            Play.Do("wait 0.04");
            // Each house in reach loses 10 HP once, going from 75 to 65.
            Assert.Equal(65, hit.game_HP);
            Assert.Equal(65, near.game_HP);
            Assert.Equal(75, far.game_HP);
        }

        [Fact]
        public void Upgraded_shells_burst_wider_yet_hurt_each_enemy_once_and_grenades_hurt_half_again()
        {
            GameObject tank = Level("level_1");
            House_HP hit = House(0, 30, 75), side = House(-6, 30, 75);
            // After two upgrades the shell burst reaches the side house, 6 units from the hit, yet
            // each house still loses only 10.
            tank.GetComponent<pao_dan_shoot>().Update_rocket_level();
            tank.GetComponent<pao_dan_shoot>().Update_rocket_level();
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt", "wait 1");
            Assert.Equal(65, hit.game_HP);
            Assert.Equal(65, side.game_HP);
            // The grenade then takes 15 from each house, half again the shell's 10, going from 65
            // to 50.
            Play.Do("click /EasyTouch/fire_button_shoulei", "wait 1");
            Assert.Equal(50, hit.game_HP);
            Assert.Equal(50, side.game_HP);
        }

        // ---- 5. damage and the end of a life ----

        [Fact]
        public void At_zero_HP_the_tank_explodes_and_revives_after_3_s_with_a_life_less_and_6_s_of_protection()
        {
            GameObject tank = Level("level_1");
            // The second argument is the attacker's player id. With -1 the damage applies, while
            // the tank's own id is ignored, as the HP rules test shows.
            Hp(tank).HP_change(-30, -1);
            Assert.Equal("70/100", Text(HpLabel));
            // Reaching 0 HP hides the Main_Obj model and the EasyTouch controls at once.
            Hp(tank).HP_change(-70, -1);
            Assert.False(tank.transform.FindChild("Main_Obj").gameObject.activeSelf);
            Assert.False(Active("/EasyTouch"));
            Play.Do("wait 3");
            // After 3 s the model returns with the Sigle child active, the counter drops from X3
            // to X2 and HP is full.
            Assert.True(tank.transform.FindChild("Main_Obj").gameObject.activeSelf);
            Assert.True(tank.transform.FindChild("Sigle").gameObject.activeSelf);
            Assert.Equal("X2", Text(Lives));
            Assert.Equal("100/100", Text(HpLabel));
            // 20 damage during the protection leaves HP at 100; 6 s later the same hit takes it to
            // 80.
            Hp(tank).HP_change(-20, -1);
            Assert.Equal(100, Hp(tank).HP);
            Play.Do("wait 6");
            Hp(tank).HP_change(-20, -1);
            Assert.Equal(80, Hp(tank).HP);
        }

        [Fact]
        public void After_a_vs_game_the_menu_puts_single_play_back_on_its_own_rules()
        {
            // A VS game is hosted and left through the true-quit path, then single play is started
            // from the same menu. One death must then cost exactly one life.
            Play.Start("Menu1_START");
            Play.Do("wait 0.1", "click /Main Camera B_load_VS_mode", "click /Main Camera Game_hall_button_creat", "click /Main Camera host_start_game",
                    "wait 0.1", "click /UI_NGUI_Manger B_player_quit_game", "click /UI_NGUI_Manger B_true_quit", "wait 1",
                    "click /Main Camera B_play_single", "click /Main Camera host_start_game", "wait 0.1");
            Assert.Equal("100/100", Text(HpLabel));
            Hp(Player_control.local_player.gameObject).HP_change(-100, -1);
            Play.Do("wait 3");
            Assert.Equal("X2", Text(Lives));
        }

        [Fact]
        public void On_the_last_life_the_game_is_over_and_the_camera_follows_another_tank()
        {
            GameObject tank = Level("level_1");
            // The second tank is a copy of the tank prefab at (30, 0, 0) that this player does not
            // own, so it is the one left for the camera to follow.
            TNManager.AddPlayer("mate", true);
            GameObject other = Object.Instantiate(Scenes.TankPrefab, new Vector3(30, 0, 0), Quaternion.identity) as GameObject;
            Assert.False(other.GetComponent<TNObject>().isMine);
            // Each 9.1 s wait is the 3 s revive plus the 6 s protection plus 0.1 s, so every kill
            // lands on an unprotected tank. Two such deaths take the counter from X3 to X1.
            for (int life = 3; life > 1; life--) { Hp(tank).HP_change(-100, -1); Play.Do("wait 9.1"); }
            Assert.Equal("X1", Text(Lives));
            // The third kill drops the counter to X0 and switches the whole tank object off at
            // once.
            Hp(tank).HP_change(-100, -1);
            Assert.Equal("X0", Text(Lives));
            Assert.False(tank.activeSelf);
            Play.Do("wait 0.1");
            Assert.Equal("游戏结束，请再接再厉！", Text(Hud + "Label_Message"));
            // 3 s later the audio listener follows the other tank and the dead-show panel is fully
            // opaque.
            Play.Do("wait 3");
            Assert.Same(other, Play.Get<Listener_follow_player>("/Audio_Listener").gameObjcet_to_follow);
            Assert.Equal(1f, Play.Get<UIPanel>("/UI Root/Panel_dead_show").alpha);
        }

        [Fact]
        public void Passing_a_stage_carries_HP_and_lives_to_the_next_level()
        {
            GameObject tank = Level("level_1");
            // One death costs a life, and the 3.1 s wait lets the revive finish before the stage
            // data are stored for the next level.
            Hp(tank).HP_change(-100, -1);
            Play.Do("wait 3.1");
            Hp(tank).set_HP_PaoDan_data_passed_stage();
            TNManager.LoadLevel("level_2");
            Play.Do("wait 1");
            Assert.Equal("X2", Text(Lives));
            Assert.Equal("100/100", Text(HpLabel));
            // passed_stage_bullet_type reads -100 once the stage data have been stored.
            Assert.Equal(-100, SET_arg.passed_stage_bullet_type);
        }

        // ---- 6. quit ----

        [Fact]
        public void Quit_asks_first_and_a_true_quit_goes_back_to_the_menu()
        {
            Level("level_1");
            // The first quit button only opens the ask panel, and B_false_quit closes it again.
            Play.Do("click /UI_NGUI_Manger B_player_quit_game");
            Assert.True(Active("/UI Root/Panel_ask_quit"));
            Play.Do("click /UI_NGUI_Manger B_false_quit");
            Assert.False(Active("/UI Root/Panel_ask_quit"));
            // A true quit shows the quit message. 0.5 s later the menu level is loaded, with both
            // the connection and the local server closed.
            Play.Do("click /UI_NGUI_Manger B_player_quit_game", "click /UI_NGUI_Manger B_true_quit");
            Assert.True(Active("/UI Root/Panel_quit_msg"));
            Play.Do("wait 0.5");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
            Assert.False(TNManager.isConnected);
            Assert.False(TNServerInstance.isActive);
        }

        [Fact]
        public void Fully_quit_closes_the_game_after_2_5_s()
        {
            Level("level_1");
            // A full quit hides its own button, shows the quit message label and stops the server
            // at once, while the level stays loaded.
            Play.Do("click /UI_NGUI_Manger B_player_quit_game", "click /UI_NGUI_Manger B_fully_quit");
            Assert.False(Active("/UI Root/Panel_ask_quit/Button_fully_quit"));
            Assert.True(Play.Get<UILabel>("/UI Root/Panel_ask_quit/Label_quit_Msg").enabled);
            Assert.False(TNServerInstance.isActive);
            Assert.Equal("level_1", Application.loadedLevelName);
            // QuitCalled is false at 2.4 s and true at 2.5 s.
            Play.Do("wait 2.4");
            Assert.False(Application.QuitCalled);
            Play.Do("wait 0.1");
            Assert.True(Application.QuitCalled);
        }

        // ---- 7. messages ----

        [Fact]
        public void Messages_show_one_at_a_time_then_their_box_hides()
        {
            Level("level_1");
            // The 10 s wait lets the level's own start messages pass before two messages are
            // queued.
            Play.Do("wait 10");
            Screen_Message_Manger messages = Play.Get<Screen_Message_Manger>(Hud + "Label_Message");
            messages.toast_msg("first");
            messages.toast_msg("second");
            // The first message is still up at 6.1 s and the second has replaced it by 6.3 s.
            // After another 6.3 s the label is empty and its Sprite_msg backing is hidden.
            Play.Do("wait 6.1");
            Assert.Equal("first", Text(Hud + "Label_Message"));
            Assert.True(Active(Hud + "Label_Message/Sprite_msg"));
            Play.Do("wait 0.2");
            Assert.Equal("second", Text(Hud + "Label_Message"));
            Play.Do("wait 6.3");
            Assert.Equal("", Text(Hud + "Label_Message"));
            Assert.False(Active(Hud + "Label_Message/Sprite_msg"));
        }

        [Fact]
        public void Messages_stay_4_53_s_after_the_first_level()
        {
            // On level_5 the first message is up at 4.4 s and the second by 4.6 s, which brackets
            // the 4.53 s in the test name.
            Level("level_5");
            Play.Get<Screen_Message_Manger>(Hud + "Label_Message").toast_msg("first");
            Play.Get<Screen_Message_Manger>(Hud + "Label_Message").toast_msg("second");
            Play.Do("wait 4.4");
            Assert.Equal("first", Text(Hud + "Label_Message"));
            Play.Do("wait 0.2");
            Assert.Equal("second", Text(Hud + "Label_Message"));
        }

        // ---- 8. trial gate ----

        [Fact]
        public void Nearing_the_gate_of_an_unbought_level_starts_the_trial_messages()
        {
            Level("level_3");
            // After 3 s the tank drives forward for 0.4 s; /Check_pay_state then exists and is
            // gone 0.5 s later.
            Play.Do("wait 3", "joystick 0 1", "wait 0.4");
            Assert.NotNull(GameObject.Find("/Check_pay_state"));
            Play.Do("wait 0.5");
            Assert.Null(GameObject.Find("/Check_pay_state"));
            // The trial message appears among those shown over the next 12 s, and
            // use_garage_rugged_3_F is left false.
            Assert.Contains("您未购买本关卡，现在进入试玩模式。", Shown(12));
            Assert.False(SET_arg.use_garage_rugged_3_F);
        }

        [Fact]
        public void On_the_free_map_the_gate_ends_the_trial_and_removes_the_enemies()
        {
            Level("level_2");
            // level_2 starts with Enemy-tagged objects. After 1 s of driving to the gate, the
            // free-play sprite is shown, the buy and shell messages stay hidden and no
            // Enemy-tagged object is left.
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
            Play.Do("wait 3", "joystick 0 1", "wait 1");
            Assert.True(Active(Hud + "Sprite_play_free"));
            Assert.False(Active(Hud + "Sprite_buy_offical") || Active(Hud + "shell_message"));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        }

        [Fact]
        public void Nearing_the_first_level_s_gate_tells_of_the_tank_upgrade_card()
        {
            Level("level_1");
            // Two seconds of driving on level_1 reach its gate, and the upgrade card message is
            // expected within the next 14 s.
            Play.Do("wait 3", "joystick 0 1", "wait 2");
            Assert.Contains("<战车强化卡>可以提高坦克的血量和攻击力", Shown(14));
        }

        // ---- 9. supply box, god mode, sync, follow objects ----

        [Fact]
        public void A_supply_box_drops_170_s_on_at_the_next_3_s_tick()
        {
            Level("level_6H");
            // None of the three box kinds exists at 169 s. By 174 s exactly one does, since Single
            // throws on none or on more than one, and it sits at the /Box_creater position.
            Play.Do("wait 169");
            Assert.DoesNotContain(new[] { "coin_box(Clone)", "fire_box(Clone)", "heart_box(Clone)" }, n => GameObject.Find(n) != null);
            Play.Do("wait 5");
            GameObject box = new[] { "coin_box(Clone)", "fire_box(Clone)", "heart_box(Clone)" }.Select(n => GameObject.Find(n)).Single(g => g != null);
            Assert.Equal(GameObject.Find("/Box_creater").transform.position, box.transform.position);
        }

        [Fact]
        public void God_mode_gives_every_player_8_lives_once_the_house_is_down_to_20_HP()
        {
            GameObject tank = Level("level_4");
            // The house is looked up before firing because it is gone from the scene afterwards;
            // the held component is still read for game_HP.
            House_HP house = GameObject.Find("/God_house").GetComponent<House_HP>();
            // One shell takes the house to 20 HP, which grants 8 lives, shown as X8.
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt", "wait 1");
            Assert.Equal(20, house.game_HP);
            Assert.Equal(8, Hp(tank).life);
            Assert.Equal("X8", Text(Lives));
            Assert.Null(GameObject.Find("/God_house"));
        }

        [Fact]
        public void God_mode_stays_off_when_the_settings_forbid_it()
        {
            // The action clears json_can_god_mode. The house still falls to 20 HP, but the counter
            // stays at X3.
            Level("level_4", () => SET_arg.json_can_god_mode = false);
            House_HP house = GameObject.Find("/God_house").GetComponent<House_HP>();
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt", "wait 1");
            Assert.Equal(20, house.game_HP);
            Assert.Equal("X3", Text(Lives));
        }

        [Fact]
        public void The_listener_sun_camera_and_tap_marker_follow_the_tank()
        {
            GameObject tank = Level("level_1", "data1=1-0-0-1-1-0-1");
            // The tap target (0, 0, 20) gets a touch_point marker placed exactly on it, tilted
            // 15–20° about its local z after 0.5 s.
            Host.Send(tank, "TMode_when_touch_sendRFC", new Vector3(0, 0, 20));
            Play.Do("wait 0.5");
            Transform marker = GameObject.Find("/touch_point(Clone)").transform;
            Assert.Equal(new Vector3(0, 0, 20), marker.position);
            Assert.InRange(marker.localEulerAngles.z, 15f, 20f);
            Play.Do("wait 2");
            Transform listener = GameObject.Find("/Audio_Listener").transform;
            // After 2 s more the audio listener sits on the tank and the sun sits 18 units further
            // along z from the listener. The follow camera is behind the tank in z and above y 5.
            Assert.Equal(tank.transform.position, listener.position);
            Assert.InRange(Vector3.Distance(listener.position + new Vector3(0, 0, 18), GameObject.Find("/Sun").transform.position), 0f, 0.01f);
            Transform cam = tank.GetComponent<Player_control>().camera_SmoothFollow.transform;
            Assert.True(cam.position.z < tank.transform.position.z && cam.position.y > 5);
        }

        [Fact]
        public void An_enemy_takes_the_pose_the_host_syncs_to_it()
        {
            Level("level_1");
            // The first Y_auto_sync object found is used, and the pose is sent to all targets as a
            // position plus Euler angles.
            Y_auto_sync enemy = Object.FindObjectsOfType<Y_auto_sync>().First();
            enemy.tno.Send("Sync_P_R", TNet.Target.All, new Vector3(5, 0, 5), new Vector3(0, 90, 0));
            // The checks come straight after Send with no frame run, so the pose is applied within
            // the call. The yaw is compared to 3 decimal places.
            Assert.Equal(new Vector3(5, 0, 5), enemy.transform.position);
            Assert.Equal(90f, enemy.transform.localEulerAngles.y, 3);
        }

        // ---- rules ----

        [Fact]
        public void HP_gains_stop_at_the_max_with_a_message_and_own_fire_does_nothing()
        {
            GameObject tank = Level("level_1");
            // Healing 80 from 50 HP stops at 100 and starts the reload sound. The message 0.1 s
            // later reports the 80 that was asked for, not the 50 that was gained.
            Hp(tank).HP_change(-50, -1);
            Hp(tank).HP_change(80, -1);
            Assert.Equal("100/100", Text(HpLabel));
            Assert.True(tank.transform.FindChild("for_music/reload").GetComponent<AudioSource>().isPlaying);
            Play.Do("wait 0.1");
            Assert.Equal("血量增加80", Text(Hud + "Label_Message"));
            // Damage tagged with the local player's own id leaves HP at 100.
            Hp(tank).HP_change(-20, TNManager.playerID);
            Assert.Equal(100, Hp(tank).HP);
        }

        [Fact]
        public void In_grenade_mode_both_grenade_buttons_share_one_cooldown_and_the_gun_stays_hidden()
        {
            Level("level_1", () => SET_arg.is_use_rediclous_grenade = true);
            // Of the three clicks only the near grenade fires: the gun is hidden, and the far
            // grenade shares the near one's cooldown.
            Play.Do("wait 12", "click /EasyTouch/fire_button_straigt", "click /EasyTouch/fire_button_shoulei_near", "click /EasyTouch/fire_button_shoulei");
            Assert.Equal(1, Shells());
            Assert.Single(Object.FindObjectsOfType<bullet>(), b => b.name.StartsWith("shoulei_near"));
            // 2.9 s later the far grenade fires, whereas the plain firing test refuses a grenade
            // at 2.9 s, and its label reads 2.8s.
            Play.Do("wait 2.9", "click /EasyTouch/fire_button_shoulei");
            Assert.Equal("2.8s", Text(Hud + "Label_cd_shoulei"));
            Assert.Equal(1, Grenades());
        }

        [Fact]
        public void A_stage_passed_on_the_last_life_carries_on_with_2_lives_and_the_first_shell()
        {
            // Stored stage data of 10 HP, 0 lives and bullet type 5 give 2 lives, full HP and
            // aim_type 1 on the next level.
            GameObject tank = Level("level_3", () => { SET_arg.passed_stage_HP = 10; SET_arg.passed_stage_life = 0; SET_arg.passed_stage_bullet_type = 5; });
            Play.Do("wait 1");
            Assert.Equal("X2", Text(Lives));
            Assert.Equal(100, Hp(tank).HP);
            Assert.Equal(1, tank.GetComponent<pao_dan_shoot>().aim_type);
        }
    }
}
