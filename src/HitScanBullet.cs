/*
 * Resolves a bullet in one step when the CREATE_BULLET target event reaches its object, then
 * places it at the impact. SetDmp stores the attacker and shot count and runs DoHit. DoHit picks a
 * damage type and layer mask from the attacker, builds a DamageInfo from this transform and passes
 * it to BattleUtil.AttackOnePoint with m_range. On a hit against an object with no root-damage
 * entry, PlayEffect moves the bullet to the hit point and chooses particles and sound by layer;
 * the SHOW_BULLETEFFECT event can also call PlayEffect directly.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime.Tasks;

// Bullet that is fired using the hit scan method; using hit scan there is no gameobject.
// The hit scan performs a raycast from the start point forward. If the Raycast hits something
// the bullet has collided.
[RequireComponent(typeof(AudioSource))]
public class HitScanBullet : MonoBehaviour {
    public int[] NoDecalOnTheseLayers;
    /// <summary>
    /// 子弹的伤害范围
    /// </summary>
    public float m_range = 200.0f;
    protected Transform m_Transform;        // Cache the transform for quick and easy access.
    protected Renderer m_Renderer;          // Any renderer to turn off when the collision occurs.
    protected bool m_Initialized;           // Has the HitScanBullet started to fire?
    private object m_attackSource; // Source of the bullet.
    private int m_hitScan;
    /// <summary>
    /// Shot count given by the sender; PlayEffect tests it modulo 5 and 10 to play impact effects
    /// on only some shots.
    /// </summary>
    private int m_attackCount = -1;
    private WeaponData m_weapon;

    // Cache the transform for quick and easy access.
    private void Awake() {
        // SetDmp is keyed on the GameObject and PlayEffect on the Transform; OnDestroy must
        // unregister with the same keys.
        vp_TargetEvent<object, int>.Register(gameObject, EventName.CREATE_BULLET, SetDmp);
        m_Transform = transform;
        m_Renderer = GetComponent<Renderer>();
        vp_TargetEvent<DamageInfo>.Register(transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
    }

    private void SetDmp(object attackSource, int attackCount) {
        m_attackSource = attackSource;
        m_attackCount = attackCount;
        m_Initialized = true;
        // The whole shot resolves inside the event call that delivered it.
        DoHit();
    }

    private void DoHit() { 
        DamageInfo.DamageType damageType;

        // Enemies give EnemyBullet and players give PlayerBullet; every other source falls through
        // to PartnerBullet.
        if (DamageInfo.IsEnemy(m_attackSource)) {
            damageType = DamageInfo.DamageType.EnemyBullet;
        } else if (DamageInfo.IsPlayer(m_attackSource)) {
            damageType = DamageInfo.DamageType.PlayerBullet;
        } else {
            damageType = DamageInfo.DamageType.PartnerBullet;
        }

        int targetLayer;

        // Only enemy shots use EnemyBlockers; player and partner shots share PlayerBlockers.
        if (DamageInfo.IsEnemy(m_attackSource)) {
            targetLayer = Layers.Mask.EnemyBlockers;
        } else {
            targetLayer = Layers.Mask.PlayerBlockers;
        }

        DamageInfo damage;

        if (DamageInfo.IsEnemy(m_attackSource)) {
            EnemyModel enemy = (EnemyModel)m_attackSource;
            // Any GuidFire other than "-1" narrows the mask to the Police layer alone and turns
            // this transform toward the player's HitPoint, so the DamageInfo below is built with
            // that aim. The mask is a single bit: if Police were layer 9, it would be 1 << 9 =
            // 512.
            if (!"-1".Equals(enemy.GuidFire)) {
                targetLayer = 1 << Layers.Police;
                PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                transform.LookAt(playerData.HitPoint.transform);
            }
        }

        damage = new DamageInfo(m_attackSource, damageType, transform, 0f);
        BattleUtil.AttackOnePoint(damage, m_range, targetLayer);

        // A null Hit counts as a miss.
        if (damage.Hit != null) {
            // The effect plays only for objects that ColliderCache has no root-damage entry for.
            // For the others, the renderer is hidden on Police, People or Enemy hits, and nothing
            // else happens here.
            if (ColliderCache.Instance.GetRootDamages(damage.Hit.hit.gameObject) == null) {
                PlayEffect(damage);
            } else {
                if (damage.Hit.hit.gameObject.layer == Layers.Police ||
                    damage.Hit.hit.gameObject.layer == Layers.People ||
                    damage.Hit.hit.gameObject.layer == Layers.Enemy) {
                    m_Transform.GetComponent<Renderer>().enabled = false;
                }
            }
        } else {
            // On a miss the object is deactivated, yet the decal call below still runs.
            gameObject.SetActive(false);
        }

        // add bullet decal
        DecalManager.Instance.Add(gameObject);
    }

    // Shows the bullet effect based on what the bullet hit.
    private void PlayEffect(DamageInfo damage) {
        // Snaps the bullet to the hit point and faces it along the surface normal so it sits on
        // the surface.
        m_Transform.position = damage.Hit.hit_pos;
        m_Transform.rotation = Quaternion.LookRotation(damage.Hit.hit_normal);
        // Unity's Vector3 == is an approximate comparison, so the random spin around the normal
        // applies only when the hit object's world scale is about one.
        if (damage.Hit.hit.transform.lossyScale == Vector3.one) {
            m_Transform.Rotate(Vector3.forward, UnityEngine.Random.Range(0, 360));
        }
        // play show effect
        int layer = damage.Hit.hit.gameObject.layer;
        if (layer == Layers.Enemy) {
            m_Transform.GetComponent<Renderer>().enabled = false;
        } else if (layer == Layers.Police) {
            m_Transform.GetComponent<Renderer>().enabled = false;
        }

        if (layer == Layers.Enemy) {
            // Enemy hits send the struck transform to the enemy's root-damage object found through
            // ColliderCache.
            vp_TargetEvent<Transform>.Send(ColliderCache.Instance.GetRootDamages(damage.Hit.hit.gameObject), EventName.ENEMY_HIT_EFFECT, damage.Hit.hit.transform, vp_TargetEventOptions.DontRequireReceiver);
        } else if (layer == Layers.Police) {
            m_Transform.GetComponent<Renderer>().enabled = false;
        } else if (layer == Layers.Sand) {
            // Particles play when the count modulo 5 is zero or negative: counts 0, 5 and 10 pass,
            // 1–4 skip, and the default -1 passes because C# keeps the sign (-1 % 5 = -1).
            if (m_attackCount % 5 <= 0) {
                var bullethit = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_SHADAI, m_Transform.position, m_Transform.rotation);
                DecalManager.Instance.AddEffect(bullethit);
            }
        } else {
            if (m_attackCount % 5 <= 0) {
                var bullethit = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DIMIAN, m_Transform.position, m_Transform.rotation);
                DecalManager.Instance.AddEffect(bullethit);
            }
        }
        if (layer == Layers.Police) {
            // Police hits play the impact sound on every tenth count by the same rule; enemy hits
            // play it every time.
            if (m_attackCount % 10 <= 0) {
                AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", GetComponent<AudioSource>());
            }
        } else if (layer == Layers.Enemy) {
            AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", GetComponent<AudioSource>());
        }
    }

    private void OnDestroy() {
        vp_TargetEvent<object, int>.Unregister(gameObject, EventName.CREATE_BULLET, SetDmp);
        vp_TargetEvent<DamageInfo>.Unregister(transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
    }

}
