/*
 * Turns a scene object into a destructible prop whose health comes from the item row named by
 * m_itemId. DAMAGE events aimed at the object go through Damage, which recomputes the amount from
 * the attack data; at zero health the object hides its renderers and disables its collider, and
 * crates also send an explosion event. Each NEWLEVEL event restores health and visibility, so the
 * object is reused rather than destroyed.
 */
using UnityEngine;

/// <summary>
/// 简易伤害处理
/// </summary>
public class SimpleDamage : MonoBehaviour {

    private float m_MaxHealth=10;

    private float m_CurrentHealth=10;

    /// <summary>
    /// 道具数据
    /// </summary>
    private ItemUseData m_itemData;

    /// <summary>
    /// 道具id
    /// </summary>
    public string m_itemId;

    /// <summary>
    /// 物件上所有的渲染
    /// </summary>
    public Renderer[] m_renders;

	void Awake () 
    {
        // Renderers are collected once, so children added later are neither hidden nor restored.
        m_renders = transform.GetComponentsInChildren<Renderer>();
        vp_GlobalEvent.Register(EventName.NEWLEVEL, new vp_GlobalCallback(ResetBlidage));
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        m_itemData = new ItemUseData();
        // m_itemId must be set before Awake, because the item data and maximum health are read
        // here and replace the default of 10.
        m_itemData.LoadDataById(m_itemId);
        m_MaxHealth = m_itemData.Item_HP;
        m_CurrentHealth = m_MaxHealth;

        ColliderCache.Instance.Add(gameObject,gameObject);
	}

    void ResetBlidage() 
    {
        m_CurrentHealth = m_MaxHealth;
        for (int i = 0; i < m_renders.Length; i++)
        {
            m_renders[i].enabled = true;
        }
        Collider col = GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = true;
        }
        // Reactivation also covers objects that were deactivated elsewhere; Die itself only hides
        // the renderers and collider.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="damage"></param>
    public virtual void Damage(DamageInfo damage) 
    {
        // Oil explosion damage is ignored entirely.
        if (damage.Type == DamageInfo.DamageType.OilExplosion) 
        {
            return;
        }
        if (m_CurrentHealth <= 0) 
        {
            return;
        }
        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        // GetDamage overwrites DamageF on the caller's DamageInfo.
        GetDamage(damage, attackStu);
        if (damage.DamageF > 0)
        {
            // Health is clamped at zero, so isDie and the dead check above agree.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }
        
        if (m_CurrentHealth <= 0)
        {
            int count = 1;
            Die(count);
            return;
        }
    }

    public bool isDie() 
    {
        return m_CurrentHealth <= 0;
    }

    /// <summary>
    /// 获取伤害
    /// </summary>
    /// <param name="damage"></param>
    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float defenceOwner = 0;
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        // defenceOwner is fixed at 0, and the difference is floored at 1 before it is scaled by
        // weight and crit. The integer Random.Range adds 0 to 4 because its upper bound is
        // exclusive. Example: attack 20, weight 1 and crit 1.5 give 30 to 34.
        float attack =  Mathf.Max(attackStu.attack - defenceOwner, 1) * attackStu.attackWeight * attackStu.critDamage+Random.Range(0,5);
        damage.DamageF = attack;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public virtual void Die(int iscrit)
    {
        // Die is skipped when the component is disabled or the object is inactive.
        if (!gameObject || !enabled || !gameObject.activeSelf)
        {
            return;
        }
        if (gameObject.layer == Layers.Crate) 
        {
            GameStatistics.addCrateCount(1);
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, DamageInfo.DamageType.OilExplosion, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        }
        Disappear(gameObject);
    }

    /// <summary>
    /// 移动除所有渲染，以致看不见
    /// </summary>
    /// <param name="o"></param>
    private void Disappear(GameObject o) 
    {
        for (int i = 0; i < m_renders.Length; i++)
        {
            m_renders[i].enabled = false;
        }
        // Expects a Collider on the same object.
        o.GetComponent<Collider>().enabled = false;
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, new vp_GlobalCallback(ResetBlidage));
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

}
