/*
 * Clicking a weapon slot opens that slot's weapon page when a weapon is equipped there and
 * otherwise opens the weapon shop. Either way, it then broadcasts EXITEQUIPMODEL.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MianWeaponSwitch : MonoBehaviour, IPointerClickHandler {

    public int m_index = 0;
    protected AudioSource m_Audio;     // 按钮音效
    private void Start()
    {
        m_Audio = gameObject.GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // An m_index of 0, or any value other than 1 and 2, reads the first slot. The ID is
        // reduced by /1000 %100 -1, so 12345 gives 12 and then 11. An ID of 0 gives -1, which
        // leads to the shop.
        int index = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000 % 100 - 1;
        if (m_index == 1)
        {
            index = PlayerDataManager.GetInstance().GetSecondWeaponIDs() / 1000 % 100 - 1;
        }
        else if (m_index == 2)
        {
            index = PlayerDataManager.GetInstance().GetThirdWeaponIDs() / 1000 % 100 - 1;
        }
        if (index >= 0)
        {
            MainFunc.gotoWeapon(m_index, index);
        }
        else
        {
            MainFunc.gotoShop(GameDefine.EN_GoodType.GoodWeapen);
        }
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
    }
}
