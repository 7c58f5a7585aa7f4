/*
 * Enemy and cannon weapon shooter. SetWeaponData must run before Fire: it picks the WeaponData
 * from the attack source, sets the firing interval and builds the muzzle flash and tracer under
 * the MuzzleFlashOwer child. Fire plays the fire sound and spawns bullets, each now or after a
 * TimerUtil delay. The Show methods drive flash and laser and store the attack count that later
 * bullets carry.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Shooter : MonoBehaviour
{
    public float SoundFireDelay = 0.0f;
    public Vector2 SoundFirePitch = new Vector2(1f, 1f);

    protected AudioSource m_Audio;
    public AudioSource Audio { get { return m_Audio; } } // the audio source for this shooter's sounds

    private GameObject m_MuzzleFlash;
    private float ProjectileSpawnDelay = 0f;
    /// <summary>
    /// Seconds between shots, derived as 1 / Weapon_fire_rate in SetWeaponData.
    /// </summary>
    private float ProjectileFiringRate = 0.3f;
    private int ProjectileCount = 1;
    private float ProjectileSpread = 0f;

    GameObject m_line;

    /// <summary>
    /// Source passed on with each bullet; also decides the bullet type.
    /// </summary>
    private object m_attackSource;

    private MuzzleFlashOwer m_flash;
    private LaserOwer m_laser;
    private WeaponData m_weaponData;        // weapon effect data

    // Call this function to set weapon data
    public void SetWeaponData(object attackSource)
    {
        m_attackSource = attackSource;
        if (DamageInfo.IsEnemy(m_attackSource))
        {
            m_weaponData = ((EnemyModel)m_attackSource).WeaponData;
        }
        else if (DamageInfo.IsPlayerItem(m_attackSource))
        {
            m_weaponData = ((Cannon)m_attackSource).WeaponData;
        }
        // Example: a fire rate of 4 gives an interval of 0.25 s.
        ProjectileFiringRate = 1f / m_weaponData.Weapon_fire_rate;
        // Keeps the spawn delay at least 0.1 s below the interval; starting from 0 it only changes
        // when the interval is under 0.1 s, e.g. rate 20 gives 0.05 − 0.1 = −0.05.
        ProjectileSpawnDelay = Mathf.Min(ProjectileSpawnDelay, ProjectileFiringRate - 0.1f);

        // Passing true also finds inactive children, so anchors on hidden objects are still found.
        m_laser = GetComponentInChildren<LaserOwer>(true);
        m_flash = GetComponentInChildren<MuzzleFlashOwer>(true);

        // if have no muzzle ,create it
        if (m_MuzzleFlash == null)
        {
            // A null, "-1" or empty effect name falls back to the default enemy effect and is
            // written back into the weapon data.
            if (null == m_weaponData.FireEffect || m_weaponData.FireEffect.Equals("-1") || m_weaponData.FireEffect.Equals(""))
            {
                m_weaponData.FireEffect = "ef_diren_gongji";
            }
            m_MuzzleFlash = (GameObject)Instantiate(Resources.Load("effect/" + m_weaponData.FireEffect), m_flash.transform.position, m_flash.transform.rotation);
            m_MuzzleFlash.name = transform.name + "MuzzleFlash";
            m_MuzzleFlash.transform.parent = m_flash.transform;
            // Called after the flash is parented under the anchor.
            m_flash.SetMuzzleFlash();
        }
        m_MuzzleFlash.SetActive(false);
        // Flash and tracer are built once per Shooter and reused on later SetWeaponData calls,
        // then hidden.
        if (m_line == null)
        {
            m_line = Instantiate(Resources.Load("effect/BulletLine"), m_flash.transform.position, m_flash.transform.rotation) as GameObject;
            m_line.transform.parent = m_flash.transform;
        }

        m_line.SetActive(false);
    }

    /// <summary>
    /// Stays -1 until a Show method sets it; every bullet spawned afterwards carries the last
    /// value.
    /// </summary>
    private int m_attackCount = -1;

    void Awake()
    {
        m_Audio = GetComponent<AudioSource>();
    }

    void Start()
    {
        Audio.playOnAwake = false;
        // Doppler off keeps the pitch of fire sounds steady while the shooter moves.
        Audio.dopplerLevel = 0;
    }

    // Call this function to fire off new projectiles
    public void Fire()
    {
        // Play a fire sound
        if (SoundFireDelay == 0) PlayFireSound();
        else
            TimerUtil.In(SoundFireDelay, PlayFireSound);

        // Create new projectiles
        if (ProjectileSpawnDelay == 0) SpawnProjectiles();
        else
            TimerUtil.In(ProjectileSpawnDelay, SpawnProjectiles);
    }


    /// <summary>
    /// Skipped when SetWeaponData has not been called yet.
    /// </summary>
    protected virtual void PlayFireSound()
    {
        // play the shoot sound
        if (m_weaponData != null)
            AudioMusicManager.Play3DEffectByID(m_weaponData.sound_fire, GetComponent<AudioSource>());
    }

    protected virtual void SpawnProjectiles()
    {
        for (int i = 0; i < ProjectileCount; i++)
        {
            // Unlike the player Shoot, every bullet here gets the weapon's random rotation.
            Quaternion newRotation = WeaponData.GetRandomRotation(m_weaponData, m_flash.transform.rotation);
            GameObject _stateObject;

            // Enemy sources get enemy bullets; every other source gets player bullets.
            if (DamageInfo.IsEnemy(m_attackSource))
            {
                _stateObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BULLET, m_flash.transform.position, newRotation);
            }
            else
            {
                _stateObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET, m_flash.transform.position, newRotation);
            }

            // The bullet is told its source and attack count before the random roll and spread are
            // applied.
            vp_TargetEvent<object, int>.Send(_stateObject, EventName.CREATE_BULLET, m_attackSource, m_attackCount, vp_TargetEventOptions.DontRequireReceiver);

            _stateObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360));
            // ProjectileSpread is 0, so only the z roll changes the bullet.
            _stateObject.transform.Rotate(0, UnityEngine.Random.Range(-ProjectileSpread, ProjectileSpread), 0);

            if (i == 0)
            {
                ShowInstantBulletPrefab();
            }
        }
    }

    protected virtual void ShowInstantBulletPrefab()
    {
        // An active tracer is still showing, so no new one starts.
        if (m_line && !m_line.activeSelf)
        {
            RaycastHit hit;
            bool noBlockerFound = Physics.Raycast(new Ray(transform.position, transform.forward), out hit, 600, Layers.Mask.BulletBlockers);

            m_line.SetActive(true);
            m_line.transform.position = m_flash.transform.position;
            // The tracer follows the flash anchor's rotation, not a computed aim point.
            m_line.transform.rotation = m_flash.transform.rotation;
            if (noBlockerFound)
            {
                vp_TargetEvent<Vector3>.Send(m_line, EventName.PROJECTEND, hit.collider.gameObject.transform.position, vp_TargetEventOptions.DontRequireReceiver);
            }

        }

    }


    /// <summary>
    ///  show muzzle + particles
    /// </summary>
    public void ShowEffect(int attackCount)
    {
        // Stores the count first so later bullets carry it, then passes it to flash and laser when
        // present.
        m_attackCount = attackCount;

        if (m_flash)
        {
            m_flash.Shoot(m_attackCount);
        }
        if (m_laser)
        {
            m_laser.Shoot(m_attackCount);
        }
    }

    /// <summary>
    /// show laser
    /// </summary>
    public void ShowLaser(int _show)
    {
        // Same stored count as ShowEffect, but only the laser is driven.
        m_attackCount = _show;
        if (m_laser)
        {
            m_laser.Shoot(m_attackCount);
        }
    }

    /// <summary>
    /// show muzzle
    /// </summary>
    public void ShowFireEffect(int _show)
    {
        m_attackCount = _show;
        if (m_flash)
        {
            m_flash.Shoot(m_attackCount);
        }
    }

}
