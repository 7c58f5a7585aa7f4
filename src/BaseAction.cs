/*
 * Base for per-role actions driven by global events. The constructor subscribes four handlers, and
 * an action starts only when an ACTIONBYID event carries both its role ID and its action type.
 * OnStart then marks it active and runs ActionHandle. While it is active, ACTIONEVENT messages for
 * the same role are kept in m_EventID for subclasses to read. OnEnd clears that state and calls
 * the end or break hook. OnDestory removes the four subscriptions. Helpers map action types to
 * entries of GameDefine.G_ActionArray and set animator integers, with an optional delayed
 * StateRecover call.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class BaseAction
{
    public Animator m_animator;
    public GameDefine.RoleActionType m_ActionType;
    public GameDefine.ActionEvent    m_EventID;
    /// <summary>
    /// Every received action or event is filtered against this ID, so it must be set before the
    /// matching broadcasts arrive.
    /// </summary>
    public ObscuredInt m_RoleID = 0;
    public bool m_IsCanChange = true;
    /// <summary>
    /// True only between OnStart and OnEnd; EventReceve ignores events while it is false.
    /// </summary>
    public bool m_Act = false;
    public RoleController m_RoleController;

    /// <summary>
    /// Each instance registers its own handlers, so every live action receives every broadcast and
    /// filters by role and type itself.
    /// </summary>
    public BaseAction()
    {
        m_EventID = GameDefine.ActionEvent.Event_Empty;
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.ACTIONBYID, EventActionReceve);
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.UPACTIONBYID, EventUpActionReceve);

        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT,  EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, EventUpReceve);
    }

    public virtual void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }

    public virtual void ActionHandle()
    {

    }

    public virtual void ActionEndHandle()
    {

    }

    public virtual void ActionBreakHandle()
    {

    }

    public virtual void Update()
    {

    }

    /// <summary>
    /// Both end types reset m_Act and m_EventID first; an end type other than T_End or T_Break only
    /// resets that state and calls neither hook.
    /// </summary>
    public virtual void OnEnd(GameDefine.ActionEndType _type = GameDefine.ActionEndType.T_End)
    {
        m_Act = false;
        m_EventID = GameDefine.ActionEvent.Event_Empty;
        if (_type == GameDefine.ActionEndType.T_End)
        {
            ActionEndHandle();
        }
        else if(_type == GameDefine.ActionEndType.T_Break)
        {
            ActionBreakHandle();
        }
    }

    /// <summary>
    /// The "up" handlers do nothing here and exist for subclasses to override.
    /// </summary>
    public virtual void EventUpActionReceve(GameDefine.RoleActionType _actionID, int _roleID) { }

    /// <summary>
    /// Starts only when the role ID and the action type both match, so actions of other roles or
    /// types on the same channel are ignored.
    /// </summary>
    public virtual void EventActionReceve(GameDefine.RoleActionType _actionID, int _roleID)
    {
        if(_roleID == m_RoleID && m_ActionType == _actionID)
        {
            OnStart();
        }
    }

    public virtual void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID) { }

    /// <summary>
    /// Events that arrive while the action is inactive are dropped, and a later event overwrites an
    /// earlier unread one.
    /// </summary>
    public virtual void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if(_roleID == m_RoleID && m_Act)
        {
            m_EventID = _eventID;
        }
    }

    public void OnDestory()
    {
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Unregister(EventName.ACTIONBYID, EventActionReceve);
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Unregister(EventName.UPACTIONBYID, EventUpActionReceve);

        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, EventUpReceve);
    }

    /// <summary>
    /// Writes the numeric value of _state into animator integer _name. With _isRecover, it also
    /// schedules StateRecover after _delay seconds (0.2 by default), passing the parameter name as
    /// the argument; the base StateRecover does nothing.
    /// </summary>
    public void ChangeStateRecover(string _name, GameDefine.RoleActionType _state, bool _isRecover = false, float _delay = 0.2f)
    {
        if(_isRecover)
        {
            m_animator.SetInteger(_name, (int)_state);
            TimerUtil.In(_delay, StateRecover,_name);
        }
        else
        {
            m_animator.SetInteger(_name, (int)_state);
        }
    }

    public virtual void StateRecover(object _value)
    {

    }

    /// <summary>
    /// Converts the action type to an index into GameDefine.G_ActionArray. Types not listed keep
    /// index 0 and resolve to the same entry as E_Fire. E_Vectory maps to 15, between E_RPG_Fire
    /// and E_Dead, so indices do not follow case order.
    /// </summary>
    public string GetActionString(GameDefine.RoleActionType _type)
    {
        int _index = 0;
        switch (_type)
        {
            case GameDefine.RoleActionType.E_Fire:
                _index = 0;
                break;
            case GameDefine.RoleActionType.E_Idle:
                _index = 1;
                break;
            case GameDefine.RoleActionType.E_Run:
                _index = 2;
                break;
            case GameDefine.RoleActionType.E_RunRight:
                _index = 3;
                break;
            case GameDefine.RoleActionType.E_RunLeft:
                _index = 4;
                break;
            case GameDefine.RoleActionType.E_Slide:
                _index = 5;
                break;
            case GameDefine.RoleActionType.E_SlideLeft:
                _index = 6;
                break;
            case GameDefine.RoleActionType.E_SlideRight:
                _index = 7;
                break;
            case GameDefine.RoleActionType.E_Crouch:
                _index = 8;
                break;
            case GameDefine.RoleActionType.E_CrouchLeft:
                _index = 9;
                break;
            case GameDefine.RoleActionType.E_CrouchRight:
                _index = 10;
                break;
            case GameDefine.RoleActionType.E_GrenadesAim:
                _index = 11;
                break;
            case GameDefine.RoleActionType.E_GrenadesFire:
                _index = 12;
                break;
            case GameDefine.RoleActionType.E_RPG_Aim:
                _index = 13;
                break;
            case GameDefine.RoleActionType.E_RPG_Fire:
                _index = 14;
                break;
            case GameDefine.RoleActionType.E_Dead:
                _index = 16;
                break;
            case GameDefine.RoleActionType.E_UpIdle:
                _index = 17;
                break;
            case GameDefine.RoleActionType.E_SwapWeapon:
                _index = 18;
                break;
            case GameDefine.RoleActionType.E_Reload:
                _index = 19;
                break;
            case GameDefine.RoleActionType.E_Vectory:
                _index = 15;
                break;
        }
        return GameDefine.G_ActionArray[_index];
    }

    /// <summary>
    /// Reduces the animator's "Dir" float to a sign: negative gives -1, and zero or positive gives
    /// 1.
    /// </summary>
    public float GetDir()
    {
        if(m_animator.GetFloat("Dir") < 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
