/*
 * Spawns networked enemy tanks at the child "Out" point: the first Update with be_fanzhuan true
 * starts a loop that, every time_of_creat seconds, creates one tank only when no Enemy_AI or
 * Players collider lies within 15 units.
 */
using UnityEngine;

public class TankFactoryThinking : MonoBehaviour
{
	public GameObject EnemyTank_AI;

    public float time_of_creat = 10.0f;

    private Transform creat_enemy_ponit;

    private Collider[] ai_list;

    private Collider[] player_list;
    bool first_creat = true;
    public bool be_fanzhuan = true;
    void creat_enemy_transform()
    {
        creat_enemy_ponit = transform.FindChild("Out");
    }
    void Start()
    {
         creat_enemy_transform();//创建 出生坦克 出生点
    }
    void Update()
    {
        if (first_creat && be_fanzhuan)
        {
            creat_enemy_tank();
            first_creat = false;
        }
    }
    //在怪物工厂出口 产生AI 坦克 
    public void creat_enemy_tank() //
    {
        if (be_fanzhuan)
        {
            ai_list = Physics.OverlapSphere(creat_enemy_ponit.position, 15f, 1 << LayerMask.NameToLayer("Enemy_AI")); //周边敌人的距离
            player_list = Physics.OverlapSphere(creat_enemy_ponit.position, 15f, 1 << LayerMask.NameToLayer("Players")); //周边玩家的距离
            if (ai_list.Length == 0 && player_list.Length == 0 && EnemyTank_AI != null)//如果15范围内没有("Enemy_AI" "Players"名字的图层） 放1个 敌方坦克！
            {
                TNManager.Create(EnemyTank_AI, creat_enemy_ponit.position, creat_enemy_ponit.rotation, true);
            }
            // Rescheduled whether or not a tank was made; clearing be_fanzhuan ends the loop at
            // its next run.
            Invoke("creat_enemy_tank", time_of_creat);
        }
    }
}
