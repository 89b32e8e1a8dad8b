// Set-ups of the LAN hall (Menu2_game_hall, Menu2_VS_game_hall) and the waiting rooms (Menu3_waitting_start, Menu3_VS_waitting).
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterNet()
        {
        }
    }
}
