/*
 * Blinks a hurt overlay image. It blinks continuously while HP is below 30, and also for 0.5
 * seconds after each PLAYER_HURT event. FixedUpdate chooses between blinking and hiding. Each
 * blink fades between alpha 1 and 0 over 0.25 seconds, reversing when an end is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHurtEffect : MonoBehaviour
{
    private bool isPlayHurt;
    private Image m_sprite;
    private bool m_isShow;
    private float updateTime;
    private bool m_isShowEffect = false;
    HPProgressUpdate m_progressScript;
    void Awake()
    {
        vp_GlobalEvent.Register(EventName.PLAYER_HURT, ShowEffectSingle);
    }
    void Start()
    {
        m_sprite = transform.GetComponent<Image>();
        m_progressScript = GameObject.Find("hpProgress").GetComponent<HPProgressUpdate>();
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYER_HURT, ShowEffectSingle);
    }
    void FixedUpdate()
    {
        if (m_progressScript.GetHpPercent() < 30 || m_isShowEffect)
        {
            showHurtEffect();
        }
        else
        {
            cancelShowEffect();
            // When neither condition holds, the overlay is forced fully transparent.
            m_sprite.color = new Color(1, 1, 1, 0);
        }
    }
    public void ShowEffectSingle()
    {
        // Further hurt events inside the 0.5-second window are ignored rather than extending it.
        if (m_isShowEffect == false)
        {
            m_isShowEffect = true;
            m_sprite.color = new Color(1, 1, 1, 1);
            Invoke("cancelShowEffect", 0.5f);
        }
    }

    void cancelShowEffect()
    {
        m_isShowEffect = false;
    }

    void showHurtEffect()
    {
        // The fade reverses only when alpha lands exactly on 1 or 0, which Lerp reaches because it
        // clamps t at 1 after 0.25 seconds. With a 0.02 fixed step, that takes 13 steps.
        if (m_sprite.color.a == 1)
        {
            m_isShow = false;
            updateTime = 0;
        }
        else if (m_sprite.color.a == 0)
        {
            m_isShow = true;
            updateTime = 0;
        }

        if (!m_isShow)
        {
            updateTime += Time.deltaTime;
            m_sprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 0.25f));
        }
        else
        {
            updateTime += Time.deltaTime;
            m_sprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 0.25f));
        }
    }
}
