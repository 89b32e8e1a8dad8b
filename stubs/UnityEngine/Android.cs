// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject) and the game's Java plug-ins, billing included, as seen off-device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // Host side: what copyText last put on the clipboard.
        public static string Clipboard;
        static bool paid;

        // Test call only: from now on the billing plug-ins answer paid (until Host.Reset).
        public static void AnswerPaid(bool answer = true) { paid = answer; }

        static readonly AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");

        // The Java classes the game names, with the static methods each one has.
        static readonly Dictionary<string, string[]> classes = new Dictionary<string, string[]>
        {
            { "com.unity3d.player.UnityPlayer", new string[0] },
            { "net.yiyuangames.tank.plug_functions_for_android", new[] { "copyText", "go_to_weichat" } },
            { "net.alradex.tank.plug_functions_for_android", new[] { "getScreenSizeOfDevice" } },
            { "net.alradex.tank.UnityHelper", new[] { "init", "mypay", "query", "inatall_zhifubao" } },
            { "cn.bmob.pay.UnityHelper", new[] { "init", "pay" } },
        };

        static AndroidJavaClass()
        {
            Host.Resetting += () => { Clipboard = null; paid = false; };
        }

        public AndroidJavaClass(string className) : base(className)
        {
            if (!classes.ContainsKey(className)) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)activity;
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string method, object[] args)
        {
            if (!classes[className].Contains(method)) throw new Exception("java.lang.NoSuchMethodError: " + className + "." + method);
            args = args ?? new object[0];
            switch (method)
            {
                case "copyText": Clipboard = (string)args[1]; return null;
                case "go_to_weichat": return null;
                case "getScreenSizeOfDevice": return 5.0; // inches
            }
            // Billing plug-in: every call is printed, and answers go to the object named by the last argument.
            Host.Print("billing: " + className + "." + method + "(" + string.Join(", ", args) + ")");
            switch (method)
            {
                // mypay(name, product code, price, type, object); pay(name, description, price, type, object).
                case "mypay":
                case "pay":
                    if (paid) Answer(args, "OnPay_Succeed", (string)args[method == "mypay" ? 1 : 2]);
                    else Answer(args, "OnPay_Fail", "支付失败：未付款");
                    break;
                // query(order id, object)
                case "query":
                    Answer(args, "OnQuery_Succeed", paid ? "SUCCESS" : "NOTPAY");
                    break;
            }
            return null;
        }

        static void Answer(object[] args, string message, string value)
        {
            GameObject target = GameObject.Find((string)args[args.Length - 1]);
            if (target != null) Host.Send(target, message, value);
        }
    }
}
