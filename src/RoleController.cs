/*
 * Drives one player role in a cover-based shooter. It answers global events by sending animation
 * action events, moves the role between cover points, swaps the visible weapon mesh, and runs the
 * grenade, RPG, healing, revive, win and death handling. Awake fills PlayerData from the shared
 * PlayerDataManager, finds the hands and gun model, shows the current weapon and registers every
 * handler; OnDestroy unregisters the same set. Each frame Update first checks arrival at a cover
 * and then sets facing, while FixedUpdate blends rotation toward the point given to TurnToTarget.
 * Movement state is shared with CoversManager: the run methods ask it for the next cover and copy
 * its index and direction back, and the RunDir setter pushes direction into it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using LogSystem;
using UnityEngine;

using System.Collections.Generic;
using System.Text;
using UnityEngine.AI;

/// <summary>
/// Several members are virtual and can be overridden. The role driven by the local player is the
/// one whose m_RoleID equals m_PlayerControllerID.
/// </summary>
public class RoleController : MonoBehaviour
{
    /// <summary>
    /// Weapon kind currently shown. ChangeWeaponByID sets it from the weapon ID and weapon type,
    /// and ThrowGrenades resets it to E_Gun.
    /// </summary>
    public enum CurWeapon
    {
        E_Gun,
        E_Sniper,
        E_Grenade,
        E_RPG,
    }
    #region Variables
    #region Weapon
    /// <summary>
    /// Grenade instance created by InitGrenades on every aim. ThrowGrenades and DestoryGrenades act
    /// on it only when it is not null.
    /// </summary>
    private GameObject GrenadesPrefab;
    /// <summary>
    /// RPG launcher object. InitRPG creates it once and reactivates it on later aims rather than
    /// recreating it.
    /// </summary>
    private GameObject RPGPrefab;
    #endregion
    AddBulletButtonPress bullet;
    /// <summary>
    /// Local euler angles captured in Awake. First-person facing in UpdatePlayer is built on top of
    /// them, and EventGameSucess restores them.
    /// </summary>
    private Vector3 m_limitOrgAngles;
    /// <summary>
    /// World point from GETSIGHTPOINT, stored by GrenadeFire and used later when ThrowGrenades
    /// launches the grenade.
    /// </summary>
    Vector3 m_GrenadeFireTarget;
    /// <summary>
    /// Fixed (0,3,0) offset passed to Grenades.ThrowGrenades together with the target.
    /// </summary>
    Vector3 m_GrenadeHight;
    /// <summary>
    /// Extra (-6,-30,0) rotation, added in first-person view only while RunDir is 1.
    /// </summary>
    Vector3 m_RightAngles;
    #region component
    public PlayerData m_PlayerData;
    public CoversManager m_coversManager;
    public CannonsManager m_cannonManager;
    private GameObject m_rightHand;
    private GameObject m_leftHand;
    private GameObject m_playerGun;
    private ActionManager m_ActionManager;
    public int m_ReloadType;
    protected NavMeshAgent agent;
    #endregion
    #region Current state
    public CurWeapon m_curweapon;
    /// <summary>
    /// Reused builder for the Resources path items/&lt;model&gt;. Each user empties it after
    /// loading so paths do not pile up across calls.
    /// </summary>
    private StringBuilder m_weaponPath;
    public bool m_IsGameOver;
    public bool m_IsThrowDone;
    protected AudioSource m_Audio;
    public bool m_IsChangeCover;
    public bool IsRunToTarget;
    protected Animator m_animator;
    /// <summary>
    /// Backing field for RunDir. GrenadeAim and GrenadeFire write it directly, which skips the
    /// setter's CoversManager update and broadcast.
    /// </summary>
    private int runDir = 1;
    public int RunDir
    {
        get { return runDir; }
        // Each assignment copies the value into CoversManager and broadcasts ROLEACTIONDIR with
        // this role's ID, even when the value is unchanged.
        set { runDir = value; m_coversManager.RunDir = runDir; vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, (float)runDir, m_RoleID); }
    }
  
    /// <summary>
    /// Direction last requested by a left (-1) or right (1) move event; RunToFirstCover resets it
    /// to -1.
    /// </summary>
    public int m_DirMove=-1;
    /// <summary>
    /// Gate for left and right move events: LeftMoveAct and RightMoveAct clear it, and reachTarget
    /// and Resurgence set it again.
    /// </summary>
    public bool m_IsReachEnd = true;
    public bool m_IsReload_Done=true;
	/// <summary>
	/// Stays true until the role first arrives at a cover. While it is set, FixedUpdate keeps
	/// rotating every step instead of for a single step.
	/// </summary>
	protected bool m_IsFirstTarget=true;
	
	public int m_RoleID;
	/// <summary>
	/// Set to 11 in Awake. CheckIsPlayRole compares m_RoleID with it to decide whether camera,
	/// sound and MOVEDIR actions apply.
	/// </summary>
	public int m_PlayerControllerID;
    #endregion
    #region Status
    /// <summary>
    /// Index of the current cover in CoversManager's list. It is passed to getNextItem and then
    /// overwritten with the manager's own curIndex.
    /// </summary>
    public int curIndex;
    /// <summary>
    /// Weapon slot received from SWAPWEAPON and used by the parameterless SwapWeapon.
    /// </summary>
    private int m_SwapPos;
    /// <summary>
    /// Counts down by 3 on each Reload call, starting from the weapon's reload speed;
    /// ReloadTimeReset and SwapWeapon refill it.
    /// </summary>
    public float m_ReloadCount;
    public bool m_IsCanFire;
    Vector3 m_relativePos = Vector3.zero;
    Vector3 m_RotatetargettPosition = Vector3.zero;
    #endregion
    /// <summary>
    /// Next cover returned by CoversManager. m_Curitem is a scratch copy rebuilt from PlayerData
    /// every frame in UpdateRunToTarget.
    /// </summary>
    private CoversManager.CoverPointEntry m_Nextitem;
    private CoversManager.CoverPointEntry m_Curitem;
    /// <summary>
    /// Despite the names, m_CurPosition holds the cover target's XZ position and m_TargetPosition
    /// holds the animator's XZ position; only the distance between them is used.
    /// </summary>
    private Vector2 m_CurPosition;
    private Vector2 m_TargetPosition;
    #endregion

    public FPSCameraController CameraController;
    #region Function

    /// <summary>
    /// Order matters here. PlayerData must be filled by initAll before ChangeWeaponByCurID reads
    /// HeroData1 and WeaponData, and the gun child must be found before its mesh is replaced.
    /// Handlers are registered here, so events can arrive before Start has fetched m_ActionManager
    /// and agent.
    /// </summary>
    private void Awake()
    {
        PlayerDataManager.GetInstance().GameBegin();
		m_PlayerControllerID = 11;
        // The scene must contain an object named Main Camera that carries an FPSCameraController.
        CameraController =GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
        m_animator = GetComponent<Animator>();
        m_coversManager = GetComponent<CoversManager>();
        m_cannonManager=GetComponent<CannonsManager>();
		m_GrenadeHight = new Vector3 (0, 3, 0);
		m_RightAngles=new Vector3(-6,-30,0);
		m_weaponPath = new StringBuilder();
        // Falls back to the PlayerData on this object when none was assigned in the Inspector.
        if (m_PlayerData == null)
        {
            m_PlayerData = transform.GetComponent<PlayerData>();
        }
        m_curweapon = CurWeapon.E_Gun;
        m_PlayerData.initAll(
            PlayerDataManager.GetInstance().P_playerData,
            PlayerDataManager.GetInstance().P_weaponData,
            PlayerDataManager.GetInstance().P_itemData);
        m_IsGameOver = false;     
        m_Audio = GetComponent<AudioSource>();
         m_limitOrgAngles=transform.localEulerAngles;
        // Each of these lookups needs a matching child. EventGethand and ChangeWeaponByID use the
        // objects found here.
        m_rightHand = gameObject.transform.GetComponentInChildren<RightHand>().gameObject;
		m_leftHand=gameObject.transform.GetComponentInChildren<LeftHand>().gameObject;
        m_playerGun = gameObject.transform.GetComponentInChildren<PlayerGun>().gameObject;
		ChangeWeaponByCurID();
        RegisterAll1();
        // Records that only one weapon has been used so far; SwapWeapon later sets this to false.
        GameStatistics.setOnlyUseWeapon(true);       
        // Puts the shared game state into E_GamePlay at startup.
        ReBornToNormal();   
		PopUiManager.GetInstance().m_exeLv =(int)PlayerDataManager.GetInstance().P_playerData.m_level;
    }

    /// <summary>
    /// Gets the ActionManager, used by AniGrenadeFire, and the NavMeshAgent from the
    /// PlayerRootController on the object named Player, used by EventResurgence.
    /// </summary>
    void Start()
    {
        m_ActionManager=GetComponent<ActionManager>();
        PlayerRootController playerRC =GameObject.Find("Player").GetComponent<PlayerRootController>();
        agent = playerRC.agent;
    }
	/// <summary>
	/// NEWLEVEL handler. It stops any pending screen shake and restores touch, forces a crouch,
	/// loads the scene's covers and cannons into the managers, then starts the run to the first
	/// cover. Covers must be added before RunToFirstCover asks CoversManager for the next item.
	/// </summary>
	private void SetCovers()
	{
		TimerUtil.CancelAll ("RemoveShock");
		RemoveShock ();
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_ForceCrouch,m_RoleID);
		m_coversManager.AddSceneCovers();
		m_cannonManager.AddSceneCannons();
		RunToFirstCover();
	}

	/// <summary>
	/// All per-frame movement and facing stops once EventGameSucess sets m_IsGameOver.
	/// </summary>
	void Update()
	{
		if (!m_IsGameOver)
		{
			// The arrival check runs before UpdatePlayer, so a role that arrives this frame gets
			// its cover facing in the same frame.
			UpdateRunToTarget();
			UpdatePlayer();
		}
	}

	/// <summary>
	/// While the role is running, facing is left to FixedUpdate's smooth rotation. In first-person
	/// view the local angles are the Awake angles plus the player's aim offset, plus m_RightAngles
	/// when RunDir is 1. For example, original (0,90,0), offset (2,10,0) and RunDir 1 give
	/// (-4,70,0). In third-person view the world angles are the cover's target angles turned 180
	/// degrees about Y.
	/// </summary>
	private void UpdatePlayer()
	{
		if (IsRunToTarget)
		{
			return;
		}
		if (m_PlayerData.m_IsFirst)
		{
			if (RunDir == 1)
			{
				transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles + m_RightAngles;
				return;
			}
			transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles;
			return;
		}
		transform.eulerAngles = new Vector3(m_PlayerData.m_TarAngle.x, m_PlayerData.m_TarAngle.y + 180, m_PlayerData.m_TarAngle.z);
	}

	/// <summary>
	/// Only the local player's role moves the camera. When the camera is not in first person, any
	/// type switches it, and a non-zero type also clears the sniper aim. When it already is in
	/// first person, only a non-zero type acts: it shows the player model, moves the camera and
	/// clears the aim. Type 0 then does nothing.
	/// </summary>
	public void CameraMoveFirst(int _type = 0)
    {
		if (CheckIsPlayRole ()) {
			if (!CameraController.IsFirst)
			{
				if (_type != 0) {
					CameraController.CameraMoveFirst ( _type);
					vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false);
				} else {
					CameraController.CameraMoveFirst ();
				}
			}
			else
			{
				if (_type != 0)
				{
					vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,true);
					CameraController.CameraMoveFirst(_type);
					vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false);

				}
			}
		}
    }

    /// <summary>
    /// Shows the player model, closes the scope overlay and clears the sniper aim before moving the
    /// camera back to third person.
    /// </summary>
    public void CameraMoveThird()
    {
        if (CheckIsPlayRole())
        {
           
			vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,true);
			vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS,false);
            vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false);
            CameraController.CameraMoveThird();
        }
    }
	
	
	/// <summary>
	/// SWAPWEAPON has two handlers: SetChangeWeaponPos stores the slot and EventSwapWeapon starts
	/// the swap action. The return-style events let other code query this role's run state, weapon,
	/// data, hand and crouch state. Every entry here has a matching Unregister in UnregisterAll1,
	/// so a new event must be added to both.
	/// </summary>
	public void RegisterAll1()
	{
		vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON,
			new vp_GlobalCallback<int>(SetChangeWeaponPos));	
		vp_GlobalEvent<bool>.Register(EventName.CROUCH,
			new vp_GlobalCallback<bool>(EventRoleCrouch));
		vp_GlobalEvent<int>.Register(EventName.RELOADCLIP,
			new vp_GlobalCallback<int> (EventReloadClip));
		vp_GlobalEvent<bool>.Register(EventName.RELOADSPECIALCLIP,
			new vp_GlobalCallback<bool> (EventReloadSpecialClip));
		vp_GlobalEvent.Register(EventName.LEFTMOVE, 
			new vp_GlobalCallback (EventLeftMove));
		vp_GlobalEvent.Register(EventName.RIGHTMOVE,
			new vp_GlobalCallback (EventRightMove));
		vp_GlobalEvent. Register(EventName.GRENADE_AIM,
			new vp_GlobalCallback(EventGrenadeAim));
		vp_GlobalEvent<Vector3>.Register(EventName.GRENADE_FIRE,
			new vp_GlobalCallback<Vector3>(EventGrenadeFire));
		vp_GlobalEvent.Register(EventName.GRENADE_GIVEUP,
			new vp_GlobalCallback (EventGrenadeGiveUp));
		vp_GlobalEvent<bool>.Register(EventName.OPENSNIPEGLASS,
			new vp_GlobalCallback<bool> (EventSniperFireAim));
		vp_GlobalEvent<bool>.Register(EventName.SHOWPLAYER,
			new vp_GlobalCallback<bool> (EventShowPlayer));
		vp_GlobalEvent.Register(EventName.FIRE,
			new vp_GlobalCallback (EventFire));
		vp_GlobalEvent.Register(EventName.FIREUP,
			new vp_GlobalCallback (EventFireUp));
		vp_GlobalEvent.Register(EventName.IDLE,
			new vp_GlobalCallback (EventIdle));
		vp_GlobalEventReturn<bool>.Register(EventName.RUNSTATE,
			new vp_GlobalCallbackReturn<bool> (EventRunState));
		vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON,
			new vp_GlobalCallback<int> (EventSwapWeapon));
		vp_GlobalEventReturn<int>.Register(EventName.WEAPONTYPE,
			new vp_GlobalCallbackReturn<int> (GetWeaponType));
		vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA,
			new vp_GlobalCallbackReturn<PlayerData> (GetPlayerData));
		vp_GlobalEvent.Register(EventName.SKILLADDHP,
			new vp_GlobalCallback (EventSkillAddHp));
		vp_GlobalEvent.Register(EventName.GAMESUCESS,
			new vp_GlobalCallback (EventGameSucess));
		vp_GlobalEvent.Register(EventName.GAMEFAIL_ROLEDEAD,
			new vp_GlobalCallback (EventRoleDead));
		vp_GlobalEvent.Register(EventName.RPG_AIM,
			new vp_GlobalCallback (EventRPGAim));
		vp_GlobalEvent.Register(EventName.RPG_FIRE,
			new vp_GlobalCallback (EventRPGFire));
		vp_GlobalEvent.Register(EventName.RPG_GIVEUP,
			new vp_GlobalCallback (EventRPGGiveUp));
		vp_GlobalEventReturn<GameObject>.Register(EventName.RIGHTHAND,
			new vp_GlobalCallbackReturn<GameObject> (EventGethand));
		vp_GlobalEvent.Register(EventName.RESURGENCE,
			new vp_GlobalCallback (EventResurgence));
		vp_GlobalEvent<int,int>.Register(EventName.SENDGUIDEAWARD, 
			new vp_GlobalCallback<int,int> (EventGUIDEAWARD));
		vp_GlobalEvent.Register(EventName.REACHTARGET, 
			new vp_GlobalCallback (EventReachTarget));
		vp_GlobalEvent.Register(EventName.NEWLEVEL, 
			new vp_GlobalCallback (SetCovers));
		vp_GlobalEvent<int>.Register(EventName.ROTATETOCENTER, 
			new vp_GlobalCallback<int> (EventRotateToCenter));
		vp_GlobalEvent.Register(EventName.RELEASSKILL,
			new vp_GlobalCallback (EventAvatarSkill));			
		vp_GlobalEventReturn<GameDefine.RoleActionType>.Register(EventName.ROLESTATE, 
			new vp_GlobalCallbackReturn<GameDefine.RoleActionType> (GetCurState));
		// Registered under a literal string rather than an EventName constant; the Unregister call
		// uses the same string.
		vp_GlobalEvent<int>.Register("GUIDE_STATE", 
			new vp_GlobalCallback<int> (GuideState));

	}
	/// <summary>
	/// Removes the handlers that Awake added.
	/// </summary>
	private void OnDestroy()
	{
		UnregisterAll1 ();
	}
	private void UnregisterAll1()
	{
		vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON,
			new vp_GlobalCallback<int>(SetChangeWeaponPos));	
		vp_GlobalEvent<bool>.Unregister(EventName.CROUCH,
			new vp_GlobalCallback<bool>(EventRoleCrouch));
		vp_GlobalEvent<int>.Unregister(EventName.RELOADCLIP,
			new vp_GlobalCallback<int> (EventReloadClip));
		vp_GlobalEvent<bool>.Unregister(EventName.RELOADSPECIALCLIP,
			new vp_GlobalCallback<bool> (EventReloadSpecialClip));
		vp_GlobalEvent.Unregister(EventName.LEFTMOVE, 
			new vp_GlobalCallback (EventLeftMove));
		vp_GlobalEvent.Unregister(EventName.RIGHTMOVE,
			new vp_GlobalCallback(EventRightMove));
		vp_GlobalEvent<bool>.Unregister(EventName.OPENSNIPEGLASS,
			new vp_GlobalCallback<bool> (EventSniperFireAim));
		vp_GlobalEvent<bool>.Unregister(EventName.SHOWPLAYER,
			new vp_GlobalCallback<bool> (EventShowPlayer));
		vp_GlobalEvent.Unregister(EventName.FIRE,
			new vp_GlobalCallback (EventFire));
		vp_GlobalEvent.Unregister(EventName.FIREUP,
			new vp_GlobalCallback (EventFireUp));
		vp_GlobalEvent.Unregister(EventName.IDLE,
			new vp_GlobalCallback (EventIdle));
		vp_GlobalEvent.Unregister(EventName.GRENADE_AIM,
			new vp_GlobalCallback (EventGrenadeAim));
		vp_GlobalEvent<Vector3>.Unregister(EventName.GRENADE_FIRE,
			new vp_GlobalCallback<Vector3> (EventGrenadeFire));
		vp_GlobalEvent.Unregister(EventName.GRENADE_GIVEUP,
			new vp_GlobalCallback (EventGrenadeGiveUp));
		vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON,
			new vp_GlobalCallback<int> (EventSwapWeapon));
		vp_GlobalEventReturn<bool>.Unregister(EventName.RUNSTATE,
			new vp_GlobalCallbackReturn<bool> (EventRunState));
		vp_GlobalEventReturn<int>.Unregister(EventName.WEAPONTYPE,
			new vp_GlobalCallbackReturn<int> (GetWeaponType));
		vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA,
			new vp_GlobalCallbackReturn<PlayerData> (GetPlayerData));
		vp_GlobalEvent.Unregister(EventName.SKILLADDHP,
			new vp_GlobalCallback (EventSkillAddHp));
		vp_GlobalEvent.Unregister(EventName.GAMESUCESS,
			new vp_GlobalCallback (EventGameSucess));
		vp_GlobalEvent.Unregister(EventName.GAMEFAIL_ROLEDEAD,
			new vp_GlobalCallback (EventRoleDead));
		vp_GlobalEvent.Unregister(EventName.RPG_AIM,
			new vp_GlobalCallback (EventRPGAim));
		vp_GlobalEvent.Unregister(EventName.RPG_FIRE,
			new vp_GlobalCallback (EventRPGFire));
		vp_GlobalEvent.Unregister(EventName.RPG_GIVEUP,
			new vp_GlobalCallback (EventRPGGiveUp));
		vp_GlobalEventReturn<GameObject>.Unregister(EventName.RIGHTHAND,
			new vp_GlobalCallbackReturn<GameObject> (EventGethand));
		vp_GlobalEvent.Unregister(EventName.RESURGENCE,
			new vp_GlobalCallback (EventResurgence));
		vp_GlobalEvent<int,int>.Unregister(EventName.SENDGUIDEAWARD, 
			new vp_GlobalCallback<int,int> (EventGUIDEAWARD));
		vp_GlobalEvent.Unregister(EventName.REACHTARGET, 
			new vp_GlobalCallback (EventReachTarget));
		vp_GlobalEvent.Unregister(EventName.NEWLEVEL, 
			new vp_GlobalCallback (SetCovers));
		vp_GlobalEvent<int>.Unregister(EventName.ROTATETOCENTER, 
			new vp_GlobalCallback<int> (EventRotateToCenter));
		vp_GlobalEvent.Unregister(EventName.RELEASSKILL,
			new vp_GlobalCallback (EventAvatarSkill));	
		vp_GlobalEventReturn<GameDefine.RoleActionType>.Unregister(EventName.ROLESTATE, 
			new vp_GlobalCallbackReturn<GameDefine.RoleActionType> (GetCurState));
		vp_GlobalEvent<int>.Unregister("GUIDE_STATE", 
			new vp_GlobalCallback<int> (GuideState));

	}
	
	#region Event function
	/// <summary>
	/// Stores the slot only; the swap itself happens when SwapWeapon() is called later.
	/// </summary>
	private void SetChangeWeaponPos(int _pos)
	{
		m_SwapPos = _pos;
	}
	
	/// <summary>
	/// Returns the animator's State integer, the same parameter EventReachTarget tests directly.
	/// </summary>
	private int EventGetPlayerCurState()
	{
		return m_animator.GetInteger("State");
	}

	/// <summary>
	/// Only at guide step 33 does this send Event_ForceCrouch on the upper action channel; every
	/// other step is ignored.
	/// </summary>
	private void GuideState(int _step)
	{
		if (_step == 33)
		{
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_ForceCrouch,m_RoleID);
		}
	}
	#region Player State
	public  virtual void ChangeHp(ObscuredInt _value)
	{
		m_PlayerData.ChangeHp (_value);
	}
	
	#region Resurgence
	/// <summary>
	/// Revives the role. PlayerData is reset, the shared state becomes E_God, and a 3-second timer
	/// returns it to E_GamePlay through ReBornToNormal. Any grenade or RPG in hand is dropped and
	/// pooled audio is cleared. The final action depends on the distance to the cover target: a
	/// role revived 2 units away runs there, and one 1.5 units away crouches, since the limit is
	/// 1.55.
	/// </summary>
	public virtual void Resurgence()
    {
		m_PlayerData.ResurgenceInit();
		PlayerDataManager.GetInstance().m_gameState=GameDefine.E_GameState.E_God;
		TimerUtil.In(3, ReBornToNormal);
		vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT,GameDefine.E_EffectType.E_Resurgence);
		vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
		vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT,false);
		EventRPGGiveUp();
		m_IsReachEnd=true;
		AudioMusicManager.ClearPool();
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_UpIdle,m_RoleID);
		if(Vector3.Distance(m_PlayerData.m_TargetPos,m_animator.transform.position)>1.55f){
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_Run,m_RoleID);
		}else
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_Crouch,m_RoleID);
    }
	#endregion

	#region Guide Award
	/// <summary>
	/// Ignored in infinite mode. Both guide cases do the same thing: crouch, write the awarded
	/// weapon ID into slot 0, then either send SWAPWEAPON with slot 0 when the current weapon is a
	/// sniper, or change PlayerData's weapon and the shown model directly. PlayerData is changed
	/// before ChangeWeaponByID because that method builds the model path from PlayerData's current
	/// weapon. Any other _value does nothing.
	/// </summary>
	private void EventGUIDEAWARD (int _value, int _wpnId)
	{
		if(GlobalData.CurModeType==EN_MODETYPE.E_Infinite) return;
		switch (_value) {
		case (int)GuideDifficult.AK47PRO: 
            vp_GlobalEvent<bool>.Send(EventName.CROUCH,true);
            m_PlayerData.P_weapondata[0].m_weaponID = (ObscuredInt)_wpnId;
			if ((int)m_PlayerData.WeaponData.wpn_type == (int)WeaponType.WT_SNIPE) {
				vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON,0);
			} else {
				m_PlayerData.ChangeWeaponByID(_wpnId);
				ChangeWeaponByID(_wpnId);
			}
			// After the weapon change, refreshes the bullet display and reapplies the camera view
			// for the current perspective.
			vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
			if (m_PlayerData.m_IsFirst) {
				CameraController.CameraMoveFirst ();
			} else {
				CameraController.CameraMoveThird ();			
			}
			vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
			break;
		case (int)GuideDifficult.AWM: 
            vp_GlobalEvent<bool>.Send(EventName.CROUCH,true);
            m_PlayerData.P_weapondata[0].m_weaponID = (ObscuredInt)_wpnId;
			if ((int)m_PlayerData.WeaponData.wpn_type == (int)WeaponType.WT_SNIPE) {
				vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON,0);
			} else {
				m_PlayerData.ChangeWeaponByID(_wpnId);
				ChangeWeaponByID(_wpnId);
			}
			vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
			if (m_PlayerData.m_IsFirst) {
				CameraController.CameraMoveFirst ();
			} else {
				CameraController.CameraMoveThird ();			
			}
			vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
			break;
		}
	}
	#endregion
	/// <summary>
	/// 3D distance from the animator to the current cover target, the same measure Resurgence uses.
	/// </summary>
	private float EventGetplayerDistence()
	{
		return Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position);
	}
    /// <summary>
    /// Ends the post-revive invulnerability; it is called at startup and 3 seconds after
    /// Resurgence.
    /// </summary>
    private void ReBornToNormal()
    {
		
		PlayerDataManager.GetInstance().m_gameState=GameDefine.E_GameState.E_GamePlay;
    }

    public virtual void Crouch()
    {
        
    }
	
	/// <summary>
	/// Reads the animator's Dir float, truncated to an int, into RunDir, which also broadcasts it.
	/// A negative direction picks the right hand, and zero or positive picks the left. For example,
	/// Dir -0.5 truncates to 0 and selects the left hand.
	/// </summary>
	protected virtual GameObject EventGethand()
	{
		RunDir = (int)m_animator.GetFloat("Dir");
		if (RunDir < 0)
		{
			return m_rightHand;
		}
		return m_leftHand;	
	}
	
	#region Fire
	
	/// <summary>
	/// Refills the reload counter from the current weapon's reload speed.
	/// </summary>
	public virtual void ReloadTimeReset()
	{
		m_ReloadCount = (float)m_PlayerData.WeaponData.Weapon_reload_speed;
	}
	
	/// <summary>
	/// Each call takes 3 from the counter and returns the rest, so a reload speed of 9 gives 6, 3
	/// and 0 over three calls. If the reload sound is already the clip on this AudioSource, it is
	/// stopped first so it restarts instead of overlapping.
	/// </summary>
	public float Reload()
	{
		m_ReloadCount -= 3f;
		if (m_Audio != null)
		{
			if (m_Audio.clip && m_Audio.clip.name.Equals(m_PlayerData.WeaponData.sound_reload.ToString()))
			{
				m_Audio.Stop();
			}
			AudioMusicManager.PlayEffectByID(m_PlayerData.WeaponData.sound_reload, m_Audio, 0, false);
		}
		
		return m_ReloadCount;
	}
	#endregion
	#region Grenade
	public void GrenadeAim()
	{
		
		//send message to check if hand is free
		//If is free, take grenade and change to grenade weapon

        runDir = (int)m_animator.GetFloat("Dir");
		// Creates a grenade in the hand. If initGrenades accepts it, the grenade weapon (ID 401)
		// is shown. Otherwise the role goes back to the gun, discards the grenade and goes idle.
		if (InitGrenades())
		{
			ChangeWeaponByID(401);
			vp_GlobalEvent.Send(EventName.UITAKEGRENADE);
		}
		else
		{
			m_curweapon = CurWeapon.E_Gun;
			GrenadeGiveUp();
			ChangeWeaponByCurID();
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Idle,m_RoleID);
		}
	}
	/// <summary>
	/// Tells the UI that a throw started, then calls the overload with a zero vector, which the
	/// overload replaces by the sight point.
	/// </summary>
	public void GrenadeFire()
    {
		vp_GlobalEvent.Send (EventName.UITHROWGRENADE);
        runDir = (int)m_animator.GetFloat("Dir");
        GrenadeFire(Vector3.zero);
    }
	/// <summary>
	/// The _value argument is overwritten by the GETSIGHTPOINT query, so callers cannot choose the
	/// target. The point is kept for ThrowGrenades when the throw frame arrives.
	/// </summary>
	protected virtual void  GrenadeFire(Vector3 _value)
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_GrendeFire,m_RoleID);
		_value=vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        m_GrenadeFireTarget = _value;

	}
			
	/// <summary>
	/// Stops the throw sound, removes the grenade and shows the hero's current weapon again.
	/// </summary>
	public virtual void GrenadeGiveUp()
	{
		AudioMusicManager.StopEffectByID ("fight_grenade_throw");
		DestoryGrenades();
        ChangeWeaponByCurID();
	}
	
	//take the grenade frame
	private void AniGrenadeFire()
	{
		// m_IsThrowDone makes this run once per grenade: InitGrenades clears it, and this method
		// or DestoryGrenades sets it. A repeated call, or a call after a give-up, therefore throws
		// nothing. The throw sound starts only if it is not already playing.
		if (!m_IsThrowDone)
		{			
			ThrowGrenades();
			m_ActionManager.GrenadeThrowOut();
			vp_GlobalEvent.Send(EventName.GRENADE_THROWOUT);
			m_IsThrowDone=true;
			if(!AudioMusicManager.CheckIsPlayingEffect("fight_grenade_throw")){
				AudioMusicManager.PlayEffectByID("fight_grenade_throw", GetComponent<AudioSource>(),0,false);
			}
		} 
	}
	
	/// <summary>
	/// Creates a new grenade instance on every call. It returns whether initGrenades accepted it
	/// with the hand chosen by EventGethand and the first item's data.
	/// </summary>
	private bool InitGrenades()
	{
		GrenadesPrefab = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYERGRENADE, Vector3.zero,Quaternion.identity);
		Grenades g = GrenadesPrefab.transform.GetComponent<Grenades>();
		m_IsThrowDone = false;
		return g.initGrenades(EventGethand(),
			                  DamageInfo.DamageType.PlayerExplosion,
			                  m_PlayerData.ItemData1);
	}
	/// <summary>
	/// Resets the weapon kind to E_Gun, then launches toward the stored sight point with the fixed
	/// height offset. The hero's weapon is shown again even when no grenade exists.
	/// </summary>
	public void ThrowGrenades()
	{
		if (GrenadesPrefab != null)
		{
			m_curweapon = CurWeapon.E_Gun;
			Grenades g = GrenadesPrefab.transform.GetComponent<Grenades>();
            g.ThrowGrenades(m_GrenadeFireTarget, m_GrenadeHight);		
		}
		ChangeWeaponByCurID();
	}
	
	/// <summary>
	/// Sets m_IsThrowDone even when there is no grenade, which blocks a later AniGrenadeFire.
	/// </summary>
	public void DestoryGrenades()
	{
		if (GrenadesPrefab != null)
		{
			Grenades g= GrenadesPrefab.transform.GetComponent<Grenades>();
			if(g!=null)
			{
				g.OnDestroyByCustom();
			}
		}
		m_IsThrowDone= true;
	}
	#endregion
	#region RPG
	/// <summary>
	/// True only when this role's ID equals m_PlayerControllerID, which is 11.
	/// </summary>
	public  bool CheckIsPlayRole()
	{
		if (m_RoleID == m_PlayerControllerID)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Only the local player's role plays the fire sound and the camera kick. When time runs slower
	/// than 0.8, all effects are paused right after the sound starts.
	/// </summary>
	public void Shoot()
	{		
		if (CheckIsPlayRole())
		{
            AudioMusicManager.Play3DEffectByID(m_PlayerData.WeaponData.sound_fire, GetComponent<AudioSource>());
            //if timeScale is slow, stop all sound effects
            if (Time.timeScale < 0.8) AudioMusicManager.PauseAllEffect();
            CameraController.ShootFire();
		}
	}

	/// <summary>
	/// Releases the fire button, shows the RPG UI, hides the gun through weapon ID 402, then
	/// attaches the launcher to the right hand.
	/// </summary>
	public virtual void RPGAim()
	{
		
		vp_GlobalEvent.Send(EventName.BUTTONFIREUP);
		vp_GlobalEvent.Send(EventName.UITAKERPG);
		ChangeWeaponByID(402);
		InitRPG();
	}
	
	/// <summary>
	/// Plays the rocket sound and fires. The hero's weapon comes back 0.2 s later through FireRPG.
	/// </summary>
	public virtual void RPGFire()
	{
		vp_GlobalEvent.Send(EventName.UITHROWRPG);
		AudioMusicManager.PlayEffectByID("fight_rocket", GetComponent<AudioSource>(),0,false);
		FireRPG();
	}
	private void RPGRecover()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Crouch,m_RoleID);
	}
	/// <summary>
	/// The launcher is loaded from items/RPG_Gun only the first time. Later aims reactivate the
	/// same object and initialise it again with the right hand and the second item's data.
	/// </summary>
	private void InitRPG()
	{
		if (RPGPrefab == null)
		{
			RPGPrefab = Instantiate(Resources.Load("items/RPG_Gun"),
				                           m_rightHand.transform.position,
				                           m_rightHand.transform.rotation) as GameObject;
		}
		RPGPrefab.SetActive(true);
		RPGGun rpg = RPGPrefab.transform.GetComponent<RPGGun>();
		if (rpg != null)
		{
			rpg.initRPG(m_rightHand,
				DamageInfo.DamageType.PlayerExplosion,
				m_PlayerData.ItemData2);
		}
		else
		{
			LogSystem.Logger.LogError("get RPG Component failed!!");
		}
	}
	/// <summary>
	/// Fires with a zero vector and schedules ChangeWeaponByCurID after 0.2 s; nothing happens when
	/// no launcher exists. GetComponentInChildren also finds the RPGGun on the root, where InitRPG
	/// looks for it.
	/// </summary>
	private void FireRPG()
	{
		if (RPGPrefab != null)
		{
			RPGGun rpg = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
			if (rpg != null)
			{
				rpg.FireRPG(Vector3.zero);
				TimerUtil.In(0.2f,ChangeWeaponByCurID);
			}
			else
			{
				LogSystem.Logger.LogError("get RPG Component failed!!");
			}
		}
	}

	/// <summary>
	/// Asks the launcher's RPGGun to remove itself; RPGPrefab is not cleared here.
	/// </summary>
	public void DestoryRPG()
	{
		if (RPGPrefab != null)
		{
			RPGGun rpg = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
			if (rpg != null)
			{
				rpg.RPGDestoryByCustom();
			}
		}
	}
	#endregion
    #region Main Game
	/// <summary>
	/// Uses the XZ positions last written by UpdateRunToTarget, so it crouches only when the role
	/// was within 1.5 units of its cover on the last running frame.
	/// </summary>
	public void AniEventRPGFireEnd()
	{
		if (Vector2.Distance(m_CurPosition, m_TargetPosition) < 1.5f)
		{
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Crouch,m_RoleID);
		}
	}
	/// <summary>
	/// Starts a new level's run with direction -1, first-target mode on and index 1, then asks for
	/// the next cover and turns toward it. RunDir is set before RoleRunToTarget because getNextItem
	/// reads it.
	/// </summary>
	public virtual void RunToFirstCover()
	{
		m_DirMove = -1;
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Run,m_RoleID);
		m_IsFirstTarget = true;
	    RunDir =-1;
		curIndex = 1;
		RoleRunToTarget();
		TurnToTarget (m_PlayerData.m_TargetPos);
	}
	
    private void DirRecover()
	{
		RunDir = 1;
		vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
	}

	bool m_IsSmoothRotate = false;
	Quaternion m_targetRotation;
	/// <summary>
	/// Only records the point and enables smoothing; the turn itself happens in FixedUpdate.
	/// </summary>
	protected void TurnToTarget(Vector3 _taegetposition)
	{
		m_RotatetargettPosition = _taegetposition;
		m_IsSmoothRotate = true;
	}
	/// <summary>
	/// Only tag 1 turns toward the cover target. RunStateRecover sends tag 2, which this handler
	/// ignores.
	/// </summary>
	private void EventRotateToCenter(int _tag)
	{
		if (_tag == 1)
		{
			TurnToTarget(m_PlayerData.m_TargetPos);
		}
	}
	
	/// <summary>
	/// Each physics step moves 5 × deltaTime of the way toward the look rotation plus 90 degrees of
	/// yaw. At a 0.02 s step that closes 10% of the remaining angle per step. Outside the first run
	/// to a cover, smoothing switches off after one step; during that run it continues every step.
	/// </summary>
	void FixedUpdate()
	{
		if (m_IsSmoothRotate)
		{
			// Determine the relative position between the world object that you look and the turret.
			m_relativePos =  m_RotatetargettPosition - this.transform.position;
			
			// Check to see if the vector is zero, if so we can get a
			// quaternion identity representation
			if (m_relativePos != Vector3.zero)
			{
				// Get the Quaternion representation of the vector
				m_targetRotation = Quaternion.LookRotation(m_relativePos);
				
				m_targetRotation = Quaternion.Euler(m_targetRotation.eulerAngles.x,m_targetRotation.eulerAngles.y + 90,m_targetRotation.eulerAngles.z);
				
				// Rotate the frame towards the target at the rotationSpeed variable value over time.
				this.transform.rotation = Quaternion.Lerp(this.transform.rotation, m_targetRotation, Time.deltaTime * 5);
			}
			if (!m_IsFirstTarget)
			{
				m_IsSmoothRotate = false;
			}
		}
	}
	
	#endregion
    #endregion
    #region Handle State
    /// <summary>
    /// Plays the death sound, marks the shared state E_Dead and moves the camera back to third
    /// person. OPENSNIPEGLASS and SHOWPLAYER are sent again after CameraMoveThird, so they go out
    /// even when this is not the local player's role.
    /// </summary>
    public void DeadHandle()
    {
        AudioMusicManager.Play3DEffectByID("player_Dead",GetComponent<AudioSource>());
        PlayerDataManager.GetInstance().m_gameState=GameDefine.E_GameState.E_Dead;
        CameraMoveThird();
		vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS,false);
		vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,true);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
    }
    
    /// <summary>
    /// Drops any grenade and clears pooled audio.
    /// </summary>
    private void GameOverHandle()
    {
        GrenadeGiveUp();
        AudioMusicManager.ClearPool();
    }
	/// <summary>
	/// Starts the next cover run in the current RunDir, then tells listeners the direction when
	/// this is the local player's role.
	/// </summary>
	public void RunByDirection()
	{
		RoleRunToTarget();
    
		if(CheckIsPlayRole())
        {
           vp_GlobalEvent<int>.Send(EventName.MOVEDIR, RunDir);
        }
	}

	/// <summary>
	/// Acts when a move is still in progress (m_IsReachEnd false) or the animator State is 11 or
	/// 12; otherwise the event is ignored.
	/// </summary>
	private void EventReachTarget()
	{
		if (!m_IsReachEnd || m_animator.GetInteger("State") == 11 || m_animator.GetInteger("State") == 12)
		{
			IsRunToTarget = false;
			reachTarget();
		}
	}

	/// <summary>
	/// Reopens move input at once and completes the arrival 0.5 s later in RunStateRecover.
	/// </summary>
	public void reachTarget()
	{
		m_IsReachEnd = true;
		TimerUtil.In(0.5f, RunStateRecover);
	}

	/// <summary>
	/// Invoked by name 3 s after each arrival; it starts guide 4.
	/// </summary>
	private void delayReach()
	{
		vp_GlobalEvent<int>.Send("GUIDE_START", 4);
	}

	/// <summary>
	/// On the first arrival only, this sends ROTATETOCENTER 2, clears first-target mode and
	/// announces PLAYER_FIRST_ARRIVED. RUNSIDE reports the cover's place in the list: 1 at index 0,
	/// 2 at the last index and 3 in between. With five covers, index 4 sends 2. A one-cover list
	/// reports 1 because index 0 is tested first.
	/// </summary>
	private void RunStateRecover()
	{
		m_IsChangeCover = false;
		if (m_IsFirstTarget)
		{
			vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER, 2);
			m_IsFirstTarget = false;
			vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
		}
		AudioMusicManager.StopEffectByID("player_footstep1");
		Invoke("delayReach", 3f);
		if (curIndex == 0)
		{
			vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 1);
		}
		else if (curIndex == m_coversManager.GetPosListCount() - 1)
		{
			vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 2);
		}
		else
		{
			vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 3);
		}
		// Starts guide 2 when the current guide step's conditions_start value is 2.
		if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "conditions_start") == 2)
		{
			vp_GlobalEvent<int>.Send("GUIDE_START", 2);
		}
		vp_GlobalEvent.Send(EventName.PLAYARRIVE);
	}

	/// <summary>
	/// Does nothing while a run is under way. Otherwise CoversManager picks the next cover from
	/// RunDir and curIndex, and its index and direction are copied back. The cover's position, stop
	/// flag and world angles then go into PlayerData. The run and Event_Run start only when the
	/// cover is more than 1 unit away in 3D; a closer cover updates the target without running.
	/// </summary>
	public void RoleRunToTarget()
    {
        // Stays true until RunStateRecover clears it; RUNSTATE queries report this value.
        m_IsChangeCover = true;
        if (m_IsChangeCover)
        {
			if(IsRunToTarget)
				return;
			m_Nextitem=m_coversManager.getNextItem(RunDir,curIndex);
			curIndex = m_coversManager.curIndex;
			RunDir = m_coversManager.RunDir;			
            m_PlayerData.m_TargetPos = m_Nextitem.targetPosition;
            m_PlayerData.m_ShouldStop=m_Nextitem.ShouldStop;
            m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.eulerAngles;
			if (Vector3.Distance(m_PlayerData.m_TargetPos,m_animator.transform.position) >1)
			{
				IsRunToTarget = true;
				vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Run,m_RoleID);
			}
        }
    }
   
    /// <summary>
    /// Arrival is measured on the XZ plane only, so height does not delay it. For example, a target
    /// at (3,5,4) and a role at (3,0,5) are 1 unit apart and count as arrived. On arrival a slide
    /// starts. If the cover is a pass-through point (ShouldStop false) and the index is in range,
    /// the next cover is loaded into PlayerData without setting IsRunToTarget again. A stop cover
    /// or an out-of-range index ends the run through reachTarget.
    /// </summary>
    private void UpdateRunToTarget()
    {
        if (IsRunToTarget)
        {
            m_Curitem.targetPosition = m_PlayerData.m_TargetPos;
            m_Curitem.ShouldStop = m_PlayerData.m_ShouldStop;
            m_CurPosition.x = m_Curitem.targetPosition.x;
            m_CurPosition.y = m_Curitem.targetPosition.z;
            m_TargetPosition.x = m_animator.transform.position.x;
            m_TargetPosition.y = m_animator.transform.position.z;
            if (Vector2.Distance(m_CurPosition, m_TargetPosition) < 1.5f)
            {
				IsRunToTarget=false;
                vp_GlobalEvent.Send(EventName.SLIDEBEGIN);
                vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Slide,m_RoleID);
            }
			if (!IsRunToTarget) {
					if (!m_Curitem.ShouldStop && curIndex>=0 && curIndex<m_coversManager.GetPosListCount()) 
					{
						
						m_Nextitem = m_coversManager.getNextItem(RunDir,curIndex);
						curIndex = m_coversManager.curIndex;
						RunDir = m_coversManager.RunDir;
						// This path copies world eulerAngles, like RoleRunToTarget, so a cover
						// transform with a rotated parent gives the same facing on both paths.
						m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.eulerAngles;
						m_PlayerData.m_TargetPos = m_Nextitem.targetPosition;
						m_PlayerData.m_ShouldStop=m_Nextitem.ShouldStop;
					}
					else
					{
						IsRunToTarget = false;
						reachTarget();
					}
			}
        }
    }
	#endregion
    #region Swap weapon
    /// <summary>
    /// Swaps to the slot stored from SWAPWEAPON, reapplies the current camera perspective and
    /// records that more than one weapon was used.
    /// </summary>
    public void SwapWeapon()
    {
		SwapWeapon(m_SwapPos);
		if (m_PlayerData.m_IsFirst)
		{
			CameraController.CameraMoveFirst();
		}
		else
		{
			CameraController.CameraMoveThird();
		}
		GameStatistics.setOnlyUseWeapon(false);
    }
	/// <summary>
	/// A sniper turns the aim on only in first person, and any other weapon turns it off.
	/// CHANGEWEAPONFINISH is sent in every case.
	/// </summary>
	public void SwapWeaponEnd()
	{
		
		if ((int)m_PlayerData.WeaponData.wpn_type == (int)WeaponType.WT_SNIPE)
		{
			if (m_PlayerData.m_IsFirst)
			{
				vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,true);
			}
		}
		else
		{
			vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false);
		}
		vp_GlobalEvent.Send(EventName.CHANGEWEAPONFINISH);
	}
	/// <summary>
	/// Sniper in first person: scope overlay on, player model hidden, aim on. Sniper in third
	/// person: overlay off, model shown, aim left as is. Any other weapon: model shown, overlay and
	/// aim off. Nothing is sent when m_PlayerData is null.
	/// </summary>
	public void ShowSniperAimCross()
	{
		if (m_PlayerData != null)
		{
			if ((int)m_PlayerData.WeaponData.wpn_type == (int)WeaponType.WT_SNIPE)
			{
				if (m_PlayerData.m_IsFirst)
				{
					vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS,true);
					vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,false);
					vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,true);
				}
				else
				{
					vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS,false);
					vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,true);
				}
			}
			else
			{
				vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER,true);
				vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS,false);
				vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false);
			}
		}
	}
    /// <summary>
    /// PlayerData's weapon is changed first, because the reload counter and model path are read
    /// from it afterwards. The prefab at items/&lt;wpn_model&gt; is instantiated only to copy its
    /// mesh and material onto the held gun, then destroyed. The path builder is emptied in between
    /// so the next call starts from an empty path.
    /// </summary>
    public virtual void SwapWeapon(int _value)
    {
		vp_GlobalEvent.Send(EventName.BUTTONFIREUP);
		AudioMusicManager.PlayEffectByID ("wpn_switch",GetComponent<AudioSource>(),0,false);
       m_PlayerData.ChangeWeapon(_value);
       
        m_ReloadCount = (float)m_PlayerData.WeaponData.Weapon_reload_speed;
        m_weaponPath.Append("items/");
        m_weaponPath.Append (m_PlayerData.WeaponData.wpn_model);
        GameObject weapon = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
        m_playerGun.GetComponent<MeshFilter>().mesh = weapon.GetComponent<MeshFilter>().mesh;
        m_playerGun.GetComponent<Renderer>().material = weapon.GetComponent<Renderer>().material;
		m_weaponPath.Remove(0,m_weaponPath.Length);
		Destroy (weapon);
		ShowSniperAimCross ();
		CameraController.ChangeWeapon();
    }
	/// <summary>
	/// Shows the hero's current weapon ID taken from HeroData1.
	/// </summary>
	public void ChangeWeaponByCurID()
	{
		ChangeWeaponByID ((int)m_PlayerData.HeroData1.hero_cur_weaponID);
	}
	/// <summary>
	/// The ID only chooses a branch: 401 hides the gun for a grenade, and 402 hides it for the RPG.
	/// Any other ID loads the model of PlayerData's current weapon, not of _weaponID, so callers
	/// must change PlayerData first. In that branch the kind becomes E_Sniper for sniper-type
	/// weapons and E_Gun otherwise. The gun renderer is re-enabled whether or not a model was
	/// copied.
	/// </summary>
	public void ChangeWeaponByID(int _weaponID)
	{
		if (_weaponID == 401)
		{
			m_curweapon = CurWeapon.E_Grenade;
			m_playerGun.transform.GetComponent<Renderer> ().enabled = false;
		}
		else if (_weaponID == 402)
		{
			if (m_playerGun == null)
			{
				LogSystem.Logger.LogError("m_playerGun is null");
				return;
			}
			m_curweapon = CurWeapon.E_RPG;
			Renderer testRender=m_playerGun.transform.GetComponent<Renderer> ();
			if(testRender)
			{
				testRender.enabled = false;
			}
			else
			{
				LogSystem.Logger.LogError("m_playerGun get Render failed!");
			}
		}
		else
		{
			m_weaponPath.Append("items/");
			m_weaponPath.Append (m_PlayerData.WeaponData.wpn_model);
			if((int)m_PlayerData.WeaponData.wpn_type == (int)WeaponType.WT_SNIPE){
				m_curweapon = CurWeapon.E_Sniper;
			}else{
				m_curweapon = CurWeapon.E_Gun;
			}
			GameObject weapon = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
			m_weaponPath.Remove(0,m_weaponPath.Length);
			if (weapon != null)
			{
			m_playerGun.GetComponent<MeshFilter>().mesh = weapon.GetComponent<MeshFilter>().mesh;
			m_playerGun.GetComponent<Renderer>().material = weapon.GetComponent<Renderer>().material;
			Destroy (weapon);
			}

			m_playerGun.transform.GetComponent<Renderer> ().enabled = true;
		}
	}

    #endregion

    /// <summary>
    /// Sets the special-bullet flag on the current weapon's data only.
    /// </summary>
    public void ReloadSpecialClip(bool _IsLoad)
    {
        m_PlayerData.WeaponData.m_IsLoadSpecialBullet = _IsLoad;
    }
     #endregion
    #region Register function
	/// <summary>
	/// true crouches; false returns to idle.
	/// </summary>
	private void EventRoleCrouch(bool _value)
	{
		if (_value)
		{
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Crouch,m_RoleID);
		}
		else
		{
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Idle,m_RoleID);
		}
	}
	
	
	
	/// <summary>
	/// Stores the reload type and plays the reload on the upper action channel.
	/// </summary>
	private void EventReloadClip(int _type)
	{
		m_ReloadType = _type;
	
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_Reload,m_RoleID);
    }

	private void EventReloadSpecialClip(bool _IsLoad)
	{
		ReloadSpecialClip (_IsLoad);
	}
	
	
	/// <summary>
	/// A false m_IsReachEnd means a move is in progress, so a new request is dropped until arrival.
	/// Only the run action is sent here; LeftMoveAct is what sets RunDir and clears m_IsReachEnd.
	/// </summary>
	private void EventLeftMove()
	{
		//为了引导教学,动画没有播放完就跑了
		if (!m_IsReachEnd)
		{
			return;
		}
		m_DirMove = -1;
			
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Run,m_RoleID);

	}

	/// <summary>
	/// Marks a move in progress and sets direction -1. ROLEACTIONDIR goes out twice, once from the
	/// setter and once here.
	/// </summary>
	public void LeftMoveAct() {
		m_IsReachEnd = false;
		RunDir = -1;
		vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR, (float)RunDir,m_RoleID);
	}
	/// <summary>
	/// Same gate as EventLeftMove, recording direction 1.
	/// </summary>
	private void EventRightMove()
	{
		//为了引导教学,动画没有播放完就跑了
		if (!m_IsReachEnd)
		{
			return;
		}	
		m_DirMove = 1;
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Run,m_RoleID);
	}
	public void RightMoveAct() {
		m_IsReachEnd = false;
		RunDir = 1;
		vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR, (float)RunDir,m_RoleID);
	}
	/// <summary>
	/// Toggles the renderer of the child named ZJ001, which must exist.
	/// </summary>
	private void EventShowPlayer(bool _value)
	{
		transform.Find("ZJ001").GetComponent<Renderer>().enabled =_value;
	}
	
	/// <summary>
	/// Opening the scope hides the held gun; closing it shows the gun again.
	/// </summary>
	private void EventSniperFireAim(bool _value)
	{
		m_playerGun.transform.GetComponent<Renderer>().enabled =!_value;
	}
	
	/// <summary>
	/// Starts the fire action and flags in PlayerDataManager that the player has shot.
	/// </summary>
	private void EventFire()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Fire,m_RoleID);
		PlayerDataManager.GetInstance().m_IsPlayerShoot=true;
	}
	
	private void EventIdle()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Idle,m_RoleID);	
	}
	/// <summary>
	/// FIREUP returns to idle, the same as IDLE.
	/// </summary>
	private void EventFireUp()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Idle,m_RoleID);	
	}
	private void EventGrenadeAim()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_GrendeAim,m_RoleID);	
	}
	private void LM()
	{
		vp_GlobalEvent.Send(EventName.RIGHTMOVE);
	}
	/// <summary>
	/// The sight-point argument is ignored; only the throw action is sent, and the target is taken
	/// in GrenadeFire.
	/// </summary>
	private void EventGrenadeFire(Vector3 _value)
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_GrendeFire,m_RoleID);	
	}
	private void EventGrenadeGiveUp()
	{
	}
	
	/// <summary>
	/// Plays the swap on the upper channel; the slot arrives separately through SetChangeWeaponPos.
	/// </summary>
	private void EventSwapWeapon(int _value)
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_Swap,m_RoleID);
	}
	
	/// <summary>
	/// True from the start of RoleRunToTarget until RunStateRecover runs.
	/// </summary>
	private bool EventRunState()
	{
		return m_IsChangeCover;
	}
	/// <summary>
	/// Returns the hero's current weapon ID, not a WeaponType value.
	/// </summary>
	private int GetWeaponType()
	{
		return (int)m_PlayerData.HeroData1.hero_cur_weaponID;
	}

	/// <summary>
	/// Ends play for this role. Any pending shake is cancelled and touch restored, the camera goes
	/// to third person, the victory actions and effect play, and m_IsGameOver stops Update. Facing
	/// returns to the Awake angles, the shared game-over flag is set, and PlayerData runs its
	/// end-of-game step last.
	/// </summary>
	private void EventGameSucess()
	{
		TimerUtil.CancelAll ("RemoveShock");
		RemoveShock ();
		CameraMoveThird();
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_UpIdle,m_RoleID);
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Victory,m_RoleID);
		vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT,GameDefine.E_EffectType.E_Vectory);
        m_IsGameOver = true;
		transform.localEulerAngles=m_limitOrgAngles;
		PlayerDataManager.GetInstance().m_IsGameOver=true;
		vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
		AudioMusicManager.ClearPool();
		AudioMusicManager.Play3DEffectByID("fight_yes", GetComponent<AudioSource>());
		m_PlayerData.DataGameOver();
	}
    /// <summary>
    /// Death handling runs only once. The shared game-over flag, which EventGameSucess also sets,
    /// blocks it, so a death after victory only hides the mask and gives up fire.
    /// </summary>
    private void EventRoleDead()
    {
		BattleUIManager.Instance.HideEventMask(false,BattleUIManager.HideMaskType.E_commom);
		vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
		if (!PlayerDataManager.GetInstance().m_IsGameOver)
		{
			GameOverHandle();
			vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_Dead,m_RoleID);
			PlayerDataManager.GetInstance().m_IsGameOver = true;
		}
    }
	private void EventRPGAim()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_RPGAim,m_RoleID);
	}
	private void EventRPGFire()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_RPGFire,m_RoleID);
		
	}
	/// <summary>
	/// Restores the hero's weapon before removing the launcher.
	/// </summary>
	private void EventRPGGiveUp()
	{	
		ChangeWeaponByID ((int)m_PlayerData.HeroData1.hero_cur_weaponID);
		DestoryRPG();
	}
	private void EventAvatarSkill()
	{
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT,GameDefine.ActionEvent.Event_AvatarSkill,m_RoleID);
	}
	
	
	/// <summary>
	/// Forwards RESURGENCE to this object's own target-event receivers and crouches. It then
	/// disables and re-enables the NavMeshAgent obtained in Start.
	/// </summary>
	private void EventResurgence()
	{
		vp_TargetEvent.Send(gameObject,EventName.RESURGENCE,vp_TargetEventOptions.DontRequireReceiver);
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,GameDefine.ActionEvent.Event_Crouch,m_RoleID);
		agent.enabled = false;
		agent.enabled = true;
	}
   
	/// <summary>
	/// Heal fraction = AddFactor × a random value between the item's lower and upper damage bounds,
	/// applied to max HP and truncated. For example, AddFactor 1, bounds 0.1–0.2, a roll of 0.15
	/// and max HP 1000 heal 150.
	/// </summary>
	protected virtual void EventSkillAddHp()
	{
		AudioMusicManager.PlayEffectByID("fight_add_hp", GetComponent<AudioSource>(), 0, false);
		vp_GlobalEvent.Send(EventName.UIADDHP);
		float _hp =(float)m_PlayerData.ItemData3.AddFactor * Random.Range((float)m_PlayerData.ItemData3.Item_damage_lower,
			                                                                           (float)m_PlayerData.ItemData3.Item_damage_upper);
        
        m_PlayerData.ChangeHp((ObscuredInt)((int)(m_PlayerData.HeroData1.GetHeroMaxHP() * _hp)));
	}

    /// <summary>
    /// Logs an error and returns null when no PlayerData is set.
    /// </summary>
    public virtual PlayerData GetPlayerData()
	{
		if (m_PlayerData == null)
		{
			LogSystem.Logger.LogError("m_PlayerData is null");
			return null;
		}		
		return m_PlayerData;
	}
    #endregion
    /// <summary>
    /// Hides the event mask and blocks touch at once. After 0.5 s, DelayShack either shakes for 2.5
    /// s or, if the game has ended, shows the mask again. Touch comes back only in RemoveShock.
    /// </summary>
    public void AddShock()
	{
		BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
		BattleUIManager.Instance.SetTouchEnable(false);
		TimerUtil.In (0.5f, DelayShack);
	}
	public void DelayShack()
	{
		if (!PlayerDataManager.GetInstance ().m_IsGameOver) {
			CameraController.BeginDetlaShack ();
			ShockScreenCtrl.Instance.AddShock (5001u, 0);
			TimerUtil.In (2.5f, RemoveShock);
		} else {
			BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);

		}	
	}
	/// <summary>
	/// Callers that cancel the RemoveShock timers call this directly so touch input is not left
	/// off.
	/// </summary>
	void RemoveShock()
	{
		ShockScreenCtrl.Instance.RemoveShock(5001u);
		CameraController.EndDetlaShack();
		BattleUIManager.Instance.SetTouchEnable(true);
	}
	/// <summary>
	/// Sends the action on the upper channel after _delay seconds (0.2 by default); SendMsg casts
	/// the boxed value back.
	/// </summary>
	void SendMessageDelay(GameDefine.ActionEvent _type,float _delay=0.2f)
	{
		TimerUtil.In(_delay, SendMsg, _type);
	}

	void SendMsg(object _value)
	{
		GameDefine.ActionEvent _type =(GameDefine.ActionEvent)_value;
		vp_GlobalEvent<GameDefine.ActionEvent,int>.Send(EventName.UPACTIONEVENT,_type,m_RoleID);
	}
   
	/// <summary>
	/// Checks base layer 0 only. Either crouch-forward state counts as E_Crouch and anything else
	/// as E_Empty; the result is also stored in PlayerData.
	/// </summary>
	public GameDefine.RoleActionType GetCurState()
	{
		if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchleftforword") ||
		    m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchrightforword"))
		{
			m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Crouch;
		}
		else
		{
			m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Empty;		
		}
		return m_PlayerData.m_actionState;
	}
    #endregion

}
