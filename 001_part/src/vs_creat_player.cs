/*
 * Places the local player at a versus-match spawn point before its network object is created. The
 * local id and the ids of TNManager.players go into one list, which BubbleSorter.Sort orders. The
 * local id's index in that order picks the spawn_points entry, so clients that see the same set of
 * ids each pick a different slot.
 */
using UnityEngine;
using System.Collections;

public class vs_creat_player : MonoBehaviour {

	private System.Collections.ArrayList my_position_player;
	//观察点,和他们的联系
	public Transform look_at_point;

	public GameObject[] spawn_points=new GameObject[7];
	// Use this for initialization
	void Start () {
		my_position_player=new System.Collections.ArrayList();

		my_position_player.Add(TNManager.player.id);

		TNet.Player[] other_players=TNManager.players.ToArray();
		for(int i=0;i<other_players.Length;i++){
			my_position_player.Add(other_players[i].id);
		}

		// The ArrayList holds boxed ints; CopyTo unboxes them into the int array for sorting.
		int[] player_ids=new int[my_position_player.Count];
		my_position_player.CopyTo(player_ids);
		BubbleSorter.Sort(player_ids);
		for(int index=0;index<player_ids.Length;index++){
			if(player_ids[index]==TNManager.player.id){
				// spawn_points has seven slots by default, so an index past its length throws
				// here.
				transform.position=spawn_points[index].transform.position;
				transform.LookAt(look_at_point);
				// Leaves a REVIVE_POSITION object at the chosen spawn pose.
				GameObject g=new GameObject("REVIVE_POSITION");
				g.transform.position=transform.position;
				g.transform.rotation=transform.rotation;
				break;
			}
		}
		// TNAutoCreate is enabled only after the transform has its spawn pose.
		GetComponent<TNAutoCreate>().enabled=true;
	}

}
