/*
 * Upper-body action of type E_UpEnable. Starting it activates it and sets UpState through
 * ChangeStateRecover with a 0.2 recovery. It records upper-body events for its role while active
 * and ignores whole-body events.
 */
using UnityEngine;

public class ActionUpEmpty : BaseAction {

    public ActionUpEmpty(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpEnable;
    }

    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
        ActionHandle();
    }

    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if(_roleID == m_RoleID && m_Act)
        {
            m_EventID = _eventID;
        }
    }
    public override void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
    }

    public override void Update()
    {
    }
}
