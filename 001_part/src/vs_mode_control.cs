/*
 * Runs a timed versus match. After 13 s it builds a score table of kills and deaths, which callers
 * update through add_score. The host checks the time limit every third one-second tick. When the
 * limit passes, it sends the whole table as one string to every machine through the tell_toal RFC.
 * Each receiver parses the string, fills the ranking panel with one row per entry, assigns kill
 * and death badges, and stops the match loop.
 */
using TNet;
using UnityEngine;

public class vs_mode_control : TNBehaviour
{
	public int[,] score_table;

	public Transform remaining_time_label;

	public GameObject ranking_panel;

	public GameObject ranking_list_root;

	public GameObject ranking_item_prefab;

	public GameObject easy_touch;

	public Transform kill_label;

	public Transform dead_label;

	public GameObject ok_button;

	private float start_time;

	private bool is_playing = true;

	private void Start()
	{
		start_time = Time.time;
		Invoke("set_empty_ranking_list", 13f);
		remaining_time_label.GetComponent<UILabel>().text = "剩余： " + SET_arg.game_time_in_minute + "分钟";
	}

	private void Update()
	{
		// Time-out checks run only on the host, every third tick; the remaining-minutes label
		// refreshes every tenth tick. With a 10-minute game and 125 s elapsed, the label shows 10
		// - 2 = 8.
		if (is_playing && Event_clock_with_time._1s_ad)
		{
			if (TNManager.isHosting && Event_clock_with_time.i_stamp % 3 == 0)
			{
				check_time_out();
			}
			if (Event_clock_with_time.i_stamp % 10 == 0)
			{
				string text = (SET_arg.game_time_in_minute - Mathf.FloorToInt((Time.time - start_time) / 60f)).ToString();
				remaining_time_label.GetComponent<UILabel>().text = "剩余： " + text + "分钟";
			}
		}
	}

	/// <summary>
	/// Row 0 holds the local player's ID and rows 1 onward follow TNManager.players. The columns
	/// are ID, kills and deaths, all starting at 0.
	/// </summary>
	private void build_empty_ranking_list()
	{
		score_table = new int[TNManager.players.Count + 1, 3];
		score_table[0, 0] = TNManager.playerID;
		score_table[0, 1] = 0;
		score_table[0, 2] = 0;
		Player[] array = TNManager.players.ToArray();
		if (TNManager.players.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < array.Length; i++)
		{
			score_table[i + 1, 0] = array[i].id;
			score_table[i + 1, 1] = 0;
			score_table[i + 1, 2] = 0;
		}
	}

	/// <summary>
	/// Does nothing before the table exists, which covers the first 13 s. An ID with no row is
	/// ignored, and only the first matching row changes.
	/// </summary>
	public void add_score(int player_id, bool is_kill)
	{
		if (score_table == null)
		{
			return;
		}
		for (int i = 0; i < score_table.GetLength(0); i++)
		{
			if (player_id == score_table[i, 0])
			{
				if (is_kill)
				{
					score_table[i, 1]++;
				}
				else
				{
					score_table[i, 2]++;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Needs score_table to be built first. Each row becomes ID-kills-deaths, and rows are joined
	/// by '|', as in "3-2-1|5-0-2".
	/// </summary>
	public void send_total_list()
	{
		string[] array = new string[score_table.GetLength(0)];
		string text = string.Empty;
		for (int i = 0; i < score_table.GetLength(0); i++)
		{
			array[i] = string.Concat(score_table[i, 0], "-", score_table[i, 1], "-", score_table[i, 2]);
			if (i != score_table.GetLength(0) - 1)
			{
				text = text + array[i] + "|";
			}
			else
			{
				text += array[i];
			}
		}
		tno.Send("tell_toal", Target.All, (text));
	}

	private void show_total_list(string text)
	{
		ranking_panel.SetActive(true);
		Invoke("show_ok_button", 6.5f);
		string[] array = text.Split('|');
		int[,] array2 = new int[array.Length, 3];
		for (int i = 0; i < array.Length; i++)
		{
			string[] array3 = array[i].Split('-');
			array2[i, 0] = int.Parse(array3[0]);
			array2[i, 1] = int.Parse(array3[1]);
			array2[i, 2] = int.Parse(array3[2]);
		}
		int[] array4 = new int[array2.GetLength(0)];
		int[] array5 = new int[array2.GetLength(0)];
		for (int j = 0; j < array4.Length; j++)
		{
			array4[j] = array2[j, 1];
			array5[j] = array2[j, 2];
		}
		// Kills and deaths are sorted separately; the checks below read the last entries as the
		// highest counts.
		BubbleSorter.Sort(array4);
		BubbleSorter.Sort(array5);
		bool flag = false;
		string text2 = string.Empty;
		int num = -1;
		// With three or more rows where exactly the top two kill counts tie, the deaths of those
		// two rows are compared. If they differ, num holds the larger, and that row loses its kill
		// badge below. For example, kills 5,5,2 with deaths 1 and 3 leave the badge only on the
		// row with 1 death.
		if (array4.Length >= 3 && array4[array4.Length - 1] == array4[array4.Length - 2] && array4[array4.Length - 1] != array4[array4.Length - 3])
		{
			for (int k = 0; k < array2.GetLength(0); k++)
			{
				if (array2[k, 1] == array4[array4.Length - 1])
				{
					text2 = ((!(text2 == string.Empty)) ? (text2 + "|" + array2[k, 2]) : array2[k, 2].ToString());
				}
			}
			string[] array6 = text2.Split('|');
			if (int.Parse(array6[0]) != int.Parse(array6[1]))
			{
				flag = true;
				num = ((int.Parse(array6[0]) <= int.Parse(array6[1])) ? int.Parse(array6[1]) : int.Parse(array6[0]));
			}
		}
		bool flag2 = true;
		// The death badge is withheld when the top three death counts are all equal.
		if (array5.Length >= 3 && array5[array5.Length - 3] == array5[array5.Length - 1])
		{
			flag2 = false;
		}
		for (int l = 0; l < array2.GetLength(0); l++)
		{
			GameObject gameObject = NGUITools.AddChild(ranking_list_root, ranking_item_prefab);
			// Rows keep their order from the string, spaced 150 units apart.
			gameObject.transform.localPosition = new Vector3(0f, -150f * (float)l, 0f);
			if (TNManager.GetPlayer(array2[l, 0]) == null)
			{
				gameObject.transform.FindChild("1").GetComponent<UILabel>().text = "[ffffff]离线玩家[-]";
			}
			else if (array2[l, 0] == TNManager.player.id)
			{
				gameObject.transform.FindChild("1").GetComponent<UILabel>().color = Color.white;
				gameObject.transform.FindChild("1").GetComponent<UILabel>().text = "[u]" + TNManager.GetPlayer(array2[l, 0]).name + "[/u]";
			}
			else
			{
				gameObject.transform.FindChild("1").GetComponent<UILabel>().text = TNManager.GetPlayer(array2[l, 0]).name;
			}
			gameObject.transform.FindChild("2").GetComponent<UILabel>().text = array2[l, 1].ToString();
			gameObject.transform.FindChild("3").GetComponent<UILabel>().text = array2[l, 2].ToString();
			// With two rows, only a strictly higher killer gets the kill badge and no death badge
			// is shown. With three rows, no badges appear when all kills and all deaths are equal.
			// A single row gets none.
			if (array4.Length == 2)
			{
				if (array4[0] != array4[1] && array2[l, 1] == array4[array4.Length - 1])
				{
					gameObject.transform.FindChild("mvp1").gameObject.SetActive(true);
				}
			}
			else if (array4.Length == 3)
			{
				bool flag3 = false;
				if (array4[0] == array4[1] && array4[0] == array4[2] && array5[0] == array5[1] && array5[0] == array5[2])
				{
					flag3 = true;
				}
				if (!flag3)
				{
					if (array2[l, 1] == array4[array4.Length - 1])
					{
						gameObject.transform.FindChild("mvp1").gameObject.SetActive(true);
					}
					if (array2[l, 2] == array5[array5.Length - 1] && flag2)
					{
						gameObject.transform.FindChild("mvp_dead").gameObject.SetActive(true);
					}
				}
			}
			else if (array4.Length > 3)
			{
				if (array2[l, 1] == array4[array4.Length - 1])
				{
					gameObject.transform.FindChild("mvp1").gameObject.SetActive(true);
				}
				if (array2[l, 2] == array5[array5.Length - 1] && flag2)
				{
					gameObject.transform.FindChild("mvp_dead").gameObject.SetActive(true);
				}
			}
			if (flag && array2[l, 1] == array4[array4.Length - 1] && array2[l, 2] == num)
			{
				gameObject.transform.FindChild("mvp1").gameObject.SetActive(false);
			}
		}
		hide_easy_touch();
		Invoke("donot_show_easy_touch", 3.3f);
		// Clearing is_playing stops the label and the time-out checks. Because the host also
		// receives the RFC, it sends the table only once.
		is_playing = false;
	}

	private void hide_easy_touch()
	{
		easy_touch.SetActive(false);
	}

	private void activate_ok_button()
	{
		ok_button.SetActive(true);
	}

	/// <summary>
	/// Called from Update on the host only; with a 10-minute limit, it sends once more than 600 s
	/// have passed.
	/// </summary>
	private void check_time_out()
	{
		// The time limit SET_arg.game_time_in_minute is in minutes.
		if (Time.time - start_time > (float)SET_arg.game_time_in_minute * 60f)
		{
			send_total_list();
		}
	}

	public void update_my_score_labels()
	{
		if (score_table != null)
		{
			// Row 0 holds the local player's counts.
			this.kill_label.GetComponent<UILabel>().text = "击杀：" + score_table[0, 1];
			dead_label.GetComponent<UILabel>().text = "死亡：" + score_table[0, 2];
		}
	}

	private void set_empty_ranking_list()
	{
		build_empty_ranking_list();
	}

	public void update_player_welldone_or_dead(int player_id, bool is_kill)
	{
		add_score(player_id, is_kill);
	}

	public void tell_total_list()
	{
		send_total_list();
	}

	[RFC]
	private void tell_toal(string text)
	{
		show_total_list(text);
	}

	private void donot_show_easy_touch()
	{
		hide_easy_touch();
	}

	private void show_ok_button()
	{
		activate_ok_button();
	}

	private void check_is_time_out()
	{
		check_time_out();
	}

	public void refresh_my_score()
	{
		update_my_score_labels();
	}
}
