/*
 * Shows an ad unless the showads preference equals 1, then sends guide step 4 and plays a click
 * sound.
 */
using UnityEngine;

public class EnterChoose : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	public void EnterChooseItem()
    {
        if (PlayerPrefs.GetInt("showads") !=1)
        {

        UIData._Instance.ShowAd("noshow");
        }
        vp_GlobalEvent<int>.Send("GUIDE_FINISH" , 4);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
