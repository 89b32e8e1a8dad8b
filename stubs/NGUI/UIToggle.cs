// Stand-in for the UI library's UIToggle (check box / radio button): value, startsActive applied at Start,
// a click flips it, toggles sharing a non-zero group act as radio buttons, and a change calls the onChange handlers.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            if (value && group != 0)
                foreach (var t in FindObjectsOfType<UIToggle>())
                    if (t != this && t.group == group) t.value = false;
            EventDelegate.Execute(onChange);
        }
    }

    void Start() { value = startsActive; }

    void OnClick()
    {
        if (group != 0 && mValue) return; // a radio button is turned off only by another of its group
        value = !mValue;
    }
}
