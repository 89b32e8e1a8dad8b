/*
 * Offsets the spawner by the local player's rank among all player ids. The ids are sorted
 * ascending and the spawner moves 10 units along x per rank; for example, ids 3, 1, 2 with local
 * id 3 give rank 2 and a 20-unit shift. TNAutoCreate is enabled only after the move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TNet;

public class player_creater_position : MonoBehaviour
{
    ArrayList player_id;

    void Start()
    {
        player_id = new ArrayList();

        player_id.Add(TNManager.player.id);

        Player[] s = TNManager.players.ToArray();
        for (int i = 0; i < s.Length; i++)
        {
            player_id.Add(s[i].id);
        }

        int[] player_id_int_array = new int[player_id.Count];
        player_id.CopyTo(player_id_int_array);

        BubbleSorter.Sort(player_id_int_array);

        for (int j = 0; j < player_id_int_array.Length; j++)
        {
            if (player_id_int_array[j] == TNManager.player.id)
            {
                Vector3 pos = transform.position;
                pos.x = pos.x + j * 10;
                transform.position = pos;
            }
        }

        GetComponent<TNAutoCreate>().enabled = true;
    }




}
