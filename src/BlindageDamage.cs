/*
 * Tracks the hit points of one breakable piece of a cover object and applies bullet hits that
 * arrive through the DAMAGE target event. Start copies the maximum from the parent's BlindageHP,
 * which can later refill and reactivate the piece on a new level. Damage checks the bullet's side
 * against the parent's name, turns the shooter's attack stats into a damage amount, and subtracts
 * it. When HP reaches zero it plays the break sound and particle effect, sends the guide event and
 * deactivates this piece and, for odd-numbered pieces, its paired sibling.
 */
using UnityEngine;

public class BlindageDamage : MonoBehaviour
{
    [SerializeField]
    private float m_maxHp;
    [SerializeField]
    private float m_currentHp;                        //当前血量

    public float MaxHp
    {
        get { return m_maxHp; }
        set { m_maxHp = value; }
    }
    public float CurrentHp
    {   get { return m_currentHp; }
        set { m_currentHp = value;} 
    }

    private GameObject m_boomEffect;
    private AudioSource m_audio;
    void Awake()
    {
        // The matching Unregister is in OnDestroy, so the handler stays registered while the
        // object is only deactivated.
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        m_audio = GetComponentInParent<AudioSource>();
        ColliderCache.Instance.Add(gameObject,gameObject);
    }


    void Start()
    {
        // Start runs after every Awake, so the parent's BlindageHP value is ready here. The parent
        // must have a BlindageHP and a child named "ef_yanti_posui", or these lines throw.
        m_maxHp = transform.parent.GetComponent<BlindageHP>().MaxHp;
        m_currentHp = m_maxHp;
        m_boomEffect = gameObject.transform.parent.Find("ef_yanti_posui").gameObject;
    }

    /// <summary>
    /// 伤害计算和预处理
    /// </summary>
    public virtual void Damage(DamageInfo damage)
    {
        // A broken piece ignores further hits, so the break sound, effect and guide event fire
        // only once until BlindageHP refills the HP.
        if (m_currentHp <= 0)
        {
            return;
        }

        //玩家、同伴的子弹对敌人障碍物造成伤害
        if (((damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.PartnerBullet) && transform.parent.name != "barrier_shiTou") ||
            //敌人子弹对玩家障碍物造成伤害
            (damage.Type == DamageInfo.DamageType.EnemyBullet && transform.parent.name == "barrier_shiTou"))
        {
            //玩家子弹
            if (damage.Type == DamageInfo.DamageType.PlayerBullet)
            {
                //通知瞄准子弹效果显示
                vp_TargetEvent<DamageInfo>.Send(damage.AttackItem, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
            // This point is reached only when player or partner bullets hit cover whose parent is
            // not "barrier_shiTou", or when enemy bullets hit cover whose parent is
            // "barrier_shiTou". Any other pairing leaves HP unchanged.
            BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
            // GetDamage writes its result into damage.DamageF and replaces any amount the sender
            // set.
            GetDamage(damage, attackStu);

            if (damage.DamageF > 0)
            {
                // HP is clamped at zero. For example, 30 HP hit for 42.5 becomes 0, not -12.5.
                m_currentHp = Mathf.Max(m_currentHp - damage.DamageF, 0);
            }
            if (m_currentHp <= 0)
            {
                AudioMusicManager.Play3DEffectByID("fight_stone_broken", m_audio);
                //新手引导知道障碍物被打破
                vp_GlobalEvent<int>.Send("GUIDE_START",13);

                //加特效
                m_boomEffect.GetComponent<ParticleSystem>().Play();
                // The piece is only deactivated and keeps 0 HP, so it stays registered and
                // BlindageHP can reactivate and refill it.
                Disappear(gameObject);
                checkOtherBreak();
            }
            else
            {
                TimerUtil.In(0.25f, HitVoice);
            }
            
        }
    }
    //计算攻击力
    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        //敌人不存在护盾值
        float Shield = 0;
        //获取属性和增益效果
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        //攻击力
        float Fight = Mathf.Max(attackStu.attack - Shield, 1) * attackStu.attackWeight * attackStu.critDamage/*暴击伤害*/+ UnityEngine.Random.Range(0, 5);
        // Attack is floored at 1 and then scaled. For example, attack 50, weight 1.2 and crit 1.5
        // give 90, and the float Random.Range(0, 5) brings the total to between 90 and 95.
        damage.DamageF = Fight;
    }

    private void HitVoice()
    {

    }

    /// <summary>
    /// 破坏障碍物后禁用模型
    /// </summary>
    private void checkOtherBreak()
    {
        // Only break_1, break_3 and break_5 trigger this. Each one hides break_2, break_4 or
        // break_6, which get no sound or effect of their own. The named sibling must exist under
        // the same parent.
        if (this.gameObject.name == "break_1")
        {
            Disappear(gameObject.transform.parent.Find("break_2").gameObject);
        }
        if (this.gameObject.name == "break_3")
        {
            Disappear(gameObject.transform.parent.Find("break_4").gameObject);
        }
        if (this.gameObject.name == "break_5")
        {
            Disappear(gameObject.transform.parent.Find("break_6").gameObject);
        }

    }

    /// <summary>
    /// 障碍消失处理
    /// </summary>
    /// <param name="o"></param>
    void Disappear(GameObject o)
    {
        o.SetActive(false);
    }
    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }
}
