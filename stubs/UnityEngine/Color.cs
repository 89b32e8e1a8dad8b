// Stand-in for the Unity engine's Color: an RGBA colour with float channels in 0..1.
namespace UnityEngine {
public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
    public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

    public static bool operator ==(Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
    public static bool operator !=(Color p, Color q) { return !(p == q); }
    public override bool Equals(object o) { return o is Color c && this == c; }
    public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
    public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
}
}
