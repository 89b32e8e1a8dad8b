// The enemies and bosses of the single-player levels: each enemy with the children its script looks up
// (fire points, waypoints, the eye it sees through), the shells and grenades it is handed, and the stage
// controllers (Building_Boss, Show_Me_Boss, Final_boss_control) with what they are handed. The ground of
// a level runs from -200 to 200; the player starts at its middle, out of every enemy's reach, the enemies
// wait in its corners (Near, Far, Left) and the boss base is at Base, far enough apart that each fights alone.
using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static readonly Vector3 Near = new Vector3(-170, 0, -170), Far = new Vector3(170, 0, -170);
        public static readonly Vector3 Left = new Vector3(-170, 0, 170), Base = new Vector3(0, 0, 170);

        // What each level adds to LevelBase().
        public static void LevelEnemies(string level)
        {
            // what flies off the ground lands here
            Go("/Bounds", typeof(BoxCollider)).transform.position = new Vector3(0, -30, 0);
            Go("/Bounds").GetComponent<BoxCollider>().size = new Vector3(40000, 1, 40000);
            switch (level)
            {
                case "level_1":
                    Tank(Enemy("/Enemies/tank", Near));
                    Turret(Enemy("/Enemies/grenade_turret", Far));
                    BuildingStage(true, Building());
                    break;
                case "level_2":
                    TankMouse(Enemy("/Enemies/tank_mouse", Near));
                    Suv(Enemy("/Enemies/suv", Far));
                    Truck(Enemy("/Enemies/truck", Left));
                    GameObject boss = BigTank(Enemy("/Boss_base_boss", Base + new Vector3(0, 0, 10)), 2);
                    Add<ai_HP_public>(boss).maxHP = 40;
                    Add<collision_minus_HP>(boss);
                    BuildingStage(false, boss);
                    break;
                case "level_3":
                    ZombieTeams();
                    Witch(Enemy("/Enemies/witch", Far));
                    BuildingStage(true, Building());
                    break;
                case "level_4":
                    Hp(BigTank(Enemy("/Enemies/big_tank", Near), 1), 20);
                    Factory(Enemy("/Enemies/tank_factory", Far), true);
                    BuildingStage(true, Building());
                    break;
                case "level_5":
                    ShowMeBossStage();
                    break;
                case "level_6N":
                case "level_6H":
                    FinalStage();
                    break;
            }
        }

        // ---- small builders ----

        // A part of an enemy or a stage, at its place under the parent.
        static GameObject Sub(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = Child(parent, name);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        static T Off<T>(GameObject go) where T : Behaviour
        {
            T c = Add<T>(go);
            c.enabled = false;
            return c;
        }

        static GameObject Enemy(string path, Vector3 at)
        {
            GameObject go = Go(path);
            go.transform.position = at;
            return go;
        }

        // A body the player's shells find (layer Enemy_AI) and the stage clears (tag Enemy), with its
        // network identity; moving ones get a body of their own so they bump into things.
        static GameObject Body(GameObject go, Vector3 size, bool moves, params Type[] scripts)
        {
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy_AI");
            BoxCollider box = Add<BoxCollider>(go);
            box.size = size;
            box.center = new Vector3(0, size.y / 2 + (moves ? 0.1f : 0), 0);
            if (moves) Add<Rigidbody>(go).useGravity = false;
            Add<TNObject>(go);
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        // Hit points of a normal enemy; its wreck sinks once it is dead.
        static void Hp(GameObject go, int hp)
        {
            Add<ai_HP_manger>(go).HP = hp;
            Off<ai_dead_show>(go);
        }

        // An enemy shell: pushed ahead of its marker (ai_bullet_tank1 scales the push by the settings
        // table), it bursts on the first thing it touches.
        static GameObject EnemyShell()
        {
            GameObject s = Host.Prefab("enemy_shell");
            s.tag = "EnemyBullet";
            s.layer = LayerMask.NameToLayer("Enemy_Bullet");
            Sub(s, "for_rocket_addforce_direction", 0, 0, -40);
            Add<SphereCollider>(s).radius = 0.3f;
            Add<Rigidbody>(s).useGravity = false;
            Add<ai_bullet_tank1>(s).AOE_pref = Host.Prefab("enemy_shell_blast").transform;
            return s;
        }

        // An enemy grenade: thrown ahead of its marker (the farther the marker, the longer the throw)
        // and up, it falls and bursts where it lands.
        static GameObject EnemyGrenade(string name, float back, float up)
        {
            GameObject g = Host.Prefab(name);
            g.tag = "EnemyBullet";
            g.layer = LayerMask.NameToLayer("Enemy_Bullet");
            Sub(g, "for_rocket_addforce_direction", 0, 0, -back);
            Add<SphereCollider>(g).radius = 0.3f;
            Add<Rigidbody>(g);
            Add<AudioSource>(g);
            ai_shou_lei l = Add<ai_shou_lei>(g);
            l.ExplosionPrefab = Host.Prefab(name + "_blast").transform;
            Wire(l, "ExplosionAudio", Host.Prefab("grenade_sound"));
            l.pushSpeed = up;
            return g;
        }

        // ---- the enemies ----

        // A tank that turns to the nearest player and fires when it sees one ahead.
        static GameObject Tank(GameObject go)
        {
            Body(go, new Vector3(4, 2, 6), false);
            Off<Y_auto_sync>(go);
            Hp(go, 10);
            go.GetComponent<ai_HP_manger>().PlantLevel = EnemyLevel.Normal;
            Sub(go, "for_paodan_shoot", 0, 1.2f, 3.5f);
            ai_thinking_and_fire t = Add<ai_thinking_and_fire>(go);
            t.bullet = EnemyShell();
            return go;
        }

        // The heavy tank: same beat as the tank, row `row` of the settings table.
        static GameObject BigTank(GameObject go, int row)
        {
            Body(go, new Vector3(5, 2.4f, 8), true);
            Off<Y_auto_sync>(go);
            Sub(go, "for_paodan_shoot", 0, 1.2f, 4.5f);
            ai_big_tank_thinking t = Add<ai_big_tank_thinking>(go);
            t.bullet = EnemyShell();
            t.ai_diff = row;
            return go;
        }

        // A tank that patrols four waypoints round its start and turns its tower to fire.
        static GameObject TankMouse(GameObject go)
        {
            Body(go, new Vector3(4, 2, 6), false, typeof(AudioSource));
            Off<Y_auto_sync>(go);
            Hp(go, 20);
            Sub(Sub(go, "Tower", 0, 1.2f, 0), "for_paodan_shoot", 0, 0, 4.5f);
            Add<ai_TankMouse_thinking>(go).rocket_pref = EnemyShell();
            return go;
        }

        // Waypoints in front of a vehicle, which turn towards the player as it goes.
        static void Ways(GameObject go)
        {
            GameObject ways = Sub(go, "move_ways");
            Sub(ways, "pos1", 0, 0, 40);
            Sub(ways, "pos2", 30, 0, 40);
            Sub(ways, "pos3", 30, 0, 0);
        }

        static GameObject Suv(GameObject go)
        {
            Body(go, new Vector3(3, 1.6f, 5), true, typeof(AudioSource));
            Off<Y_auto_sync>(go);
            Hp(go, 20);
            Sub(go, "for_shoot", 0, 2.1f, 0);
            Ways(go);
            ai_suv_thinking s = Add<ai_suv_thinking>(go);
            s.enermy_pao = s.enermy_pao_fire = EnemyShell();
            return go;
        }

        static GameObject Truck(GameObject go)
        {
            Body(go, new Vector3(3, 2.4f, 7), true);
            Hp(go, 20);
            Sub(go, "for_shoot", 0, 1.2f, 4.5f);
            Sub(go, "for_can_see_player", 0, 1.2f, 4);
            Ways(go);
            Add<ai_Truck_thinking>(go).truck_pref = EnemyShell();
            return go;
        }

        // A turret that lobs near grenades at close players and far ones at the others.
        static GameObject Turret(GameObject go)
        {
            Body(go, new Vector3(3, 3, 3), false);
            Hp(go, 20);
            Sub(go, "for_shoot", 0, 2, 2.5f);
            ai_shou_lei_pao_thinking t = Add<ai_shou_lei_pao_thinking>(go);
            t.littleBullet = t.littleBullet_c = EnemyGrenade("grenade_near", 3, 8);
            t.littleBullet_b = EnemyGrenade("grenade_far", 9, 8);
            return go;
        }

        static GameObject Zombie(GameObject go)
        {
            Body(go, new Vector3(1, 2, 1), true, typeof(AudioSource), typeof(Animation), typeof(zombie_animation_control));
            Off<Y_auto_sync>(go);
            Hp(go, 10);
            Add<ai_zombie1_thinking>(go).zombie_Witch_HP_destroyed = Host.Prefab("zombie_blast");
            return go;
        }

        // The witch lies still until a player comes close and in sight, then stands up and runs at them.
        static GameObject Witch(GameObject go)
        {
            Body(go, new Vector3(1.5f, 2.5f, 1.5f), true, typeof(AudioSource), typeof(Animation), typeof(zombie_animation_control), typeof(House_HP));
            ai_zombie_witch_thinking w = Add<ai_zombie_witch_thinking>(go);
            w.witch_roar = Child(go, "roar", typeof(AudioSource)).GetComponent<AudioSource>();
            w.raycast_location_gameobject = Sub(go, "eye", 0, 1, 0).transform;
            w.zombie_roar = Host.Prefab("zombie_roar");
            w.dog_boom_fireEffects = Host.Prefab("witch_blast");
            return go;
        }

        // Four waves of zombies: the first waits near the corner, each next one shows when a player
        // comes within 55 of its place.
        static void ZombieTeams()
        {
            enemy_team_control c = Add<enemy_team_control>(Enemy("/Enemy_teams", Near));
            Add<TNObject>(c.gameObject);
            GameObject[] teams = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                teams[i] = Enemy("/Zombie_team" + (i + 1), Near + new Vector3(40 * i, 0, 0));
                Zombie(Sub(teams[i], "zombie1"));
                Zombie(Sub(teams[i], "zombie2", 4, 0, 0));
                if (i > 0) teams[i].SetActive(false);
            }
            c.team1 = teams[0];
            c.team2 = teams[1];
            c.team3 = teams[2];
            c.team4 = teams[3];
            c.team2_teleport_location = teams[1].transform;
            c.team3_teleport_location = teams[2].transform;
            c.team4_teleport_location = teams[3].transform;
        }

        // Creates a tank at its Out every time_of_creat seconds while nothing is near Out.
        static TankFactoryThinking Factory(GameObject go, bool working)
        {
            Sub(go, "Out", 0, 0, -12);
            TankFactoryThinking f = Add<TankFactoryThinking>(go);
            f.EnemyTank_AI = Tank(Host.Prefab("EnemyTank_AI"));
            f.be_fanzhuan = working;
            return f;
        }

        // The bomber: waits at its post, flies off when a player comes near, and once the boss is out
        // it makes bombing runs from one of its two start points.
        static GameObject Helicopter(GameObject go)
        {
            Add<TNObject>(go);
            GameObject route = Sub(go, "air_pick");
            Sub(route, "1", -300, 0, 0);
            Sub(route, "2", 0, 0, 0);
            Sub(go, "fire_point", 0, -2, 0);
            ai_helicopters_thinking h = Add<ai_helicopters_thinking>(go);
            h.airPick = route.transform;
            h.bomb = EnemyGrenade("heli_bomb", 1, 0);
            return go;
        }

        // The boss tank of Show_Me_Boss: drives its waypoints, rams, fires its tower and throws its big grenade.
        static GameObject BossTank(GameObject go)
        {
            Body(go, new Vector3(6, 2.4f, 8), true, typeof(AudioSource), typeof(collision_minus_HP));
            Add<ai_HP_public>(go).maxHP = 60;
            Sub(Sub(go, "Tower", 0, 1.2f, 0), "for_paodan_shoot", 0, 0, 5.5f);
            Sub(go, "for_shoulei_shoot", 0, 3, 4.5f);
            Ways(go);
            boss_tank_thinking b = Add<boss_tank_thinking>(go);
            b.Bullet_Prefab = EnemyShell();
            b.BossShoulei = EnemyGrenade("boss_grenade", 3, 8);
            b.Sounds_of_NB_Paodan = go.GetComponent<AudioSource>();
            return go;
        }

        // ---- the stages ----

        // A card of the ranking: who, how many kills, and the MVP mark.
        static GameObject RankItem()
        {
            GameObject item = Host.Prefab("ranking_item");
            foreach (string n in new[] { "player_title", "name", "value" }) Child(item, n, typeof(UILabel));
            Child(item, "MVP").SetActive(false);
            return item;
        }

        static GameObject Building()
        {
            GameObject building = Body(Enemy("/Boss_base_building", Base), new Vector3(10, 10, 10), false);
            Add<ai_HP_public>(building).maxHP = 30;
            return building;
        }

        // The boss base of Building_Boss at Base: the real boss (handed in, hidden until players are all
        // inside the ring) and its two tank factories.
        static void BuildingStage(bool isArchitecture, GameObject realBoss)
        {
            GameObject go = Enemy("/Boss_base", Base);
            Add<TNObject>(go);
            Add<AudioSource>(go);
            Building_Boss b = Add<Building_Boss>(go);
            b.isArchitecture = isArchitecture;
            realBoss.SetActive(false);
            b.real_boss = realBoss;
            b.boss = Sub(go, "boss_on_show");
            b.ExplodedBoss = Host.Prefab("boss_exploded");
            b.before_boss = Sub(go, "green_ring");
            b.boss_notice = Sub(go, "boss_notice");
            b.red_flag = Sub(go, "red_flag");
            b.blue_flag = Sub(go, "blue_flag");
            b.red_flag.SetActive(false);
            b.blue_flag.SetActive(false);
            b.boss_rad_1 = Sub(go, "boss_rad_1");
            b.boss_rad_2 = Sub(go, "boss_rad_2");
            b.boss_rad_3 = Sub(go, "boss_rad_3");
            b.TankFactoryThink1 = Factory(Sub(go, "factory1", -40, 0, 0), false).transform;
            b.TankFactoryThink2 = Factory(Sub(go, "factory2", 40, 0, 0), false).transform;

            const string ui = "/UI Root/Boss_stage/";
            b.tankGame_Over = Hidden(ui + "tank_game_over");
            b.countOfBoss_tank = Hidden(ui + "count_of_boss_tank");
            b.Bar_bg = Go(ui + "Bar_bg");
            b.ranking_plane = Hidden(ui + "ranking_plane");
            b.ranking_item = RankItem();
            Go(ui + "hp_bar_boss/Bar", typeof(UISlider));
            b.hp_bar_boss = Hidden(ui + "hp_bar_boss").transform;
            b.tankGameOverPanel = Go(ui + "game_over_panel", typeof(UIPanel)).transform;
            b.tankGameOverPanel.GetComponent<UIPanel>().alpha = 0;
            b.boss_show_bgm = Clip("boss_show");
            b.boss_destroyed_bgm = Clip("boss_destroyed");
            b.pass_quest = Clip("pass_quest");
            b.game_over = Clip("game_over");
        }

        // The island base of Show_Me_Boss at Base: its fort of turrets is the boss; the boss tank comes
        // out of the carrier when players are all inside the ring, and the bomber starts its runs.
        static void ShowMeBossStage()
        {
            GameObject go = Enemy("/Boss_island", Base);
            Add<TNObject>(go);
            Add<AudioSource>(go);
            Show_Me_Boss s = Add<Show_Me_Boss>(go);
            s.creat_tank_boss_obj = Sub(go, "boss_carrier", 0, 0, 30);
            s.boss_tank_obj = BossTank(Host.Prefab("boss_tank"));
            s.wall_item = Sub(go, "green_ring");
            s.light1 = Sub(go, "signal_light");
            s.boss_box = Sub(go, "boss_box");
            GameObject fort = Sub(s.boss_box, "fort");
            Turret(Sub(fort, "turret1", -20, 0, 20));
            Turret(Sub(fort, "turret2", 20, 0, 20));
            s.isolated_island_tower1 = Turret(Sub(go, "island_tower1", -60, 0, 0));
            s.isolated_island_tower2 = Turret(Sub(go, "island_tower2", 60, 0, 0));
            s.isolated_island_tower1.SetActive(false);
            s.isolated_island_tower2.SetActive(false);
            s.helicopters_A = Helicopter(Enemy("/Helicopter", Far + new Vector3(0, 30, 0)));

            const string ui = "/UI Root/Boss_stage/";
            s.ranking_page = Hidden(ui + "ranking_page");
            s.medal = Hidden(ui + "medal");
            s.tower_callback_title = Hidden(ui + "tower_callback_title");
            s.show_pass_page = Go(ui + "show_pass_page");
            s.Panel_ranking_list = Hidden(ui + "Panel_ranking_list");
            s.new_ranking_item = RankItem();
            s.Show_loss_page = Go(ui + "loss_page", typeof(UIPanel)).transform;
            s.Show_loss_page.GetComponent<UIPanel>().alpha = 0;
            s.boss_music1 = Clip("boss_show");
            s.boss_music2 = Clip("boss_destroyed");
            s.boss_music3 = Clip("mvp");
            s.boss_music4 = Clip("game_over");
        }

        // The last base, at Base: factories work from the start, and when players are all inside the
        // ring the boss core shows with its gun factories; after it falls the world changes.
        static void FinalStage()
        {
            GameObject go = Enemy("/Final_boss", Base);
            Add<TNObject>(go);
            Add<AudioSource>(go);
            Final_boss_control f = Add<Final_boss_control>(go);
            f.boss_object = Sub(go, "boss_on_show");
            f.invisible_box = Sub(go, "green_ring");
            f.enemy_house = Host.Prefab("enemy_house");
            f.enemy_factory1_ingame = Factory(Sub(go, "enemy_factory1", -150, 0, 0), true).gameObject;
            f.enemy_factory2_ingame = Factory(Sub(go, "enemy_factory2", 150, 0, 0), true).gameObject;
            f.enemy_factory2_ingame.SetActive(false);
            Tank(Enemy("/Add_2p_enemies/tank", Left));
            f.add_2p_enemy_box = Hidden("/Add_2p_enemies");
            f.left_gun_pos = Factory(Enemy("/Final_guns/left/gun", Base + new Vector3(-30, 0, 20)), false).transform;
            f.right_gun_pos = Factory(Enemy("/Final_guns/right/gun", Base + new Vector3(30, 0, 20)), false).transform;
            f.tank_factory1_ingame = Hidden("/Final_guns/left");
            f.tank_factory2_ingame = Hidden("/Final_guns/right");
            GameObject core = Body(Sub(go, "boss_core", 0, 0, 10), new Vector3(8, 8, 8), false, typeof(ai_HP_public));
            core.tag = "Untagged";
            core.GetComponent<ai_HP_public>().maxHP = 30;
            core.SetActive(false);
            f.boss_health_bar = core;

            const string ui = "/UI Root/Final_stage/";
            f.before_ranking_box = Go(ui + "before_ranking_box");
            f.clear_time_bar = Go(ui + "clear_time_bar");
            f.kill_num_bar = Go(ui + "kill_num_bar");
            f.score_title = Go(ui + "score_title");
            f.Label_collision_score = Go(ui + "Label_collision_score", typeof(UILabel));
            f.score_flush = Go(ui + "score_flush");
            f.score_bg = Go(ui + "score_bg");
            f.ranking_title_bg = RankItem();
            Go(ui + "collision_hp_bar/Bar", typeof(UISlider));
            f.collision_hp_bar = Hidden(ui + "collision_hp_bar").transform;
            f.break_changing_bar = Hidden(ui + "break_changing_bar");
            f.new_break_changing_sky = Go("/Change_sky/sky");
            f.new_break_changing_terrain = Hidden("/Change_sky/terrain");
            f.new_change_terrain_box = Hidden("/Change_sky/terrain_box");
            f.new_human_building_box = Hidden("/Change_sky/buildings");
            f.change_sky_box = Hidden("/Change_sky");
            f.reload_room = Go(ui + "reload_room", typeof(UIPanel)).transform;
            f.reload_room.GetComponent<UIPanel>().alpha = 0;
            f.boss_bgm = Clip("boss_show");
            f.clearance_music = Clip("clearance");
            f.mvp_music = Clip("mvp");
            f.game_over_music = Clip("game_over");
            f.change_sky_shader = Clip("change_sky");
            f.change_terrain_shader = Clip("change_terrain");
        }
    }
}
