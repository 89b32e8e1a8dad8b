// Stand-in for the networking library's TNObject, TNBehaviour, RFC attribute and Target: RFCs run locally, there are no remote copies.
using System;
using System.Reflection;
using UnityEngine;

namespace TNet
{
    public enum Target { All, AllSaved, Others, OthersSaved }

    [AttributeUsage(AttributeTargets.Method)]
    public class RFC : Attribute { }
}

// Callers also write `Target.All` and `[RFC]` without `using TNet;`: the same values and attribute, reachable globally.
public static class Target
{
    public const TNet.Target All = TNet.Target.All;
    public const TNet.Target AllSaved = TNet.Target.AllSaved;
    public const TNet.Target Others = TNet.Target.Others;
    public const TNet.Target OthersSaved = TNet.Target.OthersSaved;
}

public class RFC : TNet.RFC { }

// The network identity of an object (and of its children that have no TNObject of their own).
public class TNObject : MonoBehaviour
{
    static uint lastUid;
    static TNObject() { Host.Resetting += () => lastUid = 0; }

    uint mUid;
    int mOwner; // 0: not set, the object belongs to the channel's host

    public uint uid { get { if (mUid == 0) mUid = ++lastUid; return mUid; } }

    // Settable so a test can hand an object to another player.
    public int ownerID { get { return mOwner != 0 ? mOwner : TNManager.hostID; } set { mOwner = value; } }
    public bool isMine { get { return ownerID == TNManager.playerID; } }

    void Awake()
    {
        // a copy made by Instantiate carries its original's uid: give it its own
        if (mUid == 0 || Array.Exists(FindObjectsOfType<TNObject>(), o => o != this && o.mUid == mUid)) mUid = ++lastUid;
    }

    public static TNObject Find(uint id)
    {
        foreach (var o in FindObjectsOfType<TNObject>()) if (o.uid == id) return o;
        return null;
    }

    // All/AllSaved: runs the [RFC] method at once on this object's components; Others/OthersSaved: nobody to reach.
    public void Send(string rfcName, TNet.Target target, params object[] objs)
    {
        if (target == TNet.Target.Others || target == TNet.Target.OthersSaved) return;
        if (objs == null) objs = new object[0];
        bool found = false;
        foreach (var c in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (!c) continue;
            // a child with its own TNObject receives that object's RFCs, not these
            var owner = c.transform;
            while (owner.GetComponent<TNObject>() == null) owner = owner.parent;
            if (owner != transform) continue;
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != rfcName || !m.IsDefined(typeof(TNet.RFC), true)) continue;
                    var ps = m.GetParameters();
                    if (ps.Length != objs.Length) continue;
                    found = true;
                    Call(c, m, ps, objs);
                }
        }
        if (!found) Host.Print("[TNet] no RFC " + rfcName + " with " + objs.Length + " argument(s) on " + name);
    }

    static void Call(object target, MethodInfo m, ParameterInfo[] ps, object[] objs)
    {
        var args = new object[objs.Length];
        for (int i = 0; i < args.Length; i++)
        {
            var a = objs[i];
            var pt = ps[i].ParameterType;
            args[i] = a != null && !pt.IsInstanceOfType(a) && a is IConvertible && pt.IsPrimitive ? Convert.ChangeType(a, pt) : a;
        }
        try { m.Invoke(target, args); }
        catch (Exception e)
        {
            // like a received packet: the failure is logged, the sender goes on
            var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Host.Print(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
        }
    }
}

// A MonoBehaviour that talks through the TNObject on its object or nearest parent.
public class TNBehaviour : MonoBehaviour
{
    public TNObject tno
    {
        get
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var o = t.GetComponent<TNObject>();
                if (o != null) return o;
            }
            // the editor would have added one: do it here
            return gameObject.AddComponent<TNObject>();
        }
    }
}
