// Stand-in for the Unity engine's Color: an RGBA colour with float channels in 0..1.
namespace UnityEngine {
public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
    public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
}
}
