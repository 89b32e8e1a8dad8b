using UnityEngine;

[System.Serializable]
public class textura_5 : MonoBehaviour
{
    public Texture texture1;
    public Texture texture2;
    public Texture texture3;

    // Update is called once per frame
    public virtual void UpdateTexture()
    {
        if (Variable.bazooca == 1)
        {
            renderer.material.mainTexture = texture1;
        }
        else if (Variable.bazooca == 2)
        {
            renderer.material.mainTexture = texture2;
        }

        else if (Variable.bazooca == 3)
        {
            renderer.material.mainTexture = texture3;

        }
    }
    public virtual void Main()
    {
    }
    /// <summary>
    /// Rechecked every frame, so a change to Variable.bazooca appears on the next frame.
    /// </summary>
    public virtual void Update() => UpdateTexture();
}
