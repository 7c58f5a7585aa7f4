/*
 * A purchase-success popup that drives guide steps: it starts step 40 on Start, and on close
 * finishes 33 and starts 41.
 */
using UnityEngine;

public class SuccessBuyBorad : MonoBehaviour
{
    Animation m_anim;

    private void Awake()
    {
        m_anim = transform.Find("PanelBg").GetComponent<Animation>();
        // With timeScale at 0, the panel's animation is switched off.
        if (Time.timeScale == 0)
        {
            m_anim.enabled = false;
        }
    }

    private void Start()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START", 40);
    }

    private void Update()
    {
    }

    public void RemoveSelf()
    {
        DestroyImmediate(transform.parent.gameObject);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 33);
        vp_GlobalEvent<int>.Send("GUIDE_START", 41);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
