// The input lines of the start: each stands for what a user does in the running game.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Commands
    {
        /// <summary>
        /// Both use the invariant culture, so "0.5" parses the same under any machine locale; N
        /// prints at most two decimals, so 3.14159 shows as "3.14" and 2.0 as "2".
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

        public static void Run(string line)
        {
            // Split is on single spaces, while rest keeps everything after the first word, spaces
            // included, so object paths such as "/UI Root/Boss_stage/Bar_bg" reach the handlers
            // whole.
            string[] w = line.Trim().Split(' ');
            string rest = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                // A blank line gives an empty first word and does nothing.
                case "": break;
                case "wait": Host.Wait(F(w[1])); break;
                case "click": Click(rest); break;
                // Input commands end with Host.Frame, so the game runs one frame on that input
                // before the next line is read.
                case "gui": Host.ClickGui(rest); Host.Frame(); break;
                case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Frame(); break;
                case "joystick":
                    foreach (EasyJoystick j in UnityEngine.Object.FindObjectsOfType<EasyJoystick>()) j.SetAxis(F(w[1]), F(w[2]));
                    Host.Frame();
                    break;
                // The wheel value lasts exactly one frame and is then set back to zero, so it does
                // not carry on into later frames.
                case "scroll": Input.SetAxis("Mouse ScrollWheel", F(w[1])); Host.Frame(); Input.SetAxis("Mouse ScrollWheel", 0); break;
                case "drag":
                    // The button and both mouse axes are held for one frame and then released, so
                    // each drag moves by the given amounts once.
                    Input.SetMouseButton(0, true); Input.SetAxis("Mouse X", F(w[1])); Input.SetAxis("Mouse Y", F(w[2]));
                    Host.Frame();
                    Input.SetMouseButton(0, false); Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0);
                    break;
                case "show": Host.Print(Show(rest)); break;
                // "choose PATH VALUE" picks a drop-down entry; "type PATH TEXT" fills a text field's label
                case "choose": GameObject.Find(rest.Substring(0, rest.LastIndexOf(' '))).GetComponent<UIPopupList>().value = rest.Substring(rest.LastIndexOf(' ') + 1); Host.Frame(); break;
                // (with no TEXT, "type PATH" clears it)
                case "type":
                    // If the whole rest names an object, there is no text and the label is
                    // cleared; otherwise the last space splits path from text, so "type /UI/Name
                    // Bob" sets "Bob", and the text can only be one word.
                    int cut = GameObject.Find(rest) != null ? rest.Length : rest.LastIndexOf(' ');
                    GameObject.Find(rest.Substring(0, cut)).GetComponent<UILabel>().text = cut < rest.Length ? rest.Substring(cut + 1) : "";
                    Host.Frame();
                    break;
                // "tap X Z": in tap mode, a touch on the ground at (X, 0, Z) reaches the local tank
                case "tap":
                    // Outside tap mode this only runs a frame.
                    if (Player_control.local_player.TMode_touch_control) Player_control.local_player.TMode_when_touch_sendRFC(new Vector3(F(w[1]), 0, F(w[2])));
                    Host.Frame();
                    break;
                // "join NAME" / "leave NAME": another device's player joins or leaves the game
                case "join": TNManager.AddPlayer(rest); Host.Frame(); break;
                // The leaving player is found by exact name.
                case "leave": TNManager.RemovePlayer(TNManager.players.Find(p => p.name == rest)); Host.Frame(); break;
                default: Host.Print("unknown command: " + w[0]); break;
            }
        }

        // "click PATH METHOD": a button wired to METHOD on the object at PATH (OnClick when none is
        // named); on an EasyTouch button, a press.
        static void Click(string rest)
        {
            // With no space, the whole rest is the path and OnClick is sent.
            int cut = rest.LastIndexOf(' ');
            string path = cut < 0 ? rest : rest.Substring(0, cut);
            string method = cut < 0 ? "OnClick" : rest.Substring(cut + 1);
            GameObject go = GameObject.Find(path);
            // When the path before the last word finds nothing, the whole rest is tried as a path
            // with OnClick, so a path holding spaces still works without a method name.
            if (go == null && cut >= 0) { go = GameObject.Find(rest); method = "OnClick"; }
            if (go == null) { Host.Print("no object " + path); return; }
            // An EasyButton is pressed in place of sending the method, so a named method is
            // ignored on it.
            EasyButton b = go.GetComponent<EasyButton>();
            if (b != null) b.Press();
            else Host.Send(go, method);
            Host.Frame();
        }

        /// <summary>
        /// Builds one line: the path, active or inactive state, position and heading, then a part
        /// for each UI, camera, renderer or audio component present, in a fixed order.
        /// </summary>
        public static string Show(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) return path + ": none";
            string s = path + ": " + (go.activeInHierarchy ? "active" : "inactive");
            Vector3 at = go.transform.position;
            s += " at=" + N(at.x) + " " + N(at.y) + " " + N(at.z) + " heading=" + N(go.transform.eulerAngles.y);
            Camera c = go.GetComponent<Camera>(); if (c != null) s += " fov=" + N(c.fieldOfView);
            UILabel l = go.GetComponent<UILabel>(); if (l != null) s += " label=" + l.text;
            UISprite p = go.GetComponent<UISprite>(); if (p != null) s += " sprite=" + p.spriteName;
            UISlider d = go.GetComponent<UISlider>(); if (d != null) s += " slider=" + d.value.ToString(CultureInfo.InvariantCulture);
            UIToggle t = go.GetComponent<UIToggle>(); if (t != null) s += " toggle=" + t.value;
            UIPanel a = go.GetComponent<UIPanel>(); if (a != null) s += " alpha=" + a.alpha.ToString(CultureInfo.InvariantCulture);
            Renderer r = go.GetComponent<Renderer>();
            // The texture name is added only when the material has a main texture.
            if (r != null) s += " renderer=" + (r.enabled ? "on" : "off") + (r.material.mainTexture != null ? " texture=" + r.material.mainTexture.name : "");
            AudioSource au = go.GetComponent<AudioSource>(); if (au != null) s += " playing=" + au.isPlaying;
            return s;
        }
    }
}
