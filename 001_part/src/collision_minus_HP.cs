/*
 * On the host, a collision with a Player-tagged object takes 20 HP through its main_HP_manager,
 * then ignores further player hits for 1.3 seconds.
 */
using UnityEngine;

public class collision_minus_HP : MonoBehaviour
{
    bool avoid = true;
    //---------------------------------Boss撞击 联网坦克掉血（开始）
    void OnCollisionEnter(Collision collision) //boss碰撞玩家 让玩家掉血（联网同步）
    {
        if (TNManager.isHosting && collision.gameObject.tag == "Player" && avoid)
        {
            main_HP_manager mhm;
            if (mhm = collision.gameObject.GetComponent<main_HP_manager>())
            {
                mhm.HP_change(-20, -1);//自己掉血,-1
            }
            avoid = false;
            Invoke("change_flag", 1.3f);
        }
    }
    void change_flag()
    {
        avoid = true;
    }
    //---------------------------------Boss撞击 联网坦克掉血（结束）
}
