/*
 * Drives a thrown grenade from the hand to its explosion. initGrenades stores the type and item
 * data and starts a coroutine that pins the grenade to the hand each frame until m_IsThrow is set.
 * ThrowGrenades detaches it, lights the tail and moves the root to the target over 1.2 s while a
 * sequence arcs the core child. When the arc ends, CleanUp picks a delay, showing a red warning
 * and a countdown sound for enemy grenades. DoExplosion sends EXPLOSION_CREATE, then
 * OnDestroyByCustom removes the grenade and warning.
 */
using System.Collections;
using DG.Tweening;
using LogSystem;
using UnityEngine;



//手雷
public class Grenades : MonoBehaviour
{
    private Transform m_core;
    private GameObject rightHand;
    private Transform m_transform;
    private Vector3 m_midPoint;

    public bool m_IsThrow;
    private float lobHeight = 2f;
    private readonly float lobTime = 1.2f;
    public float m_explodeTime;
    private GrenadesTail m_tail;
    private ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;
    private Transform m_waringground;

    private void Awake()
    {
        // First child is the core that carries the arc and marks where the enemy warning appears.
        m_core = transform.GetChild(0);
    }

    public void Start()
    {
        // Takes the first GrenadesTail among the children, inactive ones included, so at least one
        // must exist; the tail starts unlit.
        m_tail = transform.GetComponentsInChildren<GrenadesTail>(true)[0];
        m_tail.Fire(false);
    }


    public bool initGrenades(GameObject _rightHand, DamageInfo.DamageType damageType, ItemUseData data)
    {
        m_damageType = damageType;
        // Default height used by the one-argument ThrowGrenades.
        m_midPoint = new Vector3(0, 3f, 0);
        m_transform = transform;
        m_IsThrow = false;
        if (rightHand == null)
            rightHand = _rightHand;
        m_itemData = data;
        OnHand();
        return true;
    }

    //投弹 暴露给别人调用
    public void ThrowGrenades(Vector3 _value)
    {
        ThrowGrenades(_value, m_midPoint);
    }

    public void ThrowGrenades(Vector3 _value, Vector3 _hight)
    {
        ResoucesLoading.Instance.RestParent(transform);
        // Looked up again in case Start has not yet assigned it.
        if (m_tail == null) m_tail = transform.GetComponentsInChildren<GrenadesTail>(true)[0];
        m_tail.Fire(true);
        AudioMusicManager.PlayEffectByID("fight_grenade_fly", GetComponent<AudioSource>(), 0);
        m_midPoint = _hight;
        lobHeight = 2f;
        var variable = DOTween.Sequence();
        // Each half lasts 0.6 s, rising then falling 2 units, so the core is back at its start
        // offset when the root reaches _value.
        variable.Append(m_core.DOBlendableMoveBy(new Vector3(0, lobHeight, 0), lobTime /
                                                                               2).SetEase(Ease.OutSine));
        variable.Append(
            m_core.DOBlendableMoveBy(new Vector3(0, -lobHeight, 0),
                lobTime / 2).SetEase(Ease.InSine));
        variable.OnComplete(CleanUp);
        transform.DOMove(_value, lobTime).SetEase(Ease.Linear);
        // Setting this ends the KeepOnHand loop on its next pass, letting DOMove take over.
        m_IsThrow = true; //看起来多余 千万谨慎
    }

    //延时爆炸
    private void CleanUp()
    {
        // Enemy grenades wait 2 s with a red warning at the core's position and a countdown sound.
        // Player grenades wait 0.1 s; other types log a warning and keep the previous
        // m_explodeTime.
        switch (m_damageType)
        {
            case DamageInfo.DamageType.EnemyExplosion:
                var pos = m_core.transform.position;
                m_waringground = ResoucesLoading.Instance
                    .Instantiate(ResoucesLoading.GRENADE_WARNING_RED, pos, Quaternion.identity).transform;
                m_explodeTime = 2;
                AudioMusicManager.Play3DEffectByID("fight_grenade_countdown",
                    GetComponent<AudioSource>());
                break;
            case DamageInfo.DamageType.PlayerExplosion:
                m_explodeTime = 0.1f;
                break;
            default:
                LogSystem.Logger.LogWarning("not SetOwner");
                break;
        }

        TimerUtil.In(m_explodeTime, DoExplosion);
    }

    //延时爆炸
    private void DoExplosion()
    {
        switch (m_damageType)
        {

            case DamageInfo.DamageType.PlayerExplosion:
                // If the core child no longer exists, the player explosion is skipped and the
                // grenade is removed.
                if (m_core)
                {
                    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE,
                        m_damageType, m_itemData
                        , vp_TargetEventOptions.DontRequireReceiver);
                    
                    vp_GlobalEvent.Send(EventName.GRENADERBOOM);
                }
                else
                {
                    ResoucesLoading.Instance.Remove(transform);
                }

                break;
                case DamageInfo.DamageType.EnemyExplosion:
                    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE,
                        m_damageType, m_itemData
                        , vp_TargetEventOptions.DontRequireReceiver);
                    break;
                default:
                LogSystem.Logger.LogWarning("not SetOwner");
                break;
        }

        // Every type ends here, turning off the tail and removing the grenade and any warning
        // marker.
        OnDestroyByCustom();
    }

    private void OnHand()
    {
        m_IsThrow = false;
        if (gameObject.activeSelf)
        {
            // Starts the coroutine by name.
            StartCoroutine("KeepOnHand");
        }
    }

    private IEnumerator KeepOnHand()
    {
        // After each frame's yield, the grenade is placed 0.11 units below the hand along its own
        // up axis.
        while (!m_IsThrow)
        {
            yield return null;
            m_transform.position = rightHand.transform.position - m_transform.up * 0.11f;
        }
    }

    public void OnDestroyByCustom()
    {
        m_tail.Fire(false);
        ResoucesLoading.Instance.Remove(transform);
        if (m_waringground)
        {
            // Only enemy grenades create a marker; clearing it keeps a reused grenade from
            // removing it again.
            ResoucesLoading.Instance.Remove(m_waringground);
            m_waringground = null;
        }
    }
}
