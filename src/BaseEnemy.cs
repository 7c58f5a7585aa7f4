/*
 * Base component for an animated enemy that switches animator states by cross-fading to names
 * looked up from a GameDefine.RoleActionType. The Role... methods pick a type, often a left or
 * right variant chosen from the sign of runDir, and pass it to ChangeStateRecover. Several also
 * record the type in m_RoleActionType so that a repeated call is ignored. Awake and OnDestroy call
 * the virtual RegisterAll and UnregisterAll hooks, Start fetches the Animator, and Update runs the
 * virtual Controll each frame, so the Role... methods need Start to have run. The empty Ani...
 * methods act as animation event receivers, and the virtual ones are open to subclasses.
 */
using UnityEngine;
using System.Collections;

public class BaseEnemy : MonoBehaviour {
	public Transform m_transform;
    /// <summary>
    /// Name of the integer animator parameter read by GetRoleState.
    /// </summary>
    protected string Behave_state = "State";//动作状态字段名
    protected string behave_Upstate = "UpState";//动作状态

	/// <summary>
	/// Its sign selects left or right variants; in this class it is only set, to 1, in Awake.
	/// </summary>
	protected float runDir;
	
	protected Animator m_animator;

    //数据
    public int m_RoleID;            //角色ID
    public bool m_IsDead;           //是否死亡
    public bool m_IsShoot;          //可攻击目标
    public bool m_IsArrived;        //达到目的点
    public GameDefine.RoleActionType    m_RoleActionType;       //动作类型
    public virtual void RegisterAll () {}
    public virtual void UnregisterAll() {}
    void Awake () {
		m_transform = transform;
		runDir = 1f;
        // Called after m_transform and runDir are set, so an override can use both; the Animator
        // is not fetched until Start.
        RegisterAll();
    }
    void OnDestroy() {
        UnregisterAll();
    }
	void Start () {
        m_animator = GetComponent<Animator>();
		// Gives layer 1 full weight so its states play over the base layer.
		m_animator.SetLayerWeight (1,1f);
	}
	
	void Update () {
		Controll ();
	}

    public int GetRoleState() {
        return m_animator.GetInteger(Behave_state);
    }

    /// <summary>
    /// 获取到目标的距离
    /// </summary>
    /// <returns></returns>
    public float GetTargetDis() { return 10f; }

    public bool GetIsShoot() { return m_IsShoot; }
    /// <summary>
    /// 是否达到目的地
    /// </summary>
    public bool CheckIsArrived(Vector3 _target) {
        // Compares positions on the XZ plane only. Example: a role at (0, 0, 0) and a target at
        // (0.6, 5, 0.6) are about 0.85 apart, under 1, so it counts as arrived despite the height.
        // This method never clears m_IsArrived, so once true it keeps returning true.
        Vector2 posRole     = new Vector2(m_animator.transform.position.x, m_animator.transform.position.z);
        Vector2 posTarget   = new Vector2(_target.x, _target.z);
        if (Vector2.Distance(posRole, posTarget) < 1f) {
            m_IsArrived = true;
        }

        return m_IsArrived;
    }

    public bool GetIsDead() { return m_IsDead; }

    /// <summary>
    /// 按类型切换动作
    /// </summary>
    /// <param name="_RoleActionType"></param>
    public void RoleActbyType(GameDefine.RoleActionType _RoleActionType) {
        // Records the type before cross-fading and does nothing when it is unchanged, so repeated
        // calls do not restart the animation.
        if (m_RoleActionType != _RoleActionType) {
            m_RoleActionType    = _RoleActionType;
            ChangeStateRecover(m_RoleActionType, 0.1f);
        }
    }
    /// <summary>
    /// 切换走路状态
    /// </summary>
    public void RoleWalk() {
        m_animator.CrossFade("movecover", 0.1f);
    }

    public void RoleRun() {
        // Returns early when running in either direction, so a direction change mid-run needs
        // another state first.
        if (m_RoleActionType == GameDefine.RoleActionType.E_RunLeft
            || m_RoleActionType == GameDefine.RoleActionType.E_RunRight) {
            return;
        }
        if (runDir < 0) {
            // A runDir below zero picks the left variant; zero or above, including the default 1,
            // picks the right one.
            ChangeStateRecover(GameDefine.RoleActionType.E_RunLeft);
            m_RoleActionType = GameDefine.RoleActionType.E_RunLeft;
        }
        else {
            ChangeStateRecover(GameDefine.RoleActionType.E_RunRight);
            m_RoleActionType = GameDefine.RoleActionType.E_RunRight;
        }
    }
    /// <summary>
    /// 切换死亡
    /// </summary>
    public void RoleDie() {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead);
    }
    /// <summary>
    /// 切换滑铲
    /// </summary>
    public void RoleSlide () {
		if (m_RoleActionType == GameDefine.RoleActionType.E_SlideLeft
            || m_RoleActionType == GameDefine.RoleActionType.E_SlideRight) {
			return;
		}
		if (runDir < 0) {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideLeft);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideLeft;
		} else {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideRight);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideRight;
		}
	}
    /// <summary>
    /// 切换蹲下
    /// </summary>
    /// <param name="_Crouch"></param>
	public void RoleCrouch(bool _Crouch = true) {
		// Only a repeated crouch is ignored; standing up always goes through.
		if (_Crouch && (m_RoleActionType == GameDefine.RoleActionType.E_CrouchLeft
            || m_RoleActionType == GameDefine.RoleActionType.E_CrouchRight)) {
			return;
		}
		if (_Crouch) {
			if (runDir < 0) {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchLeft);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchLeft;
            }
			else {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchRight);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchRight;
            }
		}
		else {
            // Standing up from a crouch sets m_RoleActionType to idle, so a later crouch plays
            // again.
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle);
            m_RoleActionType = GameDefine.RoleActionType.E_Idle;
		}
	}
    /// <summary>
    /// 切换换枪状态
    /// </summary>
    public void RoleSwapWeapon() {
        // Cross-fades to the swap state, then after about 0.15 s to the upper-body idle state via
        // RecoverState; m_RoleActionType is left unchanged.
        ChangeStateRecover(GameDefine.RoleActionType.E_SwapWeapon, 0.1f, GameDefine.RoleActionType.E_UpIdle, true);
    }

    /// <summary>
    /// 切换开枪状态	
    /// </summary>
    /// <param name="_fire"></param>
    public void RoleFire(bool _fire) {
        // Neither branch updates m_RoleActionType.
        if (_fire) {
            ChangeStateRecover(GameDefine.RoleActionType.E_Fire, 0.1f);
        } else {
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle, 0.1f);
        }
    }
    /// <summary>
    /// 死亡
    /// </summary>
    public void RoleDead() {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead);
    }

    /// <summary>
    /// idle
    /// </summary>
    public void RoleIdle() {
        // No cross-fade happens while the recorded type is E_None.
        if (m_RoleActionType == GameDefine.RoleActionType.E_None) {
            return;
        }
        ChangeStateRecover(GameDefine.RoleActionType.E_Idle, 0.1f);
        m_RoleActionType = GameDefine.RoleActionType.E_Idle;
    }
    /// <summary>
    /// 投掷物瞄准
    /// </summary>
    public void RoleGrenadesAim() {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesAim, 0.1f);
    }

    /// <summary>
    /// 投掷物开枪
    /// </summary>
    public void RoleGrenadesFire() {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesFire, 0.1f);
    }

    public void RoleReload() {		
        // Restores full weight on layer 1 before reloading.
        m_animator.SetLayerWeight(1, 1f);
        // The mapping is the opposite of run, slide and crouch: a runDir below zero picks the
        // Right reload.
        if (runDir < 0){
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadRight);
        }else{
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadLeft);
        }
	}

    /// <summary>
    /// 动作变更
    /// </summary>
    /// <param name="_roleActionType"></param>
    /// <param name="_time"></param>
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time = 0.1f) {
        // With a string state name, CrossFade treats _time as a fraction of the current state's
        // length, not as seconds.
        m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
    }

    /// <summary>
    /// 动作变更带恢复
    /// </summary>
    /// <param name="_roleActionType"></param>
    /// <param name="_time"></param>
    /// <param name="_RecoverAction"></param>
    /// <param name="_isRecover"></param>
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time,
        GameDefine.RoleActionType _RecoverAction, bool _isRecover) {
        // Both branches cross-fade, but only the recover branch also schedules the return to
        // _RecoverAction, passing its state name as the coroutine's single argument.
        if (_isRecover) {
            m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
            StartCoroutine("RecoverState", GameDefine.m_ActionDir[_RecoverAction]);
        } else {
            m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
        }
    }
    IEnumerator RecoverState(string _name) {
        // Counts 0.15 s down by frame time, one step per frame; at 60 frames per second that is
        // about 9 or 10 frames before it cross-fades back to _name.
        for (float tim = 0.15f; tim > 0f; tim -= Time.deltaTime) {
            yield return null;
        }
        m_animator.CrossFade(_name, 0.1f);
    }
 
	public void ChangeClip() { }

	private void AniGrenadeFireEnd() { }

	private void AniEventAimBegin() { }

	private void AniEventFireBegin() { }

	private void AniGrenadeAimEnd() { }

	private void AniEventCrouchBegin() { }

	private void AniEventReloadBegin() { }

	private void AniEventRPGFireEnd() { }

	/// <summary>
	/// The virtual receivers let a subclass react to the matching animation events; the private
	/// ones above always do nothing.
	/// </summary>
	public virtual void AniEventStandEnd() { }

	public virtual void AniGrenadeFire() { }

	public virtual void AniEventFireEnd() { }

	public virtual void AniEventSucessEnd () { }
	public virtual void AniEventDieEnd () { }
	public virtual void AniEventSwapEnd() { }
	public virtual void AniEventCrouchEnd() { }

	public virtual void AniEventThrowEnd() { }

	public virtual void ThrowGrenades() { }
	
	/// <summary>
	/// Pressing C calls ChangeClip, which is empty here; subclasses can override Controll to add
	/// input.
	/// </summary>
	public virtual void Controll() {
		if(Input.GetKeyDown("c")) {		
			ChangeClip();
		} else if(Input.GetKeyUp("c")) {

		}
	}
}
