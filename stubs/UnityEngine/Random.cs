// Stand-in for the Unity engine's Random: integer ranges drawn from one shared System.Random.
namespace UnityEngine {
public static class Random {
    static System.Random rng = new System.Random();

    // Integer range: min inclusive, max exclusive (returns min when max <= min).
    public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
}
}
