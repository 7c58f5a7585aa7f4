/*
 * Drives the mode selection screen with a story-mode button and an endless-mode button. Awake
 * caches them and plays the default animation. OnEnable sets the endless lock mask and adds click
 * listeners, which OnDisable removes. Each click may request an ad, then acts only when that
 * mode's LockState is not -1, sending menu animation and button events. Enter and exit animations
 * play by clip name, and the exit can run a callback when its clip ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectModeUI : MonoBehaviour
{
    Button m_sceneButton;
    Button m_infiniteButton;
    public float duration;
    private Transform m_caechTrans;
    GameObject m_infiniteImage;
    void Awake()
    {
        m_caechTrans = this.transform;
        m_sceneButton = m_caechTrans.Find("Mode/SceneButton").GetComponent<Button>();
        m_infiniteButton = m_caechTrans.Find("Mode/InfiniteButton").GetComponent<Button>();
        m_infiniteImage = m_caechTrans.Find("Mode/InfiniteButton/mask").gameObject;
        anim = this.GetComponent<Animation>();
        anim.Play();
    }

    public void CloseInfiniteMask()
    {
        m_infiniteImage.SetActive(false);
    }

    void OnEnable()
    {
        UnlockInfinite();
        m_sceneButton.onClick.AddListener(GotoSceneMode);
        m_infiniteButton.onClick.AddListener(GotoinfiniteMode);
    }

    void OnDisable()
    {
        m_sceneButton.onClick.RemoveAllListeners();
        m_infiniteButton.onClick.RemoveAllListeners();
    }

    void UnlockInfinite()
    {
        // Editor and debug builds always hide the mask; other builds hide it once mode 0's
        // GetUnlockLevel reaches 10.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Debug.isDebugBuild)
        {
            CloseInfiniteMask();
            return;
        }

        if (SaveManager.Instance.ModeGroup[0].GetUnlockLevel() >= 10)
        {
            m_infiniteImage.SetActive(false);
        }else{
            m_infiniteImage.SetActive(true);
        }
    }

    void GotoSceneMode()
    {
        //剧情关卡
        if(PlayerPrefs.GetInt("showads", 0) != 1)
        {
            // An ad is requested unless the "showads" pref is 1; a missing key reads as 0.
            UIData._Instance.ShowAd("noshow");
        }

        if (SaveManager.Instance.ModeGroup[0].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
            // Entering story mode finishes guide step 2 and starts step 1.
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 2);
            vp_GlobalEvent<int>.Send("GUIDE_START", 1);
        }
    }

    void GotoinfiniteMode()
    {
        //无尽模式
        if(PlayerPrefs.GetInt("showads", 0) != 1)
        {
            UIData._Instance.ShowAd("noshow");
        }

        // Entry depends on mode 1's LockState, not on the mask set by UnlockInfinite.
        if (SaveManager.Instance.ModeGroup[1].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Infinite);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
            PushManager.Instance.PushPoint("endnessPush", "all");
        }
    }

    Animation anim;
    /// <summary>
    /// 进入动画
    /// </summary>
    public void PlayEnterAnimation()
    {
        anim.Play("SelectMode");
    }

    /// <summary>
    /// 退出动画
    /// </summary>
    public void PlayExitAnimation(TweenCallback action = null)
    {
        anim.Play("SelectMode_tui");
        // The callback is delayed by the exit clip's length; passing false makes the delay follow
        // Time.timeScale.
        if (action != null)
            DOVirtual.DelayedCall(anim["SelectMode_tui"].length, action, false);
    }
}
