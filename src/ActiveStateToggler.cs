/*
 * Works as a pause panel toggle. Opening it pauses the game and sound effects and sends guide step
 * 45. Closing it undoes those and sends step 46. Every toggle requests an ad unless the showads
 * preference is 1.
 */
using UnityEngine;

public class ActiveStateToggler : MonoBehaviour
{

    public void ToggleActive()
    {
        var tmpValue = PlayerPrefs.GetInt("showads", 0);
        if(tmpValue != 1)
        {
            UIData._Instance.ShowAd("noshow");
        } 
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            PauseGameManager.Instance().ResumeGame();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 46);
            AudioMusicManager.PlayEffectByID("UI_button");
            AudioMusicManager.isPause = false;
            AudioMusicManager.RecoverAllEffect();
        }
        else
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            gameObject.SetActive(true);
            PauseGameManager.Instance().PauseGame();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 45);
            AudioMusicManager.isPause = true;
            AudioMusicManager.PauseAllEffect();
            // Only opening hides the battle event mask; closing leaves the mask as it is.
            BattleUIManager.Instance.HideEventMask(true);
        }
    }
}
