// Stand-in for the UI library's UIPopupList (drop-down): its items and chosen value; a new value calls the
// onChange handlers with UIPopupList.current set to this list during the call. At its start, a list with no
// value picks its first item.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue;

    void Start()
    {
        if (mValue == null && items.Count > 0) value = items[0];
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            UIPopupList before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}
