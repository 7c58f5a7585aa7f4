/*
 * A single on/off toggle reused for three settings, selected by the GameObject name: musicEffect
 * for sound effects, musicVol for music, and aimSwitch for aim assist. Start reads the saved state
 * and draws the switch. A click flips the setting, broadcasts EFFECT or MUSIC for the audio
 * settings, saves the player info, redraws the switch and plays the UI click sound.
 * ChangeEffect(true) draws the OFF state and false draws ON. With any other name, Start draws
 * nothing and a click only plays the sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwitchManager : MonoBehaviour, IPointerClickHandler
{
    Vector3 m_buttonLeftPos;
    Vector3 m_buttonRightPos;

    Vector3 m_textLeftPos;
    Vector3 m_textRightPos;

    Color m_backgroundColorShow;
    Color m_backgroundColorHide;
    void Start()
    {

        // Local offsets for the knob and the label; the knob sits left and the label right when
        // OFF, and the reverse when ON.
        m_buttonLeftPos = new Vector3(-19, 0, 0);
        m_buttonRightPos = new Vector3(81, 0, 0);

        m_textLeftPos = new Vector3(-22, 0, 0);
        m_textRightPos = new Vector3(22, 0, 0);

        m_backgroundColorShow = new Color(1, 1, 1, 1);
        m_backgroundColorHide = new Color(1, 1, 1, 0);

        if (gameObject.name == "musicEffect")
        {
            if (PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose == true)
            {
                ChangeEffect(true);
            }
            else
            {
                ChangeEffect(false);
            }
        }
        else if (gameObject.name == "musicVol")
        {
            if (PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose == true)   //关音乐
            {
                ChangeEffect(true);
            }
            else
            {
                ChangeEffect(false);
            }
        }
        else if (gameObject.name == "aimSwitch")        //辅助瞄准
        {       //open
            // Aim assist is stored as enabled rather than closed, so its value is inverted before
            // drawing.
            if (PlayerDataManager.GetInstance().IsAssistAim == true)
            {
                ChangeEffect(false);
            }   //close
            else
            {
                ChangeEffect(true);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (gameObject.name == "musicEffect")
        {
            ChangeEffectStatus();
        }
        else if (gameObject.name == "musicVol")
        {
            ChangeVolStatus();
        }
        else if (gameObject.name == "aimSwitch")        //辅助瞄准
        {

            ChangeAimStatus();
        }
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    void ChangeAimStatus()
    {
        // Guide step 51 is reported on each aim toggle.
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 51);
        // The flag is toggled first, and the switch is then redrawn from the new value.
        PlayerDataManager.GetInstance().SetIsAssistAim(!PlayerDataManager.GetInstance().IsAssistAim);
        ChangeEffect(!PlayerDataManager.GetInstance().IsAssistAim);
    }
    void ChangeEffectStatus()
    {
        // GlobalData and the EFFECT event both carry the new closed state, which is the opposite
        // of the saved one.
        if (PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose == true)   //if effect is close, then open it
        {
            GlobalData.isCloseEffect = false;

            vp_GlobalEvent<bool>.Send(EventName.EFFECT, false);
        }
        else                                                                        //if effect is open, then close it
        {
            GlobalData.isCloseEffect = true;

            vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
        }


        // The new state is written back and saved only after the broadcast.
        PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose = GlobalData.isCloseEffect;
        SaveManager.Instance.SavePlayerInfo(PlayerDataManager.GetInstance().P_playerinfo);
        ChangeEffect(GlobalData.isCloseEffect);
    }

    void ChangeVolStatus()
    {
        // Same flip as for effects, using the music flag and the MUSIC event.
        if (PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose == true)    //if music is close , then open it
        {
            GlobalData.isCloseMusic = false;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, false);

        }
        else
        {
            GlobalData.isCloseMusic = true;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, true);
        }


        PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose = GlobalData.isCloseMusic;
        SaveManager.Instance.SavePlayerInfo(PlayerDataManager.GetInstance().P_playerinfo);
        ChangeEffect(GlobalData.isCloseMusic);
    }

    void ChangeEffect(bool changeSwitch)
    {

        // OFF: knob at x -19, label at x 22 reading OFF, on-background transparent.
        if (changeSwitch == true)
        {
            transform.Find("Button").localPosition = m_buttonLeftPos;
            Transform textT = transform.Find("Text");
            textT.localPosition = m_textRightPos;
            textT.GetComponent<Text>().text = "OFF";

            transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorHide;
        }
        else
        {
            transform.Find("Button").localPosition = m_buttonRightPos;

            Transform textT = transform.Find("Text");
            textT.localPosition = m_textLeftPos;
            textT.GetComponent<Text>().text = "ON";

            transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorShow;
        }

    }

}
