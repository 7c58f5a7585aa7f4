/*
 * Plays sound effects by name from a clip table loaded once into static dictionaries, and tracks
 * the sources it starts so they can be stopped, paused and resumed. Most state is static, so the
 * static play methods work from any script once an instance has run Awake and set the default
 * AudioSource. Looping sounds and clips longer than 2.5 seconds go into playingEffectPool, which
 * the pause, recover, stop and clear methods act on. Timed sounds go into playingOnSpecifyTime,
 * whose remaining time Update counts down each frame until it stops them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioMusicManager : MonoBehaviour 
{
	public static bool IsMusicClose ;	
	public static bool IsEffectClose ;
	
	public static bool isPause = false;
	
	public AudioSource audiosourceObj ;
	
	/// <summary>
	/// Static copy of an instance's AudioSource, used as the fallback emitter when a caller passes
	/// null; the last instance to run Awake sets it.
	/// </summary>
	public static AudioSource m_audiosourceObj;

	public static GameObject m_GameObject;

	/// <summary>
	/// Scratch value for Update: CountEffect is a struct, so a list element must be copied out,
	/// changed and written back.
	/// </summary>
	public CountEffect m_playingEffect;
	
	public List<AudioClip> Ls_musicclips=new List<AudioClip>();

	private static Dictionary<string,AudioClip> audioList = new Dictionary<string, AudioClip>();
	private static Dictionary<string, float> audioVolumeList = new Dictionary<string, float>();
	//当前播放中的音效
	public static List<AudioSource> playingEffectPool = new List<AudioSource>();
	//播放指定时间内停止音乐
	public static List<CountEffect> playingOnSpecifyTime = new List<CountEffect>();

	/// <summary>
	/// 统计音效结构体
	/// </summary>
	public struct CountEffect
	{
		public AudioSource m_audio;
		public string m_nameID;
		/// <summary>
		/// Seconds left before Update stops the source; it can end slightly below zero.
		/// </summary>
		public float m_time;
	}

	void Awake () 
	{
		m_GameObject = gameObject;
		audiosourceObj = GetComponent<AudioSource>();
		m_audiosourceObj = audiosourceObj;
		m_playingEffect = new CountEffect();
		// The clip tables are static, so only the first instance loads them and later instances
		// reuse them.
		if (audioList.Count == 0) {
			LoadAudio ();
		}  
		// Registered here and removed in OnDestroy, so the handler lives exactly as long as this
		// component.
		vp_GlobalEvent<bool>.Register(EventName.EFFECT, SwitchEffect);
	}

	void OnDestroy()
	{
		vp_GlobalEvent<bool>.Unregister(EventName.EFFECT, SwitchEffect);
	}

	// The effects switch (EventName.EFFECT): true closes them at once.
	private static void SwitchEffect(bool _value)
	{
		IsEffectClose = _value;
	}

	/// <summary>
	/// 声音加载
	/// </summary>
	void LoadAudio(){
		// Each row of the allAudio table gives a name, a Resources path and a volume;
		// Dictionary.Add throws if two rows share a name.
		for (int i = 0; i < allAudio.Instance ().num (); i++) {
			string name = allAudio.Instance().get(i,"name");
			string path = allAudio.Instance().get(i,"path");
			float volume = allAudio.Instance().getFloat(i,"volume");
			AudioClip clip = Resources.Load<AudioClip>(path);
			audioList.Add (name, clip);
			audioVolumeList.Add (name, volume);
		}
	}
	
	void Start () 
	{	
		LocalSoundSet();
	}
	

	private static void LocalSoundSet()
	{
		IsEffectClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose;
		IsMusicClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose;
	}
    /// <summary>
    /// 清矩阵池（场景跳转使用）
    /// </summary>
    public static void ClearPool()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited; destroyed sources
        // are removed without calling Stop.
        for (int i = playingEffectPool.Count - 1; i >= 0; i--)
        {
            if (playingEffectPool[i])
            {
                playingEffectPool[i].Stop();
            }
            playingEffectPool.RemoveAt(i);
        }
        for (int i = playingOnSpecifyTime.Count - 1; i >= 0; i--)
        {
            if (playingOnSpecifyTime[i].m_audio)
            {
                playingOnSpecifyTime[i].m_audio.Stop();
            }
            playingOnSpecifyTime.RemoveAt(i);
        }
    }
    /// <summary>
    /// 播放指定次数音乐，停止后继续播放
    /// </summary>
    /// <param name="delay">延迟播放</param>
    public static void PlayEffectByIDSpecityTimes(AudioSource _audio, string soundID, int looptimes, float delay)
    {
        // Sets the clip here so its length is known before the duration is computed; an unknown ID
        // leaves whatever clip the source already had.
        if (audioList.ContainsKey(soundID))
        {
            _audio.clip = audioList[soundID];
            if (audioVolumeList.ContainsKey(soundID))
            {
                _audio.volume = audioVolumeList[soundID];
            }
        }

        if (_audio.clip == null)
        {
            LogSystem.Logger.LogWarning("sound not Add to AudioMgr:" + soundID);
        }

        // Duration is clip length times loops times two: a 1.5 s clip with looptimes 3 plays for 9
        // s of scaled time.
        float playtime = _audio.clip.length * looptimes * 2;
        PlayEffectByIDSpecityTime(_audio, soundID, playtime, delay);
    }
    /// <summary>
    /// 指定播放多少时间后停止
    /// </summary>
    /// <param name="_playtime">指定播放多少时间后停止</param>
    public static void PlayEffectByIDSpecityTime(AudioSource _audio, string soundID, float _playtime, float delay)
    {
        if (_audio == null)
        {
            LogSystem.Logger.LogWarning("_audio is null!!");
            return;
        }
        // Returns before the source is touched, so nothing joins the timed list while effects are
        // off or paused.
        if (IsEffectClose)
        {
            return;
        }
        if (isPause)
            return;
        if (audioList.ContainsKey(soundID))
        {
            _audio.clip = audioList[soundID];
            if (audioVolumeList.ContainsKey(soundID))
            {
                _audio.volume = audioVolumeList[soundID];
            }
        }

        if (_audio.clip == null)
        {
            LogSystem.Logger.LogWarning("sound not Add to AudioMgr:" + soundID);
        }

		// Pitch follows Time.timeScale, so slow motion also lowers and slows the sound.
		_audio.pitch = Time.timeScale;
        // The sound always loops here; it ends through the countdown in Update, not when the clip
        // finishes.
        _audio.loop = true;
        if (delay > 0)
        {
            _audio.PlayDelayed(delay);
        }
        else
        {
            _audio.Play();
        }

        // A source already in the timed list restarts but keeps its old countdown, so a repeated
        // call does not extend the time.
        if (CheckIsPlayingSpecifyEffect(_audio))
            return;
        CountEffect curEffect = new CountEffect();
        curEffect.m_audio = _audio;
        curEffect.m_nameID = soundID;
        curEffect.m_time = _playtime;
        playingOnSpecifyTime.Add(curEffect);
    }
	/// <summary>
	/// Subtracts scaled frame time from each timed entry and stops and removes it once its time
	/// drops below minus one frame. With 0.05 s left and 0.02 s frames at time scale 1, it reaches
	/// -0.03 on the fourth frame and is stopped then. Entries whose source has been destroyed are
	/// not removed here.
	/// </summary>
	public void Update()
	{
        if (playingOnSpecifyTime.Count > 0)
        {
            for (int i = 0; i < playingOnSpecifyTime.Count; ++i)
            {
                m_playingEffect = playingOnSpecifyTime[i];
                m_playingEffect.m_time -= Time.deltaTime * Time.timeScale;
                //临时切换到[-Time.deltaTime,0]区间内，方便处理
                playingOnSpecifyTime[i] = m_playingEffect;
                if (m_playingEffect.m_time < -Time.deltaTime && m_playingEffect.m_audio)
                {
                    m_playingEffect.m_audio.Stop();
                    playingOnSpecifyTime.RemoveAt(i);
                }
            }
        }
	}
	
	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="soundID">名称前缀</param>
	public static void PlayEffectByID(string soundID)
	{
        // Uses the default source with no delay and no looping.
        PlayEffectByID(soundID, m_audiosourceObj, 0, false);
	}

    public static void PlayEffectByID(string soundID, AudioSource emitter, float delay = 0, bool loop = false)
    {
        // A null emitter falls back to the default source; if that is missing too, nothing plays.
        if (emitter == null)
        {
            if (m_audiosourceObj != null)
                emitter = m_audiosourceObj;
            else
            {
                LogSystem.Logger.LogWarning("m_audiosourceObj is null");
                return;
            }
        }

        // An inactive object cannot play, so the call returns before changing the clip or
        // settings.
        if (!emitter.gameObject.activeSelf || !emitter.gameObject.activeInHierarchy)
        {
            return;
        }

        if (audioList.ContainsKey(soundID))
        {
            emitter.clip = audioList[soundID];
            if (audioVolumeList.ContainsKey(soundID))
            {
                emitter.volume = audioVolumeList[soundID];
            }
        }
        if (emitter.clip == null)
        {
            LogSystem.Logger.LogWarning("sound not Add to AudioMgr:" + soundID);
        }

		emitter.pitch = Time.timeScale;
        emitter.loop = loop;

        // While effects are off or paused the clip and settings are still applied, but nothing
        // starts.
        if (!isPause && !IsEffectClose)
        {
            if (delay > 0)
            {
                emitter.PlayDelayed(delay);
            }
            else
            {
                // Looping sounds use Play so the source can be stopped later; one-shots use
                // PlayOneShot, which can overlap on the same source.
                if (emitter.loop)
                {
                    emitter.Play();
                }
                else
                {
                    emitter.PlayOneShot(emitter.clip);
                }
            }
        }
        //非循环音乐不添加
        if (emitter.loop)
        {
            // Added even when effects are off or paused, so RecoverAllEffect can start it later.
            AddEffefctToPlayingPool(emitter);
        }
    }
    /// <summary>
    /// 播放3D音效
    /// </summary>
    /// <param name="soundID">名称前缀</param>
    public static void Play3DEffectByID(string soundID)
    {
        Play3DEffectByID(soundID, m_audiosourceObj);
    }
    /// <summary>
    /// Looks up the clip by name and passes it on without assigning it to the emitter.
    /// </summary>
    public static void Play3DEffectByID(string soundID, AudioSource emitter)
    {
        if (IsEffectClose)
        {
            return;
        }
        if (isPause)
            return;
        AudioClip clip = null;
        if (audioList.ContainsKey(soundID))
        {
            clip = audioList[soundID];
        }
        if (clip == null)
        {
            LogSystem.Logger.LogWarning("sound not Add to AudioMgr:" + soundID);
        }
        Play3DEffectByID(clip, emitter);
    }
    /// <summary>
    /// A null emitter falls back to the default source, and inactive emitters are skipped.
    /// </summary>
    private static void Play3DEffectByID(AudioClip clip, AudioSource _emitter)
    {
        if (IsEffectClose)
        {
            return;
        }
        if (!isPause)
        {
            //if no set specify, use scene
            if (_emitter == null)
            {
                _emitter = m_audiosourceObj;
            }
            if (_emitter == null)
            {
                LogSystem.Logger.LogError("source is null !!!");
                return;
            }

            if (!_emitter.gameObject.activeSelf || !_emitter.gameObject.activeInHierarchy)
            {
                return;
            }
            if (clip == null)
            {
                LogSystem.Logger.LogError("clip is null !!!");
                return;
            }
            // Only clips longer than 2.5 s are assigned to the emitter and pooled so they can be
            // paused or stopped; shorter ones just play once.
            if (clip.length > 2.5f)
            {
                _emitter.clip = clip;
                AddEffefctToPlayingPool(_emitter);
            }
            _emitter.PlayOneShot(clip);
        }
    }
    /// <summary>
    /// 添加音效到队列中，方便管理
    /// </summary>
    private static void AddEffefctToPlayingPool(AudioSource _audio)
    {
        // Skipped when any pooled source already holds a clip of the same name, so the second of
        // two sources playing one clip is not tracked.
        if (!CheckIsPlayingEffect(_audio.clip.name))
        {
            playingEffectPool.Add(_audio);
        }
    }
    /// <summary>
    /// 检查音效是否正在播放
    /// </summary>
    public static bool CheckIsPlayingEffect(string soundID)
    {
        // Matches by clip name only, not by whether the source is actually playing; destroyed
        // entries are skipped.
        for (int i = 0; i < playingEffectPool.Count; ++i)
        {
            if (playingEffectPool[i])
            {
                if (playingEffectPool[i].clip.name == soundID)
                    return true;
            }
        }
        return false;
    }
    public static bool CheckIsPlayingSpecifyEffect(AudioSource _audio)
    {
        for (int i = 0; i < playingOnSpecifyTime.Count; ++i)
        {
            // Compares instance IDs to tell whether this AudioSource already has a countdown.
            if (playingOnSpecifyTime[i].m_audio.GetInstanceID() == _audio.GetInstanceID())
                return true;
        }
        return false;
    }
	/// <summary>
	/// 停止播放特定音效
	/// </summary>
	public static void StopEffectByID(string soundID) 
	{
        // Stops and removes only the first pooled source with that clip name.
        for (int i = 0; i < playingEffectPool.Count; ++i)
        {
            if (playingEffectPool[i] != null)
            {
                if (playingEffectPool[i].clip.name == soundID)
                {
                    playingEffectPool[i].Stop();
                    playingEffectPool.RemoveAt(i);
                    break;
                }
            }
        }
	}
	/// <summary>
	/// pause 所有音效
	/// </summary>
	public static void PauseAllEffect() 
	{
        // Pooled sources are stopped but kept so RecoverAllEffect can play them again; timed
        // sounds are stopped and dropped, so they are not resumed.
        for (int i = 0; i < playingEffectPool.Count; ++i)
        {
            if (playingEffectPool[i] != null)
            {
                playingEffectPool[i].Stop();
            }
        }
        for (int i = playingOnSpecifyTime.Count - 1; i >= 0; i--)
        {
            if (playingOnSpecifyTime[i].m_audio != null)
            {
                playingOnSpecifyTime[i].m_audio.Stop();
            }
            playingOnSpecifyTime.RemoveAt(i);
        }
	}
	/// <summary>
	/// 恢复之前暂停的所有音效
	/// </summary>
    public static void RecoverAllEffect()
    {
        // Does nothing while effects are off or paused; resumed sources start from the beginning
        // because PauseAllEffect used Stop.
        if (!IsEffectClose && !isPause)
        {
            for (int i = 0; i < playingEffectPool.Count; ++i)
            {
                if (playingEffectPool[i] != null)
                {
                    playingEffectPool[i].Play();
                }
            }
        }
    }
}
