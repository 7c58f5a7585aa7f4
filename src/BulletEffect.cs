/*
 * Flies a single "last bullet" from the role's muzzle to a hit point and announces when it
 * arrives. Global events deliver the target message (its hitPos), the enemy object and the
 * LASTBULLET trigger; BULLETTARGET must come before LASTBULLET, because ShootBullet aims at
 * m_ms.hitPos. During flight, Update moves the object and a TimerUtil callback keeps re-aiming it.
 * When the bullet arrives or overshoots, LASTBULLETEND fires. Its handler in this class stops the
 * flight, passes the message on to the enemy and puts the bullet back on the muzzle.
 */
using UnityEngine;

public class BulletEffect : MonoBehaviour
{
    /// <summary>
    /// Distance to hitPos on the previous frame. It starts large so that the first frame of a
    /// flight can never count as moving away.
    /// </summary>
    private float m_lastDis = 10000;

    private Transform m_parentTransform;
    private Transform m_transform;
    private GameObject m_TailObject;
    private Transform m_BulletTransform;


    private bool m_IsMoveBullet;
    private DamageHandler.MessageStu m_ms;
    private Vector3 m_orgPosition;
    private Vector3 m_orgAngles;
    private float m_limitTime;
    private float m_speedFactor;
    private GameObject m_EnemyGameObject;
    private float m_curDis;
    /// <summary>
    /// All handlers are registered here, before Start, so the events can reach the object even
    /// before a shot is made.
    /// </summary>
    void Awake()
    {
        vp_GlobalEvent<object>.Register(EventName.BULLETTARGET, EventTarget);
        vp_GlobalEventReturn<Transform>.Register(EventName.GETBULLET, EventBullet);
        vp_GlobalEvent.Register(EventName.LASTBULLET, EventLastbullet);
        vp_GlobalEvent<object>.Register(EventName.LASTBULLETEND, EventLastbulletEnd);
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYTARGET, EventSetEnemy);

        m_transform = transform;
        m_BulletTransform = m_transform.Find("bullet");
        m_orgPosition = new Vector3(0, 0.35f, 0);
        m_orgAngles = new Vector3(90, 0, 0);
        m_transform.eulerAngles = m_orgAngles;
        m_transform.localPosition = m_orgPosition;
        m_IsMoveBullet = false;
        // Attaches to the MuzzleFireOwer under the "Police" role. If none is found,
        // m_parentTransform stays null and the resting pose is taken relative to the scene root.
        MuzzleFireOwer roleFire = GameObject.Find("Police").GetComponent<RoleController>().transform.GetComponentInChildren<MuzzleFireOwer>();
        if (roleFire != null)
        {
            m_parentTransform = roleFire.transform;
        }
        m_speedFactor = 1000;

    }
   
    void OnDestroy()
    {
        vp_GlobalEvent<object>.Unregister(EventName.BULLETTARGET, EventTarget);
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GETBULLET, EventBullet);
        vp_GlobalEvent.Unregister(EventName.LASTBULLET, EventLastbullet);
        vp_GlobalEvent<object>.Unregister(EventName.LASTBULLETEND, EventLastbulletEnd);
        vp_GlobalEvent<GameObject>.Unregister(EventName.ENEMYTARGET, EventSetEnemy);
    }

    void Start()
    {
        Transform tmpTran = transform.Find("bulletTail");
        if (tmpTran != null)
        {
            m_TailObject = tmpTran.gameObject;
        }
    }

    void EventSetEnemy(GameObject _gameobject)
    {
        m_EnemyGameObject = _gameobject;
    }
    void EventLastbullet()
    {
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_BulletEffect);
        
        vp_GlobalEvent<bool>.Send(EventName.DISABLE_BATTLEUI, true);
        
        // Registers BulletUpdate with TimerUtil so the heading keeps tracking hitPos during
        // flight; EventLastbulletEnd cancels it by name.
        TimerUtil.InSchedule(0, BulletUpdate, (float) 0.0075);
       
        gameObject.SetActive(true);
        if (m_TailObject != null)
        {
            
            m_TailObject.SetActive(true);
        }
        ShootBullet();
        // Listeners receive the distance from the bullet's current position, measured before the
        // first Update step moves it.
        float dis = Vector3.Distance(m_ms.hitPos, m_transform.position);
        vp_GlobalEvent<float>.Send(EventName.BULLETTARGETDIS, dis);
    }
    Transform EventBullet()
    {
        return gameObject.transform;
    }

    void EventTarget(object ms)
    {
        m_ms = (DamageHandler.MessageStu)ms;
    }

    public void ShootBullet()
    {
        AudioMusicManager.PlayEffectByID("fight_bullet_fly", GetComponent<AudioSource>());
       
        // Speed restarts at 50 for each shot and Update adds 10 each frame.
        m_speedFactor = 50;
        m_lastDis = 10000;
        m_transform.parent = m_parentTransform;
        m_transform.localPosition = m_orgPosition;
        // The heading is computed while the bullet sits at the muzzle offset, and only then is the
        // bullet detached, so later motion is in world space and does not follow the role.
        m_transform.forward = (m_ms.hitPos - m_transform.position).normalized;
        m_transform.SetParent(null);
        m_IsMoveBullet = true;
    }

    void Update()
    {
        if (m_IsMoveBullet)
        {
            if (m_BulletTransform != null)
            {
                m_BulletTransform.Rotate(0, 0, 5);
            }

            // Capping the step at 0.008 s makes the flight depend on frame count rather than real
            // time. Frame 1 moves 50 × 0.008 = 0.4 units; after 100 frames the speed is 1050,
            // giving 8.4 units per frame.
            m_limitTime = Time.deltaTime;
            if (Time.deltaTime > 0.008f)
            {
                m_limitTime = 0.008f;
            }
            m_transform.position += m_transform.forward * m_speedFactor * m_limitTime;
            m_speedFactor += 10;

            m_curDis = Vector3.Distance(m_ms.hitPos, m_transform.position);


                // Sent on every frame while the bullet is within 5 units.
                if (m_curDis < 5f)
            {
                vp_GlobalEvent<int>.Send("MessageType", 0);
            }
            // At high speed one step can jump past the 0.25 radius. A distance larger than last
            // frame's means the point was passed, so arrival is detected either way.
            if (m_curDis > m_lastDis || m_curDis < 0.25f)
            {
                vp_GlobalEvent<float>.Send(EventName.BULLETCLOSE, 0f);
                vp_GlobalEvent<object>.Send(EventName.LASTBULLETEND, m_ms);
            }
            m_lastDis = m_curDis;

        }
    }
    void BulletUpdate()
    {
        m_transform.forward = (m_ms.hitPos - m_transform.position).normalized;
     }
    void EventLastbulletEnd(object ms)
    {
        GetComponent<AudioSource>().Stop();
      
        TimerUtil.CancelAll("BulletUpdate");
        if (m_TailObject != null)
        {
            m_TailObject.SetActive(false);
        }
        m_IsMoveBullet = false;

        // DontRequireReceiver lets the message go out even if the enemy object has no handler for
        // it.
        vp_TargetEvent<object>.Send(m_EnemyGameObject, EventName.LASTBULLETEND, ms, vp_TargetEventOptions.DontRequireReceiver);
        m_transform.SetParent(m_parentTransform);
        m_transform.localPosition = m_orgPosition;
        m_transform.localRotation = Quaternion.Euler(m_orgAngles);
    }

    /// <summary>
    /// Restores the resting pose under the muzzle in the same way as the end of EventLastbulletEnd,
    /// but leaves the flight state and timers untouched.
    /// </summary>
    void EventTimeRecor()
    {
        m_transform.parent = m_parentTransform;
        m_transform.localPosition = m_orgPosition;
        m_transform.localRotation = Quaternion.Euler(m_orgAngles);

    }
}
