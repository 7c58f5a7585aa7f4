/*
 * Upper-body idle action; ActionManager.Awake starts it once. Starting it activates it and sets
 * UpState to E_UpIdle through ChangeStateRecover with a 0.2 recovery. Only upper-body events for
 * its role are recorded, and only while the action is active.
 */
using UnityEngine;

public class ActionUpIdle : BaseAction {
    public ActionUpIdle(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpIdle;
    }

    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
        ActionHandle();
    }

    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == m_RoleID && m_Act)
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
