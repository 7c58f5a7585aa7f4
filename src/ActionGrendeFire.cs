/*
 * Grenade-throw action: plays the throw state and fires the grenade; ending it re-equips the
 * current weapon, and breaking it also broadcasts the give-up event and re-equips.
 */
using UnityEngine;

public class ActionGrendeFire : BaseAction
{


    public ActionGrendeFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_GrenadesFire;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.GrenadeFire();
        m_IsCanChange = false;
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;

    }

    public override void ActionBreakHandle()
    {
        // ActionHandle clears m_IsCanChange, so held grenades are destroyed on a break unless
        // other code set the flag true in between.
        if (!m_IsCanChange)
        {
            m_RoleController.DestoryGrenades();
        }
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
        //each action has different need ,not the same,so or not excute  
    }
}
