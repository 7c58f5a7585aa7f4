/*
 * Switches the weapon compare mode when pressed. The object's name picks the mode: "ButtonMaxComp"
 * selects max and "ButtonLevelComp" selects level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//mian界面比较完成等级，最高等级两种模式
public class WeaponCompare : MonoBehaviour, IPointerDownHandler
{
	public string m_objName="";

    void Start()
    {
        // Overwrites any value set in the inspector with the object's actual name.
        m_objName = gameObject.name;
    }
    public void OnPointerDown (PointerEventData eventData)
	{
        AudioMusicManager.PlayEffectByID("UI_button");

		if (m_objName.Equals("ButtonMaxComp"))
		{
			WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPAREMAX);		
		}
		else if (m_objName.Equals("ButtonLevelComp"))
		{
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPARELEVEL);			
		}
	}
}
