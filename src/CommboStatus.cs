/*
 * Counts kills reported by ENEMYDEAD_SHOW into a combo with a 15-second window. Each kill refills
 * the timer and FixedUpdate drains it. When the timer runs out, the counters reset and the combo
 * UI goes transparent. Each counted kill shows the new number, plays the animation and particle
 * effect, records the best combo and forwards the kill on ENEMYDEAD_SHOW2.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommboStatus : MonoBehaviour
{
    public float m_audioRandom = 0.5f;

    string[] m_commbos = {
         "combo_1",
        "combo_3",
        "combo_4"
    };
    private bool m_isCommboTimeStart;
    private float m_maxCommboTime;
    private float m_commboTime;

    private int m_headCount;
    private int m_commboCount;


    private Text m_commboText;
    private Image m_commboProgress;
    private Image m_image;
    /// <summary>
    /// Particle effect replayed on each combo update.
    /// </summary>
    ParticleSystem ef_kill_guanxiao;
    private Animator m_animator;//动效
    // Use this for initialization
    void Awake()
    {
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.ENEMYDEAD_SHOW, commboShow);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.ENEMYDEAD_SHOW, commboShow);
    }

    void Start()
    {
        m_isCommboTimeStart = false;
        m_maxCommboTime = 15f;
        m_commboTime = m_maxCommboTime;
        m_commboCount = 0;
        m_headCount = 0;
        m_animator = GetComponent<Animator>();
        m_image = GetComponent<Image>();
        m_commboText = GameObject.Find("comboText").GetComponent<Text>();
        m_commboProgress = GameObject.Find("commboProgress").GetComponent<Image>();
        ef_kill_guanxiao = transform.Find("commboProgress/ef_kill_guangxiao").GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        if (m_isCommboTimeStart)
        {
            showCommboProgress();
        }
    }

    void commboShow(EnemyModel model, int head)
    {
        // Head kills (head == 1) build a streak that any other kill resets to 0. A non-zero streak
        // is forwarded instead of the combo count: head, head sends 2, while head, body, head
        // sends 1 with the combo at 3.
        if (m_commboTime > 0)
        {
            m_commboCount++;
            if (1 == head)
            {
                m_headCount++;
            }
            else
            {
                m_headCount = 0;
            }
        }
        m_commboTime = m_maxCommboTime;
        m_isCommboTimeStart = true;
        if (m_commboCount > 0)
        {
            GameStatistics.setMaxCommboCount(m_commboCount);
            showCommboCount(m_commboCount);
            int commboCount = m_commboCount;
            if (m_headCount > 0)
            {
                commboCount = m_headCount;
            }
            vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.ENEMYDEAD_SHOW2, model, head, commboCount);
        }
    }

    void showCommboProgress()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the 15 s drain follows game
        // time; with 6 s left the bar is 0.4 full.
        m_commboTime -= Time.deltaTime;
        m_commboProgress.fillAmount = m_commboTime / m_maxCommboTime;
        if (m_commboTime <= 0)
        {
            m_isCommboTimeStart = false;
            disableCommboCount();
            m_commboProgress.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    void showCommboCount(int commboCount)
    {
        if (!gameObject.activeInHierarchy)
            return;

        // Sound plays only for combos above 1, with chance m_audioRandom. The int Range excludes
        // its upper bound, so n runs from 0 to Length - 1.
        if (commboCount != 1 && Random.Range(0f, 1f) < m_audioRandom && m_commbos.Length > 1)
        {
            int n = Random.Range(0, m_commbos.Length);
            AudioMusicManager.PlayEffectByID(m_commbos[n], GetComponent<AudioSource>(), 0.25f);
        }
        m_image.color = new Color(1f, 1f, 1f, 1f);
        m_commboProgress.color = new Color(1f, 1f, 1f, 1f);
        m_commboText.color = new Color(1f, 1f, 1f, 1f);
        m_commboText.text = commboCount.ToString();
        m_animator.enabled = true;
        m_animator.SetBool("combo", true);
        ef_kill_guanxiao.Play();
        TimerUtil.In(2f, ResetAni);
    }
    private void ResetAni()
    {
        // Checked again when ResetAni runs, since by then the object may be inactive or an ended
        // combo may have disabled the animator.
        if (gameObject.activeInHierarchy && m_animator.enabled)
            m_animator.SetBool("combo", false);
    }
    void disableCommboCount()
    {
        m_headCount = 0;
        m_commboCount = 0;
        m_commboTime = m_maxCommboTime;
        m_commboText.color = new Color(1f, 1f, 1f, 0f);
        m_image.color = new Color(1f, 1f, 1f, 0f);
        m_commboProgress.color = new Color(1f, 1f, 1f, 0f);
        m_animator.enabled = false;
    }
}
