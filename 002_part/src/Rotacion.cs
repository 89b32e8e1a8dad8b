/*
 * Spins the object about its local Y axis at velocidad degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Rotacion : MonoBehaviour
{
	public float velocidad;
	
	public Rotacion() {velocidad=1;}
	
	void Update()
	{
		transform.Rotate(0, velocidad*Time.deltaTime,0);
	}

	void Main() 
	{
	}
}
