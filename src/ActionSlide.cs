/*
 * Slide action. Starting it activates the action and plays a left or right slide chosen by GetDir,
 * through ChangeStateRecover with a 0.2 recovery. 0.15 seconds later SlideStateRecover sends
 * Event_Crouch for this role, so a slide hands over to crouching.
 */
using UnityEngine;

public class ActionSlide : BaseAction {

    public ActionSlide(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Slide;
    }

    public override void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }
    public override void ActionHandle()
    {
        if (GetDir() < 0)
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideLeft, false, 0.2f);
        }
        else
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideRight, false, 0.2f);
        }
        TimerUtil.In(0.15f,SlideStateRecover);
    }

    public void SlideStateRecover()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, (int)m_RoleID);
    }

    public override void Update()
    {

    }
}
