/*
 * Drives a character's Animator through two integer parameters, "State" for body states and
 * "UpState" for upper-body actions, and relays some animation events. Awake caches the transform
 * and PlayerData and calls the virtual RegisterAll; OnDestroy calls UnregisterAll, so subclasses
 * register their events there. Start caches the Animator and sets layer 1 to full weight. Each
 * Role* method writes a GameDefine.RoleActionType value; swap and reload write UpState, and
 * RecoverState sets it back to 0 after about 0.15 s. Update calls the virtual Controll every
 * frame, and its base version maps keys to these actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SDK;
using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;


public class RoleBehave : MonoBehaviour {
    //管理角色动作
    public PlayerData RoleData;
    public Transform m_transform;
    public Vector3 m_targetPosition;
    /// <summary>
    /// A negative value picks the left variants of run, slide and crouch; zero or positive picks
    /// the right ones. This class never assigns it, so the default 0 means right.
    /// </summary>
    protected float runDir;
    protected Animator m_animator;


    public bool m_IsChangeCover; //是否切掩盖

    public int m_RoleID;

    public bool m_IsDead;
    public bool m_IsShoot;
    public bool m_IsArrived;
    public AnimationClip newClip;


    /// <summary>
    /// These strings must match the parameter names in the Animator controller.
    /// </summary>
    protected string Behave_state = "State";
    protected string behave_Upstate = "UpState";


    public virtual void RegisterAll() { }
    public virtual void UnregisterAll() { }

    void Awake()
    {
        m_transform = transform;
        // A PlayerData set in the inspector is kept; the lookup runs only when the field is empty.
        if (RoleData == null)
        {
            RoleData = m_transform.GetComponent<PlayerData>();
        }
        // Runs before Start, so an event handled before Start would find m_animator still null.
        RegisterAll();
    }
    void OnDestroy()
    {
        UnregisterAll();
    }
	// Use this for initialization
	void Start () {
        
        m_animator = GetComponent<Animator>();
        // Requires the controller to have at least two layers.
        m_animator.SetLayerWeight(1, 1.0f);
    }

	// Update is called once per frame
    void Update()
    {
        Controll();
    }

    //获取角色状态
    public int GetRoleState() {
        // Reads only the body "State" parameter, not UpState.
        return m_animator.GetInteger(Behave_state);
    }

    public float GetTargetDis() {
        // Full 3D distance, height included.
        return Vector3.Distance(m_targetPosition, m_transform.position);
    }

    public bool GetIsShoot() {
        return m_IsShoot;
    }
    public bool GetIsArrived()
    {
        return m_IsArrived;
    }
    public bool GetIsDead()
    {
        return m_IsDead;
    }


    #region ANIDELEGATE

    void AniGrenadeFireEnd()
    {
        // AniGrenadeFireEnd and AniEventRPGFireEnd both broadcast Event_Crouch with m_RoleID.
        // Animation events call methods by name, so renaming any handler here breaks the clip
        // events that use it.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }

    /// <summary>
    /// Empty handlers still give clip events a receiver, so Unity logs no missing-receiver error.
    /// </summary>
    void AniEventAimBegin()
    {
    }
    void AniEventFireBegin()
    {
    }
    void AniGrenadeAimEnd()
    {
    }
    void AniEventCrouchBegin()
    {
    }
    void AniEventReloadBegin()
    {
    }
    void AniEventRPGFireEnd()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }


    #endregion

    public void RoleWalk()
    {
        // Skips the integer parameters and cross-fades straight to the "move_cover" state over a
        // normalized duration of 0.1.
        m_animator.CrossFade("move_cover", 0.1f);
    }
    public void RoleRun()
    {
        
        if (runDir < 0.0f)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_RunLeft);
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_RunRight);
        }
    }
    public void RoleDie()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
    }
    public void RoleSlide()
    {
        if (runDir < 0.0f)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_SlideLeft);
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_SlideRight);
        }
    }
    /// <summary>
    /// Passing false returns to E_Idle rather than to a separate stand-up state.
    /// </summary>
    public void RoleCrouch(bool _Crouch = true)
    {
        if (_Crouch)
        {
            if (runDir < 0.0f)
            {
                ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_CrouchLeft);
            }
            else
            {
                ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_CrouchRight);
            }
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
        }
    }
    public void RoleSwapWeapon()
    {
        ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_SwapWeapon, true);
    }

    public void RoleFire(bool _fire)
    {
        if (_fire)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Fire);
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
        }
    }

    public void RoleDead()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
    }

    public void RoleIdle()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
    }

    public void RoleGrenadesAim()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesAim);
    }

    public void RoleGrenadesFire()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesFire);
    }
    public void RoleReload()
    {
        // Reload sets layer 1 to full weight again before the timed UpState change.
        m_animator.SetLayerWeight(1, 1.0f);
        ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_Reload, true);
    }

    private void ChangeStateRecover(string _name, GameDefine.RoleActionType _state)
    {
        // Values set this way stay until another call overwrites them.
        m_animator.SetInteger(_name, (int)_state);
    }

    private void ChangeStateRecover(string _name, GameDefine.RoleActionType _state, bool _isRecover)
    {
        if (_isRecover)
        {
            m_animator.SetInteger(_name, (int)_state);
            // Each call starts its own RecoverState coroutine by name.
            StartCoroutine("RecoverState", _name);
        }
        else
        {
            m_animator.SetInteger(_name, (int)_state);
        }
    }

    IEnumerator RecoverState(string _name)
    {
        // Counts down 0.15 s of frame time and waits at least one frame; at 60 fps that is about 9
        // frames.
        for (float tim = 0.15f; tim > 0.0f; tim -= Time.deltaTime)
        {
            yield return null;
        }
        m_animator.SetInteger(_name, 0);
    }

    public void ChangeClip() {
        
        // Wraps the current controller and swaps the clip named "die_stand" for newClip. Each call
        // wraps the previous result again.
        AnimatorOverrideController aoc = new AnimatorOverrideController();
        aoc.runtimeAnimatorController = m_animator.runtimeAnimatorController;
        aoc["die_stand"] = newClip;
        m_animator.runtimeAnimatorController = aoc;
    }
    /// <summary>
    /// Empty virtual hooks that subclasses override; animation events call them by name.
    /// </summary>
    public virtual void AniEventStandEnd() { }

    public virtual void AniGrenadeFire() { }
    public virtual void AniEventFireEnd() { }
    public virtual void AniEventSucessEnd() { }
    public virtual void AniEventDieEnd() { }
    public virtual void AniEventSwapEnd() { }
    public virtual void AniEventCrouchEnd() { }
    public virtual void AniEventThrowEnd() { }
    public virtual void ThrowGrenades() { }
    #region TestControl
    //控制角色动作测试代码（实际运行需要注销）
    public virtual void Controll()
    {
        // Holding "a" keeps m_IsArrived true until the key is released.
        if (Input.GetKeyDown("a"))
        {
            m_IsArrived = true;

        }
        else if (Input.GetKeyUp("a"))
        {
            m_IsArrived = false;
        }

        if (Input.GetKeyDown("s"))
        {
            RoleGrenadesAim();
        }
        
        else if (Input.GetKeyUp("s"))
        {
            RoleGrenadesFire();
        }
        
        if (Input.GetKeyDown("space"))
        {
            RoleCrouch();
        }else if(Input.GetKeyUp("space"))
        {
            RoleCrouch(false);
        }
        
        if (Input.GetKeyDown("f"))
        {
            // m_IsShoot stays true after "f" is released; only "k" clears it.
            m_IsShoot = true;
            RoleFire(true);
        } else if (Input.GetKeyUp("f") )
        {
            RoleFire(false);
        }
        
        if (Input.GetKeyDown("k"))
        {
            m_IsShoot = false;
        }

        if (Input.GetKeyDown("r"))
        {
          
            RoleReload();
        }
        
        if (Input.GetKeyDown("c"))
        {
            ChangeClip();
        }
        
        if (Input.GetKeyDown("d"))
        {
            // Holding "d" sets only the flag; no death animation is triggered here.
            m_IsDead = true;
        }
        else if (Input.GetKeyUp("d"))
        {
            m_IsDead = false;
        }
    }
    #endregion
}
