/*
 * Tracks health for a player or enemy object and applies damage that arrives through targeted
 * events. Awake registers handlers for the damage, last-bullet-end and resurgence events, and
 * OnDestroy removes the same three. RestBlood sets maximum and current health from the enemy model
 * or from player data, depending on the layer. Damage drops hits on invulnerable or dead targets
 * and computes the amount through GetDamage and GetDef. It then updates health for the hit layer
 * and either kills the target, passes a final kill to the last-bullet sequence, or reports the hit
 * through DelaySend.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using LogSystem;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

public class DamageHandler : MonoBehaviour
{
    /// <summary>
    /// Default kept only by layers other than Enemy and Police, since RestBlood overwrites it for
    /// those two.
    /// </summary>
    private float MaxHealth = 5;
    /// <summary>
    /// Mirrors the enemy's Enemy_CurrentHp or the player's Hero_CurHP after each hit; 0 or less
    /// makes Damage ignore further hits.
    /// </summary>
    private float m_CurrentHealth;
    /// <summary>
    /// Assigned only in RestBlood on the Enemy layer, and read on the People and Enemy branches and
    /// in DelaySend.
    /// </summary>
    private EnemyModel m_enemyModel;
    private PlayerData m_playerData;

    public void Awake()
    {
        // RESURGENCE reuses RestBlood, so a revive refills health the same way Start does.
        vp_TargetEvent<object>.Register(gameObject, EventName.LASTBULLETEND, EventLastbulletEnd);
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        vp_TargetEvent.Register(gameObject, EventName.RESURGENCE, RestBlood);
    }

    public void Start()
    {
        RestBlood();
    }

    //玩家 怪物的复原
    private void RestBlood()
    {
        // Reset first so that layers other than Enemy and Police also return to full health.
        m_CurrentHealth = MaxHealth;
        if (gameObject.layer == Layers.Enemy)
        {
            m_enemyModel = GetComponent<EnemyModel>();
            MaxHealth = m_enemyModel.enemy_HP;
            m_CurrentHealth = MaxHealth;
        }
        else if (gameObject.layer == Layers.Police)
        {
            m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            // Player health is truncated to an int, e.g. a hero_cur_HP of 87.6 gives 87.
            MaxHealth = (int)m_playerData.HeroData1.hero_cur_HP;
            m_CurrentHealth = MaxHealth;
        }
    }

    public virtual void Damage(DamageInfo damage)
    {
        // The layer of the collider that was hit, not of this object, picks the branch taken
        // below.
        var layer = damage.Hit.hit.gameObject.layer;
        if (layer == Layers.Police)
        {
            if (PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God ||
                PlayerDataManager.GetInstance().m_IsGameOver)//上帝无敌
                return;
            // Zombie storm damage misses a crouching player.
            if (damage.Type == DamageInfo.DamageType.ZombieStorm)
                if (vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) ==
                    GameDefine.RoleActionType.E_Crouch)
                    return;
        }
        if (layer == Layers.Enemy)
            if (m_enemyModel.State == EnemyModel.E_ENEMY_STATE.Invincible || !m_enemyModel.Loaded) //代表一开始出场的时候  和防止mbox在出来一瞬间
                return;
        // Health at 0 or less means the target is already dead.
        if (m_CurrentHealth <= 0)
            return; //如果角色已经死亡，就算受到了伤害也不用再处理了。
        //伤害计算
        var attackStu = new BattleUtil.AttackStu();
        // Writes the final amount into damage.DamageF and fills attackStu, whose crit flag is used
        // later.
        GetDamage(damage, attackStu); //作用类型 伤害计算


        if (layer == Layers.Police)
        {
            //如果是敌人子弹或者手投，播放声音。
            if (damage.Type == DamageInfo.DamageType.EnemyBullet)
                TimerUtil.In(0.25f, HitPlayerVoice);
            // Reads Hero_CurHP rather than m_CurrentHealth, clamps at 0 and truncates, e.g. 40 HP
            // minus 12.7 damage gives 27.
            m_CurrentHealth = (int)Mathf.Max(m_playerData.Hero_CurHP - damage.DamageF, 0); //实时记录血量
            m_playerData.Hero_CurHP = (int)m_CurrentHealth;

            //如果血=0了，角色死亡
            vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, m_playerData.Hero_CurHP); //更新血条
            // IsEnemy compares the exact runtime type and calls GetType, so AttackSource must be
            // non-null here.
            if (DamageInfo.IsEnemy(damage.AttackSource))
            {
                var enemy = damage.AttackSource as EnemyModel;

                if (enemy)
                {
                    vp_GlobalEvent<GameObject>.Send(EventName.ENEMYHITPLAYER, enemy.gameObject);
                }
            }
        }
        else if (layer == Layers.People)
        {
            // People-layer hits lower the enemy model's health and kill at zero right away, with
            // no hit report.
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
            if (m_CurrentHealth <= 0)
                Die(attackStu.Iscrit, damage);
        }
        else if (layer == Layers.Enemy)
        {
            var hitPos = damage.Hit.hit.transform.position;
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
            // Bundles the hit so one object can go either to DelaySend now or out through
            // BULLETTARGET, to return later with LASTBULLETEND.
            var mstu = new MessageStu();
            mstu.beAttacked = m_enemyModel.gameObject;
            mstu.iscrit = attackStu.Iscrit;
            mstu.hitPos = hitPos;
            mstu.damage = damage;
            if (m_CurrentHealth <= 0)
                if (m_enemyModel.Shooter && m_enemyModel.Shooter)
                    m_enemyModel.Shooter.ShowEffect(-1);

            // A killing player bullet starts the last-bullet sequence in three cases. The first is
            // when the ISLASTENMEY query returns true. The second is game mode 4 with the count
            // query for type 9 returning 0. The third is mode 6 outside infinite mode for enemy
            // types 13, 14 and 15.
            if (damage.Type == DamageInfo.DamageType.PlayerBullet && m_CurrentHealth <= 0)
                if (vp_GlobalEventReturn<bool>.Send(EventName.ISLASTENMEY) ||
                    GameModeManager.GameMode == 4 &&
                    vp_GlobalEventReturn<int, int>.Send(EventName.ENEMY_TYPE_COUNT, 9) == 0 ||
                    GlobalData.CurModeType !=
                    EN_MODETYPE.E_Infinite && GameModeManager.GameMode == 6 &&
                    (m_enemyModel.enemy_type == 14 || m_enemyModel.enemy_type == 15 || m_enemyModel.enemy_type == 13))
                {
                    // The return skips DelaySend, so the hit report and Die wait until a
                    // LASTBULLETEND event brings the message back to this object.
                    damage.AttackItem.GetComponent<Renderer>().enabled = false;
                    vp_GlobalEvent<object>.Send(EventName.BULLETTARGET, mstu);
                    vp_GlobalEvent.Send(EventName.LASTBULLET);
                    vp_GlobalEvent.Send(EventName.FIREUP);
                    vp_GlobalEvent<GameObject>.Send(EventName.ENEMYTARGET, gameObject);

                    return;
                }
            // The normal path reports the hit at once and kills at zero health.
            DelaySend(mstu);
        }
        else //这都是些什么和什么
        {
            // Other layers only lower the local health value; nothing else is notified.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }
    }

    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        // Armour is read before BattleUtil fills attackStu. The amount is max(attack - def, 1) *
        // weight * critDamage, so every hit deals at least weight * critDamage. For example,
        // attack 10, def 14, weight 1 and crit 1.5 give 1.5.
        var defHealth = GetDef(damage);
        BattleUtil.Instance.GetAttackStu(damage, attackStu); //赋值
        var damageF = Mathf.Max(attackStu.attack - defHealth, 1) * attackStu.attackWeight * attackStu.critDamage;

        // Bullet types add an integer 0, 1 or 2, since Unity's int Random.Range excludes its upper
        // bound.
        if (damage.Type == DamageInfo.DamageType.PlayerBullet ||
            damage.Type == DamageInfo.DamageType.EnemyBullet ||
            damage.Type == DamageInfo.DamageType.PartnerBullet) damageF += Random.Range(0, 3);

        damage.DamageF = damageF;
    }

    private float GetDef(DamageInfo damage)
    {
        // Only bullets and enemy hand attacks meet armour; explosions and all other types use 0.
        var defHealth = 0f;
        //如果是子弹类 防御计算
        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet ||
            damage.Type == DamageInfo.DamageType.EnemyHand)
        {
            var hitLayer = damage.Hit.hit.gameObject.layer;
            if (hitLayer == Layers.Enemy || hitLayer == Layers.People) //玩家打敌人 才需要敌人防御计算    -爆炸有算么
                defHealth = GetEnemyDef(damage);
            else if (hitLayer == Layers.Police) // 敌人打玩家  -爆炸有算么
                defHealth = GetPlayerDef(damage);
        }

        return defHealth;
    }

    private float GetPlayerDef(DamageInfo damage)
    {
        float defHealth;
        // The body part is chosen by checking for HitPoint first, then BodyPoint, with limbs as
        // the fallback; player values are scaled by hero_total_def.
        if (damage.Hit.hit.GetComponent<HitPoint>())
            defHealth = m_playerData.HeroData1.hero_cur_def_head * m_playerData.HeroData1.hero_total_def;
        else if (damage.Hit.hit.GetComponent<BodyPoint>())
            defHealth = m_playerData.HeroData1.hero_cur_def_body * m_playerData.HeroData1.hero_total_def;
        else
            defHealth = m_playerData.HeroData1.hero_cur_def_limbs * m_playerData.HeroData1.hero_total_def;
        return defHealth;
    }

    //获取敌人装甲
    private float GetEnemyDef(DamageInfo damage)
    {
        // Same body-part lookup as GetPlayerDef, but enemy armour is used as stored, with no total
        // multiplier.
        float defHealth;
        if (damage.Hit.hit.GetComponent<HitPoint>())
        {
            defHealth = m_enemyModel.Enemy_def_head;
        }
        else if (damage.Hit.hit.GetComponent<BodyPoint>())
        {
            defHealth = m_enemyModel.Enemy_def_body;
        }
        else
        {
            defHealth = m_enemyModel.Enemy_def_limbs;
        }

        return defHealth;
    }

    //玩家操作 有延迟
    private void HitPlayerVoice()
    {
        // Random.Range(1, 3) yields 1 or 2. On 2 it plays the first clip and schedules itself 0.25
        // s later; on 1 it plays the second clip and stops.
        if (Random.Range(1, 3) % 2 == 0)
        {
            TimerUtil.In(0.25f, HitPlayerVoice);
            AudioMusicManager.Play3DEffectByID("hit_player1", GetComponent<AudioSource>());
        }
        else
        {
            AudioMusicManager.Play3DEffectByID("hit_player2", GetComponent<AudioSource>());
        }
    }

    private void EventLastbulletEnd(object ms)
    {
        // A non-null message resumes the handling that was deferred at the last-bullet branch.
        if (ms != null) //反射中 挨个子弹检查
            DelaySend(ms);
    }

    private void DelaySend(object mso) //收到结束子弹，虚构敌人结束的信号
    {
        // The cast requires a MessageStu, so any other object throws an invalid cast. Player and
        // partner bullets show their effect, the hit is reported to the enemy, and death follows
        // at zero health.
        var mstu = (MessageStu)mso;
        var de = mstu.damage;
        if (de.Type == DamageInfo.DamageType.PlayerBullet || de.Type == DamageInfo.DamageType.PartnerBullet)
            vp_TargetEvent<DamageInfo>.Send(de.AttackItem, EventName.SHOW_BULLETEFFECT, de,
                vp_TargetEventOptions.DontRequireReceiver); //是否显示子弹特效

        var iscrit = mstu.iscrit;
        var hit = mstu.damage.DamageF;
        var hitPos = mstu.hitPos;
        vp_TargetEvent<int, float, Vector3>.Send(m_enemyModel.gameObject, EventName.PLAYERHITENEMY, iscrit, hit, hitPos,
            vp_TargetEventOptions.DontRequireReceiver);

        if (m_CurrentHealth <= 0)
            Die(iscrit, de);
    }

    private void Die(int iscrit, DamageInfo damageInfo)
    {
        // Does nothing when m_enemyModel is unset, as it is on the Police layer.
        if (m_enemyModel)
            m_enemyModel.Dead(iscrit, damageInfo);
    }

    protected virtual void OnDestroy()
    {
        // Removes the same three handlers that Awake registered, so events stop reaching a
        // destroyed object.
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
        vp_TargetEvent<object>.Unregister(gameObject, EventName.LASTBULLETEND, EventLastbulletEnd);
        vp_TargetEvent.Unregister(gameObject, EventName.RESURGENCE, RestBlood);
    }

    public struct MessageStu //函数 不方便传多个参数  传一个message struct方便一些
    {
        public GameObject beAttacked;
        public int iscrit;
        public Vector3 hitPos;
        public DamageInfo damage;
    }
}

/// <summary>
/// Mutable record of one hit. The constructor sets source, type, projectile and starting amount;
/// Hit is assigned afterwards, and DamageHandler overwrites DamageF.
/// </summary>
public class DamageInfo
{
    public enum DamageType
    {
        Unknown,
        EnemyBullet,
        PlayerBullet,
        EnemyExplosion,
        PlayerExplosion,
        OilExplosion,
        MineExplosion,
        EnemyAxe,
        PartnerBullet,
        EnemyFireGround,
        AllExplosion,
        ZombieExplosion,
        EnemyHand,
        ZombieStorm
    }

    private DamageType m_type;

    private object m_attackSource;
    private Hit m_hit;
    private float m_damageF;
    private Transform m_attackItem;


    public DamageType Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public object AttackSource
    {
        get { return m_attackSource; }
        set { m_attackSource = value; }
    }

    //为了处理伤害返回而添加
    public Hit Hit
    {
        get { return m_hit; }
        set { m_hit = value; }
    }

    public float DamageF
    {
        get { return m_damageF; }
        set { m_damageF = value; }
    }

    public Transform AttackItem
    {
        get { return m_attackItem; }
        set { m_attackItem = value; }
    }


    public DamageInfo(object attackSource, DamageType type, Transform attackItem, float damageF)
    {
        m_attackSource = attackSource;
        m_type = type;
        m_attackItem = attackItem;
        m_damageF = damageF;
    }


    /// <summary>
    /// All three checks compare exact runtime types and call GetType on the argument, so a null
    /// argument throws.
    /// </summary>
    public static bool IsEnemy(object attackSource)
    {
        return attackSource.GetType() == typeof(EnemyModel);
    }

    public static bool IsPlayer(object attackSource)
    {
        return attackSource.GetType() == typeof(PlayerData);
    }

    public static bool IsPlayerItem(object attackSource)
    {
        return attackSource.GetType() == typeof(Cannon);
    }
}
