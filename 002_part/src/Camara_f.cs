/*
 * Zooms the camera by changing its field of view with the scroll wheel.
 */
using UnityEngine;

[System.Serializable]
public class Camara_f : MonoBehaviour
{
	public float velocidadZoom;
	
	public Camara_f() {velocidadZoom=1;}
	
	void Update()
	{
		// A positive scroll narrows the view, so it zooms in. For example, 0.1 times 1 lowers it
		// by 0.1.
		camera.fieldOfView = camera.fieldOfView - (Input.GetAxis("Mouse ScrollWheel")* velocidadZoom);
	}

	void Main() 
	{
	}
}
