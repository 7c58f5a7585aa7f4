/*
 * Upper-body reload action. ActionHandle asks RoleController.Reload for a count and plays a
 * directional reload on UpState through ChangeStateRecover. StateRecover then calls CheckReload,
 * which requests UpIdle and resets the reload timer. Ending or breaking requests UpIdle, cancels
 * StateRecover timers and re-arms the one-shot UI bullet event.
 */
using UnityEngine;

public class ActionReload : BaseAction {
    /// <summary>
    /// Value last returned by RoleController.Reload: -1 until the first reload, and 0 after an end
    /// or break.
    /// </summary>
    float m_ReloadCount = 0;        //上限的换弹数量
    /// <summary>
    /// Seconds left before Update starts requesting UpIdle; ActionHandle resets it to 5.
    /// </summary>
    float m_timeCount;              //换弹时间的延迟切换动画 
    AnimatorStateInfo m_aniInfo;    //获取换弹的的动画信息
    bool m_IsActUI = true;

    /// <summary>
    /// Recovery delay passed to ChangeStateRecover: 2 after a positive reload count, else 1.
    /// </summary>
    float m_RecoverTime = 1;
    public ActionReload(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Reload;
        m_timeCount = 5.0f;
        m_ReloadCount = -1;
    }

    public override void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }

    public override void ActionHandle()
    {
        m_ReloadCount = m_RoleController.Reload();
        // Example: if Reload returns 3, recovery waits 2; if it returns 0 or a negative count,
        // recovery waits 1.
        if (m_ReloadCount > 0)
        {
            m_RecoverTime = 2f;
        }
        else
        {
            m_RecoverTime = 1f;
        }
        // A negative direction picks ReloadRight; any other value picks ReloadLeft.
        if (GetDir() < 0)
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadRight, true, m_RecoverTime);
        }
        else
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadLeft, true, m_RecoverTime);
        }
        m_timeCount = 5.0f;
        // m_IsActUI limits UIADDBULLET to one send until CheckReload, an end or a break sets it
        // true again.
        if (m_IsActUI)
        {
            vp_GlobalEvent<int>.Send(EventName.UIADDBULLET, m_RoleController.m_ReloadType);
            m_IsActUI = false;
        }
    }

    public override void StateRecover(object _value)
    {
        CheckReload();
    }

    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        // Only upper-body events for this role are recorded, and only while the action is active.
        // EventReceve is empty, so whole-body events are ignored.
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
        if(m_Act)
        {
            //过一段时间直接回复成Idle状态
            m_timeCount -= Time.deltaTime;
            // m_timeCount is not reset here, so once it drops below zero, UpIdle is sent every
            // frame while the action is active.
            if (m_timeCount < 0)
            {
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
            }
        }

        m_aniInfo = m_animator.GetCurrentAnimatorStateInfo(1);
        if(m_aniInfo.IsName("ReloadRight") || m_aniInfo.IsName("ReloadLeft"))
        {
            if (m_animator.GetInteger("UpState") != (int)GameDefine.RoleActionType.E_UpIdle)
            {
                if (m_animator.GetInteger("UpState") == (int)GameDefine.RoleActionType.E_UpEnable)
                {
                    
                }
            }
        }
    }

    public void CheckReload()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        m_RoleController.ReloadTimeReset();
        m_IsActUI = true;
    }

    public override void ActionEndHandle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        // Cancels TimerUtil timers under the name StateRecover.
        TimerUtil.CancelAll("StateRecover");
        m_ReloadCount = 0;
        m_IsActUI = true;
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        TimerUtil.CancelAll("StateRecover");
        m_ReloadCount = 0;
        m_IsActUI = true;
    }
}
