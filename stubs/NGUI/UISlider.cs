// Stand-in for the UI library's UISlider: holds the slider value, kept within 0..1; a change calls the onChange handlers.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}
