/*
 * Drives the networked menus through Play.Start and scripted input lines, then reads back the
 * scene name, the local server's name and privacy, the channel, the player limit, the listed label
 * rows and the lines printed to Host.Output. Each test loads a menu scene and clicks or waits its
 * way into single play, the coop hall, the VS hall or a room. The shared statics in SET_arg carry
 * room choices from scene to scene, so the constructor and Dispose reset the ones these tests
 * change, and Play.Start also puts back every SET_arg static on each start. The Theory rows show
 * the server name as the mode, a dash, then the player limit.
 */
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NetworkTests : System.IDisposable
    {
        /// <summary>
        /// Path of the hall's server list; each listed server's button is instantiated under it as
        /// server_button(Clone).
        /// </summary>
        const string Hall = "/UI Root/Scene_game_hall_Panel/server_list";

        // The room choices last for the app's life: each test starts, and leaves, them as a fresh app has them.
        public NetworkTests() { Dispose(); }
        public void Dispose()
        {
            // A chained assignment clears all four flags in one statement; the VS room test turns
            // on VS_mode and the grenade and mine flags.
            SET_arg.VS_mode = SET_arg.is_use_mine = SET_arg.is_use_rediclous_grenade = SET_arg.is_press_quit_button = false;
            SET_arg.game_time_in_minute = 15f;
            SET_arg.host_select_level = string.Empty;
        }

        /// <summary>
        /// Reads every UILabel under the first object tagged Respawn, inactive ones included, in
        /// hierarchy order; the hall and room tests compare these texts as list rows.
        /// </summary>
        static string[] Rows()
        {
            return GameObject.FindGameObjectWithTag("Respawn").GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
        }

        // ---- the jobs ----

        [Fact]
        public void Single_player_starts_a_private_local_server_and_enters_the_waiting_room()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0.1", "click /Main Camera B_play_single");
            Assert.Equal("Menu3_waitting_start", Application.loadedLevelName);
            // Single play names its server 3-2 and joins channel 3, in the same mode-dash-limit
            // form where the hall uses 1 for coop and 2 for VS.
            Assert.Equal("3-2", TNServerInstance.serverName);
            Assert.Equal(3, TNManager.channelID);
            // Unlike a hall game, single play closes the channel and makes the server private as
            // soon as the room is entered, and sets is_single_in_net for later scenes.
            Assert.True(TNManager.channelClosed && TNServerInstance.isPrivate && SET_arg.is_single_in_net);
        }

        [Fact]
        public void Hall_creates_a_coop_game_and_sets_its_player_limit_later()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0.1", "click /Main Camera B_play_on_NET", "click /Main Camera Game_hall_button_creat");
            Assert.Equal("Menu3_waitting_start", Application.loadedLevelName);
            Assert.Equal("1-2", TNServerInstance.serverName);
            Assert.Equal(1, TNManager.channelID);
            // The limit reads 0 right after the room opens and only becomes 2 about a second
            // later, so any check made earlier sees 0.
            Assert.Equal(0, TNManager.playerLimit);
            Play.Do("wait 1.2");
            Assert.Equal(2, TNManager.playerLimit);
        }

        [Fact]
        public void Hall_lists_another_server_whose_failed_join_returns_to_the_menu_with_a_warning()
        {
            Play.Start("Menu2_game_hall");
            // The entry name 2-6 gives mode 2 and limit 6; the row shows the count of 1 against
            // that 6. Clicking it copies the mode into type_string, and the join fails with no
            // server at that address, returning to the start menu.
            IPEndPoint at = new IPEndPoint(IPAddress.Parse("10.9.8.7"), 5127);
            TNLobbyClient.otherServers.Add(new TNet.ServerList.Entry { name = "2-6", playerCount = 1, internalAddress = at, externalAddress = at });
            Play.Do("wait 1.1");
            Assert.Equal(new[] { "10.9.8.7 的游戏  (1/6人)" }, Rows());
            Play.Do("click " + Hall + "/server_button(Clone)");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
            Assert.Equal("2", SET_arg.type_string);
            // The warning panel appears only some time after the return; the 1.6 s wait covers
            // that delay.
            Play.Do("wait 1.6");
            Assert.True(GameObject.Find("/UI Root/Warning_panel").activeSelf);
        }

        [Fact]
        public void Typed_address_joins_the_same_way()
        {
            Play.Start("Menu2_game_hall");
            // The type command writes the address into the input label, and the manual join reads
            // it from there and fails the same way a listed entry does.
            Play.Do("wait 0.1", "type /UI Root/Scene_game_hall_Panel/IP_Simple Input/Label 10.9.8.7", "click /Main Camera manual_join_game");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
        }

        [Fact]
        public void Hall_back_returns_to_the_main_menu()
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_menu");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
        }

        [Fact]
        public void Coop_room_lists_the_host_offers_unlocked_levels_and_starts_the_chosen_one()
        {
            // The saved data1 record ends in 3 and the level popup offers three levels; the store
            // tests show that last field being read into misson_6_F.
            Play.Start("Menu2_game_hall", "data1=1-0-0-0-1-0-3");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat");
            Assert.Equal(new[] { "1  主机：  小瓶盖" }, Rows());
            Assert.Equal(new[] { "第一关", "第二关", "第三关" }, Play.Get<UIPopupList>("/UI Root/Panel/Level_Popup List").items);
            // A non-vip coop room shows hidden_ip; the vip row of the Theory below expects show_ip
            // instead.
            Assert.True(GameObject.Find("/UI Root/Panel/hidden_ip").activeSelf);
            UIPanel loading = Play.Get<UIPanel>("/UI Root/Panel_loadding");
            // Choosing a popup item stores its text in host_select_level, which the start button
            // turns into a scene: the second coop item loads level_2.
            Play.Do("choose /UI Root/Panel/Level_Popup List 第二关");
            Assert.Equal("第二关", SET_arg.host_select_level);
            Play.Do("click /Main Camera host_start_game");
            // The loading panel's alpha reaches 1 on start, and only then is the hall game's
            // channel closed and its server made private.
            Assert.Equal(1f, loading.alpha);
            Assert.True(TNManager.channelClosed && TNServerInstance.isPrivate);
            Assert.Contains("LoadLevel level_2", Host.Output);
        }

        [Fact]
        public void Coop_room_started_without_a_choice_starts_the_first_level()
        {
            Play.Start("Menu1_START");
            // host_select_level stays empty, as Dispose and Play.Start leave it, so the start
            // falls back to level_1; the 2 s wait lets the room settle first.
            Play.Do("wait 0.1", "click /Main Camera B_play_single", "wait 2", "click /Main Camera host_start_game");
            Assert.Contains("LoadLevel level_1", Host.Output);
        }

        [Fact]
        public void Coop_room_quit_stops_the_server_and_returns_to_the_hall()
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat", "click /Main Camera host_and_player_quit");
            Assert.Equal("Menu2_game_hall", Application.loadedLevelName);
            // Quitting a coop room shuts the local server and the connection and returns to the
            // coop hall, while quitting a VS room returns to the start menu.
            Assert.False(TNServerInstance.isActive || TNManager.isConnected);
        }

        [Fact]
        public void Vs_room_sets_level_time_grenades_and_mines_then_starts()
        {
            Play.Start("Menu1_START");
            Play.Do("wait 0.1", "click /Main Camera B_load_VS_mode", "click /Main Camera Game_hall_button_creat",
                    "choose /UI Root/Panel/Level_Popup List 废弃工厂(中)", "choose /UI Root/Panel/Time_Popup List 一局30分钟",
                    "click /UI Root/Panel/grenade_toggle", "click /UI Root/Panel/mine_toggle");
            Assert.Equal(4, Play.Get<UIPopupList>("/UI Root/Panel/Level_Popup List").items.Count);
            Assert.True(SET_arg.is_use_rediclous_grenade && SET_arg.is_use_mine);
            Assert.Equal(30f, SET_arg.game_time_in_minute);
            Play.Do("click /Main Camera host_start_game");
            Assert.True(SET_arg.VS_mode);
            Assert.Contains("LoadLevel vs_map2", Host.Output);
        }

        [Fact]
        public void Vs_room_quit_stops_the_server_and_returns_to_the_main_menu()
        {
            Play.Start("Menu2_VS_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat", "click /Main Camera host_and_player_quit");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
            Assert.False(TNServerInstance.isActive);
        }

        [Fact]
        public void Players_joining_and_leaving_show_in_the_room_list()
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat", "choose /UI Root/Panel/Level_Popup List 第一关");
            // AddPlayer joins a remote player to the room; the checks wait 2.1 s after each join
            // or leave before they read the rows.
            TNet.Player bob = TNManager.AddPlayer("Bob");
            Play.Do("wait 2.1");
            Assert.Equal(new[] { "1  主机：  小瓶盖", "2  玩家：  Bob" }, Rows());
            TNManager.RemovePlayer(bob);
            Play.Do("wait 2.1");
            Assert.Equal(new[] { "1  主机：  小瓶盖" }, Rows());
            // Removing the player must not make the room code throw; the check scans every printed
            // line for an exception.
            Assert.DoesNotContain(Host.Output, l => l.Contains("Exception"));
        }

        [Fact]
        public void Clock_ticks_once_a_second()
        {
            Play.Start("Menu2_game_hall");
            // The clock starts at 1 when the scene starts and adds 1 after each whole second.
            Assert.Equal(1, Event_clock_with_time.i_stamp);
            Play.Do("wait 1.1");
            Assert.Equal(2, Event_clock_with_time.i_stamp);
        }

        // ---- the rules ----

        [Theory]
        [InlineData("Menu2_game_hall", false, "1-2", "Menu3_waitting_start", 2, "/UI Root/Panel/hidden_ip")]
        [InlineData("Menu2_game_hall", true, "1-4", "Menu3_waitting_start", 4, "/UI Root/Panel/show_ip")]
        [InlineData("Menu2_VS_game_hall", false, "2-2", "Menu3_VS_waitting", 2, "/UI Root/Panel/end_message_for_host")]
        [InlineData("Menu2_VS_game_hall", true, "2-6", "Menu3_VS_waitting", 6, "/UI Root/Panel/end_message")]
        public void Server_name_carries_the_mode_and_the_vip_card_sets_size_and_ip_panel(string hall, bool vip, string name, string room, int limit, string shown)
        {
            // The coop hall names its servers 1-, the VS hall 2-. The vip card raises the coop
            // limit from 2 to 4 and the VS limit from 2 to 6, and it decides which panel the room
            // shows.
            Play.Start(hall);
            // Set after Play.Start, because Start copies every SET_arg static back to its fresh
            // value and would undo the setting.
            SET_arg.use_garage_rugged_4_F = vip;
            // The 1.2 s wait covers the delayed player limit seen in the coop test above.
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat", "wait 1.2");
            Assert.Equal(name, TNServerInstance.serverName);
            Assert.Equal(room, Application.loadedLevelName);
            Assert.Equal(limit, TNManager.playerLimit);
            Assert.NotNull(GameObject.Find(shown));
        }

        [Fact]
        public void Hall_hides_this_machines_own_server()
        {
            Play.Start("Menu2_game_hall");
            // A server started on this machine becomes the first row of the hall's list, kept
            // inactive and with its label text replaced rather than shown as a joinable game.
            TNServerInstance.Start(5127, 0, 0, "server.dat");
            Play.Do("wait 1.1");
            GameObject own = GameObject.Find(Hall).transform.GetChild(0).gameObject;
            Assert.False(own.activeSelf);
            Assert.Equal("正在关闭的游戏", own.transform.FindChild("Label").GetComponent<UILabel>().text);
        }

        [Theory]
        [InlineData(false, "Menu1_START")]
        [InlineData(true, "Menu3_waitting_start")]
        public void Lost_connection_returns_to_the_menu_unless_quitting_and_restores_the_music(bool quitting, string scene)
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat");
            // Set after the room is created and before Disconnect. When it is false the lost
            // connection goes to the start menu, and when it is true the room scene stays loaded.
            SET_arg.is_press_quit_button = quitting;
            TNManager.Disconnect();
            Assert.Equal(scene, Application.loadedLevelName);
            AudioSource music = Play.Get<AudioSource>("/NET_Manager/Music_Manger");
            // In both cases the music manager ends up playing the clip named xuanguan.
            Assert.Equal("xuanguan", music.clip.name);
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void Clock_wraps_after_30_and_its_offsets_wrap_too()
        {
            Play.Start("Menu2_game_hall");
            // 30 is the last stamp; one more tick wraps it to 1, not 31.
            Event_clock_with_time.i_stamp = 30;
            Play.Do("wait 1.1");
            Assert.Equal(1, Event_clock_with_time.i_stamp);
            Event_clock_with_time.i_stamp = 28;
            // easy_to_modify_time adds an offset to the stamp and wraps past 30, keeping results
            // in 1 to 30: 28 + 5 = 33 wraps to 3, while 28 + 2 = 30 stays 30.
            Assert.Equal(3, Event_clock_with_time.easy_to_modify_time(5));
            Assert.Equal(30, Event_clock_with_time.easy_to_modify_time(2));
        }
    }
}
