/*
 * Handles the weapon-type tabs. A press selects a type in WeaponDataManager and broadcasts refresh
 * events. Each tab shows a red mark when its type has an upgrade available, though the last type
 * never shows one. One tab instead fades in and out a "not open" image. A highlight image shared
 * by all tabs is moved above the tab whose type is current whenever WEAPONTYPECHANGE fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponchangeType : MonoBehaviour, IPointerDownHandler
{
	protected AudioSource m_Audio;
	bool m_showNoOpen=false;
	float m_imageAlpha=1f;
	Image m_noOpenGun;

    /// <summary>
    /// Static so that every tab shares the single highlight image found by the ImageWep1 tab. Tabs
    /// whose Awake runs before that one still see it later, because they only read it when moving
    /// it.
    /// </summary>
    private static GameObject m_imageLight;
    public int m_typeId;

    private GameObject m_redState;
	void Awake () {

		m_Audio = this.transform.gameObject.GetComponent<AudioSource>();
        if (gameObject.name.Equals("ImageWep1"))
        {
            m_imageLight = GameObject.Find("ImageWep11");
        }
		else if(gameObject.name.Equals("ImageWep2")){
			m_noOpenGun =GameObject.Find("ImageSniperGun").GetComponent<Image>();
			m_noOpenGun.enabled=false;
		}
		else if(gameObject.name.Equals("ImageWep3")){
			m_noOpenGun =GameObject.Find("ImageSanDangGun").GetComponent<Image>();
			m_noOpenGun.enabled=false;
		}
		else if(gameObject.name.Equals("ImageWep4")){
			m_noOpenGun =GameObject.Find("ImageMachineGun").GetComponent<Image>();
			m_noOpenGun.enabled=false;
		}
        m_redState = transform.Find("UpIdentify").gameObject;

        // Registered in Awake and removed in OnDestroy, not in OnEnable and OnDisable, so the
        // highlight keeps following type changes while a tab is inactive.
        vp_GlobalEvent.Register(EventName.WEAPONTYPECHANGE, isOnLight);
    }

	void Start () {

    }

    private void OnEnable()
    {
        m_Audio.clip = null;
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnChange);
        OnChange();
    }

    private void OnDisable()
    {
        m_Audio.clip = null;
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnChange);
    }

    private void OnChange()
    {
        // The last type index never shows the red upgrade mark.
        if (m_typeId != WeaponDataManager.WEAPON_TYPE_NUM - 1)
        {
            if (WeaponDataManager.instance.IsWeaponTypeUp(m_typeId))
            {
                m_redState.SetActive(true);
            }
            else
            {
                m_redState.SetActive(false);
            }
        }
        else {
            m_redState.SetActive(false);
        } 
    }

	void Update ()
	{
		if(m_showNoOpen)
		{
			// Fades by 0.01 per frame, so a full fade from alpha 1 takes about 100 frames and then
			// disables the image.
			m_imageAlpha-=0.01f;
			m_noOpenGun.color = new Color(255,255,255,m_imageAlpha);
			if (m_imageAlpha<=0)
			{
				m_showNoOpen=false;
				m_imageAlpha=255;
				m_noOpenGun.enabled=false;
			}
		}
	}
	public void OnPointerDown (PointerEventData eventData) {
		// ImageWep0 and ImageWep1 both select type 0 and differ only in the m_showAllWeapon flag.
		if (gameObject.name.Equals("ImageWep0"))
        {
            WeaponDataManager.instance.m_showAllWeapon = true;
            WeaponDataManager.instance.weponChangeType(0);
        }
        else if (gameObject.name.Equals("ImageWep1"))
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(0);
        }
        else if (gameObject.name.Equals("ImageWep2"))
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(1);
        }
        else if (gameObject.name.Equals("ImageWep3"))
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(2);
        }
        else if (gameObject.name.Equals("ImageWep4"))
        {
			// This tab does not change the weapon type. It only restarts the fade of its "not
			// open" image at full opacity.
			m_showNoOpen=true;
			m_imageAlpha=1;
			m_noOpenGun.color = new Color(255,255,255,1);
			m_noOpenGun.enabled=true;
        }

        if(m_Audio != null)
        {
            m_Audio.loop = false;
            m_Audio.Play();
        }

		AudioMusicManager.PlayEffectByID("UI_button",m_Audio);
        // The refresh events are sent for every tab, including ImageWep4, which changes no type.
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent.Send(EventName.WEAPONLEFTRIGHT);
	}

    public void isOnLight()
    {
        if (WeaponDataManager.instance.m_currentWeaponType == m_typeId)
        {
            if (m_imageLight != null)
            {
                m_imageLight.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, 8, 0);
            }
        }
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONTYPECHANGE, isOnLight);
    }
}
