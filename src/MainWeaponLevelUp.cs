/*
 * On click, reports guide step 35 as finished, works out the weapon type of loadout slot m_index,
 * opens the weapon view on it, and then sends EXITEQUIPMODEL.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainWeaponLevelUp : MonoBehaviour,IPointerClickHandler
{
    public int m_index;
    protected AudioSource m_Audio;

	void Start ()
    {
        m_Audio = gameObject.GetComponent<AudioSource>();
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 35);//weapon
        // Type index is id / 1000 % 100 − 1, for example 1103005 → 1103 → 3 → 2. An empty slot
        // gives −1, so gotoWeapon is skipped.
        int tp = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000 % 100 - 1;
        if (m_index == 1)
        {
            tp = PlayerDataManager.GetInstance().GetSecondWeaponIDs() / 1000 % 100 - 1;
        }
        else if (m_index == 2)
        {
            tp = PlayerDataManager.GetInstance().GetThirdWeaponIDs() / 1000 % 100 - 1;
        }
        if(tp >= 0)
        {
            MainFunc.gotoWeapon(m_index, tp);
        }
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
    }
}
