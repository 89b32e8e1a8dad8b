/*
 * Drives a fired shell from launch to impact. On spawn it plays its launch sound, pushes its
 * rigidbody along the direction given by a child marker, and picks an explosion prefab from its
 * type. Its first collision places up to seven blast points on a cross aligned with the horizontal
 * flight direction, spawns the centre blast at once and the others 0.12 s later, and collects the
 * target-layer colliders inside each blast sphere. After the same delay the collected colliders
 * are de-duplicated and each is damaged once, by whichever health component it carries. The shell
 * then hides itself and is destroyed shortly after.
 */
using UnityEngine;
using TNet;

public class bullet : TNBehaviour
{

    /// <summary>
    /// Spawned at the shell's own position on impact, except when SET_arg.misson_3_F is set.
    /// </summary>
    [UnityEngine.SerializeField]
    private GameObject shoot_explosion_prefb;
    [UnityEngine.SerializeField]
    private GameObject shoot_projection_mark_prefb;
    /// <summary>
    /// A value of 2 selects bullet_type_2_explosion_prefb and adds half the base damage, rounded
    /// down; any other value uses the type-1 prefab and the base damage.
    /// </summary>
    public int type_of_bullet = 1;
    public Transform bullet_type_1_explosion_prefb;
    public Transform bullet_type_2_explosion_prefb;
    /// <summary>
    /// Number of blasts per impact: 1, 3, 5 or 7. Any other value falls through to the single
    /// centre blast.
    /// </summary>
    public int int_bullet_power = 1;
    /// <summary>
    /// Chosen once in Awake and reused by every delayed explosion_* call.
    /// </summary>
    private Transform prefb_of_explosion;
    /// <summary>
    /// Turns the prefab's up axis onto the contact normal; all blasts of one impact share it.
    /// </summary>
    private Quaternion quaternion_for_explosion_perfb_rotation;

    private Vector3 position_for_explosion_perfb;
    /// <summary>
    /// Side blast points, filled on impact; see OnCollisionEnter for their offsets.
    /// </summary>
    private Vector3 vector3_for_explosion_clone_left;
    private Vector3 vector3_for_explosion_clone_left_left;
    private Vector3 vector3_for_explosion_clone_right;
    private Vector3 vector3_for_explosion_clone_right_right;
    private Vector3 vector3_for_explosion_clone_up;
    private Vector3 vector3_for_explosion_clone_down;
    /// <summary>
    /// World position at spawn; only its x and z are used to orient the blast cross.
    /// </summary>
    private Vector3 Vector3_of_rocket_fly_from;
    /// <summary>
    /// Helper object moved step by step to find the blast points. On impact it is parented to the
    /// shell, so it is destroyed together with it.
    /// </summary>
    private GameObject temp_point;
    /// <summary>
    /// Colliders found by all blast spheres, duplicates included, until Make_hurt_only_once filters
    /// them.
    /// </summary>
    private List<Collider> list_of_Collider = new List<Collider>();

    /// <summary>
    /// Cleared by the first collision, so any later contact does nothing.
    /// </summary>
    private bool tag_annoying = true;

    /// <summary>
    /// Sets up everything OnCollisionEnter relies on: the target layer, the launch position, the
    /// helper object and the prefab choice.
    /// </summary>
    void Awake(){

        if (!SET_arg.misson_3_F)
        {
            this.transform.GetComponent<AudioSource>().Play();
        }

        // Targets players when SET_arg.VS_mode is set, otherwise AI enemies.
        layer_of_player = SET_arg.VS_mode ? "Players" : "Enemy_AI";//choose Enemy or Players
        //AddForce
        Vector3_of_rocket_fly_from = transform.position;
        // The push runs from the child marker toward the shell, with the vertical part replaced by
        // -0.14 and the result scaled by 10. A marker 1 unit behind the shell on +z gives a force
        // of (0, -1.4, 10). If the child is missing, Find returns null and the next line throws.
        Transform for_rocket_addforce_direction = transform.Find("for_rocket_addforce_direction");
        Vector3 dirction = this.transform.position - for_rocket_addforce_direction.position;
        rigidbody.AddForce(new Vector3(dirction.x, -0.14f, dirction.z) * 10, ForceMode.Force);
        temp_point = new GameObject("temp_GO");

        if (this.type_of_bullet == 2) prefb_of_explosion = bullet_type_2_explosion_prefb;
        else prefb_of_explosion = bullet_type_1_explosion_prefb;
    }
    /// <summary>
    /// Layer name used in every blast query; assigned in Awake.
    /// </summary>
    private string layer_of_player;
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (!tag_annoying) return;
        tag_annoying = false;
        
        // Only the first contact point is used, both for the blast position and for its
        // orientation.
        ContactPoint contact = collisionInfo.contacts[0];
        quaternion_for_explosion_perfb_rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        position_for_explosion_perfb = contact.point;

        // Hitting an enemy shell shows a message to the local player, but only on the machine that
        // owns this shell.
        if (collisionInfo.gameObject.layer == LayerMask.NameToLayer("Enemy_Bullet"))
        {
            if(tno.isMine)Player_control.local_player.gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg( " 厉害！你拦截了一枚炮弹！");
        }

        // The helper faces the horizontal direction from the launch point to the impact, and each
        // Translate moves it along its own axes in steps of 12. With launch at (0,0,-100) and
        // impact at the origin: left is (-12,0,0), left_left (-24,0,0), right (12,0,0),
        // right_right (24,0,0), up (0,0,12) and down (0,0,-12). So up and down lie along the
        // flight line.
        temp_point.transform.position = position_for_explosion_perfb;
        temp_point.transform.rotation = Quaternion.LookRotation(new Vector3(position_for_explosion_perfb.x - Vector3_of_rocket_fly_from.x, 0, position_for_explosion_perfb.z - Vector3_of_rocket_fly_from.z));
        temp_point.transform.parent = transform;
        int int_of_distance_between_two_explosion_value = 12;
        temp_point.transform.Translate(new Vector3(-1 * int_of_distance_between_two_explosion_value, 0, 0));
        vector3_for_explosion_clone_left = temp_point.transform.position;
        temp_point.transform.Translate(new Vector3(-1 * int_of_distance_between_two_explosion_value, 0, 0));
        vector3_for_explosion_clone_left_left = temp_point.transform.position;
        temp_point.transform.Translate(new Vector3(3 * int_of_distance_between_two_explosion_value, 0, 0));
        vector3_for_explosion_clone_right = temp_point.transform.position;
        temp_point.transform.Translate(new Vector3(1 * int_of_distance_between_two_explosion_value, 0, 0));
        vector3_for_explosion_clone_right_right = temp_point.transform.position;
        temp_point.transform.Translate(new Vector3(-2 * int_of_distance_between_two_explosion_value, 0, 1 * int_of_distance_between_two_explosion_value));
        vector3_for_explosion_clone_up = temp_point.transform.position;
        temp_point.transform.Translate(new Vector3(0, 0, -2 * int_of_distance_between_two_explosion_value));
        vector3_for_explosion_clone_down = temp_point.transform.position;
        // Only the reference is dropped; the helper object stays a child of the shell.
        temp_point = null;

        // Every case spawns the centre blast now and schedules the side blasts for 0.12 s later.
        // All sphere queries, however, run immediately at the points computed above, so damage
        // reflects who was in range at the moment of impact.
        Collider[] hitColliders;
        switch (int_bullet_power)
        {
            case 1:
                Instantiate(prefb_of_explosion, position_for_explosion_perfb, quaternion_for_explosion_perfb_rotation);
                // The blast radius comes from SET_arg.crazy_lockOn_weapon[0, 2] and is parsed as a float, so a
                // non-numeric value throws here.
                hitColliders = Physics.OverlapSphere(position_for_explosion_perfb, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                array_Add_to_List(hitColliders, list_of_Collider);
                break;

            // Three blasts: the centre plus left and right, 12 units to each side.
            case 3:
                Instantiate(prefb_of_explosion, position_for_explosion_perfb, quaternion_for_explosion_perfb_rotation);
                Invoke("explosion_left", 0.12f);
                Invoke("explosion_right", 0.12f);
                hitColliders = Physics.OverlapSphere(position_for_explosion_perfb, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders2 = Physics.OverlapSphere(vector3_for_explosion_clone_left, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders3 = Physics.OverlapSphere(vector3_for_explosion_clone_right, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                array_Add_to_List(hitColliders, list_of_Collider);
                array_Add_to_List(hitColliders2, list_of_Collider);
                array_Add_to_List(hitColliders3, list_of_Collider);
                break;

            // Five blasts: adds up and down along the flight line.
            case 5:
                Instantiate(prefb_of_explosion, position_for_explosion_perfb, quaternion_for_explosion_perfb_rotation);
                Invoke("explosion_left", 0.12f);
                Invoke("explosion_right", 0.12f);
                Invoke("explosion_up", 0.12f);
                Invoke("explosion_down", 0.12f);
                hitColliders = Physics.OverlapSphere(position_for_explosion_perfb, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders2 = Physics.OverlapSphere(vector3_for_explosion_clone_left, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders3 = Physics.OverlapSphere(vector3_for_explosion_clone_right, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders4 = Physics.OverlapSphere(vector3_for_explosion_clone_up, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders5 = Physics.OverlapSphere(vector3_for_explosion_clone_down, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                array_Add_to_List(hitColliders, list_of_Collider);
                array_Add_to_List(hitColliders2, list_of_Collider);
                array_Add_to_List(hitColliders3, list_of_Collider);
                array_Add_to_List(hitColliders4, list_of_Collider);
                array_Add_to_List(hitColliders5, list_of_Collider);
                break;

            // Seven blasts: adds the outer points 24 units to each side.
            case 7:
                Instantiate(prefb_of_explosion, position_for_explosion_perfb, quaternion_for_explosion_perfb_rotation);
                Invoke("explosion_left", 0.12f);
                Invoke("explosion_right", 0.12f);
                Invoke("explosion_up", 0.12f);
                Invoke("explosion_down", 0.12f);
                Invoke("explosion_left_left", 0.12f);
                Invoke("explosion_right_right", 0.12f);
                hitColliders = Physics.OverlapSphere(position_for_explosion_perfb, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders2 = Physics.OverlapSphere(vector3_for_explosion_clone_left, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders3 = Physics.OverlapSphere(vector3_for_explosion_clone_right, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders4 = Physics.OverlapSphere(vector3_for_explosion_clone_up, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                hitColliders5 = Physics.OverlapSphere(vector3_for_explosion_clone_down, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders6 = Physics.OverlapSphere(vector3_for_explosion_clone_left_left, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                Collider[] hitColliders7 = Physics.OverlapSphere(vector3_for_explosion_clone_right_right, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                array_Add_to_List(hitColliders, list_of_Collider);
                array_Add_to_List(hitColliders2, list_of_Collider);
                array_Add_to_List(hitColliders3, list_of_Collider);
                array_Add_to_List(hitColliders4, list_of_Collider);
                array_Add_to_List(hitColliders5, list_of_Collider);
                array_Add_to_List(hitColliders6, list_of_Collider);
                array_Add_to_List(hitColliders7, list_of_Collider);
                break;
            // Any other power value, such as 2 or 4, behaves like power 1.
            default:
                Instantiate(prefb_of_explosion, position_for_explosion_perfb, quaternion_for_explosion_perfb_rotation);
                hitColliders = Physics.OverlapSphere(position_for_explosion_perfb, float.Parse(SET_arg.crazy_lockOn_weapon[0, 2]), 1 << LayerMask.NameToLayer(layer_of_player));
                array_Add_to_List(hitColliders, list_of_Collider);
                break;
        }
        // Damage comes after the same 0.12 s delay as the side blasts; the 0.17 s destroy delay
        // below outlasts both.
        Invoke("Make_hurt_only_once", 0.12f);

        if (!SET_arg.misson_3_F)
        {
            Instantiate(shoot_explosion_prefb, transform.position, transform.rotation); /*爆炸*/
        }
        // Hiding the shell at once stops it from showing or colliding while the scheduled calls
        // are pending.
        gameObject.SetActive(false);
        Destroy(gameObject,0.17f);
    }

    private void explosion_left()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_left, quaternion_for_explosion_perfb_rotation);
    }

    private void explosion_right()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_right, quaternion_for_explosion_perfb_rotation);
    }

    private void explosion_up()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_up, quaternion_for_explosion_perfb_rotation);
    }

    private void explosion_down()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_down, quaternion_for_explosion_perfb_rotation);
    }

    private void explosion_left_left()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_left_left, quaternion_for_explosion_perfb_rotation);
    }

    private void explosion_right_right()
    {
        Instantiate(prefb_of_explosion, vector3_for_explosion_clone_right_right, quaternion_for_explosion_perfb_rotation);
    }

    /// <summary>
    /// Appends every element in order, duplicates included.
    /// </summary>
    private void array_Add_to_List(Collider[] array, List<Collider> list) {
        for (int i = 0; i < array.Length; i++) {
            list.Add(array[i]);
        }
    }
    /// <summary>
    /// Removes repeats, then damages each remaining collider once. A target inside several
    /// overlapping spheres is therefore hit only one time.
    /// </summary>
    private void Make_hurt_only_once()
    {
        if (this.list_of_Collider.Count == 0) return;

        // For each kept entry, later equal entries are removed by scanning from the end, so
        // removals never shift indices still to be visited. [A,B,A,C,B] becomes [A,B,C,B] after
        // i=0 and [A,B,C] after i=1.
        for (int i = 0; i < this.list_of_Collider.Count; i++)
        {
            for (int j = this.list_of_Collider.Count - 1; j > i; j--)
            {
                if (this.list_of_Collider[i] == this.list_of_Collider[j]) this.list_of_Collider.RemoveAt(j);
            }
        }

        // Base damage is parsed from SET_arg.crazy_lockOn_weapon[0, 1]. Type 2 adds half of it
        // rounded down, so 25 becomes 25 + 12 = 37.
        int int_bullet_hurt_value = int.Parse(SET_arg.crazy_lockOn_weapon[0, 1]);
        if (this.type_of_bullet == 2)
        {
            int_bullet_hurt_value = int_bullet_hurt_value + (int)(int_bullet_hurt_value / 2.0);
        }
        TNObject tno;
        tno = base.gameObject.GetComponent<TNObject>();
        // The shell's owner ID is passed along with every health change.
        int int_ownerID = tno.ownerID;
        for (int i = 0; i < this.list_of_Collider.Count; i++)
        {
            // A collider destroyed during the delay is skipped; the remaining targets still get damage.
            if (this.list_of_Collider[i] == null) continue;
            // Only the first matching component is used, checked in this order: ai_HP_manger,
            // ai_HP_public, main_HP_manager, then House_HP. A collider with none of them is
            // skipped.
            ai_HP_manger ai = this.list_of_Collider[i].gameObject.GetComponent<ai_HP_manger>();
            ai_HP_public ap = this.list_of_Collider[i].gameObject.GetComponent<ai_HP_public>();
            main_HP_manager main = this.list_of_Collider[i].gameObject.GetComponent<main_HP_manager>();

            if (ai)
            {
                ai.mx(-1 * int_bullet_hurt_value, int_ownerID);
            }
            else if (ap)
            {
                ap.HP_change(-1 * int_bullet_hurt_value, int_ownerID);
            }
            else if (main)
            {
                // Player targets take a fixed 20, whatever the bullet's damage, and only the
                // hosting machine applies it.
                if (TNManager.isHosting)
                {
                    main.HP_change(-20, int_ownerID);
                }
            }
            else if (this.list_of_Collider[i].gameObject.GetComponent<House_HP>())
            {
                this.list_of_Collider[i].gameObject.GetComponent<House_HP>().aqz(-1 * int_bullet_hurt_value, int_ownerID);
            }
        }
    }
}
