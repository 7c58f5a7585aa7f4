/*
 * World-space countdown display bound to a shared CountDownData. Each Update advances that data,
 * shows its fraction and rounded-up seconds, and keeps facing the camera. It switches from the
 * first warning clip to the second at five seconds. On time-over it hides itself, firing
 * m_onTimeover only for a real expiry and m_onClose through OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownView : MonoBehaviour
{

    GameObject m_timeGo;
    Image m_timeSliderImage;
    Text m_timeNumText;

    AudioSource m_audio;
    CountDownData m_data;

    public AudioClip[] m_warnClips;

    //初始后立刻执行
    public Action m_onTimeStart;
    //每帧执行
    public Action m_onTimeUpdate;
    //时间结束（先执行这个再执行onClose）
    public Action m_onTimeover;
    // 当UI销毁时
    public Action m_onClose;

    bool singFast;  //快速播放过了

    public void Init(CountDownData data)
    {
        m_data = data;
        this.transform.LookAt(Camera.main.transform.position);
        this.transform.Rotate(new Vector3(0, 180, 0));
        float dis = Mathf.Abs(Vector3.Distance(transform.position, Camera.main.transform.position));
        // Scale grows with camera distance (12 units gives 0.005), which keeps the on-screen size
        // about constant.
        transform.localScale = new Vector3(dis / 2400, dis / 2400, 1);
    }

    void Awake()
    {
        m_timeGo = transform.Find("Time").gameObject;
        m_timeSliderImage = m_timeGo.transform.Find("SliderImage").GetComponent<Image>();
        m_timeNumText = m_timeGo.transform.Find("NumText").GetComponent<Text>();
        m_audio = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        if (m_warnClips != null && m_warnClips[0]!=null)
        {
            AudioMusicManager.PlayEffectByID(m_warnClips[0].name, m_audio,0,true);
        }
        // Reset so that a re-enabled view can switch to the fast clip again.
        singFast = false;
    }

    private void OnDisable()
    {
        if (m_onClose != null)
        {
            m_onClose();
        }
    }

    void Start()
    {
        if (m_onTimeStart != null)
        {
            m_onTimeStart();
        }
    }

    void Update()
    {
        if (m_data == null)
        {
            return;
        }
        if (m_data.m_curTime <=5 && !singFast)
        {
            singFast = true;
            if (m_warnClips != null && m_warnClips[1] != null)
            {
                //播放快速声音
                AudioMusicManager.StopEffectByID(m_warnClips[0].name);
                AudioMusicManager.PlayEffectByID(m_warnClips[1].name, m_audio, 0,true);
            }
        }
        if (m_data.m_timeOver)
        {
            // Closing through CountDownCtrl sets m_timeOver with time still left, so only a
            // countdown that truly reached m_minTime fires this.
            if (m_onTimeover != null && m_data.m_curTime <= m_data.m_minTime)
            {
                m_onTimeover();
            }
            this.gameObject.SetActive(false);
            return;
        }
        // 正常更新
        if (m_onTimeUpdate != null)
        {
            m_onTimeUpdate();
        }
        // A stopped data object returns early here, so the display freezes while m_onTimeUpdate
        // keeps firing every frame.
        m_data.Update(Time.deltaTime);
        m_timeSliderImage.fillAmount = m_data.m_timePercent;
        // Rounding up shows 5 for 4.2 seconds and reaches 0 only once time has run out.
        m_timeNumText.text = Mathf.CeilToInt(m_data.m_curTime).ToString();
        // 保证正对视角
        transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
    }
}
