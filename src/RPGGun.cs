/*
 * Holds a rocket launcher model in a hand and manages one loaded rocket. initRPG parents the
 * launcher to the hand, creates the launch flame once, spawns a projectile prefab chosen by damage
 * type as a child, and sends it CREATE_RPG with the item data. FireRPG sends RPG_FIRE to the
 * loaded rocket, aimed at the given point or at the sight point when given Vector3.zero. It then
 * drops its reference and hides the flame 0.2 s later. RPGDestoryByCustom hides the launcher and
 * returns an unfired rocket to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RPGGun : MonoBehaviour {
    //RPG发射器类
    GameObject m_rightHand;
    public bool m_IsFire = false;
    GameObject m_fireEf;
    private GameObject m_rpgProjectile;
    private ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;
    /// <summary>
    /// Set by FireRPG. While it is false, RPGDestoryByCustom treats the held projectile as unfired
    /// and removes it.
    /// </summary>
    public bool m_IsRPGFireOut;

	// Use this for initialization
	void Start () {
        // Centres the launcher and rotates it 90° about X in its parent's space.
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        transform.localRotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));
        
    }



    public void initRPG(GameObject righthand, DamageInfo.DamageType dt, ItemUseData data) {
        m_itemData = data;

        m_IsRPGFireOut = false;
        

        if (righthand != null)
        {
            m_rightHand = righthand;
            transform.parent = m_rightHand.transform;
            transform.localScale = Vector3.one * 0.8f;
            // The flame is created once per launcher, reused on later loads, and kept hidden until
            // FireRPG.
            if (m_fireEf == null) {
                m_fireEf = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF, transform.position, transform.rotation);
                m_fireEf.transform.SetParent(transform);
            }

            m_fireEf.gameObject.SetActive(false);
        }
        else
        {
            // Without a hand only a warning is logged; the projectile setup below still runs.
            LogSystem.Logger.LogWarning("_righthand is null");
        }

        string m_Path = null;

        // Only EnemyExplosion and PlayerExplosion map to a prefab; any other type leaves m_Path
        // null and loads no rocket.
        switch (dt) {
            case DamageInfo.DamageType.EnemyExplosion:
                m_Path = ResoucesLoading.RPG_PRO_ENEMY;
                break;
            case DamageInfo.DamageType.PlayerExplosion:
                m_Path = ResoucesLoading.RPG_PRO;
                break;
        }

        if (m_Path != null) {

            // A rocket still held from an earlier load goes back to the pool before the new one
            // replaces it.
            if (m_rpgProjectile) {
                ResoucesLoading.Instance.Remove(m_rpgProjectile.transform);
            }

            m_rpgProjectile = 	ResoucesLoading.Instance.Instantiate(m_Path);
            m_rpgProjectile.SetActive(true);
            m_rpgProjectile.transform.SetParent(transform);
            m_rpgProjectile.transform.position = transform.position;
            m_rpgProjectile.transform.rotation = transform.rotation;
            // This local offset overrides the world position set two lines up, so the rocket sits
            // at a fixed spot on the launcher.
            m_rpgProjectile.transform.localPosition = new Vector3(-0.008f, 0.123f, -0.243f);

            // The projectile's SetData records its current position here as the start point for
            // its range check.
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_rpgProjectile, EventName.CREATE_RPG, dt, m_itemData, vp_TargetEventOptions.DontRequireReceiver);

            m_fireEf.transform.position = m_rpgProjectile.transform.position;
            m_fireEf.transform.rotation = m_rpgProjectile.transform.rotation;
        }



    }
    public void ResetRPGGunPos() {

        transform.localPosition = Vector3.zero;
        m_fireEf.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Needs a loaded rocket; m_rpgProjectile is null after FireRPG and RemoveProjectile.
    /// </summary>
    public void ResetProjectPos() {
        m_rpgProjectile.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Does nothing without a loaded rocket or an RPGProjectile component; the speed is used by the
    /// projectile's Update.
    /// </summary>
    public void SetflySpeed(float speed) {
        if (m_rpgProjectile != null) {
            RPGProjectile rpgPro = m_rpgProjectile.GetComponent<RPGProjectile>();
            if (rpgPro != null) {
                rpgPro.Speed = speed;
            }
        }
    }

    void PlayFireEf(object fire)
    {
        // Unboxes the argument, so anything but a bool throws InvalidCastException.
        bool flag = (bool)fire;
        m_fireEf.SetActive(flag);
    }
   

    public void FireRPG(Vector3 target) {
        // Vector3.zero means "use the crosshair", so a real target at the world origin would also
        // be replaced.
        if (target.Equals(Vector3.zero))
        {
            target = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        }

        if (m_rpgProjectile)
        {
            //打击点 设为准心
            PlayFireEf(true);
            vp_TargetEvent<Vector3>.Send(m_rpgProjectile, EventName.RPG_FIRE, target, vp_TargetEventOptions.DontRequireReceiver);
            // The fired rocket now belongs to the pool and is removed by its own explosion.
            m_rpgProjectile = null;
        }
        // Set even when no rocket was loaded.
        m_IsRPGFireOut = true;

        TimerUtil.In(0.2f, SetActiveFale);
    }

    public void SetActiveFale()
    {
        PlayFireEf(false);
    }
    /// <summary>
    /// 销毁RPG模型
    /// </summary>
    public void RPGDestoryByCustom() {
        
        // GRENADERBOOM is broadcast on every call, fired rocket or not.
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        if (!m_IsRPGFireOut) {
            // A fired rocket is no longer referenced and returns itself to the pool through
            // RPGProjectile.DoExplosion.
            RemoveProjectile();
        }
        SetActiveFale();
        gameObject.SetActive(false);
        m_IsRPGFireOut = false;
    }

    public void RemoveProjectile() {
        if (m_rpgProjectile != null) {
            ResoucesLoading.Instance.Remove(m_rpgProjectile.transform);
            m_rpgProjectile = null;
        }
    }
}
