// Stand-in for the UI library's UIPanel: holds the panel's alpha, kept within 0..1.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
