// Stand-in for the Unity engine's Mathf: float math helpers (angles in radians for the trig functions).
using System;

namespace UnityEngine {
public static class Mathf {
    public const float PI = MathF.PI;
    public const float Deg2Rad = MathF.PI / 180f;
    public const float Rad2Deg = 180f / MathF.PI;
    public const float Infinity = float.PositiveInfinity;

    public static float Abs(float f) { return MathF.Abs(f); }
    public static float Sqrt(float f) { return MathF.Sqrt(f); }
    public static float Sin(float f) { return MathF.Sin(f); }
    public static float Cos(float f) { return MathF.Cos(f); }
    public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
    public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
}
}
