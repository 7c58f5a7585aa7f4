/*
 * Drives one effect object for a role through global events. Awake registers for ROLEEFFECT and
 * ROLEEFFECTCLOSE, Start spawns the prefab hidden at the player and parents it here, and the
 * handlers show or hide it when the event's type equals m_curEffctType. The bullet-line type also
 * schedules AlphUpdate, which toggles visibility, and closing cancels it.
 */
using UnityEngine;

public class EffectOnRole : MonoBehaviour {

    public GameObject m_EffectPrefeb;
    public GameDefine.E_EffectType m_curEffctType;
    private Vector3 m_orgPosition;
    private GameObject m_effect;

	// Use this for initialization
    void Awake()
    {
        vp_GlobalEvent<GameDefine.E_EffectType>.Register(EventName.ROLEEFFECT, new vp_GlobalCallback<GameDefine.E_EffectType>(EventResurgence)); 
        vp_GlobalEvent<GameDefine.E_EffectType>.Register(EventName.ROLEEFFECTCLOSE, new vp_GlobalCallback<GameDefine.E_EffectType>(EventEffectClose)); 
    }

	void Start () 
    {
        PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_effect = (GameObject)GameObject.Instantiate(m_EffectPrefeb, playerData.transform.position, transform.rotation);
        m_effect.SetActive(false);
        m_effect.transform.parent = this.transform;
        if (m_curEffctType == GameDefine.E_EffectType.E_BulletLine)
        {
            // Bullet-line effects sit one unit ahead on local z; this offset is restored on each
            // show.
            m_orgPosition = new Vector3(0,0,1.0f);
            m_effect.transform.localPosition = m_orgPosition;
        }
	}
    void OnDestroy()
    {
        vp_GlobalEvent<GameDefine.E_EffectType>.Unregister(EventName.ROLEEFFECT, new vp_GlobalCallback<GameDefine.E_EffectType>(EventResurgence));
        vp_GlobalEvent<GameDefine.E_EffectType>.Unregister(EventName.ROLEEFFECTCLOSE, new vp_GlobalCallback<GameDefine.E_EffectType>(EventEffectClose));
    }

    void EventResurgence(GameDefine.E_EffectType _value)
    {
        if (m_curEffctType == _value)
        {      
            m_effect.SetActive(true);
        }
        // Tests only the event value, so any listener resets its position and schedules AlphUpdate
        // for E_BulletLine.
        if (_value == GameDefine.E_EffectType.E_BulletLine)
        {
            m_effect.transform.localPosition = m_orgPosition;
            TimerUtil.InSchedule(0f, new TimerUtil.Callback(AlphUpdate), 0.0001f);
        }
    }
    void EventEffectClose(GameDefine.E_EffectType _value)
    {
        if (m_curEffctType == _value)
        {
            m_effect.SetActive(false);
        }
        if (_value == GameDefine.E_EffectType.E_BulletLine)
        {
            m_effect.SetActive(false);
            // Cancels the scheduled toggle by method name, stopping further visibility flips.
            TimerUtil.CancelAll("AlphUpdate");
        }
    }

    void AlphUpdate()
    {
        // Each call flips the effect between shown and hidden.
        m_effect.SetActive(!m_effect.activeSelf);
    }
}
