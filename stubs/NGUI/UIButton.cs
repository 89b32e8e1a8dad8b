// Stand-in for the UI library's UIButton: holds the name of the sprite shown when idle.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
}
