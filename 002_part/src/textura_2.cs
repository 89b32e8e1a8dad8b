/*
 * Each frame applies one of three textures chosen by Variable.textura2.
 */
using UnityEngine;

[System.Serializable]
public class textura_2 : MonoBehaviour
{
	public Texture textura1;
	
	public Texture textura2;
	
	public Texture textura3;
	
	void Update () 
	{
		// Values other than 1 to 3 leave the current texture unchanged.
		if(Variable.textura2 == 1)renderer.material.mainTexture = textura1;
		else if(Variable.textura2 == 2)renderer.material.mainTexture = textura2;
		else if(Variable.textura2 == 3)renderer.material.mainTexture = textura3;
	}
	
	void Main() 
	{
	}
}
