/*
 * Drives one AudioSource from the global MUSIC and MUSICSTOP events, starting or stopping it as
 * music is switched on or off. The events are registered in Awake and removed in OnDestroy. The
 * starting state comes from the player's saved music setting in Start.
 */
using UnityEngine;

/// <summary>
/// 单个音源管理
/// </summary>
public class SingleAudioSource : MonoBehaviour
{
    public bool isPlayOnece;                //音乐是否只播放一次
    public bool isPlayOnAwake = false;             //音频是否在打开的时候播放
    public bool isMusicClose = false;   //音乐是否可以播

    private AudioSource m_audio;
    public bool isLoop = true;
    void Awake()
    {
        RegisterAllEvent();
        m_audio = GetComponent<AudioSource>();
    }

	void Start () 
    {
        isMusicClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose;
        // Only forces looping on; when isLoop is false the source keeps its own loop setting.
        if (isLoop == true)
        {
            m_audio.loop = isLoop;
        }
        
        if (isPlayOnAwake == true)
        {
            // A saved value of true means music is off, so the source stays stopped.
            SwitchMusic(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose);
        }
	}

    private void RegisterAllEvent()
    {
        vp_GlobalEvent<bool>.Register(EventName.MUSICSTOP, StopMusic);
        vp_GlobalEvent<bool>.Register(EventName.MUSIC, SwitchMusic);
    }

    private void UnRegisterAllEvent()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.MUSICSTOP, StopMusic);
        vp_GlobalEvent<bool>.Unregister(EventName.MUSIC, SwitchMusic);
    }

    /// <summary>
    /// true stops the source; false calls Play, which restarts it if it is already playing.
    /// </summary>
    private void SwitchMusic(bool _value)
    {
        if (m_audio == null)
        {
            return;
        }
        
        if (_value == true)
        {
            m_audio.Stop();
        }
        else
        {
            m_audio.Play();

        }
    }

    private void StopMusic(bool _value)
    {
        if (m_audio == null)
        {
            return;
        }
        // Unlike SwitchMusic, false plays only when the saved music setting is also on.
        if (_value == true || PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
        {
            m_audio.Stop();
        }
        else
        {
            m_audio.Play();
        }
    }

    private void ChangeVolume(float _value)
    {
        if (m_audio == null)
        {
            return;
        }

        GetComponent<AudioSource>().volume = _value;
    }

    void OnDestroy()
    {
        UnRegisterAllEvent();
        if (GetComponent<AudioSource>() != null)
        {
            m_audio.Stop();
        }
    }
}
