/*
 * Crouch action: picks one of two animator states by direction, moves the camera to third person,
 * shows the sniper cross, blocks firing and notifies the UI; ending or breaking the action lets
 * the role fire again 0.2 seconds later.
 */
using UnityEngine;

public class ActionCrouch : BaseAction
{

    public ActionCrouch(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Crouch;
    }

    public override void ActionHandle()
    {
        // A negative GetDir selects state 32, and zero or a positive value selects 31.
        if (GetDir() < 0)
        {
            m_animator.SetInteger("State", 32);
        }
        else
        {
            m_animator.SetInteger("State", 31);
        }
        m_RoleController.CameraMoveThird();
        m_RoleController.ShowSniperAimCross();
        m_RoleController.m_IsCanFire = false;
        vp_GlobalEvent.Send(EventName.UICROUCH);
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {

        TimerUtil.In(0.2f, FireRecover);
    }

    public override void ActionBreakHandle()
    {
        TimerUtil.In(0.2f, FireRecover);
        //each action has different need ,not the same,so or not excute base.ActionBreakHandle
    }

    private void FireRecover()
    {
        m_RoleController.m_IsCanFire = true;
    }
}
