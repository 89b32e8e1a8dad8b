/*
 * Every frame, copies the assigned object's position and rotation onto this object, and does
 * nothing while none is assigned.
 */
using UnityEngine;

public class Listener_follow_player : MonoBehaviour
{
    public GameObject gameObjcet_to_follow;

    void Update()
    {
        if (gameObjcet_to_follow != null)
        {
            gameObject.transform.position = gameObjcet_to_follow.transform.position;
            gameObject.transform.rotation = gameObjcet_to_follow.transform.rotation;
        }
    }
}
