/*
 * Flies a launched rocket and blows it up. CREATE_RPG (SetData) stores the damage type and item
 * data and records the start position. RPG_FIRE (Fire) aims the rocket at the target and starts
 * movement. Update then moves it along its forward axis at speed units per second. It explodes
 * past 150 units from the start, within 2 units of a surface found by a short probe ahead, or
 * within 2 units of the target. DoExplosion sends EXPLOSION_CREATE and GRENADERBOOM, then
 * DestoryRPG returns the object to the pool.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 火箭弹类
/// </summary>
public class RPGProjectile : MonoBehaviour
{
    private DamageInfo.DamageType m_damageType;
    private Transform m_transform;                    // Cache the transform for quick and easy access.
    private bool m_IsFire = false;
    /// <summary>
    /// Straight-line limit from m_pos; at the default speed of 50 it is reached after 3 s of
    /// flight.
    /// </summary>
    private float m_CheckDistence = 150f;
    /// <summary>
    /// Taken in SetData at load time, not at Fire, so any distance the launcher moved before firing
    /// counts toward the limit.
    /// </summary>
    private Vector3 m_pos;
    private RPGTail m_RPGTail;
    private float speed = 50f;
    /// <summary>
    /// Write-only; RPGGun.SetflySpeed sets it.
    /// </summary>
    public float Speed
    {
        set {
            speed = value;
        }
    }
    private Vector3 m_target;
    private ItemUseData m_itemData;


    private void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(gameObject, EventName.CREATE_RPG, SetData);
        vp_TargetEvent<Vector3>.Register(gameObject, EventName.RPG_FIRE, Fire);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(gameObject, EventName.CREATE_RPG, SetData);
        vp_TargetEvent<Vector3>.Unregister(gameObject, EventName.RPG_FIRE, Fire);
    }

    void Start()
    {
        // Depends on SetData having run first, because m_transform is assigned only there. Also
        // needs at least one RPGTail below this object, inactive ones included, or the index
        // throws.
        m_RPGTail = m_transform.GetComponentsInChildren<RPGTail>(true)[0];
        if (m_RPGTail) {
            m_RPGTail.SetActivity(false);
        }
        
    }

    /// <summary>
    /// 初始化火箭弹数据
    /// </summary>
    private void SetData(DamageInfo.DamageType damageType, ItemUseData data)
    {
        m_damageType = damageType;
        // Stops a pooled rocket reused after an earlier flight from moving before Fire.
        m_IsFire = false;

        m_itemData = data;
        m_transform = transform;
        m_pos = m_transform.position;
        if (m_RPGTail) {
            m_RPGTail.SetActivity(false);
        }
    }

    /// <summary>
    /// 火箭弹移动
    /// </summary>
    void Update()
    {
        if (m_IsFire)
        {
            // Movement is a plain transform step each frame, with no physics.
            m_transform.position = m_transform.position + m_transform.forward * Time.deltaTime * speed;
            //处理爆炸逻辑
            if (Vector3.Distance(m_transform.position, m_pos) > m_CheckDistence)
            {
                DoExplosion(m_transform.position);
            }
            else
            {
                Vector3 targetpos = GetTargetByRay();
                // A zero result means the probe found nothing. The probe reaches at most 5 units,
                // so only a surface closer than 2 units triggers this branch.
                if (targetpos != Vector3.zero && Vector3.Distance(m_transform.position, targetpos) < 2f)
                {
                    m_IsFire = false;
                    DoExplosion(targetpos);
                }
                else if (Vector3.Distance(m_transform.position , m_target) < 2.0f)
                {

                    DoExplosion(m_target);
                }

            }
        }
    }

    /// <summary>
    /// 检测RPG碰撞点
    /// </summary>
    private Vector3 GetTargetByRay()
    {
        Ray ray = new Ray(m_transform.position, m_transform.forward);
        RaycastHit hit;
        Vector3 targetPos = Vector3.zero;
        int targetLayer;

        bool isHit;
        // Enemy rockets cast a 5-unit ray against EnemyBlockers. Player rockets first sweep a
        // 1.2-radius sphere only 0.1 units against the Enemy layer, and fall back to a 5-unit ray
        // on PlayerBlockers when it finds nothing.
        if (m_damageType == DamageInfo.DamageType.EnemyExplosion)
        {
            targetLayer = Layers.Mask.EnemyBlockers;
            isHit = Physics.Raycast(ray, out hit, 5, targetLayer);
        }
        else
        {

            targetLayer = 1 << Layers.Enemy ;
            isHit = Physics.SphereCast(ray, 1.2f,out hit, 0.1f, targetLayer);
            if (!isHit) {
                targetLayer = Layers.Mask.PlayerBlockers;
                isHit = Physics.Raycast(ray, out hit, 5, targetLayer);
            } 	
        }

        if (isHit)
        {
            targetPos = hit.point;
        }

        return targetPos;
    }


    /// <summary>
    /// 火箭弹发射
    /// </summary>
    public void Fire(Vector3 _target)
    {
        ResoucesLoading.Instance.RestParent(transform);
        m_target = _target;
        m_IsFire = true;
        m_transform.forward = (_target - m_transform.position).normalized;

        // Pushes the rocket 0.5 units along its new heading.
        m_transform.position = m_transform.position + m_transform.forward * 0.5f;

        m_RPGTail.SetActivity(true);
    }

    /// <summary>
    /// 创建火箭弹爆炸
    /// </summary>
    private void DoExplosion(Vector3 v)
    {
        if (v.Equals(Vector3.zero)) {
            v = this.transform.position;
        }

        // The explosion request goes to this rocket's own object with its damage type and item
        // data, before the object returns to the pool.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        DestoryRPG();
    }

    /// <summary>
    /// 销毁火箭弹
    /// </summary>
    public void DestoryRPG()
    {
        // Clearing the flag first stops Update from moving a pooled rocket.
        m_IsFire = false;
        ResoucesLoading.Instance.Remove(transform);
    }


}
