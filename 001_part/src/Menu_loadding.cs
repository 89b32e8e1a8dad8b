/*
 * Animates a loading label's trailing dots while is_show_loadding is true, advancing one dot state
 * every 30 frames and looping through the three texts.
 */
using UnityEngine;

public class Menu_loadding : MonoBehaviour {

    public bool is_show_loadding = false;

	private UILabel label_self;
	private string[] Loa_ding_txt = new string[]{"加载中.","加载中..","加载中..."};
	/// <summary>
	/// A frame counter running 1 to 30. The text changes only when it equals 3, which sets the
	/// 30-frame rhythm.
	/// </summary>
	private int txt_index = 1;
	/// <summary>
	/// The index of the next text to show, wrapping from 2 back to 0.
	/// </summary>
	private int loa_ding_index;

	// Use this for initialization
	void Start () {
		label_self = GetComponent<UILabel> ();


	}
	
	// Update is called once per frame
	void Update () {

        if (is_show_loadding)
        {
            if (txt_index == 3)
            {

                label_self.text = Loa_ding_txt[loa_ding_index];
                loa_ding_index++;
                if (loa_ding_index > 2)
                {
                    loa_ding_index = 0;
                }
            }

            txt_index++;

            // For example, after the text changes at count 3, the counter climbs to 31, resets to
            // 1 and reaches 3 again 30 frames later.
            if (txt_index > 30)
            {
                txt_index = 1;
            }
		}
	}
}
