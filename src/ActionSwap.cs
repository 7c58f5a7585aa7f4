/*
 * Upper-body weapon swap. OnStart activates the action and sets UpState to the swap type through
 * ChangeStateRecover with a 0.2 recovery, then swaps the weapon and tells the UI. StateRecover
 * requests UpIdle for this role. Only upper-body events are recorded, and only while the action is
 * active. Ending calls SwapWeaponEnd, while a break does nothing.
 */
using UnityEngine;

public class ActionSwap : BaseAction {

    public ActionSwap(Animator _animator)
    {
        this.m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SwapWeapon;
    }

    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, true, 0.2f);
        ActionHandle();
    }

    public override void ActionHandle()
    {
        m_RoleController.SwapWeapon();
        vp_GlobalEvent.Send(EventName.UICHANGEWEAPON);
    }

    public override void StateRecover(object _value)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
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

    public override void ActionEndHandle()
    {
        m_RoleController.SwapWeaponEnd();
    }

    public override void ActionBreakHandle()
    {

    }
}
