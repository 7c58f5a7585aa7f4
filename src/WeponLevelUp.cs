/*
 * Keeps the weapon level-up effect hidden. Start caches the AudioSource and hides the effect if
 * one is assigned, OnEnable hides it on every enable, and clicks have no action.
 */
using UnityEngine;

public class WeponLevelUp : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    protected AudioSource m_Audio;

    public GameObject m_effectWeaponLevelUp;

    void Start()
    {
        m_Audio = transform.gameObject.GetComponent<AudioSource>();
        if (m_effectWeaponLevelUp != null)
        {
            m_effectWeaponLevelUp.SetActive(false);
        }
    }

    private void OnEnable()
    {
        m_effectWeaponLevelUp.SetActive(false);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {

    }
}
