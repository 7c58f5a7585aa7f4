/*
 * Rocket projectile driven by target events. CREATE_RPG calls SetData, which stores damage type
 * and item data and records the start point; RPG_FIRE calls FireShrapnel, which aims it at the
 * target with a random upward kick and starts flight. Update moves it 10 units per second, steers
 * toward an enemy for a short time once 4 units out, and explodes on a nearby hit, on reaching the
 * target or beyond 150 units. Exploding sends EXPLOSION_CREATE to itself and returns the object to
 * ResoucesLoading, so the flags and steering timer are reset for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using Lib;
using LogSystem;

public class Shrapnel : MonoBehaviour
{
    DamageInfo.DamageType m_damageType;

    private Transform m_transform;
    public bool m_IsFire = false;

    private Vector3 m_pos;

    RPGTail m_RPGTail;

    /// <summary>
    /// Point FireShrapnel aims at; reaching within 1 unit of it explodes the rocket.
    /// </summary>
    private Vector3 m_target = Vector3.zero;

    private ItemUseData m_itemData;
    
    /// <summary>
    /// Seconds spent steering; reset to 0 in DestoryShrapnel so a reused rocket steers again.
    /// </summary>
    private float m_AimTimeCount;

    void Awake ()
    {
        m_transform = this.transform;
        // Handlers are registered on this GameObject, so senders must target it directly.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register (this.gameObject, EventName.CREATE_RPG, SetData);
        vp_TargetEvent<Vector3>.Register (this.gameObject, EventName.RPG_FIRE, FireShrapnel);
    }

    void OnDestroy ()
    {
    }

    private void SetData (DamageInfo.DamageType damageType, ItemUseData data)
    {
        m_damageType = damageType;
        m_IsFire = false;
        m_itemData = data;
        m_transform = this.transform;
        // Start point for the distance checks; ShrapnelGun positions the rocket before sending
        // CREATE_RPG.
        m_pos = m_transform.position;
        if (m_RPGTail)
        {
            m_RPGTail.SetActivity(false);
        }
    }

    void Start ()
    {
        // Uses the first RPGTail among children, inactive ones included.
        m_RPGTail = m_transform.GetComponentsInChildren<RPGTail> (true) [0];
        if (m_RPGTail)
        {
            m_RPGTail.SetActivity (false);
        }
    }

    public void FireShrapnel (Vector3 _target)
    {
        // Detaches the rocket from the launcher before flight.
        ResoucesLoading.Instance.RestParent(transform);
        AudioMusicManager.PlayEffectByID("fight_rocket", GetComponent<AudioSource>(), 0f, false);

        m_target = _target;
        m_IsFire = true;
        m_transform.forward = (_target - m_transform.position).normalized;
        // Integer Random.Range excludes 4, so one of cases 1 to 3 is chosen: a 40° pitch or a 30°
        // pitch with a 10° turn left or right.
        switch ((UnityEngine.Random.Range (1, 4)))
        {
            case 1:
                m_transform.Rotate(m_transform.right, 40f);
                break;
            case 2:
                m_transform.Rotate(m_transform.up, 10f);
                m_transform.Rotate(m_transform.right, 30f);
                break;
            case 3:
                m_transform.Rotate(m_transform.up, -10f);
                m_transform.Rotate(m_transform.right, 30f);
                break;
            default:
                m_transform.Rotate(m_transform.right, 40f);
                break;
        }

        // Moves the rocket 0.5 units out along its new forward before flight starts.
        m_transform.position += m_transform.forward * 0.5f;
        m_RPGTail.SetActivity(true);
    }

    private void RotateToTargetStep ()
    {
        // With no target found, _point stays at the world origin and the rocket turns toward it.
        Transform _targe = GameModeManager.Instance.GetEnemyTarget(2);
        Vector3 _point = Vector3.zero;
        if (_targe)
        {
            _point = _targe.position;
        }
        // Turns straight at the point in one step, with no smoothing.
        transform.forward = (_point - transform.position).normalized;
    }

    void Update ()
    {
        if (m_IsFire)
        {
            // 10 units per second, so 150 units takes about 15 seconds of flight.
            m_transform.position += m_transform.forward * Time.deltaTime * 10;

            // Beyond m_CheckDistence from the start the rocket explodes where it is.
            if (Vector3.Distance (m_transform.position, m_pos) > m_CheckDistence)
            {
                DoExplosion (m_transform.position);
                return;
            }

            // Steering starts 4 units out (about 0.4 s) and lasts about 0.5 s of frames.
            CheckChangeDistance (m_ChangeDis);

            Vector3 point = GetTargetByRay ();
            // GetTargetByRay returns Vector3.zero for no hit, so zero is read as nothing ahead.
            if (point != Vector3.zero && Vector3.Distance (m_transform.position, point) < 1)
            {
                m_IsFire = false;
                DoExplosion (point);
            }
            else
            {
                // Without a close hit, coming within 1 unit of the fire target also explodes.
                if (Vector3.Distance (m_transform.position, m_target) < 1)
                {
                    DoExplosion (m_target);
                }
            }
        }
    }

    public void CheckChangeDistance (float _dis)
    {
        // Time is added only while steering, so steering stops once m_AimTimeCount reaches
        // m_AimTime.
        if (Vector3.Distance (m_transform.position, m_pos) > _dis && m_AimTime > m_AimTimeCount)
        {
            m_AimTimeCount += Time.deltaTime;
            RotateToTargetStep ();
        }
    }

    private Vector3 GetTargetByRay ()
    {
        RaycastHit hit;

        Ray ray = new Ray (m_transform.position, m_transform.forward);

        Vector3 point = Vector3.zero;

        int mask;

        bool _blockerFound;
        // Enemy rockets look 5 units ahead against EnemyBlockers.
        if (m_damageType == DamageInfo.DamageType.EnemyExplosion)
        {
            mask = Layers.Mask.EnemyBlockers;
            _blockerFound = Physics.Raycast (ray, out hit, 5, mask);
        }
        else
        {
            mask = 1 << Layers.Enemy;
            // Player rockets first sweep a 1.2-radius sphere 0.1 units against the Enemy layer,
            // catching enemies beside the path.
            _blockerFound = Physics.SphereCast (ray, 1.2f, out hit, 0.1f, mask);
            if (!_blockerFound)
            {
                // With no enemy touched, a 5-unit ray against PlayerBlockers is tried.
                mask = Layers.Mask.PlayerBlockers;
                _blockerFound = Physics.Raycast (ray, out hit, 5, mask);
            }
        }

        if (_blockerFound)
        {
            point = hit.point;
        }

        // Vector3.zero means no hit.
        return point;
    }

    private void DoExplosion (Vector3 v)
    {
        // A zero point is replaced by the rocket's own position.
        if (v.Equals (Vector3.zero))
        {
            v = transform.position;
        }

        // The explosion event goes to this object with the damage type and item data from SetData.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send (this.gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);

        DestoryShrapnel ();
    }

    public void DestoryShrapnel ()
    {
        m_IsFire = false;
        // Flight and steering state are reset before the object is handed back to ResoucesLoading.
        m_AimTimeCount = 0;
        ResoucesLoading.Instance.Remove(transform);
    }
    
    /// <summary>
    /// Maximum distance from the start point before the rocket self-detonates.
    /// </summary>
    private float m_CheckDistence = 150f;
    
    /// <summary>
    /// Distance from the start point after which steering begins.
    /// </summary>
    private float m_ChangeDis = 4f;
    
    /// <summary>
    /// Seconds of steering allowed per flight.
    /// </summary>
    private float m_AimTime = 0.5f;
    
}
