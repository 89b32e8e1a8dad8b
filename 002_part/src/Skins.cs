/*
 * Shows a row of five buttons that pick which of five skin objects is visible. Each button turns
 * on one renderer and turns off the other four, so after any click exactly one skin shows. Before
 * the first click, visibility is whatever the scene set.
 */
using UnityEngine;

[System.Serializable]
public class Skins : MonoBehaviour
{
	public GameObject skin1;
	
	public GameObject skin2;
	
	public GameObject skin3;
	
	public GameObject skin4;
	
	public GameObject skin5;
	
	void OnGUI()
	{
		// The buttons sit on one row at y=60, spaced about 60 pixels apart. "Three" is drawn 5
		// pixels wider than the others.
		if(GUI.Button(new Rect(250,60,40,18),"One"))
		{
			skin1.renderer.enabled = true;
			skin2.renderer.enabled = false;
			skin3.renderer.enabled = false;
			skin4.renderer.enabled = false;
			skin5.renderer.enabled = false;
			
		}
		
		if(GUI.Button(new Rect(310,60,40,18),"Two"))
		{
			skin1.renderer.enabled = false;
			skin2.renderer.enabled = true;
			skin3.renderer.enabled = false;
			skin4.renderer.enabled = false;
			skin5.renderer.enabled = false;
			
		}	
		
		if(GUI.Button(new Rect(370,60,45,18),"Three"))
		{
			skin1.renderer.enabled = false;
			skin2.renderer.enabled = false;
			skin3.renderer.enabled = true;
			skin4.renderer.enabled = false;
			skin5.renderer.enabled = false;
			
		}	
		
		if(GUI.Button(new Rect(430,60,40,18),"Four"))
		{
			skin1.renderer.enabled = false;
			skin2.renderer.enabled = false;
			skin3.renderer.enabled = false;
			skin4.renderer.enabled = true;
			skin5.renderer.enabled = false;
			
		}
		
		if(GUI.Button(new Rect(490,60,40,18),"Five"))
		{
			skin1.renderer.enabled = false;
			skin2.renderer.enabled = false;
			skin3.renderer.enabled = false;
			skin4.renderer.enabled = false;
			skin5.renderer.enabled = true;
			
		}
	}
	
	void Main() 
	{
	}
}
