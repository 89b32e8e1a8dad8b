// Set-ups of the versus maps (vs_map1 .. vs_map4): the level's common objects, the match manager with
// its score labels and ranking, the spawn points, and the tank's remote mine.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterVs()
        {
            foreach (string map in SET_arg.map_vs) Host.Scenes[map] = VsMap;
        }

        static void VsMap()
        {
            LevelBase();
            const string p = "/UI Root/Panel_normal_control/";
            vs_mode_control vs = Add<vs_mode_control>(Go("/VS_Manger", typeof(TNObject)));
            vs.remaining_time_label = Go(p + "Label_vs_time", typeof(UILabel)).transform;
            vs.kill_label = Go(p + "Label_vs_kill", typeof(UILabel)).transform;
            vs.dead_label = Go(p + "Label_vs_dead", typeof(UILabel)).transform;
            vs.easy_touch = GameObject.Find("/EasyTouch");
            vs.ranking_list_root = Go("/UI Root/Panel_vs_ranking/list");
            vs.ok_button = Hidden("/UI Root/Panel_vs_ranking/Button_ok");
            vs.ranking_panel = Hidden("/UI Root/Panel_vs_ranking");
            GameObject row = Host.Prefab("ranking_row");
            foreach (string c in new[] { "1", "2", "3" }) Part(row, c, Vector3.zero, typeof(UILabel));
            Part(row, "mvp1", Vector3.zero).SetActive(false);
            Part(row, "mvp_dead", Vector3.zero).SetActive(false);
            vs.ranking_item_prefab = row;

            // The tank is made where vs_creat_player puts the creator, not by the levels' placement.
            GameObject creator = GameObject.Find("/Player_creater");
            creator.GetComponent<player_creater_position>().enabled = false;
            vs_creat_player spawn = Add<vs_creat_player>(creator);
            spawn.look_at_point = Go("/look_at_point").transform;
            for (int i = 0; i < spawn.spawn_points.Length; i++)
            {
                spawn.spawn_points[i] = Go("/spawn_points/" + (i + 1));
                float a = i * 2 * Mathf.PI / spawn.spawn_points.Length;
                spawn.spawn_points[i].transform.position = new Vector3(60 * Mathf.Sin(a), 0, 60 * Mathf.Cos(a));
            }

            TankPrefab.GetComponent<pao_dan_shoot>().set_put_mine_bomb_light = Mine();
        }

        // A remote mine: its model, and the arrow that turns to its owner and flickers when the owner is far.
        static GameObject Mine()
        {
            GameObject mine = Host.Prefab("vs_mine");
            mine.tag = "Mine";
            GameObject model = Part(mine, "mine_model", Vector3.zero);
            GameObject arrow = Part(mine, "direction", Vector3.zero);
            Part(arrow, "arrow1", new Vector3(0, 0, 3), typeof(Renderer), typeof(always_flicker_this));
            mine.AddComponent<TNObject>();
            vs_mine_control m = mine.AddComponent<vs_mine_control>();
            m.mine_model = model;
            m.direction_indicator = arrow;
            m.explosion_prefab = Effect("mine_blast").transform;
            m.explosion_effect_prefab = Effect("mine_blast_sound");
            return mine;
        }
    }
}
