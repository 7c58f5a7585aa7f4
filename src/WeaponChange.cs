/*
 * Drives the left or right arrow beside the weapon list. The GameObject's name, "ButtonWpLeft" or
 * "ButtonWpRight", decides which way a click moves the selection. The arrow dims when it stands at
 * its end of the list. After each step it broadcasts WEAPONLEFTRIGHT, so both arrows recheck their
 * ends, and WEAPONUIREFRESH, so the detail screen redraws.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class WeaponChange : MonoBehaviour
{

	protected AudioSource m_Audio;
    private Image m_arrowImage;
    private Button m_changButton;
    private Color m_activeColor;
    private Color m_disableColor;

    void Awake()
    {
		m_Audio = GetComponent<AudioSource> ();
        m_arrowImage = GetComponent<Image>();
        m_changButton = GetComponent<Button>();
        m_activeColor = new Color(255, 255, 255, 1);
        // Alpha of about 0.27 dims an arrow that cannot move further.
        m_disableColor = new Color(255, 255, 255, 0.274509819f);

    }

    private void OnEnable()
    {
        CheckLeftOrRight();
        m_changButton.onClick.AddListener(OnPointerClick);
        vp_GlobalEvent.Register(EventName.WEAPONLEFTRIGHT, CheckLeftOrRight);
    }

    private void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONLEFTRIGHT, CheckLeftOrRight);
        m_changButton.onClick.RemoveAllListeners();
    }


    private void CheckLeftOrRight()
    {
        int uiIndex = WeaponDataManager.instance.m_currentUiWeapon;
        // Resets to the active color first, so an arrow dimmed at one end becomes bright again
        // once the index moves away.
        m_arrowImage.color = m_activeColor;

        if (uiIndex == 0 && gameObject.name.Equals("ButtonWpLeft"))
        {
            m_arrowImage.color = m_disableColor;
        }

        if (uiIndex == WeaponDataManager.WEAPONNUM-1 && gameObject.name.Equals("ButtonWpRight"))
        {
            m_arrowImage.color = m_disableColor;
        }
    }

    public void OnPointerClick()
    {

        if (gameObject.name.Equals("ButtonWpLeft"))
        {
            WeaponDataManager.instance.weponChange(-1);
        }
        else if (gameObject.name.Equals("ButtonWpRight"))
        {
            WeaponDataManager.instance.weponChange(1);
        }

        vp_GlobalEvent.Send(EventName.WEAPONLEFTRIGHT);
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
		if(m_Audio != null)
        {
            m_Audio.loop = false;
            m_Audio.Play();
        }
		AudioMusicManager.PlayEffectByID("UI_button",m_Audio);
    }
}
