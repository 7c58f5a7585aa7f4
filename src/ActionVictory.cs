/*
 * Victory action: sets the animator State to its type, switches to the third-person camera and
 * re-equips the current weapon through ChangeWeaponByCurID.
 */
using UnityEngine;

public class ActionVictory : BaseAction {
    public ActionVictory(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Vectory;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.CameraMoveThird();
        m_RoleController.ChangeWeaponByCurID();
    }

    public override void Update()
    {

    }

}
