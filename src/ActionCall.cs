/*
 * Avatar-skill action: ActionHandle sets the animator state, broadcasts the skill event and a
 * guide-finish event, then has the role controller add shock, move the camera to third person,
 * show the sniper aim cross and block firing.
 */
using UnityEngine;

public class ActionCall : BaseAction
{

    public ActionCall(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_AvatarSkill;
    }

    public override void ActionHandle()
    {
        m_animator.SetInteger("State", 102);
        vp_GlobalEvent.Send("SkillAct");
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 52);
        m_RoleController.AddShock();
        m_RoleController.CameraMoveThird();
        m_RoleController.ShowSniperAimCross();
        // Neither ActionEndHandle nor ActionBreakHandle in this class sets m_IsCanFire back to
        // true, so firing stays blocked until other code restores it.
        m_RoleController.m_IsCanFire = false;
    }

    private void ForceCrouch()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, (int)m_RoleID);
    }

    public override void ActionEndHandle()
    {

    }

    public override void ActionBreakHandle()
    {
        //each action has different need ,not the same,so or not excute base.ActionBreakHandle
    }
}
