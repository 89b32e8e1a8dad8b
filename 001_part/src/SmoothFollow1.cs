using UnityEngine;

/// <summary>
/// Follow camera: stays distance behind the target and height above it, turning and rising with
/// damping, and looks at the point lookatheight above the target.
/// </summary>
public class SmoothFollow1 : MonoBehaviour {
	
	public Transform targetpos;
	public float distance = 15.0f;
	public float height = 12.0f;
	public float lookatheight = 1.5f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	
	// After the target has moved this frame.
	void LateUpdate () {
		if(targetpos == null)
		{
			return;
		}
		float wantedRotationAngle = targetpos.eulerAngles.y;
		float wantedHeight = targetpos.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Turns the short way round toward the target's heading.
		float turn = (wantedRotationAngle - currentRotationAngle) % 360.0f;
		if(turn > 180.0f)
		{
			turn -= 360.0f;
		}
		else if(turn < -180.0f)
		{
			turn += 360.0f;
		}
		currentRotationAngle += turn * Mathf.Clamp01(rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// distance behind the target along the damped heading, at the damped height
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		Vector3 pos = targetpos.position - currentRotation * Vector3.forward * distance;
		pos.y = currentHeight;
		transform.position = pos;
		
		transform.LookAt(targetpos.position + Vector3.up * lookatheight);
	}
}
