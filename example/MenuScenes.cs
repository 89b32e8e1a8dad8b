// Set-ups of the prologue (Menu0) and the main menu (Menu1_START), with the NET_Manager that lives on
// across scene loads and carries the saved settings (SET_arg), the network service and the music.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void NetManager()
        {
            // Every set-up calls this, and the guard plus DontDestroyOnLoad below make the manager
            // exactly once for the whole run.
            if (GameObject.Find("/NET_Manager") != null) return;
            // The root manager carries SET_arg, the network start service and the UDP lobby
            // client.
            GameObject net = Go("/NET_Manager", typeof(SET_arg), typeof(my_NET_start_service), typeof(TNUdpLobbyClient));
            net.GetComponent<my_NET_start_service>().Music_xuanguan = Clip("xuanguan");
            // The music object is a child of NET_Manager, so it survives scene loads along with
            // its parent.
            GameObject music = Go("/NET_Manager/Music_Manger", typeof(AudioSource), typeof(Music_Manger_Main), typeof(Backgroud_Music_Manger));
            Backgroud_Music_Manger bg = music.GetComponent<Backgroud_Music_Manger>();
            bg.music_clip = Clip("intro");
            bg.music_bg = Clip("menu_loop");
            // The background manager gets the "intro" and "menu_loop" clips, and music_with_no_bg
            // is set to true.
            bg.music_with_no_bg = true;
            // DontDestroyOnLoad is called on the root object; the Music_Manger child goes with it.
            Object.DontDestroyOnLoad(net);
        }

        static void Menu0()
        {
            NetManager();
            GameObject cam = Go("/Main Camera", typeof(AudioSource));
            // The prologue clip is set on the camera's AudioSource, and Menu0_control is added to
            // the same camera.
            cam.GetComponent<AudioSource>().clip = Clip("prologue");
            Menu0_control m = Add<Menu0_control>(cam);
            m.speak_sound = Go("/speak_sound", typeof(AudioSource));
            m.Prologue_Scene = Go("/Prologue_Scene");
            m.Game_Name01 = Go("/UI Root/Game_Name01", typeof(UILabel));
        }

        static void Menu1_START()
        {
            NetManager();
            Go("/UI Root/Button_audio", typeof(UISprite), typeof(UIButton));
            GameObject cam = Go("/Main Camera", typeof(AudioSource));
            Go("/Main Camera/for_sound", typeof(AudioSource));

            // Menu1_START_button lives on the camera, as do garage_control, stone_control and
            // listener later on.
            Menu1_START_button b = Add<Menu1_START_button>(cam);
            b.Load_ding = Hidden("/UI Root/Load_ding");
            // The loading label is made under the inactive Load_ding panel, which works because
            // Child looks it up through the panel's transform.
            GameObject loading = Child(b.Load_ding, "Label", typeof(UILabel), typeof(Menu_loadding));
            loading.GetComponent<Menu_loadding>().is_show_loadding = true;
            b.Warning_panel = Hidden("/UI Root/Warning_panel");
            b.New_tag = Go("/UI Root/New_tag");
            b.New_tag2 = Hidden("/UI Root/New_tag2");
            b.Quit_panel = Hidden("/UI Root/Quit_panel");
            b.panel_of_gift = Hidden("/UI Root/panel_of_gift");
            b.Panel_help_guide = Hidden("/UI Root/Panel_help_guide");
            b.X_shade_of_guide = Hidden("/UI Root/X_shade_of_guide");
            b.Tips_panel = Hidden("/UI Root/Tips_panel");
            b.gift_get_panel = Hidden("/UI Root/gift_get_panel");
            b.click_let_up = Hidden("/UI Root/click_let_up");
            b.gift_money = Hidden("/UI Root/gift_money");
            b.name_of_player = Go("/UI Root/name_of_player", typeof(UILabel)).transform;
            b.Name_ChangeBtn = Go("/UI Root/Name_ChangeBtn/Label", typeof(UILabel), typeof(Player_name_control)).transform;
            b.copy_WX_hao = Hidden("/UI Root/copy_WX_hao");
            b.QQ2018 = Hidden("/UI Root/QQ2018");
            b.Ye_panel = Hidden("/UI Root/Ye_panel");
            // Text1, Text2 and Text3 are each switched off themselves, inside the already hidden
            // Ye_panel.
            b.Text1 = Child(b.Ye_panel, "Text1"); b.Text1.SetActive(false);
            b.Text2 = Child(b.Ye_panel, "Text2"); b.Text2.SetActive(false);
            b.Text3 = Child(b.Ye_panel, "Text3"); b.Text3.SetActive(false);
            b.show_page = Hidden("/UI Root/show_page");
            b.Contact_us_right_now = Hidden("/UI Root/Contact_us_right_now");
            b.SID = Hidden("/UI Root/SID");
            b._44club = Hidden("/UI Root/_44club");
            b.get_broken_doors = Hidden("/UI Root/get_broken_doors");
            b.Buy_feidao = Hidden("/UI Root/Buy_feidao");
            b.destination0 = Go("/UI Root/destination0").transform;
            b.level_there = Go("/UI Root/level_there").transform;
            b.luo_pan = Go("/UI Root/luo_pan").transform;
            // The compass is put at local x 305.
            b.luo_pan.localPosition = new Vector3(305, 0, 0);
            b.main_buttons_node = Go("/UI Root/main_buttons_node", typeof(UIPanel)).transform;
            // The button node starts at alpha 0.
            b.main_buttons_node.GetComponent<UIPanel>().alpha = 0;
            // The finger starts at local x -1000.
            Go("/UI Root/luo_pan/finger", typeof(Menu_finger_move)).transform.localPosition = new Vector3(-1000, 0, 0);

            // The settings panel, opened from the menu (so it refreshes the menu when closed).
            b.setting_panel = Hidden("/UI Root/setting_panel");
            // Each toggle: its radio group (0: a check box) and the handler its change calls.
            string[,] toggles = { { "Checkbox_control11", "1", "control_way_change" }, { "Checkbox_control12", "1", "" },
                                  { "Checkbox_control31", "2", "back_way_chang" }, { "Checkbox_control32", "2", "" },
                                  { "Checkbox vibrate", "0", "set1_vibrate" }, { "Checkbox bg yinliang", "0", "set1_bg_yinliang" },
                                  { "Checkbox fight yinliang", "0", "set1_fight_yinliang" } };
            for (int i = 0; i < toggles.GetLength(0); i++)
            {
                UIToggle t = Child(b.setting_panel, toggles[i, 0], typeof(UIToggle), typeof(BoxCollider)).GetComponent<UIToggle>();
                // The groups are parsed from the table: "1" and "2" make two radio pairs, and "0"
                // makes a plain check box.
                t.group = int.Parse(toggles[i, 1]);
                // Only the first toggle of each pair gets a handler. A switch within a pair
                // changes both toggles, so that first toggle's change still reports the switch.
                if (toggles[i, 2] != "") t.onChange.Add(new EventDelegate(b.setting_panel, toggles[i, 2]));
            }
            // create_controll is set to false here, while the in-level settings page keeps the
            // component's default.
            Add<Setting_Manger>(b.setting_panel).create_controll = false;

            // The tip's label and typewriter start switched off; Later_active_a_script switches them on.
            GameObject tips = Go("/UI Root/tips_label", typeof(UILabel), typeof(TypewriterEffect), typeof(Later_active_a_script));
            tips.GetComponent<UILabel>().enabled = false;
            tips.GetComponent<TypewriterEffect>().enabled = false;
            Go("/UI Root/click_effect", typeof(Menu_invoke_disappear));
            Need_comment comment = Add<Need_comment>(Go("/UI Root/comment"));
            comment.pane_show_comment = Hidden("/UI Root/comment/pane_show_comment");
            Go("/pay", typeof(pay));

            // The garage and the store put their controllers on the same camera.
            Garage(cam);
            Store(cam);
        }

        // An item's button with its state children: "1" and "2", and "3" (not bought) on the tanks that can be bought.
        static GameObject ItemButton(string path, bool forSale = false)
        {
            GameObject go = Go(path);
            // A button for sale gets the children "1", "2" and "3"; any other gets only "1" and
            // "2".
            foreach (string c in forSale ? new[] { "1", "2", "3" } : new[] { "1", "2" }) Child(go, c);
            return go;
        }

        static void Garage(GameObject cam)
        {
            garage_control g = Add<garage_control>(cam);
            g.buy_garage = Hidden("/UI Root/garage/buy_garage");
            g.coin_garage = Hidden("/UI Root/garage/coin_garage");
            // The loop fills whatever length garage_control gives use_garage_button. For example,
            // use_tank0 gets "1" and "2", while use_tank1 also gets "3".
            for (int i = 0; i < g.use_garage_button.Length; i++) g.use_garage_button[i] = ItemButton("/UI Root/garage/use_tank" + i, i > 0);
        }

        static void Store(GameObject cam)
        {
            stone_control s = Add<stone_control>(cam);
            s.confirm_page = Hidden("/UI Root/stone/confirm_page");
            s.confirm_error = Hidden("/UI Root/stone/confirm_error");
            s.confirm_pay_info1 = Hidden("/UI Root/stone/confirm_pay_info1");
            s.show_zhifubao_info = Hidden("/UI Root/stone/show_zhifubao_info");
            // The Alipay info label is made under the hidden info panel.
            s.zhifubao_info = Child(s.show_zhifubao_info, "zhifubao_info", typeof(UILabel));
            s.get_user_coin = Go("/UI Root/stone/user_coin", typeof(UILabel)).transform;
            s.buy_garage11 = ItemButton("/UI Root/stone/buy_garage11").transform;
            s.buy_garage12 = ItemButton("/UI Root/stone/buy_garage12").transform;
            s.buy_garage21 = ItemButton("/UI Root/stone/buy_garage21").transform;
            s.buy_garage22 = ItemButton("/UI Root/stone/buy_garage22").transform;
            // Store buttons are numbered from 1, so index 0 is "/UI Root/stone/tank1".
            for (int i = 0; i < s.other_page_Blue_Button.Length; i++) s.other_page_Blue_Button[i] = ItemButton("/UI Root/stone/tank" + (i + 1));

            // listener holds the confirm and query panels, the network error button with its text,
            // and the install message.
            listener l = Add<listener>(cam);
            l.Confirm_message = Hidden("/UI Root/stone/Confirm_message");
            l.query_message = Hidden("/UI Root/stone/query_message");
            l.Button_network_wrong1 = Hidden("/UI Root/stone/network_wrong");
            l.Text_network_wrong1 = Child(l.Button_network_wrong1, "Text", typeof(UILabel)).transform;
            l.text_install_message = Go("/UI Root/stone/install_message", typeof(UILabel)).transform;
            l.VIP_fail = Hidden("/UI Root/stone/VIP_fail");
        }
    }
}
