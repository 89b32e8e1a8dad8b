using UnityEngine;

/// <summary>
/// Blinks its object's renderer on and off while enabled; disabling it leaves the object shown.
/// </summary>
public class always_flicker_this : MonoBehaviour {
	
	// seconds shown, then the same hidden
	public float flicker_time = 0.3f;
	
	private float passed_time;
	
	void OnEnable()
	{
		passed_time = 0;
		show(true);
	}
	
	void Update () {
		passed_time += Time.deltaTime;
		if(passed_time >= flicker_time)
		{
			passed_time = 0;
			show(!renderer_shown());
		}
	}
	
	void OnDisable()
	{
		show(true);
	}
	
	private bool renderer_shown()
	{
		return renderer == null || renderer.enabled;
	}
	
	private void show(bool on)
	{
		if(renderer != null)
		{
			renderer.enabled = on;
		}
	}
}
