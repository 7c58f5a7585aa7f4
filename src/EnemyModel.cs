/*
 * Defines one enemy unit: it caches its own components and body parts, loads its stats, AI tuning,
 * weapon and drops from data tables, and handles alerts, hits and death. Awake must run first,
 * because CreateEnemy and the steps it calls read the right hand, laser owner, shooter and RPG gun
 * that Awake sets up. CreateEnemy runs SetData, then the behavior tree, hand attack, alert and
 * weapon steps, and can run again on the same object. Death goes through Dead or SelfDead into
 * BasicDead, which frees the rigidbodies and schedules Disappear; Disappear parks the object far
 * away instead of destroying it. Much of the branching is keyed on the integer enemy_type.
 */
using System;
using UnityEngine;
using NS_AI;
using BehaviorDesigner.Runtime;
using DG.Tweening;

public class EnemyModel : MonoBehaviour
{
	public enum E_ENEMY_STATE
	{
		Normal,
		Invincible
	}

	/// <summary>
	/// Values run on from the one before unless set. After ESCAPCOMMON = 91 the count restarts at
	/// FLEEPEOPLE = 10, so COWBOY is 14, BOSSSHOOTER 15, UAV 16, ZOMBIE_BOMB 20 and ZOMBIE_BOSS1
	/// 22. The methods below compare enemy_type with these integer literals, not with the enum
	/// itself.
	/// </summary>
	public enum E_ENEMY_TYPE
	{
		NORMAL = 1,
		CURE,
		SNIPE,
		GRENADE,
		MACHI,
		RPG,
		BUST,
		PEOPLE,
		ESCAPEENMEY,
		ESCAPCOMMON = 91,
		FLEEPEOPLE = 10,
		SURRENDERPEOPLE,
		KIDNAP,
		KINGSHIELD,
		COWBOY,
		BOSSSHOOTER,
		UAV,
		CANNON,
		ZOMBIE_NM1,
		ZOMBIE_NF1,
		ZOMBIE_BOMB,
		ZOMBIE_SHEILD,
		ZOMBIE_BOSS1,
		ZOMBIE_THROW
	}

	/// <summary>
	/// spawn_pos and attack_pos are not read or written anywhere in this class.
	/// </summary>
	public int spawn_pos;

	public string[] attack_pos;

	public string ID;

	public string enemy_ID;

	public string enemy_model;

	/// <summary>
	/// Loaded from the enemy table in InitEnemyData. Its value decides branches in SetData,
	/// CreateWeapon, CreateLaser, CreateAlert, PlayAlert, Stop, BasicDead, Dead, IsBoss and
	/// HitEffect.
	/// </summary>
	public int enemy_type;

	public string enemy_name;

	public string enemy_LV;

	/// <summary>
	/// Maximum HP. Awake gives it 100, and InitEnemyData later replaces it with the table value.
	/// </summary>
	public float enemy_HP;

	/// <summary>
	/// Current HP. Awake and InitEnemyData write this field directly, not through Enemy_CurrentHp,
	/// so resetting HP sends no CHANGEENEMYHP event.
	/// </summary>
	private float enemy_CurrentHp;

	/// <summary>
	/// Base defense from the enemy table. The Enemy_def_* getters multiply it by per-part factors.
	/// </summary>
	private float enemy_def;

	/// <summary>
	/// Latch set by the first EscapeSucess so GAMEFAIL_MODE is sent only once. SetData does not
	/// clear it.
	/// </summary>
	private bool m_IsEscaped;

	private float enemy_speed;

	/// <summary>
	/// "-1" here means unset, and the same holds for m_killed and m_guidfire. Only m_killed is read
	/// in this class: DelaySendDeadGuide parses it as an int when it is not "-1".
	/// </summary>
	private string m_arrived = "-1";

	private string m_killed = "-1";

	/// <summary>
	/// -1 means unset. Any other value makes DelaySendDeadGuide call GuideManager.skipNext when the
	/// enemy dies.
	/// </summary>
	private int m_guideKilled = -1;

	private string m_guidfire = "-1";

	public string wpn_all_ID;

	public float enemy_atk;

	public string enemyAI_ID;

	/// <summary>
	/// This field and the AI values up to atk_distance are copied from the enemyAI row named by
	/// enemyAI_ID in InitEnemyData. This class only stores them.
	/// </summary>
	public float aim_lowerlimit;

	public float aim_upperlimit;

	public float aim_reload;

	public float aim_move;

	public float reload_yes;

	public float reload_no;

	public float shot_lowerlimit;

	public float shot_upperlimit;

	public float shot_stay;

	public float shot_move;

	public float shot_fire;

	public float shot_other;

	public float gap_lowerlimit;

	public float gap_upperlimit;

	public float aim_crouch;

	public float shot_crouch;

	public float aim_delay_lowerlimit;

	public float aim_delay_upperlimit;

	public float idle_lowerlimit;

	public float idle_upperlimit;

	public float move_idle;

	public float aim_idle;

	public float hurt_dodge;

	public float atk_distance;

	/// <summary>
	/// Cached per-part defense for head, body and limbs. A value of 0 or less means "compute on
	/// next read". InitEnemyData zeroes all three caches so reloaded data is picked up.
	/// </summary>
	private float enemy_def_head;

	private float enemy_def_body;

	private float enemy_def_limbs;

	private WeaponData m_weaponData;

	/// <summary>
	/// Multiplier that InitEnemyData applies to both ends of the item damage range.
	/// </summary>
	private float item_power;

	private string drop_ID;

	private DropItem m_eDropItem;

	private DropItem m_eDropLuckyBag;

	private ItemUseData m_itemData;

	/// <summary>
	/// Stop clears this flag, except for type 20. Nothing in this class sets it to true.
	/// </summary>
	private bool m_loaded;

	private int m_guidBlood1;

	private int m_guidBlood1_guide;

	private int m_wave;

	private Animator m_animator;

	protected AudioSource m_Audio;

	/// <summary>
	/// Kept kinematic while the enemy is alive. BasicDead releases the bodies so death forces can
	/// move them, and Disappear freezes them again.
	/// </summary>
	private Rigidbody[] m_rigibodys;

	/// <summary>
	/// On death, BasicDead removes this value from the shared m_allNextTarget list.
	/// </summary>
	private Vector3 m_nextTarget;

	private HitPoint m_hitPoint;

	private BodyPoint[] m_bodyPoint;

	/// <summary>
	/// Same query as m_bodyPoint. Dead pushes these bodies, and CreateAlert parents alerts to
	/// BodyPoint[0].
	/// </summary>
	public BodyPoint[] m_bodys;

	private Shooter m_shooter;

	private global::BehaviorDesigner.Runtime.BehaviorTree m_behaviorTree;

	private UnityEngine.AI.NavMeshAgent m_navMeshAgent;

	private RightHand m_rhand;

	private GameObject m_firealert;

	/// <summary>
	/// Awake fills these two fixed drops. PlayerKilledHand chooses between them depending on iscrit
	/// and damage type.
	/// </summary>
	private DropItem m_killItem;

	private DropItem m_headItem;

	private LaserOwer m_laserOwner;

	private MuzzleFlashOwer m_MuzzleFlashOwer;

	private RPGGun m_rpgGun;

	private ShrapnelGun m_shrapnelGun;

	/// <summary>
	/// Holder for the shrapnel gun. initShrapnelGun creates it the first time and reuses it
	/// afterwards.
	/// </summary>
	private GameObject m_shrapnelGunPrefab;

	public GameObject m_FireBomb;

	private float m_delayActive;

	private E_ENEMY_STATE m_enemyState;

	/// <summary>
	/// Per-part defense factors. Every enemy reads them from defense row "1".
	/// </summary>
	private float def_head;

	private float def_body;

	private float def_limbs;

	/// <summary>
	/// Effect for type 16. SetData creates it once, parents it under the hit point and keeps it
	/// hidden until BasicDead shows it.
	/// </summary>
	private GameObject m_ef_expolsion;

	/// <summary>
	/// Name-plate transform. Start creates it, Dead hides it, and SetData shows it again and
	/// re-announces it.
	/// </summary>
	private Transform m_namep;

	public float Enemy_CurrentHp
	{
		get
		{
			return this.enemy_CurrentHp;
		}
		set
		{
			// The event fires when the value changes, or when the old or new value is 0. For
			// example, 50→50 sends nothing, while 0→0 and 30→0 both send. The new value travels as
			// the event argument, and the field is assigned only after Send returns.
			if (value != this.enemy_CurrentHp || value == 0f || this.enemy_CurrentHp == 0f)
			{
				vp_TargetEvent<float>.Send(base.gameObject, EventName.CHANGEENEMYHP, value, vp_TargetEventOptions.DontRequireReceiver);
			}
			this.enemy_CurrentHp = value;
		}
	}

	public float Enemy_speed
	{
		get
		{
			return this.enemy_speed;
		}
		set
		{
			this.enemy_speed = value;
		}
	}

	public float Enemy_def_head
	{
		get
		{
			// The value is computed lazily and cached. For example, enemy_def 20 and def_head 1.5
			// give 30. A product of 0 or less is never cached, so it is recomputed on each read.
			if (this.enemy_def_head <= 0f)
			{
				this.enemy_def_head = this.enemy_def * this.def_head;
			}
			return this.enemy_def_head;
		}
	}

	public float Enemy_def_body
	{
		get
		{
			// Same lazy cache as the head getter, using def_body.
			if (this.enemy_def_body <= 0f)
			{
				this.enemy_def_body = this.enemy_def * this.def_body;
			}
			return this.enemy_def_body;
		}
	}

	public float Enemy_def_limbs
	{
		get
		{
			// Same lazy cache as the head getter, using def_limbs.
			if (this.enemy_def_limbs <= 0f)
			{
				this.enemy_def_limbs = this.enemy_def * this.def_limbs;
			}
			return this.enemy_def_limbs;
		}
	}

	public WeaponData WeaponData
	{
		get
		{
			return this.m_weaponData;
		}
		set
		{
			this.m_weaponData = value;
		}
	}

	public float Item_power
	{
		get
		{
			return this.item_power;
		}
		set
		{
			this.item_power = value;
		}
	}

	public string Drop_ID
	{
		get
		{
			return this.drop_ID;
		}
		set
		{
			this.drop_ID = value;
		}
	}

	public DropItem EDropItem
	{
		get
		{
			return this.m_eDropItem;
		}
		set
		{
			this.m_eDropItem = value;
		}
	}

	public DropItem EDropLuckyBag
	{
		get
		{
			return this.m_eDropLuckyBag;
		}
		set
		{
			this.m_eDropLuckyBag = value;
		}
	}

	public ItemUseData ItemData
	{
		get
		{
			return this.m_itemData;
		}
		set
		{
			this.m_itemData = value;
		}
	}

	public bool Loaded
	{
		get
		{
			return this.m_loaded;
		}
		set
		{
			this.m_loaded = value;
		}
	}

	public string Arrived
	{
		get
		{
			return this.m_arrived;
		}
		set
		{
			this.m_arrived = value;
		}
	}

	public string Killed
	{
		get
		{
			return this.m_killed;
		}
		set
		{
			this.m_killed = value;
		}
	}

	public int guideKilled
	{
		get
		{
			return this.m_guideKilled;
		}
		set
		{
			this.m_guideKilled = value;
		}
	}

	public string GuidFire
	{
		get
		{
			return this.m_guidfire;
		}
		set
		{
			this.m_guidfire = value;
		}
	}

	public int GuidBlood1
	{
		get
		{
			return this.m_guidBlood1;
		}
		set
		{
			this.m_guidBlood1 = value;
		}
	}

	public int GuidBlood1Guide
	{
		get
		{
			return this.m_guidBlood1_guide;
		}
		set
		{
			this.m_guidBlood1_guide = value;
		}
	}

	public int Wave
	{
		get
		{
			return this.m_wave;
		}
		set
		{
			this.m_wave = value;
		}
	}

	public Animator Animator
	{
		get
		{
			return this.m_animator;
		}
		set
		{
			this.m_animator = value;
		}
	}

	public AudioSource Audio
	{
		get
		{
			return this.m_Audio;
		}
	}

	public Vector3 NextTarget
	{
		get
		{
			return this.m_nextTarget;
		}
		set
		{
			this.m_nextTarget = value;
		}
	}

	public HitPoint HitPoint
	{
		get
		{
			return this.m_hitPoint;
		}
	}

	public BodyPoint[] BodyPoint
	{
		get
		{
			return this.m_bodyPoint;
		}
		set
		{
			this.m_bodyPoint = value;
		}
	}

	public Shooter Shooter
	{
		get
		{
			return this.m_shooter;
		}
		set
		{
			this.m_shooter = value;
		}
	}

	public global::BehaviorDesigner.Runtime.BehaviorTree BehaviorTree
	{
		get
		{
			return this.m_behaviorTree;
		}
		set
		{
			this.m_behaviorTree = value;
		}
	}

	public UnityEngine.AI.NavMeshAgent NavMeshAgent
	{
		get
		{
			return this.m_navMeshAgent;
		}
		set
		{
			this.m_navMeshAgent = value;
		}
	}

	public RightHand Rhand
	{
		get
		{
			return this.m_rhand;
		}
		set
		{
			this.m_rhand = value;
		}
	}

	public LaserOwer LaserOwner
	{
		get
		{
			return this.m_laserOwner;
		}
	}

	public MuzzleFlashOwer MuzzleFlashOwer
	{
		get
		{
			return this.m_MuzzleFlashOwer;
		}
	}

	public RPGGun RpgGun
	{
		get
		{
			return this.m_rpgGun;
		}
		set
		{
			this.m_rpgGun = value;
		}
	}

	public ShrapnelGun ShrapnelGun
	{
		get
		{
			return this.m_shrapnelGun;
		}
		set
		{
			this.m_shrapnelGun = value;
		}
	}

	public float DelayActive
	{
		get
		{
			return this.m_delayActive;
		}
		set
		{
			this.m_delayActive = value;
		}
	}

	public E_ENEMY_STATE State
	{
		get
		{
			return this.m_enemyState;
		}
		set
		{
			this.m_enemyState = value;
		}
	}

	private void Awake()
	{

        // Every child collider on the Enemy layer, or the People layer of a civilian's model, is
        // mapped to this root. This includes inactive ones, because of the true argument, so a hit
        // on any body part resolves to this enemy.
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.layer == Layers.Enemy || colliders[i].gameObject.layer == Layers.People)
            {
                ColliderCache.Instance.Add(colliders[i].gameObject, this.gameObject);
            }
        }

        this.m_Audio = base.GetComponent<AudioSource>();
        this.m_hitPoint = base.GetComponentInChildren<HitPoint>();
		this.m_bodyPoint = base.GetComponentsInChildren<BodyPoint>();
		this.m_animator = base.GetComponentInChildren<Animator>();
		// The animator starts disabled. Stop disables it again, and nothing in this class turns it
		// on.
		this.m_animator.enabled = false;
		this.m_rhand = base.GetComponentInChildren<RightHand>();
		// Only a model with a RightHand gets the gunfire effect, laser owner, muzzle flash,
		// shooter and RPG gun. Later steps that read m_laserOwner, m_shooter or m_rpgGun depend on
		// this branch having run.
		if (this.m_rhand)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("effect/ef_gunfire"), this.m_rhand.transform.position, this.m_rhand.transform.rotation);
			gameObject.transform.SetParent(this.m_rhand.transform);
			// Fixed local offset and a 90° pitch that place the gunfire effect relative to the
			// hand.
			gameObject.transform.localPosition = new Vector3(0f, -0.679f, 0.09f);
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
			gameObject.transform.localScale = Vector3.one;
			this.m_laserOwner = gameObject.GetComponentInChildren<LaserOwer>();
			this.m_MuzzleFlashOwer = gameObject.GetComponentInChildren<MuzzleFlashOwer>();
			this.m_shooter = base.GetComponentInChildren<Shooter>();
            GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("items/RPG_Gun"), this.m_rhand.transform.position, this.m_rhand.transform.rotation);
			gameObject2.transform.SetParent(this.m_rhand.transform);
			// Created hidden. CreateWeapon shows it for types 6 and 14.
			gameObject2.SetActive(false);
			this.m_rpgGun = gameObject2.GetComponent<RPGGun>();
		}
		this.m_navMeshAgent = base.GetComponent<UnityEngine.AI.NavMeshAgent>();
		this.m_behaviorTree = base.GetComponent<global::BehaviorDesigner.Runtime.BehaviorTree>();
		this.m_bodys = base.GetComponentsInChildren<BodyPoint>();
		// The root is forced onto the Enemy layer, whatever layer the prefab had.
		base.gameObject.layer = Layers.Enemy;
		this.enemy_HP = 100f;
		this.enemy_CurrentHp = 100f;
		this.m_rigibodys = base.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < this.m_rigibodys.Length; i++)
		{
			// Holds every body still while the enemy is alive. BasicDead later sets isKinematic to
			// false.
			this.m_rigibodys[i].isKinematic = true;
		}
		this.m_killItem = new DropItem();
		this.m_killItem.itemId = 5001;
		this.m_killItem.itemCount = 1;
		this.m_headItem = new DropItem();
		this.m_headItem.itemId = 5002;
		this.m_headItem.itemCount = 1;

		// The handler is registered for hits targeted at this object. OnDestroy removes it, and a
		// new delegate with the same target and method compares equal, so that removal works.
		vp_TargetEvent<Transform>.Register(this.gameObject, EventName.ENEMY_HIT_EFFECT, new Action<Transform>(this.HitEffect));
	}

	/// <summary>
	/// Needs m_rhand. Each call re-parents the holder under the hand, hides it and calls Init
	/// again, even when the holder already exists.
	/// </summary>
	public void initShrapnelGun()
	{
        if (m_shrapnelGunPrefab == null)
        {
            m_shrapnelGunPrefab = new GameObject();
            m_shrapnelGunPrefab.AddComponent<ShrapnelGun>();
        }

        this.m_shrapnelGunPrefab.transform.SetParent(this.m_rhand.transform);
		this.m_shrapnelGunPrefab.SetActive(false);
		this.m_shrapnelGun = this.m_shrapnelGunPrefab.GetComponent<ShrapnelGun>();

        this.m_shrapnelGun.Init();
	}

	private void OnDestroy()
	{
		vp_TargetEvent<Transform>.Unregister(this.gameObject, EventName.ENEMY_HIT_EFFECT, new Action<Transform>(this.HitEffect));
    }

	private void Start()
	{
        // The plate is parented to the enemy and told which model it belongs to. If CreateEnemy
        // ran before Start, SetData found no plate, and this send is the first one.
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("actor/common/EnemyPlate"), base.transform.position, base.transform.rotation);
		this.m_namep = gameObject.transform;
        this.m_namep.SetParent(base.transform);
		vp_TargetEvent<EnemyModel>.Send(this.m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only the first call sends GAMEFAIL_MODE. Later calls do nothing because m_IsEscaped stays
	/// true.
	/// </summary>
	public void EscapeSucess()
	{
		if (!this.m_IsEscaped)
		{
			vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, this);
			this.m_IsEscaped = true;
		}
	}

	public void CreateEnemy(string enemy_ID)
	{
		// Order matters. SetData loads enemy_type and WeaponData, which the behavior, alert and
		// weapon steps read. CreateWeapon also needs the shooter and laser owner that Awake set
		// up.
		SetData(enemy_ID);
		SetEnemyBehavior();
		CreateHandAttack();
		CreateAlert();
		CreateWeapon();
		// Called on each CreateEnemy; a reused object keeps the HitHand it already has.
		if (!base.gameObject.GetComponent<HitHand>())
		{
			base.gameObject.AddComponent<HitHand>();
		}
    }

	private void ActiveEffect(bool a)
	{
		// With includeInactive false, only effects on currently active objects are found. Passing
		// true therefore cannot bring back effects that are already hidden.
		InviccibleEffect[] componentsInChildren = base.transform.GetComponentsInChildren<InviccibleEffect>(false);
		foreach (InviccibleEffect inviccibleEffect in componentsInChildren)
		{
			inviccibleEffect.gameObject.SetActive(a);
		}
	}

	public void SetData(string enemy_ID)
	{
		// Resets the state to Normal and hides any invincibility effects before reloading data, so
		// a reused enemy starts clean.
		this.State = E_ENEMY_STATE.Normal;
		this.enemy_ID = enemy_ID;
		ActiveEffect(false);
		this.InitEnemyData();
		// 14 is the value of COWBOY in E_ENEMY_TYPE.
		if (this.enemy_type == 14)
		{
			this.SetCowBoyWeaponPos();
		}
		this.SetDropItem();
		this.SetDropLuckyBag();
		// Type 16 (UAV) leaves its NavMeshAgent as it is and sets up the explosion effect. Every
		// other type has its agent disabled here.
		if (this.enemy_type == 16)
		{
            if (this.m_ef_expolsion == null)
			{
				this.m_ef_expolsion = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("effect/ef_m009_uav_idle"), Vector3.zero, Quaternion.identity);
			}
			this.m_ef_expolsion.SetActive(false);
			this.m_ef_expolsion.transform.SetParent(this.m_hitPoint.transform);
			this.m_ef_expolsion.transform.localPosition = Vector3.zero;
			this.m_ef_expolsion.transform.localScale = Vector3.one;
		}
		else
		{
			this.m_navMeshAgent.enabled = false;
		}
		if (this.m_namep)
		{
			this.m_namep.gameObject.SetActive(true);
			vp_TargetEvent<EnemyModel>.Send(this.m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
		}
		if (this.m_shooter)
		{
			// Tells the shooter to show effect 1, but only when the model has a shooter.
			this.m_shooter.ShowEffect(1);
		}
		// Announces RESURGENCE to this object's own listeners once setup is done.
		vp_TargetEvent.Send(base.gameObject, EventName.RESURGENCE, vp_TargetEventOptions.DontRequireReceiver);
	}

	private void SetCowBoyWeaponPos()
	{
		// Moves and tilts the transform that parents m_laserOwner to fixed local values.
		Transform parent = this.m_laserOwner.transform.parent;
		parent.localPosition = new Vector3(0f, -1.11f, 0.81f);
		parent.localRotation = Quaternion.Euler(new Vector3(47.2f, 0f, 0f));
	}

	private void InitEnemyData()
	{
		// Stats come from the enemy row enemy_ID, AI values from the enemyAI row that row names,
		// and part factors from defense row "1".
		this.enemy_model = global::enemy.Instance().getById(this.enemy_ID, "enemy_model");
		this.enemy_type = global::enemy.Instance().getIntById(this.enemy_ID, "enemy_type");
		this.enemy_name = global::enemy.Instance().getById(this.enemy_ID, "enemy_name");
		this.enemy_LV = global::enemy.Instance().getById(this.enemy_ID, "enemy_LV");
		this.enemy_HP = global::enemy.Instance().getFloatById(this.enemy_ID, "enemy_HP");
		this.enemy_def = global::enemy.Instance().getFloatById(this.enemy_ID, "enemy_def");
		// Resets current HP to the new maximum directly, without firing the HP event.
		this.enemy_CurrentHp = this.enemy_HP;
		this.enemy_speed = global::enemy.Instance().getFloatById(this.enemy_ID, "enemy_speed");
		this.enemy_atk = global::enemy.Instance().getFloatById(this.enemy_ID, "enemy_atk");
		this.enemyAI_ID = global::enemy.Instance().getById(this.enemy_ID, "enemyAI_ID");
		this.aim_lowerlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_lowerlimit");
		this.aim_upperlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_upperlimit");
		this.aim_reload = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_reload");
		this.aim_move = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_move");
		this.reload_yes = enemyAI.Instance().getFloatById(this.enemyAI_ID, "reload_yes");
		this.reload_no = enemyAI.Instance().getFloatById(this.enemyAI_ID, "reload_no");
		this.shot_lowerlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_lowerlimit");
		this.shot_upperlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_upperlimit");
		this.shot_stay = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_stay");
		this.shot_move = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_move");
		this.shot_fire = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_fire");
		this.shot_other = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_other");
		this.gap_lowerlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "gap_lowerlimit");
		this.gap_upperlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "gap_upperlimit");
		this.aim_crouch = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_crouch");
		this.shot_crouch = enemyAI.Instance().getFloatById(this.enemyAI_ID, "shot_crouch");
		this.aim_delay_lowerlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_delay_lowerlimit");
		this.aim_delay_upperlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_delay_upperlimit");
		this.idle_lowerlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "idle_lowerlimit");
		this.idle_upperlimit = enemyAI.Instance().getFloatById(this.enemyAI_ID, "idle_upperlimit");
		this.move_idle = enemyAI.Instance().getFloatById(this.enemyAI_ID, "move_idle");
		this.aim_idle = enemyAI.Instance().getFloatById(this.enemyAI_ID, "aim_idle");
		this.hurt_dodge = enemyAI.Instance().getFloatById(this.enemyAI_ID, "hurt_dodge");
		this.atk_distance = enemyAI.Instance().getFloatById(this.enemyAI_ID, "atk_distance");
		this.def_head = defense.Instance().getFloatById("1", "def_head");
		this.def_body = defense.Instance().getFloatById("1", "def_body");
		this.def_limbs = defense.Instance().getFloatById("1", "def_limbs");
		// Zeroing these caches makes the Enemy_def_* getters recompute from the new enemy_def.
		this.enemy_def_head = 0f;
		this.enemy_def_body = 0f;
		this.enemy_def_limbs = 0f;
		this.wpn_all_ID = global::enemy.Instance().getById(this.enemy_ID, "wpn_all_ID");
		this.m_weaponData = new WeaponData();
		this.m_weaponData.LoadDataById(this.wpn_all_ID);
		string id = global::enemy.Instance().getById(this.enemy_ID, "item_ID");
		this.item_power = global::enemy.Instance().getFloatById(this.enemy_ID, "item_power");
		// A new ItemUseData is created on each call, so the scaling below never compounds across
		// reuses. For example, damage 10–20 with power 1.5 becomes 15–30.
		this.m_itemData = new ItemUseData();
		this.m_itemData.LoadDataById(id);
		this.m_itemData.Item_damage_lower = this.m_itemData.Item_damage_lower * this.item_power;
		this.m_itemData.Item_damage_upper = this.m_itemData.Item_damage_upper * this.item_power;
	}

	private void SetEnemyBehavior()
	{
		// Swaps in the behavior tree that AIBehaviorTreeCache holds for this enemy_type.
		base.GetComponent<global::BehaviorDesigner.Runtime.BehaviorTree>().ExternalBehavior = AIBehaviorTreeCache.Instance.Get(this.enemy_type);
	}

	private void CreateHandAttack()
	{
		if (!base.gameObject.GetComponent<HandAttack>())
		{
			base.gameObject.AddComponent<HandAttack>();
		}
	}

	private void CreateWeapon()
	{
		if (this.m_rhand)
		{
			// A model of "-1" or null means no weapon model is created. Each call adds a new
			// weapon instance under the hand.
			if (this.WeaponData.wpn_model != "-1" && this.WeaponData.wpn_model != null)
			{
                UnityEngine.Object @object = Resources.Load("items/" + this.WeaponData.wpn_model);
				if (@object == null)
				{
					LogSystem.Logger.LogError("Resources Can not find items/" + this.WeaponData.wpn_model);
				}
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
                gameObject.transform.position = this.m_rhand.transform.position;
                gameObject.transform.rotation = this.m_rhand.transform.rotation;
                
                gameObject.transform.parent = this.m_rhand.transform;

				// Types 16 and 14 keep the instantiated model hidden.
				if (this.enemy_type == 16 || this.enemy_type == 14)
				{
					gameObject.SetActive(false);
				}
			}
			CreateLaser();
			this.m_shooter.SetWeaponData(this);
			// Types 6 and 14 show the RPG gun that Awake created.
			if (this.enemy_type == 6 || this.enemy_type == 14)
			{
				this.m_rpgGun.gameObject.SetActive(true);
			}
		}
	}

    private void CreateLaser()
    {
        var enemy_type = this.enemy_type;
        // Types 3 and 6 have their weapon type forced to 2 before the laser is built.
        if (enemy_type == 3 || enemy_type == 6)
        {
            this.WeaponData.wpn_type = 2;
        }


        WeaponData.CreateLaser(gameObject, m_laserOwner.transform);
        m_laserOwner.SetLaserScope();
    }

    private void SetDropItem()
	{
		this.drop_ID = global::enemy.Instance().getById(this.enemy_ID, "drop_ID");
		this.m_eDropItem = new DropItem();
		// "-1" means no drop table. The result is a fixed item 9999 with a count of 0.
		if (this.drop_ID == "-1")
		{
			this.m_eDropItem.itemId = 9999;
			this.m_eDropItem.itemCount = 0;
			return;
		}
		float num = 0f;
		// Sums up to ten weights and stops at the first -1. If slot 1 is already -1, the total is
		// 0, the next loop breaks at once, and no slot is chosen.
		for (int i = 1; i <= 10; i++)
		{
			float floatById = global::drop.Instance().getFloatById(this.drop_ID, "drop_weight" + i);
			if (floatById == -1f)
			{
				break;
			}
			num += floatById;
		}
		// Random.Range(float, float) includes both ends, so the roll can be exactly 1.0. No
		// half-open slot range covers that value.
		float num2 = UnityEngine.Random.Range(0f, 1f);
		float num3 = 0f;
		for (int i = 1; i <= 10; i++)
		{
			float floatById2 = global::drop.Instance().getFloatById(this.drop_ID, "drop_weight" + i);
			if (floatById2 == -1f)
			{
				break;
			}
			// Slot i wins when the roll falls in [cum/total, (cum+w)/total). For example, weights
			// 2, 1, 1 (total 4) give 0.3→slot 1, 0.6→slot 2 and 0.9→slot 3.
			if (num2 >= num3 / num && num2 < (num3 + floatById2) / num)
			{
				this.m_eDropItem.itemId = global::drop.Instance().getIntById(this.drop_ID, "drop_ID" + i);
				this.m_eDropItem.itemCount = global::drop.Instance().getIntById(this.drop_ID, "drop_nub" + i);
				// A count of -1 or less is stored as 0.
				if (this.m_eDropItem.itemCount <= -1)
				{
					this.m_eDropItem.itemCount = 0;
					break;
				}
				break;
			}
			num3 += floatById2;
		}
	}

	private void SetDropLuckyBag()
	{
		// No roll here: the lucky bag is always slot 1 of drop_bless row "1".
		this.m_eDropLuckyBag = new DropItem();
		this.m_eDropLuckyBag.itemId = global::drop_bless.Instance().getIntById("1", "drop_ID" + 1);
		this.m_eDropLuckyBag.itemCount = global::drop_bless.Instance().getIntById("1", "drop_nub" + 1);
    }

    private void CreateAlert()
    {
        var enemy_type = this.enemy_type;
        // Types 15, 3 and 16 get the ef_direnyujing_hong alert, and type 6 gets
        // ef_direnyujing_huang. Any other type creates nothing, and m_firealert keeps its previous
        // value.
        if (enemy_type != 15 && enemy_type != 3 && enemy_type != 16)
        {
            if (enemy_type == 6)
            {
                var rpgGameObject = Instantiate(Resources.Load("effect/ef_direnyujing_huang"), m_laserOwner.transform.position, m_laserOwner.transform.rotation) as GameObject;
                // Both alerts are parented to BodyPoint[0] and start hidden until PlayAlert.
                rpgGameObject.transform.SetParent(BodyPoint[0].gameObject.transform);
                rpgGameObject.SetActive(false);
                this.m_firealert = rpgGameObject;
                return;
            }
            return;
        }

        var fireGameObject = Instantiate(Resources.Load("effect/ef_direnyujing_hong"), m_laserOwner.transform.position, m_laserOwner.transform.rotation) as GameObject;
        fireGameObject.transform.SetParent(BodyPoint[0].gameObject.transform);
        fireGameObject.SetActive(false);
        m_firealert = fireGameObject;
    }

    public void PlayAlert()
	{
		// Types 6, 16 and 14 broadcast RPGALERT. The warning sound plays only for 6 and 16.
		if (this.enemy_type == 6 || this.enemy_type == 16 || this.enemy_type == 14)
		{
			if (this.enemy_type != 14)
			{
				AudioMusicManager.Play3DEffectByID("fight_rpg_waring", base.GetComponent<AudioSource>());
			}
			vp_GlobalEvent.Send(EventName.RPGALERT);
		}
		// Shows and plays the alert particle system if CreateAlert made one.
		if (this.m_firealert)
		{
			this.m_firealert.SetActive(true);
			this.m_firealert.GetComponent<ParticleSystem>().Play();
		}
	}

	public float GetAiFloatValue(string key)
	{
		return enemyAI.Instance().getFloatById(this.enemyAI_ID, key);
	}

	public string GetAiStrValue(string key)
	{
		return enemyAI.Instance().getById(this.enemyAI_ID, key);
	}

	/// <summary>
	/// Reads the table on each call instead of using a cached value.
	/// </summary>
	public int GetItemValue()
	{
		return global::enemy.Instance().getIntById(this.enemy_ID, "item_ID");
	}

	public float GetSkillFloatValue(string id, string param)
	{
		float floatById = boss_skill.Instance().getFloatById(id, param);
		// -1 from the table is returned as 0.
		if (floatById == -1f)
		{
			floatById = 0f;
		}
		return floatById;
	}

	public void Stop()
	{
		var enemy_type = this.enemy_type;
		// Type 16 disables only the animator. Type 20 disables only the NavMeshAgent and keeps
		// m_loaded. Every other type disables both and clears m_loaded.
		if (enemy_type != 16)
		{
			if (enemy_type != 20)
			{
				this.m_navMeshAgent.enabled = false;
				this.m_animator.enabled = false;
				this.m_loaded = false;
			}
			else
			{
				this.m_navMeshAgent.enabled = false;
			}
		}
		else
		{
			this.m_animator.enabled = false;
			this.m_loaded = false;
		}
	}

	public void SelfDead()
	{
		// Broadcasts ENEMYDEAD globally, then runs the shared death steps. It gives no kill count,
		// drops or death forces.
		vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);
		BasicDead();
	}

	public void RemoveSelf()
	{
		// Only schedules Disappear after 4 s, without any other death handling.
		TimerUtil.In(4f, Disappear);
	}

	//基礎的死亡程式，都是來源有自盡、別人殺死、等等原因都是死亡，分別都會需要一段的妥善的處理。
	public void BasicDead()
	{
		// Stop runs first so navigation and the animator no longer fight the released rigidbodies.
		Stop();
		PlayDeadVoice();
		// Guide events are staggered: GUIDE_FINISH at 0.1 s, then the Killed and guide-skip checks
		// at 0.15 s.
		TimerUtil.In(0.1f, SendGuidEvent);
		TimerUtil.In(0.15f, DelaySendDeadGuide);
		for (int i = 0; i < this.m_rigibodys.Length; i++)
		{
			this.m_rigibodys[i].isKinematic = false;
		}
		(GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List).Value.Remove(this.NextTarget);
		// For type 16 the model is hidden, the explosion effect is detached into the scene and
		// shown, and DOTween tweens on this transform are paused.
		if (this.enemy_type == 16)
		{
			this.Animator.gameObject.SetActive(false);
			this.m_ef_expolsion.transform.parent = null;
			this.m_ef_expolsion.SetActive(true);
			base.transform.DOPause();
		}
		// The body stays visible for 4 s before Disappear moves it away.
		TimerUtil.In(4f, Disappear);
		vp_TargetEvent<EnemyModel>.Send(this, EventName.ENEMYDEAD, this,vp_TargetEventOptions.DontRequireReceiver);
		BehaviorUtil.DeadHand(this);
	}

	//Dead是別人執行死亡的程式，通常都是被攻擊而死的程式。
	public void Dead(int iscrit, DamageInfo damage)
	{
		// Hides the name plate and invincibility effects before any type-specific handling.
		if (this.m_namep != null)
		{
			this.m_namep.gameObject.SetActive(false);
		}
		ActiveEffect(false);
		// Type 20 only sets the behavior tree's m_aiState to 4 and returns. It skips BasicDead,
		// death forces, kill credit and drops.
		if (this.enemy_type == 20)
		{
			this.BehaviorTree.SetVariableValue("m_aiState", 4);
			return;
		}
		BasicDead();

        for (int i = 0; i < this.m_bodys.Length; i++)
		{
			Rigidbody component = this.m_bodys[i].GetComponent<Rigidbody>();
			// iscrit 3 applies an explosion force (1000, radius 10, upward modifier 3) from the
			// attacking item's position. Values below 3 get a directed impulse, and values above 3
			// get no force.
			if (iscrit == 3)
			{
				component.AddExplosionForce(1000f, damage.AttackItem.transform.position, 10f, 3f);
			}
			else if (iscrit < 3)
			{
                // The player's current weapon type sets the multipliers: type 2 gives 2.5
                // horizontal and 1.5 vertical, and every other type gives 1. This query runs once
                // per body.
                int wpn_type = (int)vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).WeaponData.wpn_type;
                float item_wpn_power = 1f;
				float item_wpn_power_y = 1f;
				if (wpn_type != 1)
				{
					if (wpn_type != 2)
					{
						if (wpn_type != 3)
						{
							if (wpn_type == 4)
							{
								item_wpn_power = 1f;
								item_wpn_power_y = 1f;
							}
						}
						else
						{
							item_wpn_power = 1f;
							item_wpn_power_y = 1f;
						}
					}
					else
					{
						item_wpn_power = 2.5f;
						item_wpn_power_y = 1.5f;
					}
				}
				else
				{
					item_wpn_power = 1f;
					item_wpn_power_y = 1f;
				}

                Vector3 force = Vector3.zero;
				// The push direction runs from the main camera to the hit point.
				Vector3 vector = damage.Hit.hit_pos - Camera.main.transform.position;

                Vector3 direction = vector.normalized;
				// force.y is overwritten after scaling, so lift does not depend on direction. For
				// example, iscrit 2 with weapon type 2 gives a horizontal magnitude of 8×2.5 = 20
				// and y = 4×1.5 = 6.
				if (iscrit == 1)
				{
					force = direction * 6f * item_wpn_power;
					force.y = 3f * item_wpn_power_y;
				}
				else if (iscrit == 2)
				{
					force = direction * 8f * item_wpn_power;
					force.y = 4f * item_wpn_power_y;
				}
				else
				{
					force = direction * 5f * item_wpn_power;
					force.y = 2f * item_wpn_power_y;
				}
				component.AddForce(force, ForceMode.Impulse);
			}
		}

        // Kill credit and drops run after the forces are applied.
        PlayerKilledHand(iscrit, damage);
	}

	public void Disappear()
	{
		// The object is not destroyed. It is frozen, moved to (-255, -255, -255) and its animator
		// object is hidden. CreateEnemy can later set it up again.
		for (int i = 0; i < this.m_rigibodys.Length; i++)
		{
			this.m_rigibodys[i].isKinematic = true;
		}
		base.transform.position = Vector3.one * -255f;
		this.Animator.gameObject.SetActive(false);
	}

	private void PlayerKilledHand(int iscrit, DamageInfo damage)
	{
		DamageInfo.DamageType type = damage.Type;
		// Only oil explosions, player or partner bullets, and player explosions give kill credit
		// and drops.
		if (type == DamageInfo.DamageType.OilExplosion || type == DamageInfo.DamageType.PlayerBullet || type == DamageInfo.DamageType.PartnerBullet || type == DamageInfo.DamageType.PlayerExplosion)
		{
            int iscrit1 = 0;
			// Flag 1 marks a hit on a HitPoint collider on the Enemy layer, or any player
			// explosion. The flag is sent along with ENEMYDEAD_SHOW.
			if ((damage.Hit.hit.GetComponent<HitPoint>() && damage.Hit.hit.gameObject.layer == Layers.Enemy) || damage.Type == DamageInfo.DamageType.PlayerExplosion)
			{
				iscrit1 = 1;
			}
			vp_GlobalEvent<EnemyModel, int>.Send(EventName.ENEMYDEAD_SHOW, this, iscrit1);
			vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);
			GameStatistics.addKillEnemyCount(1);
			// The rolled drop goes out both globally and to this object. One of the fixed drops
			// below follows it, so each credited kill sends two drops.
			vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, this.m_eDropItem);
			vp_TargetEvent<DropItem>.Send(base.gameObject, EventName.DROPITEM, this.m_eDropItem, vp_TargetEventOptions.DontRequireReceiver);
			// iscrit 2 or 3 gives the head item, or the kill item if the damage was an oil
			// explosion. Lower iscrit always gives the kill item.
			if (iscrit == 3 || iscrit == 2)
			{
				if (type == DamageInfo.DamageType.OilExplosion)
				{
					vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, this.m_killItem);
					vp_TargetEvent<DropItem>.Send(base.gameObject, EventName.DROPITEM, this.m_killItem, vp_TargetEventOptions.DontRequireReceiver);
				}
				else
				{
					vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, this.m_headItem);
					vp_TargetEvent<DropItem>.Send(base.gameObject, EventName.DROPITEM, this.m_headItem, vp_TargetEventOptions.DontRequireReceiver);
				}
			}
			else
			{
				vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, this.m_killItem);
				vp_TargetEvent<DropItem>.Send(base.gameObject, EventName.DROPITEM, this.m_killItem, vp_TargetEventOptions.DontRequireReceiver);
			}
		}
	}

	private void PlayDeadVoice()
	{
		// Skipped when time runs below half speed.
		if (Time.timeScale < 0.5f)
		{
			return;
		}
		// Random.Range(1, 3) with ints returns 1 or 2, so each of the two clips has an even
		// chance. Model "2" uses the female clips, and type 13 uses its own single clip.
		if (this.enemy_model.Equals("2"))
		{
			if (UnityEngine.Random.Range(1, 3) <= 1)
			{
				AudioMusicManager.Play3DEffectByID("player_femaledie1", this.m_Audio);
			}
			else
			{
				AudioMusicManager.Play3DEffectByID("player_femaledie2", this.m_Audio);
			}
		}
		else if (this.enemy_type == 13)
		{
			AudioMusicManager.Play3DEffectByID("BOSS_dw_die", this.m_Audio);
		}
		else if (UnityEngine.Random.Range(1, 3) <= 1)
		{
			AudioMusicManager.Play3DEffectByID("player_die1", this.m_Audio);
		}
		else
		{
			AudioMusicManager.Play3DEffectByID("player_die2", this.m_Audio);
		}
	}

	private void DelaySendDeadGuide()
	{
		if (!"-1".Equals(this.Killed))
		{
			// int.Parse throws if Killed is neither "-1" nor a number.
			vp_GlobalEvent<int>.Send("GUIDE_START", int.Parse(this.Killed));
		}
		if (-1 != this.m_guideKilled)
		{
			GuideManager.Instance().skipNext();
		}
	}

	private void SendGuidEvent()
	{
		// Sent for every death, whatever the enemy type.
		vp_GlobalEvent<int>.Send("GUIDE_FINISH", 7);
	}

	public void Attack()
	{
		// Requires a shooter, which only models with a RightHand have.
		this.m_shooter.Fire();
	}

	public bool IsBoss()
	{
		EnemyModel enemyState = this;
		// True for types 15, 14, 13 and 22, which are BOSSSHOOTER, COWBOY, KINGSHIELD and
		// ZOMBIE_BOSS1 in E_ENEMY_TYPE.
		return enemyState.enemy_type == 15 || enemyState.enemy_type == 14 || enemyState.enemy_type == 13 || enemyState.enemy_type == 22;
	}

	public void HitEffect(Transform hit)
	{
		// Type 16 uses the UAV hurt effect and every other type uses EF_DIREN. The effect is
		// parented to the hit transform and handed to DecalManager. The hit transform's own
		// Renderer is then disabled.
		if (this.enemy_type == 16)
		{
			GameObject gameObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_UAVHURT, hit.position, hit.rotation);
			gameObject.transform.parent = hit;
			DecalManager.Instance.AddEffect(gameObject);
		}
		else
		{
			GameObject gameObject2 = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DIREN, hit.position, hit.rotation);
			gameObject2.transform.parent = hit;
			DecalManager.Instance.AddEffect(gameObject2);
		}
		hit.GetComponent<Renderer>().enabled = false;
	}
}
