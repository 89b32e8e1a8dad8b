/*
 * Starts the menu scenes with Play.Start, optionally seeding PlayerPrefs entries such as data1 and
 * name, then clicks Main Camera handlers by name and checks labels, sprites, toggles, music and
 * saved strings. Play.Restart reloads a scene and keeps what was saved, which the name and
 * settings tests use to see values survive a restart. ShareStartedAgo writes ShareTime itself and
 * clicks the share return handler, so the reward window is tested without waiting real seconds.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The name button's label path and the settings panel path that toggle names are appended
        /// to.
        /// </summary>
        const string NameLabel = "/UI Root/Name_ChangeBtn/Label", Panel = "/UI Root/setting_panel/";

        /// <summary>
        /// Read afresh on each use, so it follows the music source of whichever scene is loaded.
        /// </summary>
        static AudioSource Music { get { return Play.Get<AudioSource>("/NET_Manager/Music_Manger"); } }
        /// <summary>
        /// The mute button's sprite; tests expect sound2 while muted and sound1 with music on.
        /// </summary>
        static string Sprite { get { return Play.Get<UISprite>("/UI Root/Button_audio").spriteName; } }
        static string Text(string path) { return Play.Get<UILabel>(path).text; }
        /// <summary>
        /// GameObject.Find sees only active objects, so a hidden panel counts as not shown.
        /// </summary>
        static bool Shown(string path) { return GameObject.Find(path) != null; }
        static bool On(string toggle) { return Play.Get<UIToggle>(Panel + toggle).value; }

        // Saves the share's start k seconds ago as the code saves it (whole seconds since 2011-01-01 local
        // time), early in a second, so that the code's own reading a moment later rounds to the same second.
        static void ShareStartedAgo(int k)
        {
            while (DateTime.Now.Millisecond >= 300) Thread.Sleep(5);
            // The epoch is taken as UTC midnight and converted to the local clock, and
            // DateTime.Now is local, so the difference counts seconds from that instant.
            long since = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(2011, 1, 1), TimeZoneInfo.Local).Ticks;
            // Ticks are 100 ns, so dividing by 10,000,000 gives seconds, rounded half away from
            // zero. With under 0.3 s of fraction, e.g. 1000.2, the value rounds down to 1000, and
            // a read 0.2 s later still does.
            int now = (int)Math.Round((DateTime.Now.Ticks - since) / 10000000.0, MidpointRounding.AwayFromZero);
            // ShareTime is saved k seconds back, and clicking B_share_quit makes the game read the
            // clock again and judge the gap.
            PlayerPrefs.SetInt("ShareTime", now - k);
            Play.Do("click /Main Camera B_share_quit");
        }

        [Fact]
        public void Prologue_moves_on_to_the_main_menu_and_stays_silent_when_muted()
        {
            // This data1 shows as muted: the camera's own AudioSource does not play, and the scene
            // moves on between 4.2 s and 4.3 s.
            Play.Start("Menu0", "data1=1-1-0-0-1-0-7");
            Assert.False(Play.Get<AudioSource>("/Main Camera").isPlaying);
            Play.Do("wait 4.2");
            Assert.Equal("Menu0", Application.loadedLevelName);
            Play.Do("wait 0.1");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
        }

        [Fact]
        public void Main_menu_shows_the_saved_mute_setting_and_name()
        {
            Play.Start("Menu1_START", "data1=1-1-0-0-1-0-7", "name=Mad Dog");
            Play.Do("wait 0");
            // Both the shown sprite and the button's normal sprite are sound2 when muted; the
            // saved name is shown wrapped in [u] tags.
            Assert.Equal("sound2", Sprite);
            Assert.Equal("sound2", Play.Get<UIButton>("/UI Root/Button_audio").normalSprite);
            Assert.False(Music.isPlaying);
            Assert.Equal("[u]Mad Dog[/u]", Text("/UI Root/name_of_player"));
        }

        [Fact]
        public void Mute_button_flips_the_sound_flag_icon_and_music()
        {
            Play.Start("Menu1_START");
            // The first click mutes: misson_2_F becomes true, sound2 shows and the music stops;
            // the second click turns each of these back.
            Play.Do("wait 0", "click /Main Camera B_is_Music_mute");
            Assert.True(SET_arg.misson_2_F);
            Assert.Equal("sound2", Sprite);
            Assert.False(Music.isPlaying);
            Play.Do("click /Main Camera B_is_Music_mute");
            Assert.Equal("sound1", Play.Get<UIButton>("/UI Root/Button_audio").normalSprite);
            Assert.True(Music.isPlaying);
        }

        [Fact]
        public void Changed_name_is_saved_given_to_the_player_and_shown_on_the_next_start()
        {
            Play.Start("Menu1_START");
            // From a fresh start one click gives the next name in the list, saved and set as the
            // TNManager player name; Restart keeps PlayerPrefs, so the label reads it again.
            Play.Do("wait 0", "click /Main Camera B_change_name");
            Assert.Equal("麦芽糖乀", Text(NameLabel));
            Assert.Equal("麦芽糖乀", TNManager.player.name);
            Play.Restart("Menu1_START");
            Play.Do("wait 0");
            Assert.Equal("麦芽糖乀", Text(NameLabel));
        }

        [Fact]
        public void Name_list_wraps_an_empty_name_resets_and_an_unknown_name_stays()
        {
            // Each pair is a saved name and the name one click gives: the end of the list wraps to
            // its start, an empty name resets to that start, and a name not in the list stays.
            foreach (var (saved, next) in new[] { ("-阿建-", "小瓶盖"), ("", "小瓶盖"), ("Nobody", "Nobody") })
            {
                Play.Start("Menu1_START", "name=" + saved);
                Play.Do("wait 0", "click /Main Camera B_change_name");
                Assert.Equal(next, Text(NameLabel));
                Assert.Equal(next, PlayerPrefs.GetString("name", "?"));
            }
        }

        [Fact]
        public void Settings_music_toggle_acts_at_once_and_closing_saves_and_refreshes_the_menu()
        {
            // A second field of 1 shows as music off; control toggles 12 and 32 are on, and
            // vibrate, fight sound and control11 are off.
            Play.Start("Menu1_START", "data1=0-1-1-1-0-20-3");
            Play.Do("wait 0", "click /Main Camera Show_setting_page", "wait 0");
            Assert.False(On("Checkbox bg yinliang"));
            Assert.True(On("Checkbox_control12") && On("Checkbox_control32"));
            Assert.False(On("Checkbox vibrate") || On("Checkbox fight yinliang") || On("Checkbox_control11"));
            // Each click of the music toggle plays or stops music at once; three clicks leave it
            // on, so quit_setting saves data1 with 0 in the second field and the menu sprite
            // becomes sound1.
            Play.Do("click " + Panel + "Checkbox bg yinliang");
            Assert.True(Music.isPlaying);
            Play.Do("click " + Panel + "Checkbox bg yinliang");
            Assert.False(Music.isPlaying);
            Play.Do("click " + Panel + "Checkbox bg yinliang", "click /UI Root/setting_panel quit_setting");
            Assert.Equal("0-0-1-1-0-20-3", PlayerPrefs.GetString("data1", ""));
            Assert.Equal("sound1", Sprite);
            Assert.False(Shown("/UI Root/setting_panel"));
        }

        [Fact]
        public void Settings_saved_are_read_back_on_the_next_start()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0", "click /Main Camera Show_setting_page", "wait 0");
            // Four toggles are clicked and saved; after a restart the misson flags and the toggles
            // must show the same settings.
            foreach (string t in new[] { "Checkbox_control12", "Checkbox_control32", "Checkbox vibrate", "Checkbox fight yinliang" })
                Play.Do("click " + Panel + t);
            Play.Do("click /UI Root/setting_panel quit_setting");
            Play.Restart("Menu1_START");
            Play.Do("wait 0", "click /Main Camera Show_setting_page", "wait 0");
            Assert.True(SET_arg.misson_4_F && !SET_arg.misson_5_F && !SET_arg.misson_1_F && SET_arg.misson_3_F && !SET_arg.misson_2_F);
            Assert.True(On("Checkbox_control12") && On("Checkbox_control32") && On("Checkbox bg yinliang"));
            Assert.False(On("Checkbox vibrate") || On("Checkbox fight yinliang"));
        }

        [Fact]
        public void Share_plays_its_steps_and_a_return_in_the_window_earns_coins()
        {
            Play.Start("Menu1_START", "data1=1-0-0-0-1-5-1");
            // After 8.7 s the share steps have shown Text3 and show_page and put text containing
            // the given string into the clipboard.
            Play.Do("wait 0", "click /Main Camera B_go_to_share", "wait 8.7");
            Assert.True(Shown("/UI Root/Ye_panel/Text3") && Shown("/UI Root/show_page"));
            Assert.Contains("赤色战车", AndroidJavaClass.Clipboard);
            // Returning 30 s after the start is inside the window: 5 coins become 15 or 8, so 10
            // or 3 are added, and data1's sixth field is saved with the new total.
            ShareStartedAgo(30);
            Assert.False(Shown("/UI Root/Ye_panel"));
            Assert.Contains(SET_arg.user_coin, new[] { 15, 8 });
            Assert.Equal("1-0-0-0-1-" + SET_arg.user_coin + "-1", PlayerPrefs.GetString("data1", ""));
            // The coin label shows a checking message first and the x-prefixed total 1.5 s later.
            Assert.Equal("规则检查中...", Text("/UI Root/stone/user_coin"));
            Play.Do("wait 1.5");
            Assert.Equal("x" + SET_arg.user_coin, Text("/UI Root/stone/user_coin"));
        }

        [Fact]
        public void Share_reward_only_between_16_and_58_seconds_and_under_999_coins()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0");
            int coins = 0;
            // The window edges: 15 s and 59 s pay nothing, 16 s and 58 s pay 3 or 10. coins keeps
            // the running total, so each step checks only its own gain.
            foreach (var (ago, paid) in new[] { (15, false), (16, true), (58, true), (59, false) })
            {
                ShareStartedAgo(ago);
                Assert.Contains(SET_arg.user_coin - coins, paid ? new[] { 3, 10 } : new[] { 0 });
                coins = SET_arg.user_coin;
            }
            // With 999 coins saved, a return inside the window adds nothing.
            Play.Start("Menu1_START", "data1=1-0-0-0-1-999-1");
            Play.Do("wait 0");
            ShareStartedAgo(30);
            Assert.Equal(999, SET_arg.user_coin);
        }

        [Fact]
        public void Dial_fades_the_buttons_in_and_out_and_ignores_taps_while_moving()
        {
            Play.Start("Menu1_START");
            // The tap plays the dial sound; 1.5 s later the buttons are fully shown and the dial
            // sits at x ≤ −9.
            Play.Do("wait 0", "click /Main Camera B_show_hided_buttons");
            Assert.True(Play.Get<AudioSource>("/Main Camera/for_sound").isPlaying);
            Play.Do("wait 1.5");
            UIPanel buttons = Play.Get<UIPanel>("/UI Root/main_buttons_node");
            Transform dial = GameObject.Find("/UI Root/luo_pan").transform;
            Assert.Equal(1f, buttons.alpha);
            Assert.True(dial.localPosition.x <= -9);
            // A tap right then is ignored and the buttons stay at 1; a tap 1.7 s later fades them
            // to 0 within 2 s and moves the dial to x ≥ 305.
            Play.Do("click /Main Camera B_show_hided_buttons");
            Assert.Equal(1f, buttons.alpha);
            Play.Do("wait 1.7", "click /Main Camera B_show_hided_buttons", "wait 2");
            Assert.Equal(0f, buttons.alpha);
            Assert.True(dial.localPosition.x >= 305);
        }

        [Fact]
        public void Escape_shows_the_quit_panel_stops_the_music_and_quits_a_second_later()
        {
            Play.Start("Menu1_START");
            // Escape shows the quit panel and stops the music at once, but quitting waits 1 s.
            Play.Do("wait 0", "key Escape");
            Assert.True(Shown("/UI Root/Quit_panel"));
            Assert.False(Music.isPlaying);
            Assert.False(Application.QuitCalled);
            Play.Do("wait 1");
            Assert.True(Application.QuitCalled);
        }

        [Fact]
        public void Menu_panels_open_and_close_links_open_and_service_ids_are_copied()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0");
            // Each triple is an open handler, its close handler and the panel they show and hide.
            foreach (var (open, close, panel) in new[] { ("B_down_load", "B_down_load_out", "Tips_panel"),
                     ("B_contact_us", "B_contact_us_out", "Contact_us_right_now"), ("B_net_help", "B_quit_net_help", "panel_of_gift") })
            {
                Play.Do("click /Main Camera " + open);
                Assert.True(Shown("/UI Root/" + panel));
                Play.Do("click /Main Camera " + close);
                Assert.False(Shown("/UI Root/" + panel));
            }
            // A connection made through TNManager brings up the warning panel within 1.5 s, and
            // B_exit_warning_panel hides it.
            TNManager.Connect("192.0.2.7:5127");
            Play.Do("wait 1.5");
            Assert.True(Shown("/UI Root/Warning_panel"));
            Play.Do("click /Main Camera B_exit_warning_panel");
            Assert.False(Shown("/UI Root/Warning_panel"));

            // The blog button and the comment panel's confirm each open one URL, two in all; each
            // service button then copies its own id.
            Play.Do("click /Main Camera B_goto_Blog", "click /UI Root/comment B_confirm");
            Assert.Equal(2, Application.OpenedURLs.Count);
            Play.Do("click /Main Camera B_service_1");
            Assert.Equal("game_service_01", AndroidJavaClass.Clipboard);
            Play.Do("click /Main Camera B_service_2");
            Assert.Equal("game_service_02", AndroidJavaClass.Clipboard);
            Assert.True(Shown("/UI Root/copy_WX_hao") && Shown("/UI Root/QQ2018"));
        }

        [Fact]
        public void Loading_text_cycles_every_30_frames_while_shown()
        {
            Play.Start("Menu1_START");
            // 0.02 s after showing, the label has one dot. Every 30 frames adds a dot and three
            // dots wrap back to one, checked unchanged at frame 29 and changed at frame 30.
            Play.Do("wait 0", "click /Main Camera show_loadding_info", "wait 0.02");
            const string label = "/UI Root/Load_ding/Label";
            Assert.Equal("加载中.", Text(label));
            foreach (string next in new[] { "加载中..", "加载中...", "加载中." })
            {
                for (int i = 0; i < 29; i++) Play.Do("wait 0");
                Assert.NotEqual(next, Text(label));
                Play.Do("wait 0");
                Assert.Equal(next, Text(label));
            }
            // After 6.2 s more the loading panel is hidden.
            Play.Do("wait 6.2");
            Assert.False(Shown("/UI Root/Load_ding"));
        }

        [Fact]
        public void Menu_effects_click_effect_hides_tip_switches_on_and_finger_swings()
        {
            Play.Start("Menu1_START");
            // The tip label is off at 0.2 s and on, with its typewriter effect, at 0.3 s; the
            // click effect shows then and is gone 0.3 s later.
            Play.Do("wait 0.2");
            Assert.False(Play.Get<UILabel>("/UI Root/tips_label").enabled);
            Play.Do("wait 0.1");
            Assert.True(Play.Get<UILabel>("/UI Root/tips_label").enabled && Play.Get<TypewriterEffect>("/UI Root/tips_label").enabled);
            Assert.True(Shown("/UI Root/click_effect"));
            Play.Do("wait 0.3");
            Assert.False(Shown("/UI Root/click_effect"));

            Transform finger = GameObject.Find("/UI Root/luo_pan/finger").transform;
            float top = finger.localPosition.x;
            // The finger's highest x over 150 frames lies between −955 and −954, and it has swung
            // back more than 5 below that.
            for (int i = 0; i < 150; i++) { Play.Do("wait 0"); top = Math.Max(top, finger.localPosition.x); }
            Assert.InRange(top, -955f, -954f);
            Assert.True(finger.localPosition.x < top - 5);
        }

        [Fact]
        public void Background_music_plays_the_intro_then_loops_or_only_sets_the_loop_when_muted()
        {
            Play.Start("Menu0");
            // A fresh start plays intro once without looping; after 10 s menu_loop plays looped.
            Play.Do("wait 0");
            Assert.Equal("intro", Music.clip.name);
            Assert.True(Music.isPlaying && !Music.loop);
            Play.Do("wait 10");
            Assert.Equal("menu_loop", Music.clip.name);
            Assert.True(Music.isPlaying && Music.loop);

            // Muted, the clip is set straight to menu_loop with loop on, but nothing plays.
            Play.Start("Menu0", "data1=1-1-0-0-1-0-7");
            Play.Do("wait 0");
            Assert.Equal("menu_loop", Music.clip.name);
            Assert.True(Music.loop && !Music.isPlaying);
        }
    }
}
