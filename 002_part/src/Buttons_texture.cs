/*
 * Sets all five shared texture codes in Variable to the same value, 1, 2 or 3, keeping every
 * textured part on one matching type.
 */
using UnityEngine;

[System.Serializable]
public class Buttons_texture : MonoBehaviour
{
	void OnGUI()
	{
		if(GUI.Button(new Rect(580,140,60,20),"Type 1"))
		{
			Variable.textura1 = 1; // textura 1
			Variable.textura2 = 1; // textura 1
			Variable.bazooca = 1; // bazooca
			Variable.textura3 = 1; // textura 1
			Variable.textura4 = 1; // textura 1
			
		}
		
		else if(GUI.Button(new Rect(580,180,60,20),"Type 2"))
		{
			Variable.textura1 = 2; // textura 2
			Variable.textura2 = 2; // textura 2
			Variable.bazooca = 2; // bazooca
			Variable.textura3 = 2; // textura 2
			Variable.textura4 = 2; // textura 2
			
		}	
		
		else if(GUI.Button(new Rect(580,220,60,20),"Type 3"))
		{
			Variable.textura1 = 3; // textura 3
			Variable.textura2 = 3; // textura 3
			Variable.bazooca = 3; // bazooca
			Variable.textura3 = 3; // textura 3
			Variable.textura4 = 3; // textura 3
			
		}
	}
	
	void Main() 
	{
	}
}
