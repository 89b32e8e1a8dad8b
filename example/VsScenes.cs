// Set-ups of the versus maps (vs_map1 .. vs_map4).
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterVs()
        {
        }
    }
}
