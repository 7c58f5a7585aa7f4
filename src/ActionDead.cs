/*
 * Death action: sets the animator state to the integer value of E_Dead and runs the controller's
 * death handling; ending the action calls Resurgence on the controller.
 */
using UnityEngine;

public class ActionDead : BaseAction
{

    public ActionDead(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Dead;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.DeadHandle();
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        m_RoleController.Resurgence();
    }
}
