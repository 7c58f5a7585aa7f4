/*
 * Animates the four arms of the fire crosshair outward when a shot is fired and back to their rest
 * positions afterwards, and grows a hit marker when an enemy is hit. FireEffect is called per
 * shot: it reads the current weapon's fire rate and spread speeds and sets m_scaleTime.
 * FixedUpdate then spreads the arms until that time and recovers them after it. Rest positions
 * captured in Start bound both movements and give the offset reported through
 * GETCROSSHAIRDISTANCE. Player data must be available before the first FireEffect.
 */
using UnityEngine;
using DG.Tweening;

public class FireCrosshairEffect : MonoBehaviour {
    /// <summary>
    /// Spread and recovery speeds in world units per second; FireEffect overwrites both from weapon
    /// data on every shot.
    /// </summary>
    float m_fireDistance = 1.2f;
    float m_recoverDistance = 0.8f;
	/// <summary>
	/// Half the time between two shots. Example: fire rate 10 gives 0.05 s of spreading per shot.
	/// </summary>
	float m_fireTime = 0.055f;

    /// <summary>
    /// Reused buffer for the recovery moves.
    /// </summary>
    Vector3 m_sightTempPos;
    /// <summary>
    /// World-space rest positions of the arms, captured once in Start.
    /// </summary>
    Vector3 m_fireLeftPos;
    Vector3 m_fireRightPos;
    Vector3 m_fireUpPos;
    Vector3 m_fireDownPos;

    GameObject m_fireLeft;
    GameObject m_fireRight;
    GameObject m_fireUp;
    GameObject m_fireDown;

	PlayerData m_playerData;
    /// <summary>
    /// Base size of the hit marker in UI units.
    /// </summary>
    private Vector2 m_hitV = new Vector2(56, 56);
    /// <summary>
    /// Time.time until which the arms spread; recovery waits until it has passed.
    /// </summary>
    private float m_scaleTime;

    Transform m_crossFireHit;
    UnityEngine.UI.Image m_crossFireHitImg;
    private void Awake()
    {
        vp_GlobalEventReturn<float>.Register(EventName.GETCROSSHAIRDISTANCE, GetCrossHairDistance);
        vp_GlobalEvent.Register(EventName.PLAYER_GUN_ENEMY, GunFireHand);
    }
    private void OnDestroy()
    {
        vp_GlobalEventReturn<float>.Unregister(EventName.GETCROSSHAIRDISTANCE, GetCrossHairDistance);
        vp_GlobalEvent.Unregister(EventName.PLAYER_GUN_ENEMY, GunFireHand);
    }
    private void GunFireHand()
    {
        // The marker is reset to base size only when hidden, so hits while it is showing do not
        // shrink it.
        if (m_crossFireHit.gameObject.activeSelf == false)
        {
            m_crossFireHitImg.rectTransform.sizeDelta = m_hitV;
            m_crossFireHit.gameObject.SetActive(true);
        }
    }
    void Start () {
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        Transform tempTransform = transform.Find("CrosshairImage");
        m_fireLeft = tempTransform.transform.Find("crossFireLeft").gameObject;
        m_fireRight = tempTransform.transform.Find("crossFireRight").gameObject;
        m_fireUp = tempTransform.transform.Find("crossFireUp").gameObject;
        m_fireDown = tempTransform.transform.Find("crossFireDown").gameObject;
        m_fireLeftPos = m_fireLeft.transform.position;
        m_fireRightPos = m_fireRight.transform.position;
        m_fireUpPos = m_fireUp.transform.position;
        m_fireDownPos = m_fireDown.transform.position;
        m_sightTempPos = new Vector3(1, 1, 1);

        m_crossFireHit = transform.Find("CrossFireHit");
        m_crossFireHitImg = m_crossFireHit.GetComponent<UnityEngine.UI.Image>();
    }
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime is the fixed timestep. Spreading and recovery exclude
	/// each other through m_scaleTime.
	/// </summary>
	void FixedUpdate () 
	{
        CrosshairScale();
        CrosshairRecover();
    }
    public void FireEffect()
    {
		m_fireTime = 1f / m_playerData.WeaponData.Weapon_fire_rate / 2f;

		m_fireDistance = (float)m_playerData.WeaponData.increase_spped;
        m_recoverDistance = (float)m_playerData.WeaponData.decrease_speed;

        // If the left arm is already at full spread, m_scaleTime is not extended, so the arms
        // begin recovering even during steady fire.
        if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1f * GetMaxDistance())
        {
            m_scaleTime = Time.time + m_fireTime;
        }
    }

    void CrosshairScale()
    {
        if (Time.time < m_scaleTime)
        {
            Vector3 tempVe = new Vector3();
          
            // Each arm moves on its own axis and stops once its offset reaches GetMaxDistance. The
            // check comes before the move, so an arm can pass the limit by up to one step.
            if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1f * GetMaxDistance())
            {
                tempVe.Set(m_fireLeft.transform.position.x - (m_fireDistance * Time.deltaTime), m_fireLeft.transform.position.y,m_fireLeft.transform.position.z);
                m_fireLeft.transform.position = tempVe;
            }
            if (m_fireRight.transform.position.x - m_fireRightPos.x < GetMaxDistance())
            {
                tempVe.Set(m_fireRight.transform.position.x + (m_fireDistance * Time.deltaTime), m_fireRight.transform.position.y, m_fireRight.transform.position.z);
                m_fireRight.transform.position = tempVe;
            }
            if (m_fireUp.transform.position.y - m_fireUpPos.y < GetMaxDistance())
            {
                tempVe.Set(m_fireUp.transform.position.x, m_fireUp.transform.position.y + (m_fireDistance * Time.deltaTime), m_fireUp.transform.position.z);
                m_fireUp.transform.position = tempVe;
            }
            if (m_fireDown.transform.position.y - m_fireDownPos.y > -1f * GetMaxDistance())
            {
                tempVe.Set(m_fireDown.transform.position.x, m_fireDown.transform.position.y - (m_fireDistance * Time.deltaTime), m_fireDown.transform.position.z);
                m_fireDown.transform.position = tempVe;
            }
            // Width limit is the base size plus 200 times the max distance. Example: max 0.2 gives
            // 56 + 40 = 96. Growth is 200 times the spread speed per second.
            if (m_crossFireHitImg.rectTransform.sizeDelta.x < m_hitV.x + GetMaxDistance() * 2 * 100)
            {
                m_crossFireHitImg.rectTransform.sizeDelta = m_crossFireHitImg.rectTransform.sizeDelta + Vector2.one * m_fireDistance * Time.deltaTime * 200;
            }
        }
        else
        {
            // The marker hides as soon as spreading ends.
            if (m_crossFireHit.gameObject.activeSelf == true)
            {
                m_crossFireHit.gameObject.SetActive(false);
            }
        }
    }

    void CrosshairRecover()
    {
        if (Time.time < m_scaleTime)
        {
            return;
        }
        // Each arm moves back at m_recoverDistance per second while it is past its rest
        // coordinate, and may pass slightly beyond rest by one step.
        if (m_fireLeft.transform.position.x < m_fireLeftPos.x)
        {
            m_sightTempPos.Set(m_fireLeft.transform.position.x + (m_recoverDistance * Time.deltaTime), m_fireLeft.transform.position.y, m_fireLeft.transform.position.z);
            m_fireLeft.transform.position = m_sightTempPos;
        }
        if (m_fireRight.transform.position.x > m_fireRightPos.x)
        {
            m_sightTempPos.Set(m_fireRight.transform.position.x - (m_recoverDistance * Time.deltaTime), m_fireRight.transform.position.y, m_fireRight.transform.position.z);
            m_fireRight.transform.position = m_sightTempPos;
        }
        if (m_fireUp.transform.position.y > m_fireUpPos.y)
        {
            m_sightTempPos.Set(m_fireUp.transform.position.x, m_fireUp.transform.position.y - (m_recoverDistance * Time.deltaTime), m_fireUp.transform.position.z);
            m_fireUp.transform.position = m_sightTempPos;
        }
        if (m_fireDown.transform.position.y < m_fireDownPos.y)
        {
            m_sightTempPos.Set(m_fireDown.transform.position.x, m_fireDown.transform.position.y + (m_recoverDistance * Time.deltaTime), m_fireDown.transform.position.z);
            m_fireDown.transform.position = m_sightTempPos;
        }
        if (m_crossFireHitImg.rectTransform.sizeDelta.x > m_hitV.x)
        {
            m_crossFireHitImg.rectTransform.sizeDelta = m_crossFireHitImg.rectTransform.sizeDelta + Vector2.one * m_recoverDistance * Time.deltaTime;
        }
    }

    /// <summary>
    /// Right arm's horizontal offset from rest: 0 at rest and positive while spread.
    /// </summary>
    private float GetCrossHairDistance()
    {
        return m_fireRight.transform.position.x - m_fireRightPos.x;
    }

    /// <summary>
    /// Example: accuracy 0.8 and para_2 2 give 0.2 × 2 × 0.5 = 0.2. Accuracy 1 gives 0, so
    /// FireEffect never starts a spread.
    /// </summary>
    private float GetMaxDistance()
    {
		return (1f - (float)m_playerData.WeaponData.Weapon_accuracy) * (float)m_playerData.WeaponData.para_2 * 0.5f;
    }
}
