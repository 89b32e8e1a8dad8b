// Set-ups of the single-player levels (level_1 .. level_6H), with the player's tank prefab, the HUD and the enemies.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterLevels()
        {
        }
    }
}
