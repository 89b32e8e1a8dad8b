/*
 * Rotates the object while the left mouse button is held, easing toward a target angle.
 */
using UnityEngine;

[System.Serializable]
public class Mouse_1 : MonoBehaviour
{
	public int sensibilidad;
	
	public float factor;
	
	public float suavizado;
	
	private float rotacionY;
	
	private float rotacionX;
	
	private Quaternion rotacionActual;
	
	private Quaternion rotacionDestino;
	
	void Update ()
	{
		if (Input.GetMouseButton(0))
		{
			// The accumulated angles persist after release, so dragging resumes from where it left
			// off.
			rotacionY -= Input.GetAxis("Mouse X") * sensibilidad * factor;
			rotacionX -= Input.GetAxis("Mouse Y") * sensibilidad * factor;
			rotacionActual = transform.rotation;
			rotacionDestino = Quaternion.Euler(rotacionX, rotacionY, 0);
			// A larger suavizado or a longer frame moves further toward the target each step.
			transform.rotation=Quaternion.Lerp(rotacionActual, rotacionDestino, Time.deltaTime*suavizado);
		}
	}
	
	void Main() 
	{
	}
}
