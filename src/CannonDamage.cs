/*
 * A breakable piece of a barrier. It listens for targeted DAMAGE events on its own GameObject,
 * works out damage from the attacker's weapon data, and hides itself once its hit points reach
 * zero. The parent supplies the starting hit points (BlindageHP), the audio source and the break
 * particle effect. On breaking it plays a sound and the effect, sends a guide event and may also
 * hide a paired sibling.
 */
using UnityEngine;

public class CannonDamage : MonoBehaviour
{
    float m_maxHp;
    public float m_currentHp;  
    GameObject m_boomEffect;
    AudioSource m_audio;

    void Awake()
    {
        // The handler is registered in Awake and removed in OnDestroy.
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        m_audio = GetComponentInParent<AudioSource>();
    }
    void Start()
    {
        m_maxHp = transform.parent.GetComponent<BlindageHP>().MaxHp;
        m_currentHp = m_maxHp;
        m_boomEffect = gameObject.transform.parent.Find("ef_yanti_posui").gameObject;
    }
    public virtual void Damage(DamageInfo damage)
    {

        // Only player bullets damage barriers not named "barrier_shiTou", and only enemy bullets
        // damage that one; any other combination is ignored.
        if ((damage.Type == DamageInfo.DamageType.PlayerBullet && transform.parent.name != "barrier_shiTou") || (damage.Type == DamageInfo.DamageType.EnemyBullet && transform.parent.name == "barrier_shiTou"))
        {
            float m_attack;
            float m_crit;
            float m_critDamage = 1;
            float m_totalDamage = 0;
            float m_specialBonus = 1f;

            if (damage.Type == DamageInfo.DamageType.PlayerBullet)
            {
                PlayerData playerData = damage.AttackSource as PlayerData;
                // Fire power is scaled by the hero bonus, e.g. 100 * (1 + 0.2) = 120.
                m_attack = playerData.WeaponData.Weapon_fire_power * (1 + playerData.HeroData1.hero_total_wpn);
                m_crit = playerData.WeaponData.Weapon_crit;
                // Random.Range(0, 1f) returns a float from 0 to 1, so a Weapon_crit of 0.25 crits
                // about a quarter of hits; otherwise the multiplier stays 1.
                if (UnityEngine.Random.Range(0, 1f) < m_crit)
                {
                    m_critDamage = playerData.WeaponData.Crit_damage;
                }
            }
            else
            {
                EnemyModel enemyModel = damage.AttackSource as EnemyModel;
                m_attack = enemyModel.WeaponData.Weapon_fire_power;
                m_crit = enemyModel.WeaponData.Weapon_crit;
                if (UnityEngine.Random.Range(0, 1f) < m_crit)
                {
                    m_critDamage = enemyModel.WeaponData.Crit_damage;
                }
            }
            // Attack is floored at 1 and multiplied by the bonus (1 here) and the crit multiplier,
            // then the integer Random.Range(0, 5) adds 0 to 4, e.g. 120 * 1.5 = 180, giving 180 to
            // 184.
            m_totalDamage = Mathf.Max(m_attack, 1) * m_specialBonus * m_critDamage + UnityEngine.Random.Range(0, 5);
            m_currentHp -= m_totalDamage;
            if (m_currentHp <= 0)
            {
                AudioMusicManager.Play3DEffectByID("fight_stone_broken", m_audio);
                vp_GlobalEvent<System.Int32>.Send("GUIDE_START", 13);
                m_boomEffect.GetComponent<ParticleSystem>().Play();
                Disappear(gameObject);
                checkOtherBreak();
            }
            else
            {
                // A surviving hit plays its sound 0.25 s later rather than at once.
                TimerUtil.In(0.25f, HitVoice);
            }
           
        }
    }

    void HitVoice()
    {
        // The integer Random.Range(1, 3) returns 1 or 2, so each sound has an even chance.
        if (UnityEngine.Random.Range(1, 3) % 2 == 0)
        {
            AudioMusicManager.Play3DEffectByID("hit_cover1", m_audio);
            m_audio.volume = 1;
        }
            
        else
        {
            AudioMusicManager.Play3DEffectByID("hit_cover2", m_audio);
            m_audio.volume = 1;
        }
            
    }

    void checkOtherBreak()
    {
        // Breaking break_1, break_3 or break_5 also hides break_2, break_4 or break_6 under the
        // same parent.
        if (gameObject.name == "break_1")
            Disappear(gameObject.transform.parent.Find("break_2").gameObject);
        if (gameObject.name == "break_3")
            Disappear(gameObject.transform.parent.Find("break_4").gameObject);
        if (gameObject.name == "break_5")
            Disappear(gameObject.transform.parent.Find("break_6").gameObject);
    }
    void Disappear(GameObject o)
    {
        // Deactivation does not destroy the object, so OnDestroy does not run here.
        o.SetActive(false);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }
}
