// Stand-in for the UI library's text widget UILabel: holds its text, colour and font size; draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public int fontSize = 16;
}
