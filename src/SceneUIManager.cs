/*
 * Locks battle controls whose tutorial levels have not been completed yet and unlocks some of them
 * when tutorial conditions are met. Start finds each control by its child path under this
 * transform. For every tutorial level whose saved status is below 2, it calls
 * SetButtonStatus(false) on that level's controls. unLockUIButton turns the joystick, fire, crouch
 * or add-bullet control back on for condition codes 6 to 9.
 */
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class SceneUIManager : MonoBehaviour 
{


	private Transform m_joystick;
	private Transform m_addBulletButton;
	private Transform m_fireButton;
	private Transform m_crouchButton;
    private Transform m_itemRpg;
    private Transform m_itemGrenade;
    private Transform m_itemAddHp;
	private Transform m_leftDirection;
	private Transform m_rightDirection;
    private Transform m_wpChange;

    void Start()
    {
        // The Joystick component sits on this transform itself, not on a child.
        m_joystick = transform;
        m_addBulletButton = transform.Find("addBulletButton");
        m_fireButton = transform.Find("fireButton");
        m_crouchButton = transform.Find("crouchButton");
        m_itemRpg = transform.Find("itemManager/item_1");
        m_itemGrenade = transform.Find("itemManager/item_2");
        m_itemAddHp = transform.Find("itemManager/item_3");
        m_leftDirection = transform.Find("leftDirection");
        m_rightDirection = transform.Find("rightDirection");
        m_wpChange = transform.Find("wp_change/wp_change_button");


        // A saved status below 2 counts as not completed; level 1 gates the four basic controls.
        if (SaveManager.Instance.loadLevelStatusForLevel(1) < 2)
        {
            m_joystick.GetComponent<Joystick>().SetButtonStatus(false);
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(false);
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(false);
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(false);

        }
        // Level 2 gates both side-step buttons.
        if (SaveManager.Instance.loadLevelStatusForLevel(2) < 2)
        {
            m_leftDirection.GetComponent<LeftDirectionButtonPress>().SetButtonStatus(false);
            m_rightDirection.GetComponent<RightDirectionButtonPress>().SetButtonStatus(false);
        }

        // Level 3 gates the grenade slot, item_2.
        if (SaveManager.Instance.loadLevelStatusForLevel(3) < 2)
        {
            m_itemGrenade.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }

        // Level 6 gates weapon switching.
        if (SaveManager.Instance.loadLevelStatusForLevel(6) < 2)
        {
            m_wpChange.GetComponent<ChangeWeapon>().SetButtonStatus(false);
        }
        // Level 7 gates item_1, which also uses the ThrowGrenades component.
        if (SaveManager.Instance.loadLevelStatusForLevel(7) < 2)
        {
            m_itemRpg.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }
        // Level 8 gates the heal item.
        if (SaveManager.Instance.loadLevelStatusForLevel(8) < 2)
        {
            m_itemAddHp.GetComponent<AddHpButton>().SetButtonStatus(false);
        }
    }


    /// <summary>
    /// Only codes 6, 7, 8 and 9 do anything; directions and items are never unlocked here.
    /// </summary>
    public void unLockUIButton(int finishConditions)	//按钮解锁
    {
        if (finishConditions == 6)
        {
            m_joystick.gameObject.GetComponent<Joystick>().SetButtonStatus(true);
        }
        if (finishConditions == 7) //解锁射击按钮
        {
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(true);
        }
        if (finishConditions == 8)
        {
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(true);
        }
        if (finishConditions == 9) //解锁加子弹
        {
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
        }
    }

   
}
