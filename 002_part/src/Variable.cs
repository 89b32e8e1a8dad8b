/*
 * Holds static selection codes shared by the GUI and texture scripts.
 */
using UnityEngine;

[System.Serializable]
public class Variable : MonoBehaviour
{
	public Variable () {}
	
	/// <summary>
	/// Statics are shared by every instance and start at 1, the first option.
	/// </summary>
	[System.NonSerialized]
	public static int animacion = 1;
	[System.NonSerialized]
	public static int textura1 = 1;
	[System.NonSerialized]
	public static int textura2 = 1;
	[System.NonSerialized]
	public static int bazooca = 1;
	[System.NonSerialized]
	public static int textura3 = 1;
	[System.NonSerialized]
	public static int textura4 = 1;
	
	void Update () 
	{
	}

	void Main() 
	{
	}
}
