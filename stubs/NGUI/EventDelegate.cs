// Stand-in for the UI library's EventDelegate: a handler named by the set-up (target object + method name), called by name.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public GameObject target;
    public string methodName;

    public EventDelegate(GameObject target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute() { if (target != null) Host.Send(target, methodName); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }
}
