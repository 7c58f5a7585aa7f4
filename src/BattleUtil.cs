/*
 * Resolves attacks into damage events and works out the raw numbers for a hit. AttackOnePoint,
 * AttackOneScope and the two AttackMulti overloads find targets with Unity physics queries from
 * the attacker's transform. Each maps a hit collider to its damage root through ColliderCache,
 * writes the contact into damage.Hit, and sends DAMAGE to that root. GetAttackStu is then used
 * through the shared Instance: it reads damage.Type, AttackSource and damage.Hit and fills an
 * AttackStu with attack, weight, crit flag and crit multiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
class BattleUtil
{
    /// <summary>
    /// Output of GetAttackStu; the caller owns it and every branch overwrites all four fields.
    /// Iscrit is set to 0 (no crit), 1 (crit roll), 2 (player headshot) or 3 (SimpleAttack).
    /// </summary>
    public class AttackStu
    {
        public float attack;
        public float attackWeight;
        public int Iscrit;
        public float critDamage;
    }


    /// <summary>
    /// Created eagerly at type initialisation, so Instance is never null; GetAttackStu is an
    /// instance method reached through it.
    /// </summary>
    static BattleUtil m_instance = new BattleUtil();
    internal static BattleUtil Instance
    {
        get { return BattleUtil.m_instance; }
    }

    public static void AttackOnePoint(DamageInfo damage,float range,int mask)
    {
        Transform item = damage.AttackItem;
        Ray ray = new Ray(item.position, item.forward);
        RaycastHit hit;
        // A single ray along the attacker's forward, up to range, on the mask layers; only the
        // first collider is considered.
        if (Physics.Raycast(ray, out hit, range, mask))
        {
            var root = ColliderCache.Instance.GetRootDamages(hit.collider.gameObject);
            Hit temp_hit = new Hit();
            temp_hit.hit = hit.collider;
            temp_hit.hit_pos = hit.point;
            temp_hit.hit_normal = hit.normal;
            // damage.Hit is filled even when no damage root is found, so the caller still sees the
            // contact.
            damage.Hit = temp_hit;
            if (root)
            {
               
                // DontRequireReceiver lets the send pass silently when the root has no DAMAGE
                // listener.
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    public static void AttackOneScope(DamageInfo damage, float radius, int mask, float dis = 0.01f)
    {
        Transform item = damage.AttackItem;
        Ray ray = new Ray(item.position, item.forward);
        RaycastHit hit;
        // The swept sphere has radius dis (default 0.01) and travels up to the radius argument, so
        // it is a slightly thickened ray.
        if (Physics.SphereCast(ray,dis,out hit, radius, mask))
        {
            var root = ColliderCache.Instance.GetRootDamages(hit.collider.gameObject);
            Hit temp_hit = new Hit();
            temp_hit.hit = hit.collider;
            temp_hit.hit_pos = hit.point;
            temp_hit.hit_normal = hit.normal;
            damage.Hit = temp_hit;
            if (root)
            {
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    public static void AttackMulti(DamageInfo damage, float radius, int mask)
    {
        if (damage.Type == DamageInfo.DamageType.OilExplosion)
        {
            // Only oil explosions shake the camera, passing 1 and the blast position.
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, damage.AttackItem.position);
        }
        Transform attack = damage.AttackItem;
        Ray ray = new Ray(attack.transform.position, attack.transform.forward);
        // Collects every collider on the mask within radius of the attacker's position; the ray is
        // only a source for that origin.
        Collider[] cols = Physics.OverlapSphere(ray.origin, radius, mask);
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < cols.Length; ++i)
        {
            // Skips the attacker's own collider so an explosion does not damage the object that
            // caused it.
            if (cols[i].GetComponent<Collider>() == attack.GetComponent<Collider>())
                continue;
            var root = ColliderCache.Instance.GetRootDamages(cols[i].gameObject);
            // Deduplicating by root means a target built from several colliders takes DAMAGE and
            // DEBUFF_CREATE once, from the first of its colliders in the array.
            if (root && !objs.Contains(root))
            {
                objs.Add(root); 
                Hit temp_hit = new Hit();
                temp_hit.hit = cols[i];
                temp_hit.hit_pos = cols[i].transform.position;
                temp_hit.hit_normal = cols[i].transform.position;
                // Hit is reset to the current collider before each pair of sends, so each target's
                // events carry its own collider.
                damage.Hit = temp_hit;
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DEBUFF_CREATE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// Same area query as the overload above, but DEBUFF_CREATE also carries _item and the damaged
    /// roots are returned; an empty list means nothing was hit.
    /// </summary>
    public static List<GameObject> AttackMulti(DamageInfo damage, float radius, int mask,ItemUseData _item)
    {
        if (damage.Type == DamageInfo.DamageType.OilExplosion)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, damage.AttackItem.position);
        }
        Transform attack = damage.AttackItem;
        Ray ray = new Ray(attack.transform.position, attack.transform.forward);
        Collider[] cols = Physics.OverlapSphere(ray.origin, radius, mask);
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < cols.Length; ++i)
        {
            if (cols[i].GetComponent<Collider>() == attack.GetComponent<Collider>())
                continue;
            var root = ColliderCache.Instance.GetRootDamages(cols[i].gameObject);
            if (root && !objs.Contains(root))
            {
                objs.Add(root);
                Hit temp_hit = new Hit();
                temp_hit.hit = cols[i];
                temp_hit.hit_pos = cols[i].transform.position;
                temp_hit.hit_normal = cols[i].transform.position;
                damage.Hit = temp_hit;
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
                vp_TargetEvent<DamageInfo, ItemUseData>.Send(root, EventName.DEBUFF_CREATE, damage,_item, vp_TargetEventOptions.DontRequireReceiver);               
            }
        }
        return objs;
    }

    /// <summary>
    /// Dispatches on damage.Type; EnemyBullet and EnemyHand share EnemyAttack, and any unlisted
    /// type falls back to SimpleAttack.
    /// </summary>
    public void GetAttackStu(DamageInfo damage, AttackStu attackStu)
    {
        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
        {
           
            PoliceAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            PartnerAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            EnemyAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyHand)
        {
            EnemyAttack(damage, attackStu);
        }
        else
        {
            SimpleAttack(damage, attackStu);
        }
    }

    /// <summary>
    /// Passes damage.DamageF through unchanged with weight 1 and crit multiplier 1, tagging the
    /// result with Iscrit 3.
    /// </summary>
    private void SimpleAttack(DamageInfo damage,AttackStu attackStu)
    {
        float attack = 0;
        float attackWeight = 1;
        int iscrit = 0;
        float critDamage = 1;

        attack = damage.DamageF;
        iscrit = 3;
        
        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = iscrit;
    }

    /// <summary>
    /// Needs AttackSource to be PlayerData and damage.Hit to be set, as the attack methods above do
    /// before sending DAMAGE.
    /// </summary>
    private void PoliceAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0;
        float attackWeight = 1;
        int iscrit = 0;
        float critDamage = 1;
        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
        {
            vp_TargetEvent<DamageInfo>.Send(damage.AttackItem, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
            vp_GlobalEvent.Send(EventName.PLAYER_GUN_ENEMY);
            PlayerData data = damage.AttackSource as PlayerData;
            float percent_damage = 0;
            float fixed_damage = 0;
            // A loaded special bullet adds a percentage bonus and a flat bonus; the flat value is
            // truncated to an int first, so 15.7 adds 15.
            if (data.WeaponData.m_IsLoadSpecialBullet)
            {
                percent_damage = data.WeaponData.BulletItem.Percent_damage;
                fixed_damage = (int)data.WeaponData.BulletItem.fixed_damage;
            }
            // For example, fire power 100, hero_total_wpn 0.2, percent 0.1 and fixed 15 give 100 *
            // 1.3 + 15 = 145.
            attack = ((float)data.WeaponData.Weapon_fire_power * (1 + (float)data.HeroData1.hero_total_wpn + percent_damage) + fixed_damage);
            float crit = 0;
           
            crit = data.WeaponData.Weapon_crit;
            // A crit chance of 0 never triggers; 0.25 triggers on about a quarter of hits.
            if (UnityEngine.Random.Range(0f, 1f) < crit)
            {
                iscrit = 1;
                critDamage = data.WeaponData.Crit_damage;
            }
           
            // Hitting a HitPoint overrides Iscrit to 2 and sets the headshot weight, but keeps any
            // crit multiplier already rolled.
            if (damage.Hit.hit.GetComponent<Collider>().GetComponent<HitPoint>())
            {
                iscrit = 2;
                attackWeight = data.WeaponData.headshot_damage;
            }
        }
        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = iscrit;
    }

    /// <summary>
    /// Enemy bullets use weapon power, headshot weight and a crit roll; melee hits use enemy_atk
    /// with no weight or crit.
    /// </summary>
    private void EnemyAttack(DamageInfo damage,AttackStu attackStu)
    {
        float attack = 0;
        float attackWeight = 1;
        int iscrit = 0;
        float critDamage = 1;
        if (damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            vp_TargetEvent<DamageInfo>.Send(damage.AttackItem, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
            EnemyModel data = damage.AttackSource as EnemyModel;
            // Unlike the player path, a headshot here changes only the weight and leaves Iscrit at
            // 0 or 1.
            if (damage.Hit.hit.transform.GetComponent<HitPoint>())
            {
                attackWeight = (float)data.WeaponData.headshot_damage*1;
            }
            attack = ((float)data.WeaponData.Weapon_fire_power);
            var crit = data.WeaponData.Weapon_crit;
          
            if (UnityEngine.Random.Range(0f, 1f) < crit)
            {
                
                critDamage = data.WeaponData.Crit_damage;
                iscrit = 1;
            }
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyHand)
        {
            // EnemyHand skips the bullet effect event and leaves the weight and crit defaults of 1
            // and 0.
            attack = ((damage.AttackSource as EnemyModel).enemy_atk);
        }
        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = iscrit;
    }

    /// <summary>
    /// Mirrors the enemy bullet path with a Cannon source: a headshot sets the weight, and a crit
    /// roll against Weapon_crit sets the multiplier and Iscrit 1.
    /// </summary>
    private void PartnerAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0;
        float attackWeight = 1;
        int iscrit = 0;
        float critDamage = 1;
        if (damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            vp_TargetEvent<DamageInfo>.Send(damage.AttackItem, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
            Cannon data = damage.AttackSource as Cannon;
            if (damage.Hit.hit.transform.GetComponent<HitPoint>())
            {
                attackWeight = (float)data.WeaponData.headshot_damage*1;
            }
            attack = ((float)data.WeaponData.Weapon_fire_power);
            var crit = data.WeaponData.Weapon_crit;
         
            if (UnityEngine.Random.Range(0f, 1f) < crit)
            {
                
                critDamage = data.WeaponData.Crit_damage;
                iscrit = 1;
            }
        }
        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = iscrit;
    }

}
