/*
 * RPG firing action: on trigger it sets the animator State and calls RPGFire. Ending and breaking
 * both destroy the RPG and switch back to the current weapon; only a break also sends RPG_GIVEUP.
 */
using UnityEngine;

public class ActionRPGFire : BaseAction {
    public ActionRPGFire(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Fire;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.RPGFire();
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
    }
}
