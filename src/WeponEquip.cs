/*
 * Click handler that asks WeaponDataManager to equip the shown weapon and plays the button sound
 * only when equipping succeeds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 武器信息界面
/// </summary>
public class WeponEquip : MonoBehaviour, IPointerClickHandler
{
    protected AudioSource m_Audio;

    void Start()
    {
        m_Audio = this.gameObject.GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        if (WeaponDataManager.instance.weponEquip())
        {
            AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0f, false);
        }
    }
}
