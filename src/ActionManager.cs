/*
 * Drives one role's actions from a shared event table. Awake builds one instance of each action
 * type around this object's Animator and RoleController, gives each the role ID and subscribes to
 * global events. Whole-body and upper-body events land in one queue filtered by role ID, and the
 * head of that queue is m_EventID. Each Update ticks every action and uses CheckList to see
 * whether the active actions allow the head event. If they do, ActList finds the matching
 * StateData rows, ends the current actions as each row's condition says and triggers each row's
 * end action through ActByActionID. One queued event is consumed per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManager : MonoBehaviour {
    //---------技能表------//
    List<BaseAction> m_ActionList = new List<BaseAction>();

    /// <summary>
    /// Result of the last CheckList run in Update. It is not reset each frame, so a frame with no
    /// active action keeps the previous frame's value.
    /// </summary>
    public bool m_AllowAct = true;
    //-------键盘控制-------//
    //此键盘事件仅实用本角色操作
    List<GameDefine.ActionEvent> m_EventList = new List<GameDefine.ActionEvent>();
    /// <summary>
    /// Parallel to ActionList: entry i is the StateData row index matched for ActionList[i]. Update
    /// rebuilds both lists every frame in which acting is allowed.
    /// </summary>
    List<int> ActionIndexList = new List<int>();
    List<BaseAction> ActionList = new List<BaseAction>();

    public Animator m_animator;   //动画控制器

    private ActionFire m_actFire;  
    private ActionIdle m_actIdle;
    private ActionGrendeAim m_actGrendeAim;
    private ActionGrendeFire m_actGrendeFire;
    private ActionRun m_actRun;
    private ActionSlide m_actSlide;
    private ActionCrouch m_actCrouch;
    private ActionDead m_actDead;
    private ActionReload m_actReload;
    private ActionRPGAim m_actRPGAim;
    private ActionRPGFire m_actRPGFire;
    private ActionSwap m_actSwap;
    private ActionVictory m_actVictory;
    private ActionUpIdle m_actUpIdle;
    private ActionUpEmpty m_actUpEmpty;
	private ActionCall   m_ActionCall;
    public int m_RoleID;
    public RoleController m_RoleController;
    public GameDefine.ActionEvent m_EventID;
    /// <summary>
    /// True from the moment f goes down until it goes up; while it is true, Controll sends
    /// Event_Fire every frame.
    /// </summary>
    private bool m_IsFire = false;

    /// <summary>
    /// Starts true and is set false by NO_REBORN. AniEventDieEnd reads it to choose between the
    /// reborn popup and the fail board.
    /// </summary>
    private bool m_reborn = true;

    private void Awake()
    {
        // Clears the shared game-over flag so that EventReceve stops dropping events.
        PlayerDataManager.GetInstance().m_IsGameOver = false;
        m_animator = GetComponent<Animator>();
        m_RoleController = GetComponent<RoleController>();
        m_actFire = new ActionFire(m_animator);
        m_actIdle = new ActionIdle(m_animator);
        m_actGrendeAim = new ActionGrendeAim(m_animator);
        m_actGrendeFire = new ActionGrendeFire(m_animator);
        m_actRun = new ActionRun(m_animator);
        m_actSlide = new ActionSlide(m_animator);
        m_actCrouch = new ActionCrouch(m_animator);
        m_actDead = new ActionDead(m_animator);
        m_actReload = new ActionReload(m_animator);
        m_actRPGAim = new ActionRPGAim(m_animator);
        m_actRPGFire = new ActionRPGFire(m_animator);
        m_actSwap = new ActionSwap(m_animator);
        m_actVictory = new ActionVictory(m_animator);
        m_actUpIdle = new ActionUpIdle(m_animator);
        m_actUpEmpty = new ActionUpEmpty(m_animator);
        m_ActionCall = new ActionCall(m_animator);
        // These two get the RoleController before their OnStart calls, which run ahead of the loop
        // below that assigns it to every action.
        m_actUpIdle.m_RoleController = this.m_RoleController;
        m_actIdle.m_RoleController    = this.m_RoleController;
        m_actUpIdle.OnStart();
        m_actIdle.OnStart();
        // The order of this list is the order in which Update ticks, checks and collects the
        // actions, so it decides whose table rows are handled first.
        m_ActionList.Add(m_actIdle);
        m_ActionList.Add(m_actFire);
        m_ActionList.Add(m_actGrendeAim);
        m_ActionList.Add(m_actGrendeFire);
        m_ActionList.Add(m_actRun);
        m_ActionList.Add(m_actSlide);
        m_ActionList.Add(m_actCrouch);
        m_ActionList.Add(m_actDead);
        m_ActionList.Add(m_actReload);
        m_ActionList.Add(m_actRPGAim);
        m_ActionList.Add(m_actRPGFire);
        m_ActionList.Add(m_actSwap);
        m_ActionList.Add(m_actVictory);
        m_ActionList.Add(m_actUpIdle);
        m_ActionList.Add(m_actUpEmpty);
        m_ActionList.Add(m_ActionCall);
        for (int i = 0; i < m_ActionList.Count; i++){
            // m_RoleID is copied as it stands at Awake; changing the field later does not reach
            // the actions.
            m_ActionList[i].m_RoleID = m_RoleID;
            m_ActionList[i].m_RoleController = this.m_RoleController;
        }
        RegisterAll1();
        m_reborn = true;
    }

    public void RegisterAll1()
    {
        // Both ACTIONEVENT and UPACTIONEVENT feed EventReceve, so whole-body and upper-body events
        // share one queue.
        vp_GlobalEvent<float, int>.Register(EventName.ROLEACTIONDIR, new vp_GlobalCallback<float, int>(EventSetRoleDir));
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(EventReceve));
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(EventReceve));
        vp_GlobalEvent.Register(EventName.NO_REBORN, new vp_GlobalCallback(NoReborn));
    }

    void OnDestroy()
    {
        UnregisterAll();
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].OnDestory();
        }
    }

    //---------------------------//
    private void EventSetRoleDir(float _dir,int _roleID)
    {
        // Events carrying another role's ID are ignored.
        if (_roleID == m_RoleID)
        {
            m_animator.SetFloat("Dir", _dir);
        }
    }
    //----------监听消息------//
    void UnregisterAll()
    {
        // Fresh delegates are built here. They compare equal to those passed in RegisterAll1
        // because C# delegate equality looks at target and method.
        vp_GlobalEvent<float, int>.Unregister(EventName.ROLEACTIONDIR, new vp_GlobalCallback<float, int>(EventSetRoleDir));
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(EventReceve));
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(EventReceve));
        vp_GlobalEvent.Unregister(EventName.NO_REBORN, new vp_GlobalCallback(NoReborn));
    }

    void Start()
    {
        
    }

    //-------动画回调-------//
    void AniGrenadeFireEnd()
    {
        // Sends Event_Crouch only if layer 0 is still in the FireGrenadeTree state when this
        // callback runs.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, this.m_RoleID);
        }
    }

    void AniEventAimBegin()
    {
    }

    void AniEventFireBegin()
    {
        m_animator.SetFloat("FireSpeed", 4);
    }

    void AniEventCrouchBegin()
    {
    }

	void AniEventReloadBegin()
	{

	}

	void AniEventReloadEnd()
	{

	}
	void AniAvatarCallEnd()
	{
        // After the call animation the role goes back to crouching, unless the game is over.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, this.m_RoleID);
        }
	}

    void AniEventRPGAimEnd()
    {
        // Lets ActList end the RPG aim with T_End. ActionRPGAim.ActionHandle clears this flag, and
        // Allow and No rows wait for it.
        m_actRPGAim.m_IsCanChange = true;
    }

    void AniEventRPGFireEnd()
    {

    }

    public virtual void AniEventStandEnd()
    {
    }

    public void AniGrenadeAimEnd()
    {
    }

    public virtual void AniGrenadeFire()
    {
    }

    public void GrenadeThrowOut()
    {
        // Same gate for grenade fire: until this runs, ActList's Allow and No rows stop at this
        // action.
        m_actGrendeFire.m_IsCanChange = true;
    }

    public virtual void AniEventFireEnd()
    {
    }
    public virtual void AniEventSucessEnd()
    {
        vp_GlobalEvent.Send(EventName.POPSUCESSBOARD);
    }

    private void NoReborn()
    {
        m_reborn = false;
    }

    public virtual void AniEventDieEnd()
    {
        // m_reborn is true unless NO_REBORN has arrived since Awake.
        if (m_reborn)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ReBorn, true);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
    }

    public virtual void AniEventSwapEnd()
    {
        // Ends the swap by asking for upper-body idle on the upper-body channel.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
    }

    public virtual void AniEventCrouchEnd()
    {
    }

    public virtual void AniEventThrowEnd()
    {
    }

    public virtual void ThrowGrenades()
    {
    }

    void Update()
    {
        // Keyboard input is read only by the manager whose m_RoleID is 11.
        if(m_RoleID == 11)
        {
            Controll();
        }

        //每帧调用所有技能来判断是否如何表现自己
        for (int i = 0; i < m_ActionList.Count ; i++ )
        {
            m_ActionList[i].Update();

            // Only active actions are checked. The first one whose table row forbids the head
            // event stops the check and blocks acting for the whole frame.
            if(m_ActionList[i].m_Act)
            {
                m_AllowAct = CheckList(m_ActionList[i]);
                if (m_AllowAct == false)
                {
                    break;
                }
            }
        }
        // When acting is allowed, every active action's matching rows are gathered in list order
        // and then applied together.
        if (m_AllowAct)
        {
            ActionList.Clear();
            ActionIndexList.Clear();
            //取出符合条件的技能执行表现和结束
            for (int i = 0; i < m_ActionList.Count; i++)
            {
                if (m_ActionList[i].m_Act)
                {
                    ActList(m_ActionList[i]);
                }
            }
            ActList();
        }

        //消息,如果消息队列大于0,移除第一个消息
        if (m_EventList.Count > 0)
        {
            // The head event is consumed whether or not it was acted on, so each frame handles at
            // most one event. Example: Slide and Crouch queued in one frame are handled on this
            // frame and the next, after which m_EventID becomes Event_Empty.
            m_EventList.RemoveAt(0);
            if (m_EventList.Count > 0)
            {
                m_EventID = m_EventList[0];
            }
            else
            {
                m_EventID = GameDefine.ActionEvent.Event_Empty;
            }
        }
    }

    public void EventReceve(GameDefine.ActionEvent _eventID,int _roleID)
    {
        // While the game is over, incoming events are dropped rather than queued.
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;    
        }
        if(_roleID == m_RoleID)
        {
            m_EventList.Add(_eventID);
            // m_EventID tracks the oldest queued event, not the one just added.
            m_EventID = m_EventList[0];
        }
    }
    /// <summary>
    /// Finds the first StateData row whose event is m_EventID and whose action is this action's
    /// type. It returns false only if that row's condition is C_NO, and true for any other
    /// condition or when no row matches. Example: with the head event Event_Slide and an active
    /// E_Idle whose row is C_NO, the result is false and the frame is blocked.
    /// </summary>
    public bool CheckList(BaseAction _Action)
    {
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {
            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID &&
                StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                if ((int)StateData.GetInstance().m_ConditionIDList[i] == (int)GameDefine.ConditiopnID.C_NO)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return true;
    }
    //获取可执行的表换
    public void ActList(BaseAction _Action)
    {
        // Unlike CheckList, this collects every matching row, not just the first, pairing each row
        // index with the same action.
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {
            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID &&
                StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                ActionIndexList.Add(i);
                ActionList.Add(_Action);
            }
        }
    }
    /// <summary>
    /// Applies the collected rows in order. C_NO and C_Allow end the action with T_End only if its
    /// m_IsCanChange is set; otherwise they stop this row and all later rows. C_Force and C_Break
    /// end it with T_Break, and C_Reject stops all later rows. After an end, or for a condition not
    /// listed, the row's end action from m_EndActionList is triggered. Example: a C_Break row for
    /// the active E_Idle with end action E_Slide breaks idle, then calls ActByActionID(E_Slide).
    /// </summary>
    public void ActList()
    {
        for (int i = 0; i < ActionIndexList.Count; i++)
        {
            int Index = ActionIndexList[i];
            switch (StateData.GetInstance().m_ConditionIDList[Index])
            {
                case GameDefine.ConditiopnID.C_NO:
                case GameDefine.ConditiopnID.C_Allow:
                    if (ActionList[i].m_IsCanChange)
                    {
                        ActionList[i].OnEnd(GameDefine.ActionEndType.T_End);
                    }
                    else
                    {
                        return;
                    }
                    break;
                case GameDefine.ConditiopnID.C_Force:
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);
                    break;
                case GameDefine.ConditiopnID.C_Break:
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);
                    break;
                case GameDefine.ConditiopnID.C_Reject:
                    return;
            }
            //表现
            ActByActionID(StateData.GetInstance().m_EndActionList[Index]);
        }
    }

    //通过动作类型来寻找对应的动作模块
    public void ActByActionID(GameDefine.RoleActionType _actionID)
    {
        // Every action whose type equals the ID is triggered, not only the first, and each
        // receives this manager's role ID.
        for (int j = 0; j < m_ActionList.Count ; j++ )
        {
            if(m_ActionList[j].m_ActionType == _actionID)
            {
                m_ActionList[j].EventActionReceve(_actionID,m_RoleID);
            }
        }
    }




    /// <summary>
    /// Maps keys to events for this role. Most go through ACTIONEVENT, while q (swap) and w
    /// (reload) use UPACTIONEVENT.
    /// </summary>
    public virtual void Controll()
    {
        //--------移动--------//
        //气炸
        if(Input.GetKeyDown("g"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeAim, this.m_RoleID);
        }
        else if (Input.GetKeyUp("g"))
        {

        }
        //滑铲
        if (Input.GetKeyDown("s"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Slide, this.m_RoleID);
        }
        else if(Input.GetKeyUp("s"))
        {
        }
        //开火
        if (Input.GetButtonDown("Fire1"))
        {
        }

        //扔雷
        if (Input.GetKeyDown("space"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, this.m_RoleID);
        }
        else if (Input.GetKeyUp("space"))
        {
        }
        if (Input.GetKeyDown("f"))
        {
            m_IsFire = true;
        }
        else if (Input.GetKeyUp("f"))
        {
            m_IsFire = false;
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, this.m_RoleID);
        }
        // Runs every frame while f is held, so one Event_Fire is queued per frame, matching the
        // one event Update consumes each frame.
        if(m_IsFire)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Fire, this.m_RoleID);
        }
        //RPGActAim
        if (Input.GetKeyDown("r"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGAim, this.m_RoleID);
        }
        //RPGActFire
        if (Input.GetKeyDown("t"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGFire, this.m_RoleID);
        }


        if (Input.GetKeyDown("a"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, this.m_RoleID);
        }
        else if(Input.GetKeyUp("a"))
        {
        }
        if (Input.GetKeyDown("d"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, this.m_RoleID);
        }
        if (Input.GetKeyUp("e"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, this.m_RoleID);
        }
        if (Input.GetKeyUp("q"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Swap, this.m_RoleID);
        }
        if(Input.GetKeyUp("w"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Reload, this.m_RoleID);
        }
        if(Input.GetKeyUp("v"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Victory, this.m_RoleID);
        }
        if(Input.GetKeyUp("o"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, this.m_RoleID);
        }
        if(Input.GetKeyUp("p"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Reborn, this.m_RoleID);
        }
        //----------------//
        if (Input.GetKeyDown("d"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, this.m_RoleID);
        }
        if (Input.GetKeyDown("c"))
        {
            vp_GlobalEvent<int, int>.Send(EventName.SENDGUIDEAWARD, 1, 1104040);
        }
    }
}
