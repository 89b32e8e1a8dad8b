/*
 * Plays VS games against players added with TNManager.AddPlayer and checks spawning, mines, death
 * and revival, and the score table. StartVs opens a room from the VS hall with mines on, runs any
 * room lines, joins the named players and starts the game. OthersMines instantiates the tank
 * prefab's mine under another player's ownership and sets it off, which is how these tests damage
 * the local tank. The checks read the local tank through Player_control.local_player, its
 * main_HP_manager, the HUD labels and the objects tagged Mine.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VsTests
    {
        const string Hud = "/UI Root/Panel_normal_control/";

        static GameObject Tank { get { return Player_control.local_player.gameObject; } }

        static int HP { get { return Tank.GetComponent<main_HP_manager>().HP; } }

        static GameObject[] Mines() { return GameObject.FindGameObjectsWithTag("Mine"); }

        /// <summary>
        /// Measures distance on the ground plane only, so a tank resting above a point still counts
        /// as standing on it.
        /// </summary>
        static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }

        // The host opens a VS game in the hall with mines on, the named players join the room, and it
        // starts (on vs_map1); "room" lines are done in the room before the start.
        static TNet.Player[] StartVs(string[] room, params string[] others)
        {
            // The caller must already have loaded the VS hall; this overload starts no scene, so
            // room lines such as a time choice can run before anyone joins.
            Play.Do("wait 0.1", "click /Main Camera Game_hall_button_creat", "click /UI Root/Panel/mine_toggle");
            Play.Do(room);
            // The players are added before the start, so they take part in the game from its
            // beginning.
            TNet.Player[] joined = others.Select(n => TNManager.AddPlayer(n)).ToArray();
            Play.Do("click /Main Camera host_start_game", "wait 0.1");
            return joined;
        }

        static TNet.Player[] StartVs(params string[] others)
        {
            Play.Start("Menu2_VS_game_hall");
            return StartVs(new string[0], others);
        }

        // Mines of another player, placed at these points and set off by their owner (its call
        // reaching this game).
        static void OthersMines(TNet.Player owner, params Vector3[] at)
        {
            // The mine comes from a field of the tank prefab, not from an object in the scene.
            GameObject prefab = Scenes.TankPrefab.GetComponent<pao_dan_shoot>().set_put_mine_bomb_light;
            GameObject[] mines = at.Select(p => (GameObject)Object.Instantiate(prefab, p, Quaternion.identity)).ToArray();
            // Setting ownerID makes the blast count as the owner's, so the kill is credited to
            // that player.
            foreach (GameObject m in mines) m.GetComponent<TNObject>().ownerID = owner.id;
            // The short wait lets the new mines start before explosion_step goes to every client;
            // the 0.3 s afterwards lets the blast land.
            Play.Do("wait 0.1");
            foreach (GameObject m in mines) m.GetComponent<TNObject>().Send("explosion_step", TNet.Target.All);
            Play.Do("wait 0.3");
        }

        /// <summary>
        /// Holds the joystick forward for the given time, then lets go.
        /// </summary>
        static void Drive(float seconds) { Play.Do("joystick 0 1", "wait " + seconds, "joystick 0 0"); }

        // ---- the jobs ----

        [Fact]
        public void Spawn_puts_the_tank_on_its_point_facing_the_centre_and_marks_the_revive_point()
        {
            // Alone in the game, the local tank uses spawn point 1 and faces back, and the revive
            // marker is moved to that point.
            StartVs();
            Vector3 point = GameObject.Find("/spawn_points/1").transform.position;
            Assert.True(Flat(point, Tank.transform.position) < 0.01f);
            Assert.True(Vector3.Distance(Tank.transform.rotation * Vector3.forward, Vector3.back) < 0.01f);
            Assert.True(Flat(point, GameObject.Find("/REVIVE_POSITION").transform.position) < 0.01f);
        }

        [Fact]
        public void Score_table_counts_the_kill_shows_the_minutes_and_ranks_everyone_at_time_out()
        {
            Play.Start("Menu2_VS_game_hall");
            TNet.Player rival = StartVs(new[] { "choose /UI Root/Panel/Time_Popup List 一局8分钟" }, "Rival")[0];
            Assert.Equal("剩余： 8分钟", Play.Get<UILabel>(Hud + "Label_vs_time").text);
            Play.Do("wait 13.1");
            OthersMines(rival, Tank.transform.position, Tank.transform.position, Tank.transform.position);
            Assert.Equal("击杀：0", Play.Get<UILabel>(Hud + "Label_vs_kill").text);
            Assert.Equal("死亡：1", Play.Get<UILabel>(Hud + "Label_vs_dead").text);
            Play.Do("wait 130");
            // Time left shows in whole minutes: after 13.1 + 0.4 + 130 s about 336 s, or 5.6
            // minutes, remain, and that shows as 6.
            Assert.Equal("剩余： 6分钟", Play.Get<UILabel>(Hud + "Label_vs_time").text);

            // 340 s more passes the 480 s limit and the ranking opens; each row holds the name,
            // kills and deaths, with the local name in underline markup and mvp1 on the rival's
            // one kill.
            Play.Do("wait 340");
            Transform list = GameObject.Find("/UI Root/Panel_vs_ranking/list").transform;
            Assert.Equal(2, list.childCount);
            string[] Row(int i) { return new[] { "1", "2", "3" }.Select(c => list.GetChild(i).FindChild(c).GetComponent<UILabel>().text).ToArray(); }
            Assert.Equal(new[] { "[u]小瓶盖[/u]", "0", "1" }, Row(0));
            Assert.Equal(new[] { "Rival", "1", "0" }, Row(1));
            Assert.False(list.GetChild(0).FindChild("mvp1").gameObject.activeSelf);
            Assert.True(list.GetChild(1).FindChild("mvp1").gameObject.activeSelf);
            // The touch controls are gone with the ranking, and the OK button appears only after
            // another 6.5 s.
            Assert.Null(GameObject.Find("/EasyTouch"));
            Play.Do("wait 6.5");
            Assert.True(GameObject.Find("/UI Root/Panel_vs_ranking/Button_ok").activeSelf);
        }

        [Fact]
        public void Death_names_the_killer_and_revives_at_the_spawn_after_4s_at_full_hp_with_the_same_lives()
        {
            TNet.Player rival = StartVs("Rival")[0];
            Drive(1.5f);
            Vector3 spawn = GameObject.Find("/REVIVE_POSITION").transform.position;
            Assert.True(Flat(spawn, Tank.transform.position) > 15);
            // Full HP is 130; three mines at the tank deal 3 x 50 = 150, by the 50 a single close
            // blast takes in a test below, so HP ends at or below 0.
            Assert.Equal(130, HP);
            string lives = Play.Get<UILabel>(Hud + "Panel_blood/Label_lifes").text;

            OthersMines(rival, Tank.transform.position, Tank.transform.position, Tank.transform.position);
            Assert.True(HP <= 0);
            Assert.Equal("你被  [b]<Rival>[/b]  杀死了！稍后复活", Play.Get<UILabel>(Hud + "Label_Message").text);
            // The model stays hidden while the tank is dead; within 2 s the tank moves to the
            // spawn, and by 4 s it shows again with full HP, a full blood bar and the same lives
            // text.
            Assert.False(Tank.transform.FindChild("Main_Obj").gameObject.activeSelf);
            Play.Do("wait 2");
            Assert.True(Flat(spawn, Tank.transform.position) < 0.01f);
            Play.Do("wait 2");
            Assert.True(Tank.transform.FindChild("Main_Obj").gameObject.activeSelf);
            Assert.Equal(130, HP);
            Assert.Equal(1f, Play.Get<UISlider>(Hud + "Panel_blood/Progress Bar Blood").value);
            Assert.Equal(lives, Play.Get<UILabel>(Hud + "Panel_blood/Label_lifes").text);
        }

        [Fact]
        public void Mine_is_put_on_the_ground_under_the_aim_and_goes_off_on_its_owners_command()
        {
            StartVs();
            Play.Do("wait 12.5", "click /EasyTouch/fire_button_put");
            GameObject mine = Mines().Single();
            Vector3 aim = Tank.transform.Find("for_paodan_shoot").position;
            Assert.Equal(new Vector3(aim.x, 0, aim.z), mine.transform.position);
            Play.Do("click /EasyTouch/fire_button_control", "wait 0.3");
            Assert.NotNull(GameObject.Find("/mine_blast(Clone)"));
            Play.Do("wait 2");
            Assert.Empty(Mines());
            Assert.Equal(130, HP);
        }

        // ---- the rules ----

        [Fact]
        public void Spawn_point_is_the_index_of_the_local_id_among_all_ids_sorted()
        {
            Play.Start("Menu2_VS_game_hall");
            TNManager.player.id = 9;
            StartVs(new string[0], "A", "B");
            // Local id 9 sorts after the two added ids and sits at index 2 of three; point 3 shows
            // that the points are named from 1.
            Assert.True(Flat(GameObject.Find("/spawn_points/3").transform.position, Tank.transform.position) < 0.01f);
        }

        [Fact]
        public void A_third_mine_removes_the_older_of_the_two_placed()
        {
            StartVs();
            Play.Do("wait 12.5", "click /EasyTouch/fire_button_put");
            GameObject first = Mines().Single();
            // The 23 s waits space out the puts; the third put removes the first mine and keeps
            // the second.
            Play.Do("wait 23", "click /EasyTouch/fire_button_put");
            GameObject second = Mines().Single(m => m != first);
            Play.Do("wait 23", "click /EasyTouch/fire_button_put", "wait 0.1");
            Assert.Equal(2, Mines().Length);
            Assert.Contains(second, Mines());
            Assert.DoesNotContain(first, Mines());
        }

        [Fact]
        public void Mine_blast_hurts_other_players_within_10_and_the_button_sets_off_only_own_mines()
        {
            TNet.Player rival = StartVs("Rival")[0];
            Vector3 at = Tank.transform.position;
            // The mine 9 away hurts and the one 14 away does not: 130 - 50 = 80, so only one blast
            // within 10 counted.
            OthersMines(rival, at + new Vector3(9, 0, 0), at + new Vector3(0, 0, 14));
            Assert.Equal(80, HP);

            GameObject others = (GameObject)Object.Instantiate(Scenes.TankPrefab.GetComponent<pao_dan_shoot>().set_put_mine_bomb_light, at, Quaternion.identity);
            others.GetComponent<TNObject>().ownerID = rival.id;
            // The control button sets off only the local mine; the other player's mine at the tank
            // stays, and the local blast leaves the local tank at 80.
            Play.Do("wait 12.5", "click /EasyTouch/fire_button_put", "click /EasyTouch/fire_button_control", "wait 2.5");
            Assert.Equal(new[] { others }, Mines());
            Assert.Equal(80, HP);
        }

        [Fact]
        public void Arrow_shows_and_flickers_pointing_at_the_player_beyond_80()
        {
            StartVs();
            Play.Do("wait 12.5", "click /EasyTouch/fire_button_put", "wait 2");
            GameObject mine = Mines().Single();
            GameObject arrow = mine.transform.FindChild("direction").gameObject;
            Assert.False(arrow.activeSelf);
            // 8 s of driving takes the tank more than 80 from the mine; the arrow then shows,
            // points flat toward the tank, and its arrow1 renderer switches within 0.3 s.
            Drive(8);
            Play.Do("wait 2");
            Assert.True(arrow.activeSelf);
            Vector3 toTank = Tank.transform.position - mine.transform.position;
            Assert.True(Vector3.Distance(arrow.transform.rotation * Vector3.forward, new Vector3(toTank.x, 0, toTank.z).normalized) < 0.05f);
            Renderer r = arrow.transform.FindChild("arrow1").GetComponent<Renderer>();
            bool shown = r.enabled;
            Play.Do("wait 0.3");
            Assert.NotEqual(shown, r.enabled);
        }

        [Fact]
        public void Revive_stays_where_the_tank_died_while_a_player_is_within_11_5_of_the_spawn()
        {
            TNet.Player rival = StartVs("Rival")[0];
            // Half a second of driving leaves the tank more than 5 from the spawn but within the
            // 11.5 this case relies on, so it revives where it died.
            Drive(0.5f);
            Vector3 died = Tank.transform.position;
            OthersMines(rival, died, died, died);
            Play.Do("wait 4");
            Assert.Equal(130, HP);
            Assert.True(Flat(died, Tank.transform.position) < 0.01f);
            Assert.True(Flat(GameObject.Find("/REVIVE_POSITION").transform.position, died) > 5);
        }

        [Fact]
        public void Sent_table_comes_back_as_rows_with_names_offline_players_and_markers()
        {
            TNet.Player[] p = StartVs("A", "B");
            vs_mode_control vs = Play.Get<vs_mode_control>("/VS_Manger");
            Play.Do("wait 13.1");
            // local: 2 kills 1 death; A: 2 kills 3 deaths; B: 0 kills 2 deaths
            int me = TNManager.playerID;
            // add_score counts a kill for the id when passed true and a death when passed false.
            foreach (int id in new[] { me, me, p[0].id, p[0].id }) vs.add_score(id, true);
            foreach (int id in new[] { me, p[0].id, p[0].id, p[0].id, p[1].id, p[1].id }) vs.add_score(id, false);
            // B leaves before the table is sent, so its row shows the offline label instead of a
            // name.
            TNManager.RemovePlayer(p[1]);
            vs.send_total_list();

            Transform list = GameObject.Find("/UI Root/Panel_vs_ranking/list").transform;
            string Row(int i)
            {
                Transform r = list.GetChild(i);
                return string.Join(" ", new[] { "1", "2", "3" }.Select(c => r.FindChild(c).GetComponent<UILabel>().text))
                    + (r.FindChild("mvp1").gameObject.activeSelf ? " mvp" : "") + (r.FindChild("mvp_dead").gameObject.activeSelf ? " dead" : "");
            }
            // mvp marks the local player, level with A on 2 kills but with 1 death against 3; dead
            // marks A, who has the most deaths.
            Assert.Equal("[u]小瓶盖[/u] 2 1 mvp", Row(0));
            Assert.Equal("A 2 3 dead", Row(1));
            Assert.Equal("[ffffff]离线玩家[-] 0 2", Row(2));
            // The third row sits 300 below the origin of the list.
            Assert.Equal(-300f, list.GetChild(2).localPosition.y);
        }
    }
}
