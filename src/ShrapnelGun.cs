/*
 * Rocket launcher held in the right hand. InitShrapnelGun parents it to the hand, builds the fire
 * effect once, and creates a projectile chosen by damage type, configured through a CREATE_RPG
 * event. FireShrapnel sends RPG_FIRE with the target, shows the fire effect for 0.2 seconds and
 * marks the projectile as fired. ShrapnelDestoryByCustom hides the launcher and removes the
 * projectile only if it was never fired, since a fired one removes itself on exploding.
 */
using UnityEngine;
using LogSystem;

public class ShrapnelGun : MonoBehaviour
{
    private GameObject m_rightHand;
    public bool m_IsFire = false;
    private GameObject m_fireEf;
    private GameObject m_ShrapnelProjectile;
    public bool m_IsShrapnelFireOut = false;
    private ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;

    void Awake()
    {
        Init();
    }

    /// <summary>
    ///  init the shrapnelGun
    /// </summary>
    public void Init()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Fixed local pose relative to the parent, reapplied on every Awake.
        transform.localRotation = Quaternion.Euler(new Vector3(90.0f, 90.0f, 0.0f));

    }

    void OnDestroy()
    {

    }

    void Start()
    {

    }


    /// <summary>
    ///  Init shrapnelGun when play enter ready state
    /// </summary>
    /// <param name="righthand"> player's right hand transform</param>
    /// <param name="dt"> show as enemy's weapon or Player's weapon</param>
    public void InitShrapnelGun(GameObject righthand, DamageInfo.DamageType dt, ItemUseData data)
    {
        m_itemData = data;

        // Reset so a new projectile counts as unfired until FireShrapnel runs.
        m_IsShrapnelFireOut = false;
        if (righthand != null)
        {
            m_rightHand = righthand;
            transform.parent = m_rightHand.transform;
            // The launcher is scaled to 0.8 under the hand.
            transform.localScale = Vector3.one * 0.8f;
            // The fire effect is built once and reused on later calls, starting hidden.
            if (m_fireEf == null)
            {
                m_fireEf = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF, transform.position, transform.rotation);
                m_fireEf.transform.SetParent(transform);
            }
            m_fireEf.gameObject.SetActive(false);
        }
        else
        {
            LogSystem.Logger.LogWarning("_righthand is null");
        }

        string _path = null;
        // Only enemy and player explosion types get a projectile; any other type leaves _path null
        // and creates none.
        switch (dt)
        {
            case DamageInfo.DamageType.EnemyExplosion:
                _path = ResoucesLoading.SHRAPNEL_ENEMY;
                break;
            case DamageInfo.DamageType.PlayerExplosion:
                _path = ResoucesLoading.RPG_PRO;
                break;
        }
        if (_path != null)
        {
            m_ShrapnelProjectile = ResoucesLoading.Instance.Instantiate(_path);
            m_ShrapnelProjectile.SetActive(true);
            m_ShrapnelProjectile.transform.SetParent(transform);
            m_ShrapnelProjectile.transform.position = transform.position;
            m_ShrapnelProjectile.transform.rotation = transform.rotation;
            // The final local offset places the projectile at (-0.085, 0, 0.5) within the
            // launcher.
            m_ShrapnelProjectile.transform.localPosition = new Vector3(-0.085f, 0f, 0.5f);

            // Sent after positioning so Shrapnel.SetData records this spot as its start point.
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_ShrapnelProjectile, EventName.CREATE_RPG, dt, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
            m_fireEf.transform.position = m_ShrapnelProjectile.transform.position;
            m_fireEf.transform.rotation = m_ShrapnelProjectile.transform.rotation;
        }
    }

    /// <summary>
    ///   Fire Shrapnel with the target
    /// </summary>
    /// <param name="target"></param>
    public void FireShrapnel(Vector3 target)
    {
        // A zero target is replaced by the current sight point.
        if (target.Equals(Vector3.zero))
        {
            target = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        }


        if (m_ShrapnelProjectile != null)
        {
            PlayFireEf(true);
            // The projectile turns RPG_FIRE into Shrapnel.FireShrapnel, which detaches it from the
            // launcher.
            vp_TargetEvent<Vector3>.Send(m_ShrapnelProjectile, EventName.RPG_FIRE, target, vp_TargetEventOptions.DontRequireReceiver);
        }
        m_IsShrapnelFireOut = true;

        // The fire effect is hidden again 0.2 seconds after firing.
        TimerUtil.In(0.2f, SetActiveFale);
    }

    private void PlayFireEf(object fire)
    {
        // The argument is unboxed, so only a bool can be passed.
        bool _fire = (bool)fire;
        m_fireEf.SetActive(_fire);
    }

    /// <summary>
    ///  set effect false
    /// </summary>
    public void SetActiveFale()
    {
        PlayFireEf(false);
    }

    public void ShrapnelDestoryByCustom()
    {
        // A fired projectile has left the launcher and is removed by its own explosion, so only an
        // unfired one is removed here.
        if (!m_IsShrapnelFireOut)
        {
            RemoveProjectile();
        }
        SetActiveFale();
        // The launcher is hidden and reset to the unfired state.
        gameObject.SetActive(false);
        m_IsShrapnelFireOut = false;
    }

    public void RemoveProjectile()
    {
        if (m_ShrapnelProjectile != null)
        {
            ResoucesLoading.Instance.Remove(m_ShrapnelProjectile.transform);
            // Cleared so a repeated call does not remove the same transform twice.
            m_ShrapnelProjectile = null;
        }
    }
}
