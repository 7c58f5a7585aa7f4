/*
 * Player gun effects and bullet spawning. Start finds two anchors, gun (under the main camera,
 * used for aim position and direction) and fire (under the Police role, origin of the visual
 * effects), then builds the muzzle flash, tracer line and white ballistic line, letting InitByData
 * swap them by the weapon's spark type. Fire spawns bullets from gun and then shows the flash; the
 * first bullet also aims the white line and, every spark_rate bullets, the tracer at the point
 * GetTargetPosition finds. A LASTBULLET global event hides both lines; it is registered in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;
using LogSystem;
using CodeStage.AntiCheat.ObscuredTypes;
public class Shoot : MonoBehaviour
{
    public GameObject ProjectilePrefab;
    public GameObject MuzzleFlashPrefab;
    public GameObject BulletPrefab;
    /// <summary>
    /// Tracer line; ShowInstantBulletPrefab only reuses it while it is inactive.
    /// </summary>
    GameObject m_line;
    GameObject m_Whiteline;                         //白色弹道
    GameObject m_Bullet;                            //特效子弹
    private float ProjectileSpread = 0f;
    protected GameObject m_MuzzleFlash;
    protected Transform gun;
    /// <summary>
    /// Anchor under the Police role; flash, lines and bullet effect are parented or positioned
    /// here.
    /// </summary>
    protected Transform fire;

    /// <summary>
    /// Fixed at 1, so each Fire spawns one bullet.
    /// </summary>
    private int ProjectileCount = 1;

    /// <summary>
    /// Reset to 0 in Start; SpawnProjectiles adds random spread only once it is above 2.
    /// </summary>
    public int m_shootCount;

    public GameObject MuzzleFlash

    {
        get { return m_MuzzleFlash; }
    }

    private GameDefine.RoleActionType m_ShooterOwner;

    public GameDefine.RoleActionType ShooterOwner
    {
        get { return m_ShooterOwner; }
        set { m_ShooterOwner = value; }
    }
    /// <summary>
    /// Cached in Start and refreshed by the two Show methods; InitByData reads it, so it must be
    /// set before that call.
    /// </summary>
    private PlayerData m_playerData;

    private void Start()
    {
        m_shootCount = 0;
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // Both lookups assume objects named "Main Camera" and "Police" exist with the listed
        // components; gun and fire stay null if the child anchors are missing.
        MuzzleFlashOwer muzzleFlash = GameObject.Find("Main Camera").GetComponent<FPSCameraController>().transform.GetComponentInChildren<MuzzleFlashOwer>();
        if (muzzleFlash != null) gun = muzzleFlash.transform;

        MuzzleFireOwer fireOwer = GameObject.Find("Police").GetComponent<RoleController>().transform.GetComponentInChildren<MuzzleFireOwer>();
        if (fireOwer != null) fire = fireOwer.transform;

        // The default flash is named transform.name + "fireEffect", which is the suffix
        // InitByData's spark type 1 checks to decide whether to keep it.
        if (MuzzleFlashPrefab)
        {
            m_MuzzleFlash = (GameObject)Object.Instantiate(MuzzleFlashPrefab, fire.position, fire.rotation);
            m_MuzzleFlash.name = transform.name + "fireEffect";
            m_MuzzleFlash.transform.parent = fire;
            m_MuzzleFlash.SetActive(false);
        }

        // Runs after the default flash and before the default tracer lines, so for spark types 1
        // and 2 the lines made here are kept and the Start defaults below are skipped.
        InitByData();

        // Default tracer and white line are only built if InitByData did not already build them,
        // which happens for spark types 1 (when rebuilding) and 2.
        if (m_line == null)
            m_line = Instantiate(Resources.Load("effect/BulletLine"), fire.position, gun.rotation) as GameObject;
        if (m_Whiteline == null)
        {
            m_Whiteline = (GameObject)Instantiate(Resources.Load("effect/Laser_Player"));
            m_Whiteline.transform.parent = fire;
            m_Whiteline.SetActive(true);
        }
        // The bullet effect sits at the fire anchor's origin and starts hidden.
        if (BulletPrefab)
        {
            m_Bullet = Instantiate(BulletPrefab) as GameObject;
            m_Bullet.transform.SetParent(fire);
            m_Bullet.transform.localPosition = Vector3.zero;
            m_Bullet.SetActive(false);
        }
    }

    private void Awake()
    {
        // Registered in Awake and unregistered in OnDestroy so the handler never outlives this
        // object.
        vp_GlobalEvent.Register(EventName.LASTBULLET, EventLastbullet);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.LASTBULLET, EventLastbullet);
    }

    /// <summary>
    /// Chooses effects from spark_type: 1 white lines, 2 a blue flash with blue tracer, 3 only a
    /// different flash with the Start default lines; any other value leaves the Start defaults.
    /// </summary>
    public void InitByData()
    {
        switch ((int)m_playerData.WeaponData.spark_type)
        {
            case 1:
                {
                    // The default flash, named transform.name + "fireEffect", is kept; any other
                    // flash is rebuilt with the white lines.
                    if (m_MuzzleFlash == null || !m_MuzzleFlash.name.EndsWith("fireEffect"))
                    {
                        m_MuzzleFlash = (GameObject)Object.Instantiate(MuzzleFlashPrefab, fire.position, fire.rotation);
                        m_MuzzleFlash.name = transform.name + "fireEffect";
                        m_MuzzleFlash.transform.parent = fire;
                        m_MuzzleFlash.SetActive(false);
                        m_line = Instantiate(Resources.Load("effect/bulletlineWhite"), fire.position, gun.rotation) as GameObject;
                        m_Whiteline = (GameObject)Instantiate(Resources.Load("effect/Laser_Player"));
                        m_Whiteline.transform.parent = fire;
                        m_Whiteline.SetActive(true);
                    }
                }
                break;
            // Always replaces the flash reference and both lines with the blue set, whatever Start
            // built.
            case 2:
                {
                    m_MuzzleFlash = Instantiate(Resources.Load("effect/ef_juese_gongji_lanse"), fire.position, fire.rotation) as GameObject;
                    m_MuzzleFlash.name = transform.name + "ef_juese_gongji_lanse";
                    m_MuzzleFlash.transform.parent = fire;
                    m_MuzzleFlash.SetActive(false);
                    m_line = Instantiate(Resources.Load("effect/bulletlineblue"), fire.position, gun.rotation) as GameObject;
                    m_Whiteline = (GameObject)Instantiate(Resources.Load("effect/Laser_Player"));
                    m_Whiteline.transform.parent = fire;
                    m_Whiteline.SetActive(true);
                }
                break;
            // Only the flash changes here; m_line and m_Whiteline stay null so Start fills them
            // with the defaults afterwards.
            case 3:
                {
                    m_MuzzleFlash = Instantiate(Resources.Load("effect/ef_m004_nz_fire"), fire.position, fire.rotation) as GameObject;
                    m_MuzzleFlash.name = transform.name + "ef_m004_nz_fire";
                    m_MuzzleFlash.transform.parent = fire;
                    m_MuzzleFlash.SetActive(false);
                }
                break;
        }


    }

    /// <summary>
    /// Assumes both lines exist, which Start guarantees once it has run.
    /// </summary>
    private void EventLastbullet()
    {
        m_line.SetActive(false);
        m_Whiteline.SetActive(false);
    }

    /*
    Customizable function called when a shooter is about to be "fired" / activated
    */
    public void Fire()
    {
        // Bullets are spawned before the flash is shown.
        SpawnProjectiles();
        ShowMuzzleFlash();
    }

    /*
    Can be overridden to customize how muzzle flash should look
    */
    protected virtual void ShowMuzzleFlash()
    {
        // melee weapons show no muzzle flash
        if ((int)vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).WeaponData.wpn_type == 5) return;

        // The flash is only switched on; hiding it is left to Deactivate or the flash object
        // itself.
        if (m_MuzzleFlash == null) return;
        m_MuzzleFlash.SetActive(true);
    }

    /*
    Can be overridden to customize the spawning and behavior of projectiles
    */
    protected virtual void SpawnProjectiles()
    {
        // Player data is fetched on every shot, so weapon changes apply at once.
        PlayerData _playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        for (int i = 0; i < ProjectileCount; i++)
        {
            if (ProjectilePrefab)
            {
                HeroWeaponData _wpData = _playerData.WeaponData;
                Quaternion newRotation = gun.rotation;
                // Counts 0, 1 and 2 fire straight along gun.rotation; from 3 on the rotation is
                // randomized from the weapon data.
                if (m_shootCount > 2)
                {
                    newRotation = HeroWeaponData.GetRandomRotation(_wpData, gun.rotation);
                }
                GameObject _stateObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET, gun.position, newRotation);
                // The z roll spins the bullet around its flight axis; the y turn uses
                // ProjectileSpread, which is 0, so Range(-0, 0) leaves direction unchanged.
                _stateObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360));
                _stateObject.transform.Rotate(0, UnityEngine.Random.Range(-ProjectileSpread, ProjectileSpread), 0);
                // The bullet receives the player data with an attack count of 0;
                // DontRequireReceiver keeps the send from failing if the bullet has no listener.
                vp_TargetEvent<object, int>.Send(_stateObject, EventName.CREATE_BULLET, _playerData, 0, vp_TargetEventOptions.DontRequireReceiver);
                // Only the first bullet of a volley drives the line effects, so they are drawn
                // once per Fire.
                if (i == 0)
                {
                    Vector3 shootAimPos = GetTargetPosition(gun.transform);
                    ShowBulletWhiteLinePrefab(shootAimPos);
                    ShowInstantBulletPrefab(shootAimPos);

                }

            }
        }
    }

    protected virtual void ShowBulletWhiteLinePrefab(Vector3 _targetposition)
    {
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // Weapons whose is_ballistic is 0 show no white line.
        if (m_playerData.WeaponData.is_ballistic == 0)
        {
            return;
        }
        if (m_Whiteline != null)
        {
            m_Whiteline.GetComponent<PlayerLaser>().Shoot(true);
            m_Whiteline.SetActive(true);
            m_Whiteline.transform.position = fire.transform.position;
            // The white line starts at the fire anchor and points at the aim point, e.g. anchor
            // (0,1,0) and target (0,1,10) give forward (0,0,1).
            m_Whiteline.transform.forward = (_targetposition - m_Whiteline.transform.position).normalized;
        }
    }
    /// <summary>
    /// Shoot the bullet line
    /// </summary>
    protected virtual void ShowInstantBulletPrefab(Vector3 _targetposition)
    {

        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        ObscuredInt bulletcount = vp_GlobalEventReturn<ObscuredInt>.Send(EventName.GETCURRENTBULLET);
        // Tracer shows only when the current bullet count is a multiple of spark_rate: with rate
        // 3, counts 30 and 27 draw and 29 does not; a rate of 0 gives NaN, never equal to 0, so no
        // tracer.
        if (((int)bulletcount) % (float)m_playerData.WeaponData.spark_rate != 0)
        {
            return;
        }

        // An active line is still in flight, so this shot draws none.
        if (m_line != null && !m_line.activeSelf)
        {
            RaycastHit hit;
            // Raycast returns true on a hit within 600 units of BulletBlockers, so the branch
            // below runs when something blocks.
            bool noBlockerFound = Physics.Raycast(new Ray(transform.position, transform.forward), out hit, 600, Layers.Mask.BulletBlockers);

            m_line.SetActive(true);

            var target = _targetposition;
            m_line.transform.position = fire.transform.position;
            m_line.transform.forward = (target - m_line.transform.position).normalized;
            // Starts the visible tracer 2 units ahead of the fire anchor along its aim.
            m_line.transform.position += m_line.transform.forward * 2;
            if (noBlockerFound)
            {


                // The end point sent is the hit collider object's position, not the exact hit
                // point.
                vp_TargetEvent<Vector3>.Send(m_line, EventName.PROJECTEND, hit.collider.gameObject.transform.position, vp_TargetEventOptions.DontRequireReceiver);

            }
        }

    }

    /// <summary>
    /// Activate and Deactivate toggle the muzzle flash and do nothing when none exists.
    /// </summary>
    protected void Activate()
    {
        if (m_MuzzleFlash != null)
        {
            m_MuzzleFlash.gameObject.SetActive(true);
        }
    }

    protected void Deactivate()
    {
        if (m_MuzzleFlash != null)
        {
            m_MuzzleFlash.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Aim point along the gun's forward: the hit point of PlayerBlockers within 600 units, or a
    /// point 300 units out when nothing is hit.
    /// </summary>
    private Vector3 GetTargetPosition(Transform _tr)
    {
        RaycastHit hit;
        Ray ray = new Ray(_tr.position, _tr.forward);
        if (Physics.Raycast(ray, out hit, 600, Layers.Mask.PlayerBlockers))
        {
            // A hit on the RPG layer is ignored and treated like a miss, e.g. returning
            // gun.position + forward * 300.
            if (hit.collider.gameObject.layer == Layers.RPG)
            {
                return ray.GetPoint(300);
            }
            else
            {
                return hit.point;
            }            
        }
        return ray.GetPoint(300);
    }

}
