/*
 * Slides two UI panels, PanelPresent and PanelBtm, out of view and back with DOTween, and forwards
 * weapon-selection animations to a SelectModeUI child. Awake records each panel's resting anchored
 * position as the return target, so it must run before any public method. Exits move the present
 * panel to an x of minus its width and the bottom menu to a y of minus its height. Resets snap the
 * panels to the opposite start and tween them home.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationPosition : MonoBehaviour {

    /// <summary>
    /// Seconds for every tween here; both panels share it, so their tweens finish together.
    /// </summary>
    public float duration;
    private RectTransform m_weapon_1;
    private Vector3 m_posWeapon_1;
    private RectTransform m_weapon_2;
    private Vector3 m_posWeapon_2;
    private RectTransform m_weapon_3;
    private Vector3 m_posWeapon_3;
    private RectTransform m_present;
    private Vector3 m_posPresent;
    private RectTransform m_btmMenu;
    private Vector3 m_posBtmMenu;
    private SelectModeUI m_selectMode;

    void Awake()
    {
        m_present = transform.Find("PanelPresent") as RectTransform;
        m_posPresent = m_present.anchoredPosition3D;

        m_btmMenu = transform.Find("PanelBtm") as RectTransform;
        m_posBtmMenu = m_btmMenu.anchoredPosition3D;

        m_selectMode = transform.Find("SelectMode").
            GetComponent<SelectModeUI>();
    }


    public void Reset()
    {
        // The start spot is absolute, not relative to the resting position: a 200-high menu starts
        // at y −200.
        m_btmMenu.anchoredPosition3D = new Vector3(m_posBtmMenu.x,
            -m_btmMenu.sizeDelta.y, m_posBtmMenu.z);
        m_btmMenu.DOAnchorPos3D(m_posBtmMenu, duration);

        // The present panel starts at plus its width, e.g. x 600 for a 600-wide panel, and the
        // exits send it to −600.
        m_present.anchoredPosition3D = new Vector3(m_present.sizeDelta.x,
            m_posPresent.y, m_posPresent.z);
        m_present.DOAnchorPos3D(m_posPresent, duration);

    }

    public void Play(TweenCallback action = null)
    {
        m_selectMode.PlayExitAnimation(null);

        m_present.DOAnchorPos3D(new Vector3(-m_present.sizeDelta.x,
            m_posPresent.y, m_posPresent.z), duration);

        // Only the bottom-menu tween gets the callback; with equal durations, it marks the end of
        // both exits.
        if (action != null)
            m_btmMenu.DOAnchorPos3D(new Vector3(m_posBtmMenu.x,
                -m_btmMenu.sizeDelta.y, m_posBtmMenu.z), duration).
                OnComplete(action);
        else
            m_btmMenu.DOAnchorPos3D(new Vector3(m_posBtmMenu.x,
                -m_btmMenu.sizeDelta.y, m_posBtmMenu.z), duration);

    }

    public void PlayWeaponAnim()
    {
        m_selectMode.PlayExitAnimation(null);
    }

    public void ResetWeaponAnim()
    {
        m_selectMode.PlayEnterAnimation();
    }

    public void PlayButtomAnim(TweenCallback action = null)
    {
        m_present.DOAnchorPos3D(new Vector3(-m_present.sizeDelta.x,
            m_posPresent.y, m_posPresent.z), duration);

        if (action != null)
            m_btmMenu.DOAnchorPos3D(new Vector3(m_posBtmMenu.x,
                -m_btmMenu.sizeDelta.y, m_posBtmMenu.z), duration).
                OnComplete(action);
        else
            m_btmMenu.DOAnchorPos3D(new Vector3(m_posBtmMenu.x,
                -m_btmMenu.sizeDelta.y, m_posBtmMenu.z), duration);
    }

    public void RestButtomAnim()
    {
        m_present.anchoredPosition3D = new Vector3(m_present.sizeDelta.x,
            m_posPresent.y, m_posPresent.z);
        m_present.DOAnchorPos3D(m_posPresent, duration);

        m_btmMenu.anchoredPosition3D = new Vector3(m_posBtmMenu.x,
                -m_btmMenu.sizeDelta.y, m_posBtmMenu.z);
        m_btmMenu.DOAnchorPos3D(m_posBtmMenu, duration);
    }
}
