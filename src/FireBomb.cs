/*
 * Drives a thrown fire bomb from the hand to a burning area on the ground. initFireBomb shows the
 * projectile child again and parents the bomb to the hand. ThrowFireBomb detaches it and moves it
 * to the target while a tween arcs the child. When the arc ends, CleanUp waits a delay set by
 * type, then DoExplosion spawns a fire ground at the target. FixedUpdate then sends
 * EXPLOSION_CREATE to the fire ground every Shot_gap seconds for Shot_time seconds, after which
 * the bomb and fire ground are removed.
 */
using DG.Tweening;
using LogSystem;
using UnityEngine;
//发射器爆炸 对象池 燃烧弹

public class FireBomb : MonoBehaviour
{
    private GameObject rightHand;
    private GameObject m_FireFround;
    private Transform m_transform;

    public bool m_IsThrow;
    private ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;
    /// <summary>
    /// Landing point saved for CreateFireGround.
    /// </summary>
    private Vector3 m_targetPosition = Vector3.zero;
    private float lobHeight = 2f;
    /// <summary>
    /// Replaced by flytime in initFireBomb; half goes up by lobHeight and half comes down.
    /// </summary>
    private float lobTime = 0.9f;
    public float m_explodeTime;
    private Transform m_fireBombbullet;
    private bool m_IsBurnning;
    /// <summary>
    /// Seconds of burning left; m_checktime counts down to the next damage tick.
    /// </summary>
    private float m_totaltime;
    private float m_checktime;

    void Awake()
    {
        // First child is the visible projectile that arcs and is hidden on landing.
        m_fireBombbullet = transform.GetChild(0);
        m_transform = transform;
    }
    
    void FixedUpdate()
    {
        DoContinuedHurtUpdate();
    }

    public bool initFireBomb(GameObject _rightHand, DamageInfo.DamageType damageType, ItemUseData data, float flytime)
    {
        // Turned back on because CreateFireGround hides it, so a reused bomb is visible again.
        if (!m_fireBombbullet.gameObject.activeSelf)
            m_fireBombbullet.gameObject.SetActive(true);
        lobTime = flytime;
        m_damageType = damageType;
        // The hand is kept from the first init only.
        if (rightHand == null)
            rightHand = _rightHand;
        m_itemData = data;
        OnHand();
        return true;
    }

    private void OnHand()
    {
        m_IsThrow = false;
        if (gameObject.activeSelf)
        {
            m_transform.SetParent(rightHand.transform);
        }
    }

    public void ThrowFireBomb(Vector3 _value)
    {
        // Detaches from the hand before the root moves in world space.
        ResoucesLoading.Instance.RestParent(m_transform);
        AudioMusicManager.PlayEffectByID("fight_grenade_fly", GetComponent<AudioSource>(), 0);
        m_IsThrow = true;
        var variable = DOTween.Sequence();
        // The child's blendable moves stack on the root's linear move to form an arc. For example,
        // flytime 0.9 raises it 2 units over 0.45 s and lowers it 2 units over 0.45 s.
        variable.Append(m_fireBombbullet.DOBlendableMoveBy(new Vector3(0, lobHeight, 0),//第一段上抛  顶点
            lobTime / 2).SetEase(Ease.OutSine));
        variable.Append(m_fireBombbullet.DOBlendableMoveBy(new Vector3(0, -lobHeight, 0),//第二段下抛  落地
            lobTime / 2)
            .SetEase(Ease.InSine));
        // Both tweens last lobTime, so CleanUp runs as the root reaches _value.
        variable.OnComplete(CleanUp);
        transform.DOMove(_value, lobTime).SetEase(Ease.Linear);
        m_targetPosition = _value;
    }

    private void CleanUp()
    {
        // Player explosions wait 0.1 s and enemy types 0.01 s; any other type logs a warning and
        // keeps whatever m_explodeTime held.
        switch (m_damageType)
        {
            case DamageInfo.DamageType.PlayerExplosion:
                m_explodeTime = 0.1f;
                break;
            case DamageInfo.DamageType.EnemyExplosion:
                m_explodeTime = 0.01f;
                break;
            case DamageInfo.DamageType.EnemyFireGround:
                m_explodeTime = 0.01f;
                break;
            default:
                LogSystem.Logger.LogWarning("not SetOwner");
                break;
        }
        TimerUtil.In(m_explodeTime, DoExplosion);
    }

    private void DoExplosion()
    {
        // Only a player explosion sends EXPLOSION_CREATE at the bomb and the global GRENADERBOOM;
        // every type then gets a fire ground.
        switch (m_damageType)
        {
            case DamageInfo.DamageType.PlayerExplosion:
                vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData
                       , vp_TargetEventOptions.DontRequireReceiver);
                vp_GlobalEvent.Send(EventName.GRENADERBOOM);
                break;
            case DamageInfo.DamageType.EnemyFireGround:
                break;
            default:
                LogSystem.Logger.LogWarning("not SetOwner");
                break;
        }
        CreateFireGround(m_targetPosition);
    }

    public void OnDestroyByCustom()
    {
        ResoucesLoading.Instance.Remove(transform);
    }

    public void CreateFireGround(Vector3 _position)
    {
        // A previous fire ground is removed first, so each bomb has at most one.
        if (m_FireFround != null)
        {
            ResoucesLoading.Instance.Remove(m_FireFround.transform);
        }
        m_FireFround = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYFIREGROUND, _position, Quaternion.Euler(0, 0, 0));
        m_totaltime = m_itemData.Shot_time;
        m_IsBurnning = true;
        m_fireBombbullet.transform.gameObject.SetActive(false);
      
    }

    private void DoContinuedHurtUpdate()
    {
        if (m_IsBurnning)
        {
            if (m_totaltime > 0)
            {
                m_totaltime -= Time.deltaTime;

                // The first tick of a burn fires on its first update if m_checktime is already 0
                // or less. Later ticks come about every Shot_gap seconds, e.g. roughly once a
                // second for a Shot_gap of 1.
                if (m_checktime <= 0)
                {
                    m_checktime = m_itemData.Shot_gap;
                    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_FireFround, EventName.EXPLOSION_CREATE, m_damageType, m_itemData
                       , vp_TargetEventOptions.DontRequireReceiver);
                }
                else
                {
                    m_checktime -= Time.deltaTime;
                }
            }
            else
            {
                // When the burn ends, Shot_time is restored and both the bomb and its fire ground
                // are removed.
                m_totaltime = m_itemData.Shot_time;
                m_IsBurnning = false;
                OnDestroyByCustom();
                ResoucesLoading.Instance.Remove(m_FireFround.transform);
                m_FireFround = null;
            }
        }
    }
}
