/*
 * Run action. It picks the movement side from RoleController.m_DirMove: positive moves right, zero
 * or negative moves left. It then picks the animation separately from GetDir: negative plays
 * E_RunRight and sends UILEFTMOVE, otherwise it plays E_Run and sends UIRIGHTMOVE. Finally it
 * sends AGENTMOVE, switches to the third-person camera and calls RunByDirection.
 */
using UnityEngine;

public class ActionRun : BaseAction {

    public ActionRun(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Run;
    }

    public override void ActionHandle()
    {
        //修改当前行动的方向来控制角色的行进方向
        if (m_RoleController.m_DirMove > 0)
        {
            m_RoleController.RightMoveAct();
        }
        else
        {
            m_RoleController.LeftMoveAct();
        }
        if (GetDir() < 0)
        {
            m_animator.SetInteger("State", (int)GameDefine.RoleActionType.E_RunRight);
            vp_GlobalEvent.Send(EventName.UILEFTMOVE);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.UIRIGHTMOVE);
            m_animator.SetInteger("State", (int)GameDefine.RoleActionType.E_Run);
        }
        vp_GlobalEvent.Send(EventName.AGENTMOVE);
        m_RoleController.CameraMoveThird();
        m_RoleController.RunByDirection();
    }

    public override void Update()
    {
        
    }
}
