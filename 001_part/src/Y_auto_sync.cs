/*
 * On the host, sends this object's position and local rotation to the other players every
 * Sync_C_timeout seconds through the Sync_P_R RFC, and each receiver applies them directly.
 * Sync_right_now sends the same update at once.
 */
using UnityEngine;

using TNet;

public class Y_auto_sync : TNBehaviour
{

    float lastUpdateTime;
    bool Sync_key;
    public float Sync_C_timeout = 1.3f;

    void Update()
    {
        if (TNManager.isHosting)
        {
            // lastUpdateTime starts at zero, so with the default timeout the first send comes once
            // game time passes 1.3 seconds.
            if (Time.time - lastUpdateTime > Sync_C_timeout)
            {
                Sync_key = true;
                lastUpdateTime = Time.time;
            }

            if (Sync_key)
            {
                tno.Send("Sync_P_R", Target.Others, transform.position, transform.localEulerAngles);
                Sync_key = false;
            }
        }

    }

    [RFC]
    void Sync_P_R(UnityEngine.Vector3 position, UnityEngine.Vector3 rotation)
    {
        transform.position = position;
        transform.localEulerAngles = rotation;
    }


    public void Sync_right_now()
    {
        if (TNManager.isHosting)
        {
            tno.Send("Sync_P_R", Target.Others, transform.position, transform.localEulerAngles);
        }
    }



}
