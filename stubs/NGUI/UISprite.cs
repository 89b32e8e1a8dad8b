// Stand-in for the UI library's image widget UISprite: holds the sprite name and colour; draws nothing.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
}
