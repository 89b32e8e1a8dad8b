/*
 * Keeps this object at the target's position plus a z offset that slides toward +18 or -40 by
 * face_to each physics step, without copying the target's rotation.
 */
using UnityEngine;

public class Follow_but_not_Turn : MonoBehaviour
{
    public GameObject target;
    private   float move_z = 18.0f;
    public char face_to = 'R';
    
    void FixedUpdate()
    {
        if(target != null)
        {
            if (face_to == 'R')
            {
                // The bound is checked before adding, so the offset can overshoot by up to 0.6;
                // from -40.2, for example, about 97 steps bring it back above 18.
                if (move_z < 18.0f)
                {
                    move_z = move_z + 0.6f;
                }
            }

            if (face_to == 'L')
            {
                if (move_z > -40.0f)
                {
                    move_z = move_z - 0.6f;
                }
            }

            transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z + move_z);
        }
        
    }

   
}
