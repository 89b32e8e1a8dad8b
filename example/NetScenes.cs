// Set-ups of the LAN hall (Menu2_game_hall, Menu2_VS_game_hall) and the waiting rooms (Menu3_waitting_start, Menu3_VS_waitting).
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterNet()
        {
            // Both halls share one set-up.
            Host.Scenes["Menu2_game_hall"] = GameHall;
            Host.Scenes["Menu2_VS_game_hall"] = GameHall;
            Host.Scenes["Menu3_waitting_start"] = WaitingRoom;
            Host.Scenes["Menu3_VS_waitting"] = VsWaitingRoom;
        }

        // The shared once-a-second beat that the scene's scripts read.
        public static void Clock()
        {
            // This is the same clock object that LevelBase makes for the levels.
            Go("/Event_clock", typeof(TNObject), typeof(Event_clock_with_time));
        }

        // A list entry that NGUITools.AddChild copies under the list (tagged "Respawn").
        static GameObject ListEntry(string name)
        {
            GameObject entry = Host.Prefab(name);
            // The template is a sprite with a "Label" child that holds a UILabel.
            entry.AddComponent<UISprite>();
            Child(entry, "Label", typeof(UILabel));
            return entry;
        }

        static void OnChange(string path, GameObject target, string method)
        {
            // GameObject.Find has to see the object active, so the control must already have been
            // made by Go.
            GameObject go = GameObject.Find(path);
            (go.GetComponent<UIPopupList>() != null ? go.GetComponent<UIPopupList>().onChange : go.GetComponent<UIToggle>().onChange)
                .Add(new EventDelegate(target, method));
        }

        // Both halls: the found servers' buttons, "create", the typed IP (or code) and "back".
        static void GameHall()
        {
            NetManager();
            Clock();
            // The server list is tagged "Respawn".
            Go("/UI Root/Scene_game_hall_Panel/server_list").tag = "Respawn";
            // The IP input's label gets a fixed starting text.
            Go("/UI Root/Scene_game_hall_Panel/IP_Simple Input/Label", typeof(UILabel)).GetComponent<UILabel>().text = "手动输入IP";
            Menu_main_select m = Add<Menu_main_select>(Go("/Main Camera"));
            // The hall's server buttons are built from this template.
            m.label_demo = ListEntry("server_button");
            m.loadding = Hidden("/UI Root/loadding");
        }

        // The rooms' common part: player list, loading panel, IP messages, level list, start and quit.
        static GameObject Room()
        {
            NetManager();
            Clock();
            GameObject cam = Go("/Main Camera", typeof(TNObject));
            // The player list is tagged "Respawn".
            Go("/UI Root/Panel/player_list").tag = "Respawn";
            Go("/UI Root/Panel_loadding", typeof(UIPanel));
            // Each of these four paths gets a UILabel under "/UI Root/Panel".
            foreach (string l in new[] { "message_ip_warning", "message_ip", "message2", "Button_quit/Label" }) Go("/UI Root/Panel/" + l, typeof(UILabel));
            Go("/UI Root/Panel/Button_start_game");
            Go("/UI Root/Panel/Level_Popup List", typeof(UIPopupList), typeof(BoxCollider));
            // The level list has to be made on the line above before it can be wired; its change
            // calls Popup_list_change_level on the camera.
            OnChange("/UI Root/Panel/Level_Popup List", cam, "Popup_list_change_level");
            // The camera is returned so that each room can add its own waiting script to it.
            return cam;
        }

        static void WaitingRoom()
        {
            GameObject cam = Room();
            waitting_join_hall w = Add<waitting_join_hall>(cam);
            w.label_show = ListEntry("player_row");
            w.show_ip_ui = Hidden("/UI Root/Panel/show_ip");
            w.hidden_ip_ui = Hidden("/UI Root/Panel/hidden_ip");
        }

        static void VsWaitingRoom()
        {
            GameObject cam = Room();
            waitting_join_vs w = Add<waitting_join_vs>(cam);
            w.playerPrefab = ListEntry("player_row");
            // Room already made the level list, so a plain Find is enough here.
            w.level_popup_list_transform = GameObject.Find("/UI Root/Panel/Level_Popup List").transform;
            // Each VS control is made first and then wired to its camera method: the time list,
            // the grenade toggle and the mine toggle.
            w.popup_list_transform = Go("/UI Root/Panel/Time_Popup List", typeof(UIPopupList), typeof(BoxCollider)).transform;
            OnChange("/UI Root/Panel/Time_Popup List", cam, "B_popup_list_change_time");
            w.grenade_toggle = Go("/UI Root/Panel/grenade_toggle", typeof(UIToggle), typeof(BoxCollider));
            OnChange("/UI Root/Panel/grenade_toggle", cam, "grenade_mode_change");
            w.VS_mine_toggle = Go("/UI Root/Panel/mine_toggle", typeof(UIToggle), typeof(BoxCollider));
            OnChange("/UI Root/Panel/mine_toggle", cam, "is_use_VS_mine");
            // Both end messages start hidden.
            w.end_message = Hidden("/UI Root/Panel/end_message");
            w.end_message_for_host = Hidden("/UI Root/Panel/end_message_for_host");
        }
    }
}
