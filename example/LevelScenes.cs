// Set-ups of the single-player levels (level_1 .. level_6H), with the player's tank prefab, the HUD and the enemies.
using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // The prefabs of the last LevelBase(): the tank TNAutoCreate creates, its shells and grenades,
        // and the follow camera it makes for itself.
        public static GameObject TankPrefab, ShellPrefab, GrenadePrefab, GrenadeNearPrefab, CameraPrefab;

        /// <summary>
        /// Registers one scene set-up under each name in SET_arg.map_misson_single; loading that
        /// name runs LevelBase, LevelProps and LevelEnemies in that order.
        /// </summary>
        static void RegisterLevels()
        {
            foreach (string level in SET_arg.map_misson_single)
            {
                // Each lambda captures the level name it was made with. The set-up itself runs
                // later, when Application.LoadLevel asks Host.Scenes for that name.
                string name = level;
                Host.Scenes[name] = () =>
                {
                    // LevelBase has to come first, because LevelProps looks up "/Audio_Listener"
                    // with GameObject.Find, and only LevelBase creates it.
                    LevelBase();
                    LevelProps(name);
                    LevelEnemies(name);
                };
            }
        }

        // The objects every single-player level has: ground, clock, HUD, touch controls, the
        // listener the camera follows, and the place where the local player's tank is created.
        public static void LevelBase()
        {
            // NetManager returns early when "/NET_Manager" already exists, so loading one level
            // after another keeps a single manager.
            NetManager();
            // The collider's centre sits at y -0.5 and its height is 1 (set on the next line), so
            // its top face lies at y 0, where the tanks stand.
            Go("/Ground", typeof(BoxCollider)).transform.position = new Vector3(0, -0.5f, 0);
            // Go with no component types finds the object made on the line above and adds nothing,
            // so this only resizes that object's collider to 400 by 400.
            Go("/Ground").GetComponent<BoxCollider>().size = new Vector3(400, 1, 400);
            // This is the same clock object that Clock() makes for the network rooms.
            Go("/Event_clock", typeof(TNObject), typeof(Event_clock_with_time));
            Go("/Every_level_have_me", typeof(BatteryAndTime));

            GameObject listener = Go("/Audio_Listener", typeof(Listener_follow_player));
            // Both aim points sit ahead of the listener along its local z axis: 4 units for the
            // follow camera and 10 units in touch mode.
            Child(listener, "for_camera_follow").transform.localPosition = new Vector3(0, 0, 4);
            Child(listener, "for_Touch_Mode_camera").transform.localPosition = new Vector3(0, 0, 10);

            Hud();
            Touch();

            // The creator starts disabled, and its prefab is the tank that Tank() builds. The same
            // object is kept in TankPrefab.
            GameObject creator = Go("/Player_creater");
            TNAutoCreate auto = Add<TNAutoCreate>(creator);
            auto.enabled = false;
            auto.prefab = TankPrefab = Tank();
            Add<player_creater_position>(creator);
        }

        static void Hud()
        {
            const string p = "/UI Root/Panel_normal_control/";
            // MessageEcho is added to the message label, so every new message text is also
            // printed.
            Go(p + "Label_Message", typeof(UILabel), typeof(Screen_Message_Manger), typeof(MessageEcho));
            Hidden(p + "Label_Message/Sprite_msg", typeof(UISprite));
            // The number label must exist before the slider is set up, because the slider's change
            // delegate on the next line targets it.
            GameObject blood = Go(p + "Panel_blood/Progress Bar Blood/Label_blood_Num", typeof(UILabel), typeof(pregress_bar_babel_control));
            // Go finds "Progress Bar Blood", which the line above made as a parent, and adds the
            // slider to it. Each change of the slider calls YY_progress_bar_label_control on the
            // number label's object.
            Go(p + "Panel_blood/Progress Bar Blood", typeof(UISlider)).GetComponent<UISlider>().onChange.Add(new EventDelegate(blood, "YY_progress_bar_label_control"));
            Go(p + "Panel_blood/Label_lifes", typeof(UILabel));
            Go(p + "Panel_blood/Sprite_TNT", typeof(UISprite));
            Go(p + "Label_ping", typeof(UILabel));
            Go(p + "Label_player_num", typeof(UILabel));
            Go(p + "Label_player_name", typeof(UILabel));
            Go(p + "Panel_battery_time/label_time", typeof(UILabel));
            Go(p + "Panel_battery_time/label_battery", typeof(UILabel));
            Go(p + "Button_config");
            Go("/UI Root/Panel_first_show", typeof(UIPanel));
            // The death panel is built at alpha 0, so it stays invisible until something raises
            // its alpha.
            Go("/UI Root/Panel_dead_show", typeof(UIPanel)).GetComponent<UIPanel>().alpha = 0;
            Go("/UI Root/Panel_ask_quit", typeof(UIPanel));
            Go("/UI Root/Panel_ask_quit/Button_fully_quit");
            Go("/UI Root/Panel_ask_quit/Label_quit_Msg", typeof(UILabel)).GetComponent<UILabel>().enabled = false;

            // Add reuses a UI_player_control that is already on "/UI_NGUI_Manger". LevelProps
            // later adds Menu_how_to_play to the same object.
            UI_player_control ui = Add<UI_player_control>(Go("/UI_NGUI_Manger"));
            ui.panel_quit_msg = Hidden("/UI Root/Panel_quit_msg");
            ui.set_page = Hidden("/UI Root/set_page");
            // The page is already inactive, but Child looks children up through the parent's
            // transform, so the toggles are still made under it.
            SettingsPage(ui.set_page);
            // Each cooldown label is returned as a Transform by Cd and starts at font size 0.
            ui.CD_straigt = Cd(p + "Label_cd");
            ui.CD_shou_lei = Cd(p + "Label_cd_shoulei");
            ui.CD_put_mine = Cd(p + "Label_cd_mine");
        }

        // The settings page opened in a level; closing it sets the control way on the tank.
        static void SettingsPage(GameObject page)
        {
            // Each pair holds a toggle's name and the name of the method on the page that its
            // change calls.
            string[][] toggles =
            {
                new[] { "Checkbox_control11", "control_way_change" }, new[] { "Checkbox_control12", "control_way_change" },
                new[] { "Checkbox_control31", "back_way_chang" }, new[] { "Checkbox_control32", "back_way_chang" },
                new[] { "Checkbox vibrate", "set1_vibrate" }, new[] { "Checkbox bg yinliang", "set1_bg_yinliang" },
                new[] { "Checkbox fight yinliang", "set1_fight_yinliang" },
            };
            foreach (string[] t in toggles)
            {
                UIToggle toggle = Child(page, t[0], typeof(UIToggle), typeof(BoxCollider)).GetComponent<UIToggle>();
                // The group comes from the name prefix. For example, "Checkbox_control12" gets
                // group 1, "Checkbox_control31" gets group 3, and "Checkbox vibrate" gets group 0,
                // a plain check box. Toggles that share a nonzero group act as one radio choice.
                toggle.group = t[0].StartsWith("Checkbox_control1") ? 1 : t[0].StartsWith("Checkbox_control3") ? 3 : 0;
                // Each of the seven toggles gets its handler, both toggles of a pair included.
                toggle.onChange.Add(new EventDelegate(page, t[1]));
            }
            // Setting_Manger is added only after all its toggles exist.
            Add<Setting_Manger>(page);
        }

        // What the single-player levels have besides their enemies: the story panels, how to play,
        // the supply box drop, a sun that keeps over the player, and each level's trial gate.
        static void LevelProps(string level)
        {
            // The three story panels are made inactive under the story panel.
            First_show_control story = Add<First_show_control>(Go("/UI Root/Panel_story"));
            story.panel1 = Hidden("/UI Root/Panel_story/panel1");
            story.panel2 = Hidden("/UI Root/Panel_story/panel2");
            story.panel3 = Hidden("/UI Root/Panel_story/panel3");
            Menu_how_to_play how = Add<Menu_how_to_play>(Go("/UI_NGUI_Manger"));
            // The panel is active while its children are found or made, and is switched off only
            // at the end of this block.
            how.panel_how_to_play = Go("/UI Root/Panel_how_to_play");
            how.yao_gan_up = Child(how.panel_how_to_play, "yao_gan_up");
            how.yao_gan = Child(how.panel_how_to_play, "yao_gan");
            how.yao_gan_down = Child(how.panel_how_to_play, "yao_gan_down");
            // yao_gan_down starts inactive, while yao_gan_up, yao_gan and yao_gan_shade stay
            // active under the panel.
            how.yao_gan_down.SetActive(false);
            how.yao_gan_shade = Child(how.panel_how_to_play, "yao_gan_shade");
            how.panel_how_to_play.SetActive(false);

            box_creat_control box = Add<box_creat_control>(Go("/Box_creater", typeof(TNObject)));
            // The box creator stands at z -40, opposite the trial gate at z 40.
            box.transform.position = new Vector3(0, 0, -40);
            box.coin_box = Host.Prefab("coin_box");
            box.fire_box = Host.Prefab("fire_box");
            box.heart_box = Host.Prefab("heart_box");
            // The sun follows the listener that LevelBase made. GameObject.Find only finds it
            // because LevelBase ran first.
            Add<Follow_but_not_Turn>(Go("/Sun")).target = GameObject.Find("/Audio_Listener");

            // Level 1 gets a Check_pay_tank at z 40 and none of the gate set-up below it.
            if (level == "level_1")
            {
                Go("/Check_pay_tank", typeof(Check_pay_tank)).transform.position = new Vector3(0, 0, 40);
                return;
            }
            Check_pay_state gate = Add<Check_pay_state>(Go("/Check_pay_state"));
            gate.transform.position = new Vector3(0, 0, 40);
            // Only level_2 counts as a free map. For example, level_3 and level_5 get false.
            gate.isFreeMap = level == "level_2";
            // The play-free sprite starts hidden, while the buy sprite and the shell message are
            // made active.
            gate.play_free_Sprite = Hidden("/UI Root/Panel_normal_control/Sprite_play_free", typeof(UISprite));
            gate.buy_offical_Sprite = Go("/UI Root/Panel_normal_control/Sprite_buy_offical", typeof(UISprite));
            gate.shell_message = Go("/UI Root/Panel_normal_control/shell_message", typeof(UILabel));
            if (level == "level_4")
            {
                // The house to keep: at 20 HP or less it gives every player 8 lives, once.
                GameObject house = Go("/God_house", typeof(TNObject), typeof(BoxCollider), typeof(House_HP), typeof(God_mode_control));
                // The house stands at z 30, 10 units short of the gate at z 40.
                house.transform.position = new Vector3(0, 0, 30);
                // The house is put on the "Enemy_AI" layer.
                house.layer = LayerMask.NameToLayer("Enemy_AI");
                house.GetComponent<BoxCollider>().size = new Vector3(4, 6, 4);
                // The house starts with 30 HP.
                house.GetComponent<House_HP>().game_HP = 30;
            }
        }

        // A cooldown label: hidden (font size 0) until its button shows.
        static Transform Cd(string path)
        {
            GameObject go = Go(path, typeof(UILabel));
            // A font size of 0 is what keeps the label out of sight until its button shows.
            go.GetComponent<UILabel>().fontSize = 0;
            // The label is returned as a Transform, which is the type of UI_player_control's CD
            // fields.
            return go.transform;
        }

        static void Touch()
        {
            EasyJoystick stick = Add<EasyJoystick>(Go("/EasyTouch/joystick_a"));
            // The joystick names its receiver by strings: the local_player member of
            // Player_control. Its x axis goes to Turn_input and its y axis to Speed_input.
            stick.receiverType = "Player_control";
            stick.receiverMember = "local_player";
            stick.xAxisMember = "Turn_input";
            stick.yAxisMember = "Speed_input";
            // Only the stop button starts visible; the five fire buttons start hidden.
            Button("button_stop", "stop_right_now", true);
            Button("fire_button_straigt", "press_fire1", false);
            Button("fire_button_shoulei", "press_fire_shoulei", false);
            Button("fire_button_shoulei_near", "press_fire_shoulei_near", false);
            Button("fire_button_put", "press_fire_put_mine", false);
            Button("fire_button_control", "press_fire_mine_exp", false);
        }

        static void Button(string name, string method, bool visible)
        {
            EasyButton b = Add<EasyButton>(Go("/EasyTouch/" + name));
            // A press calls the method with this name.
            b.pressDownMethod = method;
            b.isVisible = visible;
        }

        // A child of a prefab at its place: made, put under it, then given its components.
        static GameObject Part(GameObject parent, string name, Vector3 at, params Type[] components)
        {
            // Child adds the components before the position is set. The position is local, so it
            // is measured from the parent's origin.
            GameObject go = Child(parent, name, components);
            go.transform.localPosition = at;
            return go;
        }

        // A prop with no script of its own (an explosion, a sound, a marker).
        static GameObject Effect(string name) { return Host.Prefab(name); }

        // The local player's tank: origin on the ground, the body above it, the gun's fire points ahead.
        static GameObject Tank()
        {
            // The tank is tagged "Player" and put on the "Players" layer.
            GameObject tank = Host.Prefab("Player_tank");
            tank.tag = "Player";
            tank.layer = LayerMask.NameToLayer("Players");
            Part(tank, "Main_Obj", Vector3.zero);
            // "Sigle" is made inactive.
            Part(tank, "Sigle", Vector3.zero).SetActive(false);
            // The aim mark sits 20 units ahead of the tank.
            Part(tank, "zhun_xin", new Vector3(0, 0, 20));
            // The reload AudioSource sits on "reload", a child of "for_music", both at the tank's
            // origin.
            Part(Part(tank, "for_music", Vector3.zero), "reload", Vector3.zero, typeof(AudioSource));
            // The fire points sit 1.5 above the ground: z 4 for shells and z 3.5 for grenades.
            // Both lie beyond the collider's front face at z 2.5.
            Part(tank, "for_paodan_shoot", new Vector3(0, 1.5f, 4));
            Part(tank, "for_shoulei_shoot", new Vector3(0, 1.5f, 3.5f));

            BoxCollider box = tank.AddComponent<BoxCollider>();
            // With centre y 1 and height 2, the collider spans y 0 to 2, so its bottom is at the
            // tank's origin. It also spans x from -1.5 to 1.5 and z from -2.5 to 2.5.
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(3, 2, 5);
            tank.AddComponent<Rigidbody>();
            tank.AddComponent<TNObject>();
            tank.AddComponent<TNAutoSync>();

            Player_control control = tank.AddComponent<Player_control>();
            // The camera prefab is built here, kept in CameraPrefab, and handed to the control
            // through Wire, which sets camera_PreFabs by reflection even when that field is
            // private.
            CameraPrefab = Host.Prefab("Main Camera");
            CameraPrefab.AddComponent<Camera>();
            CameraPrefab.AddComponent<SmoothFollow1>();
            Wire(control, "camera_PreFabs", CameraPrefab);
            // The touch marker gets always_circle_this.
            control.tank_show_signal = Host.Prefab("touch_point");
            control.tank_show_signal.AddComponent<always_circle_this>();

            main_HP_manager hp = tank.AddComponent<main_HP_manager>();
            hp.Boom = Effect("tank_boom").transform;
            hp.Audio_boom = Effect("tank_boom_sound");

            // Each shell prefab goes into both the szdd field and the tank field of its step. The
            // normal shell is also kept in ShellPrefab.
            pao_dan_shoot shoot = tank.AddComponent<pao_dan_shoot>();
            // Each upgrade step's shell bursts in more places (power 1, 3, 5, 7).
            shoot.fire_szdd_bullet_normal = shoot.fire_tank_bullet_normal = ShellPrefab = Shell("paodan", 1, 1);
            shoot.fire_szdd_bullet_level4 = shoot.fire_tank_bullet_level4 = Shell("paodan_level4", 1, 3);
            shoot.fire_szdd_bullet_level5 = shoot.fire_tank_bullet_level5 = Shell("paodan_level5", 1, 5);
            shoot.fire_szdd_bullet_level6 = shoot.fire_tank_bullet_level6 = Shell("paodan_level6", 1, 7);
            // Both grenades are type 2 with power 1. The far and near grenades differ only in
            // their prefab name.
            GrenadePrefab = Shell("shoulei", 2, 1);
            GrenadeNearPrefab = Shell("shoulei_near", 2, 1);
            // The chained assignments put one shared GrenadePrefab object into six explosion
            // fields; only nearFire gets the near grenade.
            shoot.set_explosion_fire_bings_thomsonCar = shoot.set_explosion_fire_bings_cat_tank = shoot.set_explosion_fire_bings_cat = GrenadePrefab;
            shoot.set_explosion_fire_bings_ball_tank1 = shoot.set_explosion_fire_bings_cat2 = shoot.set_explosion_fire_bings_cat2_tank = GrenadePrefab;
            shoot.set_explosion_fire_bings_nearFire = GrenadeNearPrefab;
            shoot.set_vs_mine_explosion_effect = Host.Prefab("mine_explosion");
            return tank;
        }

        // A shell (type 1) or grenade (type 2): flies ahead of its marker without falling much and
        // bursts on the first thing it touches.
        static GameObject Shell(string name, int type, int power)
        {
            GameObject shell = Host.Prefab(name);
            shell.tag = "PlayerBullet";
            // The direction marker sits 10 units behind the shell along its local z axis.
            Part(shell, "for_rocket_addforce_direction", new Vector3(0, 0, -10));
            shell.AddComponent<SphereCollider>().radius = 0.3f;
            Rigidbody body = shell.AddComponent<Rigidbody>();
            // With gravity off and a mass of 0.04, the shell moves only under the forces its
            // scripts apply.
            body.useGravity = false;
            body.mass = 0.04f;
            shell.AddComponent<AudioSource>();
            shell.AddComponent<TNObject>();
            // The type and power come from the caller. For example, Shell("paodan_level5", 1, 5)
            // gives type 1 and power 5.
            bullet b = shell.AddComponent<bullet>();
            b.type_of_bullet = type;
            b.int_bullet_power = power;
            // These two fields are set by reflection, because Wire also reaches private serialized
            // fields.
            Wire(b, "shoot_explosion_prefb", Host.Prefab("shoot_explosion"));
            Wire(b, "shoot_projection_mark_prefb", Host.Prefab("projection_mark"));
            // Both explosion prefabs are set on every shell, whatever its type.
            b.bullet_type_1_explosion_prefb = Host.Prefab("explosion_1").transform;
            b.bullet_type_2_explosion_prefb = Host.Prefab("explosion_2").transform;
            return shell;
        }
    }

    // The start's echo of the screen messages: prints each new text of the message label.
    public class MessageEcho : MonoBehaviour
    {
        /// <summary>
        /// The empty start means the first non-empty text is printed.
        /// </summary>
        string last = "";

        /// <summary>
        /// LateUpdate runs after the frame's Update calls, so it sees a text that was set in the
        /// same frame.
        /// </summary>
        void LateUpdate()
        {
            string text = GetComponent<UILabel>().text;
            // An empty text is never printed, and an unchanged text is printed only once. For
            // example, "Go", then "Go", then "", then "Go" prints "Go" twice.
            if (text != last && text != "") Host.Print("message: " + text);
            // last follows every text, including an empty one. That is why a message printed
            // before is printed again after the label is cleared.
            last = text;
        }
    }
}
