// Stand-in for the Unity engine's Random: ranges drawn from one shared System.Random.
namespace UnityEngine {
public static class Random {
    static System.Random rng = new System.Random();

    // Reseeds the generator (tests use it for repeatable runs).
    public static void InitState(int seed) { rng = new System.Random(seed); }

    // Integer range: min inclusive, max exclusive (returns min when max <= min).
    public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

    // Float range: both ends inclusive.
    public static float Range(float min, float max) {
        double t = rng.Next() / (double)(int.MaxValue - 1);
        return (float)(min + (max - min) * t);
    }
}
}
