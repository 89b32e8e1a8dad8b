// The enemies and bosses of the single-player levels, with the player's tank put near them: what each
// enemy does to the player, how it dies, the factories and waves, and the boss stages from the warning
// to the next level; then the rules they rest on.
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// Loads the named single-player level through Play.Level, passing null as its second
        /// argument; every test here starts this way before touching any enemy.
        /// </summary>
        static void Level(string level) { Play.Level(level, null); }

        /// <summary>
        /// Re-read on each use from Player_control.local_player, so after a level load it follows
        /// that level's tank rather than an earlier one.
        /// </summary>
        static Transform Me { get { return Player_control.local_player.transform; } }
        /// <summary>
        /// The local tank's current main_HP_manager.HP; tests compare it against 100, the value an
        /// unhurt tank shows in Hurt and in the witch and zombie checks.
        /// </summary>
        static int Hp { get { return Player_control.local_player.GetComponent<main_HP_manager>().HP; } }
        /// <summary>
        /// Returns null instead of throwing when nothing exists at the path, which lets tests
        /// assert with Assert.Null that an enemy or wave has gone.
        /// </summary>
        static Transform Find(string path) { GameObject go = GameObject.Find(path); return go == null ? null : go.transform; }
        /// <summary>
        /// Counts only objects made by instantiating the prefab, found by the (Clone) suffix Unity
        /// adds to their names; objects placed in the scene itself are not counted, so 0 means none
        /// was spawned.
        /// </summary>
        static int Count(string prefab) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)"); }
        // Lets the game run until the object at path shows (at most the given seconds).
        static Transform Await(string path, float seconds)
        {
            // Waits in 0.1 s steps until the object appears or the time runs out; with 12 seconds
            // that is about 120 waits, and the result is null if it never showed.
            for (float t = 0; Find(path) == null && t < seconds; t += 0.1f) Play.Do("wait 0.1");
            return Find(path);
        }

        /// <summary>
        /// Reads the text of a named UILabel child of a ranking card, such as name or value.
        /// </summary>
        static string Text(Transform card, string label) { return card.Find(label).GetComponent<UILabel>().text; }

        // The player's tank at a place, facing a point.
        static void Put(Vector3 at, Vector3 facing)
        {
            // Position is set before LookAt so the tank turns toward the point from its new place,
            // not its old one.
            Me.position = at;
            Me.LookAt(facing);
        }

        static void Fire(int shots)
        {
            // Each click of the fire button is followed by 1.4 s of game time, so every shell has
            // that long to fly and land before the next click.
            for (int i = 0; i < shots; i++) Play.Do("click /EasyTouch/fire_button_straigt", "wait 1.4");
        }

        /// <summary>
        /// Hurt means HP fell below 100 in whole 20-point steps, such as 80 or 60; not hurt means
        /// exactly 100. The current HP goes into the failure message.
        /// </summary>
        static void Hurt(bool hurt) { Assert.True(hurt ? Hp < 100 && Hp % 20 == 0 : Hp == 100, "HP " + Hp); }

        // ---- 1. each enemy with the player near it ----

        [Fact]
        public void Tank_drives_up_to_the_player_it_sees_and_its_shells_take_20()
        {
            Level("level_1");
            Transform tank = Find("/Enemies/tank");
            // The player waits 25 m further along z and 5 m to the side of Near, facing it; after
            // 20 s the tank's z must be more than 3 m past Near.z, so it has closed in and hit at
            // least once.
            Put(Scenes.Near + new Vector3(5, 0, 25), Scenes.Near);
            Play.Do("wait 20");
            Assert.True(tank.position.z > Scenes.Near.z + 3);
            Hurt(true);
        }

        [Fact]
        public void Heavy_tank_drives_up_and_fires_when_its_hull_faces_the_player()
        {
            Level("level_4");
            Transform tank = Find("/Enemies/big_tank");
            // Placed 30 m straight out along z; within 20 s the heavy tank has come past Near.z +
            // 3 and hit the player at least once.
            Put(Scenes.Near + new Vector3(0, 0, 30), Scenes.Near);
            Play.Do("wait 20");
            Assert.True(tank.position.z > Scenes.Near.z + 3);
            Hurt(true);
        }

        [Fact]
        public void Patrol_tank_drives_its_waypoints_and_fires_its_tower_at_the_player()
        {
            Level("level_2");
            Transform tank = Find("/Enemies/tank_mouse");
            Put(Scenes.Near + new Vector3(0, 0, 30), Scenes.Near);
            Play.Do("wait 12");
            // Distance from Near is checked rather than z, since the patrol follows its waypoints
            // instead of a straight line toward the player.
            Assert.True(Vector3.Distance(tank.position, Scenes.Near) > 5);
            Hurt(true);
        }

        [Fact]
        public void Suv_starts_when_it_sees_the_player_then_drives_and_fires_at_them()
        {
            Level("level_2");
            Transform suv = Find("/Enemies/suv");
            Put(Scenes.Far + new Vector3(0, 0, 30), Scenes.Far);
            Play.Do("wait 12");
            // The SUV, whose spot is Far, has left it by more than 5 m within 12 s and has hit the
            // player at least once.
            Assert.True(Vector3.Distance(suv.position, Scenes.Far) > 5);
            Hurt(true);
        }

        [Fact]
        public void Truck_drives_its_route_firing_ahead_every_second_once_it_has_seen_the_player()
        {
            Level("level_2");
            Put(Scenes.Left + new Vector3(0, 0, 30), Scenes.Left);
            Play.Do("wait 10");
            // Only a change from the truck's start at Left is checked, because its route need not
            // head toward the player; HP must still show at least one 20-point hit.
            Assert.NotEqual(Scenes.Left, Find("/Enemies/truck").position);
            Hurt(true);
        }

        [Fact]
        public void Turret_lobs_grenades_that_take_20_from_players_where_they_land()
        {
            Level("level_1");
            // At 60 m from Far the turret throws far grenades, so far-grenade blasts are the sign
            // that it fired; the 50 m and 113 m edges are checked in the turret rules test.
            Put(Scenes.Far + new Vector3(0, 0, 60), Scenes.Far);
            Play.Do("wait 12");
            Assert.True(Count("grenade_far_blast") > 0);
            Hurt(true);
        }

        [Fact]
        public void Zombies_run_at_the_player_they_see_and_each_blows_up_on_them_for_20()
        {
            Level("level_3");
            // Placed 25 m to the left of Near and 20 m out, in reach of the first zombie team.
            Put(Scenes.Near + new Vector3(-25, 0, 20), Scenes.Near);
            Play.Do("wait 12");
            // Both zombies of the first team are gone after blowing up on the player: two
            // zombie_blast clones, and 100 − 2 × 20 = 60 HP.
            Assert.Null(Find("/Zombie_team1/zombie1"));
            Assert.Null(Find("/Zombie_team1/zombie2"));
            Assert.Equal(2, Count("zombie_blast"));
            Assert.Equal(60, Hp);
        }

        [Fact]
        public void Witch_stands_up_when_a_player_comes_close_then_runs_at_them_and_blows_up_for_60()
        {
            Level("level_3");
            Animation body = Find("/Enemies/witch").GetComponent<Animation>();
            Put(Scenes.Far + new Vector3(0, 0, 20), Scenes.Far);
            // After 3 s the witch is playing her stand-up animation but has not yet reached the
            // player, so HP is still 100.
            Play.Do("wait 3");
            Assert.True(body.IsPlaying("Stand_up_from_crawling_or_ff"));
            Assert.Equal(100, Hp);
            // Seven seconds later she has blown up once on the player: one witch_blast clone and
            // 100 − 60 = 40 HP.
            Play.Do("wait 7");
            Assert.Null(Find("/Enemies/witch"));
            Assert.Equal(1, Count("witch_blast"));
            Assert.Equal(40, Hp);
        }

        [Fact]
        public void Bomber_flies_off_when_a_player_comes_near_and_bombs_them_once_the_boss_is_out()
        {
            Level("level_5");
            Transform bomber = Find("/Helicopter");
            // Coming within 20 m of Far sends the helicopter above 30 m, and 15 s later that
            // helicopter is gone from the scene.
            Put(Scenes.Far + new Vector3(0, 0, 20), Scenes.Far);
            Play.Do("wait 9");
            Assert.True(bomber.position.y > 30);
            Play.Do("wait 15");
            Assert.Null(Find("/Helicopter"));

            // Entering the base ring brings the boss out and a helicopter back; it drops no bombs
            // in the first 3 s, but within 15 s more there is a bomb or its blast.
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            Play.Do("wait 3");
            Assert.NotNull(Find("/Helicopter"));
            Assert.Equal(0, Count("heli_bomb"));
            Play.Do("wait 15");
            Assert.True(Count("heli_bomb") + Count("heli_bomb_blast") > 0);
        }

        // ---- 2. hit points ----

        [Fact]
        public void A_shot_enemy_dies_its_wreck_sinks_and_the_host_removes_it_with_the_kill_counted()
        {
            Level("level_1");
            Transform tank = Find("/Enemies/tank");
            // The player waits 12 s at 25 m from Near so the tank is in range; then one shell
            // kills it outright, with HP at or below zero and its thinking script disabled at
            // once.
            Put(Scenes.Near + new Vector3(0, 0, 25), Scenes.Near);
            Play.Do("wait 12");
            Fire(1);
            Assert.True(tank.GetComponent<ai_HP_manger>().HP <= 0);
            Assert.False(tank.GetComponent<ai_thinking_and_fire>().enabled);
            // The wreck must sink by more than 0.5 m within the next second.
            float y = tank.position.y;
            Play.Do("wait 1");
            Assert.True(tank.position.y < y - 0.5f);
            // Three seconds after the kill the host has removed the tank and counted the kill in
            // rankings[0, 1] of the Building_Boss on Boss_base.
            Play.Do("wait 2");
            Assert.Null(Find("/Enemies/tank"));
            Assert.Equal(1, Play.Get<Building_Boss>("/Boss_base").rankings[0, 1]);
        }

        [Fact]
        public void Witch_HP_grows_with_the_players_and_at_zero_the_host_removes_her()
        {
            Level("level_3");
            // One added player raises the witch's game_HP, which reads 90 after 7.5 s.
            TNManager.AddPlayer("Bob");
            House_HP witch = Find("/Enemies/witch").GetComponent<House_HP>();
            Play.Do("wait 7.5");
            Assert.Equal(90, witch.game_HP);

            // Bob's shells bring her down to 10 and she charges; the player's shell finishes her.
            Put(Scenes.Far + new Vector3(0, 0, 60), Scenes.Far);
            Play.Do("wait 5");
            // 90 − 80 leaves 10, so the player's single shell brings her to zero. She dies shot
            // rather than by blowing up, so there is no witch_blast, HP stays 100 and the kill
            // counts in rankings[0, 1].
            witch.aqz(-80, TNManager.players[0].id);
            Fire(1);
            Assert.Null(Find("/Enemies/witch"));
            Assert.Equal(0, Count("witch_blast"));
            Assert.Equal(100, Hp);
            Assert.Equal(1, Play.Get<Building_Boss>("/Boss_base").rankings[0, 1]);
        }

        // A tank that left stays in the player list until its refresh; the hurt witch waits for it, then charges.
        [Fact]
        public void A_hurt_witch_charges_after_a_tank_in_the_player_list_is_gone()
        {
            Level("level_3");
            // A bare object tagged Player with a TNObject is taken as a second tank; destroying it
            // after 2 s removes it from the scene while it is still in the player list.
            GameObject other = new GameObject("other_tank") { tag = "Player" };
            other.AddComponent<TNObject>();
            Play.Do("wait 2");
            Object.Destroy(other);
            Put(Scenes.Far + new Vector3(0, 0, 60), Scenes.Far);
            Play.Do("wait 6");
            // Hurting the witch by 10 with the local player's id makes her charge; 10 s later she
            // must have moved from Far, and host output must hold no NullReferenceException line.
            Find("/Enemies/witch").GetComponent<House_HP>().aqz(-10, TNManager.playerID);
            Play.Do("wait 10");
            Assert.NotEqual(Scenes.Far, Find("/Enemies/witch").position);
            Assert.DoesNotContain(Host.Output, l => l.StartsWith("NullReferenceException"));
        }

        // ---- 3. the factory and the waves ----

        [Fact]
        public void Factory_makes_a_tank_every_10_s_only_while_its_exit_is_clear()
        {
            Level("level_4");
            // The exit point is read before any waiting; in the first 25 s, with the player far
            // away, only one tank comes out.
            Vector3 exit = Find("/Enemies/tank_factory/Out").position;
            Play.Do("wait 25");
            Assert.Equal(1, Count("EnemyTank_AI"));
            // With the player 50 m past the exit and facing it, the first tank leaves the exit
            // clear, and within 25 s at least one more is made.
            Put(exit + new Vector3(0, 0, 50), exit);
            Play.Do("wait 25");
            Assert.True(Count("EnemyTank_AI") >= 2);
        }

        [Fact]
        public void Zombie_waves_show_as_the_player_nears_their_places_and_the_oldest_wave_goes()
        {
            Level("level_3");
            Assert.Null(Find("/Zombie_team2"));
            // Each step moves the player 40 m further along x, 50 m out from Near; 5 s after each
            // step the next team has shown.
            Put(Scenes.Near + new Vector3(40, 0, 50), Scenes.Near);
            Play.Do("wait 5");
            Assert.NotNull(Find("/Zombie_team2"));
            Assert.Null(Find("/Zombie_team3"));
            Put(Scenes.Near + new Vector3(80, 0, 50), Scenes.Near);
            Play.Do("wait 5");
            // When the third team shows the first is gone, and when the fourth shows the second is
            // gone, so the oldest team goes as a new one arrives.
            Assert.NotNull(Find("/Zombie_team3"));
            Assert.Null(Find("/Zombie_team1"));
            Put(Scenes.Near + new Vector3(120, 0, 50), Scenes.Near);
            Play.Do("wait 5");
            Assert.NotNull(Find("/Zombie_team4"));
            Assert.Null(Find("/Zombie_team2"));
            // Five more seconds with no further step, and no /Enemy_teams object remains in the
            // scene.
            Play.Do("wait 5");
            Assert.Null(Find("/Enemy_teams"));
        }

        // ---- 4. the boss stages ----

        // The fourth level saves 6, not 5: the level after it and the first sixth level open together.
        [Theory]
        [InlineData("level_1", "level_2", "1-0-0-0-1-0-2")]
        [InlineData("level_4", "level_5", "1-0-0-0-1-0-6")]
        public void Building_boss_warns_shows_the_boss_and_after_its_fall_ranks_saves_and_loads_the_next_level(string level, string next, string saved)
        {
            Level(level);
            // After 12 s of play the player stands 15 m short of the base centre, inside the ring;
            // 2.5 s later boss_show is playing and the boss building is out.
            Play.Do("wait 12");
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            Play.Do("wait 2.5");
            AudioSource music = Play.Get<AudioSource>("/NET_Manager/Music_Manger");
            Assert.Equal("boss_show", music.clip.name);
            Assert.True(music.isPlaying);
            Assert.NotNull(Find("/Boss_base_building"));
            Assert.Null(Find("/Boss_base/boss_on_show"));
            // The boss bar starts full; one shell takes a third, 1 → 2/3 to three decimals, so the
            // two further shells bring the building down.
            Assert.Equal(1f, Play.Get<UISlider>("/UI Root/Boss_stage/hp_bar_boss/Bar").value);

            Fire(1);
            Assert.Equal(2 / 3f, Play.Get<UISlider>("/UI Root/Boss_stage/hp_bar_boss/Bar").value, 3);
            Fire(2);
            Assert.Null(Find("/Boss_base_building"));
            // Waits up to 12 s for the ranking plane. Its first card is the local player, shown in
            // [u] tags with one kill, and the music has switched to boss_destroyed.
            Transform card = Await("/UI Root/Boss_stage/ranking_plane", 12).GetChild(0);
            Assert.Equal("[u]小瓶盖[/u]", Text(card, "name"));
            Assert.Equal("1", Text(card, "value"));
            Assert.Equal("boss_destroyed", music.clip.name);
            // The warning message must also have been sent to host output during the stage.
            Assert.Contains("message: BOSS来袭！", Host.Output);
            // MVP shows 5.5 s after the card, and 5 s later the next level loads with data1 saved
            // as given.
            Play.Do("wait 5.5");
            Assert.True(card.Find("MVP").gameObject.activeSelf);
            Play.Do("wait 5");
            Assert.Equal(next, Application.loadedLevelName);
            Assert.Equal(saved, PlayerPrefs.GetString("data1", ""));
        }

        [Fact]
        public void With_another_player_the_boss_has_more_HP_and_the_ranking_counts_kills_per_player()
        {
            Level("level_1");
            TNet.Player bob = TNManager.AddPlayer("Bob");
            Play.Do("wait 12");
            // The red flag stands on Boss_base before the player comes; with two players the
            // building's maxHP is 52.
            Assert.NotNull(Find("/Boss_base/red_flag"));
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            Play.Do("wait 2.5");
            Assert.Equal(52, Find("/Boss_base_building").GetComponent<ai_HP_public>().maxHP);

            // Bob's shells, on his machine, finish off the tank and the turret.
            Find("/Enemies/tank").GetComponent<ai_HP_manger>().mx(-10, bob.id);
            // Calling mx with the added player's id on the tank (−10) and the turret (−20) makes
            // both kills his, before the player's six shells at the boss.
            Find("/Enemies/grenade_turret").GetComponent<ai_HP_manger>().mx(-20, bob.id);
            Fire(6);
            Transform ranking = Await("/UI Root/Boss_stage/ranking_plane", 12);
            // Two cards are kept in player order, not sorted by count: the local player first with
            // 1, and the added player second with 2.
            Assert.Equal(2, ranking.childCount);
            Assert.Equal("1", Text(ranking.GetChild(0), "value"));
            Assert.Equal("Bob", Text(ranking.GetChild(1), "name"));
            Assert.Equal("2", Text(ranking.GetChild(1), "value"));
            Play.Do("wait 5.5");
            // MVP goes only to the higher count, here the second card.
            Assert.True(ranking.GetChild(1).Find("MVP").gameObject.activeSelf);
            Assert.False(ranking.GetChild(0).Find("MVP").gameObject.activeSelf);
        }

        [Fact]
        public void Island_boss_brings_out_the_boss_tank_and_falls_with_its_fort_then_ranks_and_loads_the_next_level()
        {
            Level("level_5");
            Play.Do("wait 12");
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            Play.Do("wait 3");
            // Three seconds in the ring bring out one boss_tank, remove boss_carrier and show the
            // ranking page, with boss_show music.
            Assert.Equal(1, Count("boss_tank"));
            Assert.Null(Find("/Boss_island/boss_carrier"));
            Assert.NotNull(Find("/UI Root/Boss_stage/ranking_page"));
            Assert.Equal("boss_show", Play.Get<AudioSource>("/NET_Manager/Music_Manger").clip.name);

            // The player shoots at each turret of the fort until it is down.
            foreach (string turret in new[] { "turret1", "turret2" })
            {
                // Each fort turret gets at most six shots, re-aimed before each one, and the loop
                // moves on once its HP reaches zero.
                ai_HP_manger hp = Find("/Boss_island/boss_box/fort/" + turret).GetComponent<ai_HP_manger>();
                for (int shot = 0; shot < 6 && hp.HP > 0; shot++)
                {
                    Put(Scenes.Base + new Vector3(0, 0, -15), hp.transform.position);
                    Fire(1);
                }
            }
            Transform card = Await("/UI Root/Boss_stage/Panel_ranking_list", 12).GetChild(0);
            // The card shows 2 kills, one per turret; MVP follows 6 s later, and level_6N loads 5
            // s after that with the same data1 as after level_4.
            Assert.Equal("2", Text(card, "value"));
            Play.Do("wait 6");
            Assert.True(card.Find("MVP").gameObject.activeSelf);
            Play.Do("wait 5");
            Assert.Equal("level_6N", Application.loadedLevelName);
            Assert.Equal("1-0-0-0-1-0-6", PlayerPrefs.GetString("data1", ""));
        }

        [Fact]
        public void Boss_tank_waits_for_the_host_code_then_drives_and_fires()
        {
            Level("level_5");
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            while (Object.FindObjectOfType<boss_tank_thinking>() == null) Play.Do("wait 0");
            // The boss tank is caught on the first frame it exists, so start is its spawn place;
            // 0.4 s later it must not have moved.
            Transform boss = Object.FindObjectOfType<boss_tank_thinking>().transform;
            Vector3 start = boss.position;
            Play.Do("wait 0.4");
            Assert.Equal(start, boss.position);
            // Within 10 s more it has moved and fired, shown by an enemy shell or its blast.
            Play.Do("wait 10");
            Assert.NotEqual(start, boss.position);
            Assert.True(Count("enemy_shell") + Count("enemy_shell_blast") > 0);
        }

        [Fact]
        public void Final_boss_clears_the_field_when_its_core_falls_ranks_changes_the_world_and_quits_to_the_menu()
        {
            Level("level_6N");
            Play.Do("wait 12");
            // After 12 s the final level has made tanks; entering the ring removes enemy_factory1,
            // puts out the guns and shows the collision bar full.
            Assert.True(Count("EnemyTank_AI") > 0);
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            Play.Do("wait 3");
            Assert.Null(Find("/Final_boss/enemy_factory1"));
            Assert.NotNull(Find("/Final_guns/left/gun"));
            Assert.Equal(1f, Play.Get<UISlider>("/UI Root/Final_stage/collision_hp_bar/Bar").value);

            // Three shells bring the core down; 2.5 s later every EnemyTank_AI clone and the left
            // gun are gone.
            Fire(3);
            Play.Do("wait 2.5");
            Assert.Equal(0, Count("EnemyTank_AI"));
            Assert.Null(Find("/Final_guns/left"));
            // Waits up to 12 s for the card, which shows one kill; MVP comes after 6 s, the sky
            // 3.5 s later, the terrain 20 s after that and the buildings another 20 s on.
            Transform card = Await("/UI Root/Final_stage/break_changing_bar", 12).GetChild(0);
            Assert.Equal("1", Text(card, "value"));
            Play.Do("wait 6");
            Assert.True(card.Find("MVP").gameObject.activeSelf);
            Play.Do("wait 3.5");
            Assert.NotNull(Find("/Change_sky/sky"));
            Play.Do("wait 20");
            Assert.NotNull(Find("/Change_sky/terrain"));
            Play.Do("wait 20");
            Assert.NotNull(Find("/Change_sky/buildings"));
            // clearance_quit on Final_boss loads Menu1_START.
            Play.Do("click /Final_boss clearance_quit");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
        }

        // ---- the rules ----

        [Theory]
        [InlineData("level_1", "/UI Root/Boss_stage/game_over_panel", "Menu2_game_hall")]
        [InlineData("level_5", "/UI Root/Boss_stage/loss_page", "Menu2_game_hall")]
        [InlineData("level_6N", "/UI Root/Final_stage/reload_room", "Menu1_START")]
        public void When_every_player_is_dead_for_7_s_the_stage_is_lost_and_all_go_back(string level, string panel, string menu)
        {
            Level(level);
            Play.Do("wait 1");
            main_HP_manager tank = Player_control.local_player.GetComponent<main_HP_manager>();
            // HP_change(-200, -1) kills the tank outright; it is done three times, 9.5 s apart.
            tank.HP_change(-200, -1);
            Play.Do("wait 9.5");
            tank.HP_change(-200, -1);
            Play.Do("wait 9.5");
            tank.HP_change(-200, -1);
            Play.Do("wait 3");
            // Three seconds after the third kill the loss panel is still hidden; by 12 s it is
            // fully shown with game_over music, and 7.5 s later the scene given for that level
            // loads.
            Assert.Equal(0f, Play.Get<UIPanel>(panel).alpha);
            Play.Do("wait 9");
            Assert.Equal(1f, Play.Get<UIPanel>(panel).alpha);
            Assert.Equal("game_over", Play.Get<AudioSource>("/NET_Manager/Music_Manger").clip.name);
            Play.Do("wait 7.5");
            Assert.Equal(menu, Application.loadedLevelName);
        }

        // The stages wait for the farthest player: another player's tank outside the ring holds the boss back.
        [Theory]
        [InlineData("level_1", "boss_exploded")]
        [InlineData("level_5", "boss_tank")]
        [InlineData("level_6N", "enemy_house")]
        public void The_boss_comes_once_when_every_player_is_inside_the_ring(string level, string boss)
        {
            Level(level);
            // A bare Player-tagged object 60 m short of the base stands for another player outside
            // the ring.
            GameObject other = new GameObject("other_tank") { tag = "Player" };
            other.AddComponent<TNObject>();
            other.transform.position = Scenes.Base + new Vector3(0, 0, -60);
            Put(Scenes.Base + new Vector3(0, 0, -15), Scenes.Base);
            // Eight seconds with it outside bring no boss; moved beside the player, one boss comes
            // within 4 s and there is still only one after 8 s more.
            Play.Do("wait 8");
            Assert.Equal(0, Count(boss));
            other.transform.position = Scenes.Base + new Vector3(10, 0, -15);
            Play.Do("wait 4");
            Assert.Equal(1, Count(boss));
            Play.Do("wait 8");
            Assert.Equal(1, Count(boss));
        }

        [Fact]
        public void A_ramming_boss_takes_20_at_most_once_every_1_3_s()
        {
            Level("level_2");
            // At 3.6 m from the base centre, facing further in, the boss touches the tank.
            Vector3 touching = Scenes.Base + new Vector3(0, 0, 3.6f);
            Put(touching, Scenes.Base + new Vector3(0, 0, 10));
            // Steps frame by frame, up to 200 frames, until the first hit, which must take exactly
            // 20.
            for (int frame = 0; Hp == 100 && frame < 200; frame++) Play.Do("wait 0");
            Assert.Equal(80, Hp);
            // Out for 0.1 s and back in for 0.1 s is only about 0.2 s since the hit, so there is
            // no second one.
            Me.position = Scenes.Base;
            Play.Do("wait 0.1");
            Me.position = touching;
            Play.Do("wait 0.1");
            Assert.Equal(80, Hp);
            // Out for 1.2 s and back for 0.1 s makes about 1.5 s since the first hit, past 1.3 s,
            // so the next touch takes 20 more: 80 → 60.
            Me.position = Scenes.Base;
            Play.Do("wait 1.2");
            Me.position = touching;
            Play.Do("wait 0.1");
            Assert.Equal(60, Hp);
        }

        [Fact]
        public void Turret_fires_only_inside_113_throwing_near_grenades_under_50_and_far_ones_beyond()
        {
            Level("level_1");
            // At 114 m from Far, just past 113, 12 s bring no grenade of any kind.
            Put(Scenes.Far + new Vector3(0, 0, 114), Scenes.Far);
            Play.Do("wait 12");
            Assert.Equal(0, Count("grenade_near") + Count("grenade_far") + Count("grenade_far_blast"));
            // At 112 m, inside 113 but past 50, far grenades come within 7 s.
            Put(Scenes.Far + new Vector3(0, 0, 112), Scenes.Far);
            Play.Do("wait 7");
            Assert.True(Count("grenade_far") + Count("grenade_far_blast") > 0);
            // At 20 m, under 50, the turret switches to near grenades.
            Put(Scenes.Far + new Vector3(0, 0, 20), Scenes.Far);
            Play.Do("wait 7");
            Assert.True(Count("grenade_near") + Count("grenade_near_blast") > 0);
        }

        [Fact]
        public void Enemies_with_no_player_in_range_neither_move_nor_fire()
        {
            Level("level_2");
            // With the player left where the level put them, after 20 s the patrol tank, SUV and
            // truck sit exactly on their spots, no enemy shell or blast exists, and HP is still
            // 100.
            Play.Do("wait 20");
            Assert.Equal(Scenes.Near, Find("/Enemies/tank_mouse").position);
            Assert.Equal(Scenes.Far, Find("/Enemies/suv").position);
            Assert.Equal(Scenes.Left, Find("/Enemies/truck").position);
            Assert.Equal(0, Count("enemy_shell") + Count("enemy_shell_blast"));
            Hurt(false);
        }

        [Fact]
        public void Truck_stops_for_good_after_14_shots()
        {
            Level("level_2");
            Transform truck = Find("/Enemies/truck");
            // 100 m behind Left along z; by 22 s the truck has fired its 14 shots.
            Put(Scenes.Left + new Vector3(0, 0, -100), Scenes.Left);
            Play.Do("wait 22");
            // The position is kept at that point; for 8 s more the truck must not move, and no
            // enemy shell may be in the air.
            Vector3 stopped = truck.position;
            Play.Do("wait 8");
            Assert.Equal(stopped, truck.position);
            Assert.Equal(0, Count("enemy_shell"));
        }
    }
}
