// Stand-in for the touch-controls EasyJoystick: a stick whose axes the host sets and which writes them each frame into a receiver named by the set-up.
using System;
using System.Reflection;
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    // Where the axes go, wired by the set-up as an editor would: a static field or property of a
    // type (e.g. "Player_control" / "local_player") and the members of that object taking x and y.
    public string receiverType;
    public string receiverMember;
    public string xAxisMember;
    public string yAxisMember;

    // True while a finger holds the stick; false releases it, so the axes read zero.
    public bool bx;
    // Marks that the next touch starts a new drag.
    public bool beginTouch;

    float axisX, axisY;

    // Host call: a finger moves the stick to (x, y), each clamped to [-1, 1]; a hidden stick can't be touched.
    public void SetAxis(float x, float y)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        axisX = Mathf.Clamp(x, -1f, 1f);
        axisY = Mathf.Clamp(y, -1f, 1f);
        bx = true;
        beginTouch = false;
    }

    // Centres the stick and drops the touch.
    public void reset()
    {
        axisX = 0f;
        axisY = 0f;
        bx = false;
    }

    void Update()
    {
        if (string.IsNullOrEmpty(receiverType) || string.IsNullOrEmpty(receiverMember)) return;
        Type type = FindType(receiverType);
        if (type == null) return;
        object target = GetStatic(type, receiverMember);
        if (target == null || (target is UnityEngine.Object uo && uo == null)) return;
        if (!string.IsNullOrEmpty(xAxisMember)) SetMember(target, xAxisMember, bx ? axisX : 0f);
        if (!string.IsNullOrEmpty(yAxisMember)) SetMember(target, yAxisMember, bx ? axisY : 0f);
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

    static Type FindType(string name)
    {
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = asm.GetType(name);
            if (t != null) return t;
        }
        return null;
    }

    static object GetStatic(Type type, string member)
    {
        FieldInfo f = type.GetField(member, Any | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        if (f != null) return f.GetValue(null);
        PropertyInfo p = type.GetProperty(member, Any | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        return p != null && p.CanRead ? p.GetValue(null) : null;
    }

    static void SetMember(object target, string member, float value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            PropertyInfo p = t.GetProperty(member, Any | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite) { p.SetValue(target, value); return; }
            FieldInfo f = t.GetField(member, Any | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
    }
}
