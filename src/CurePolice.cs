/*
 * Shows a cure effect on the player when a heal skill fires: Start spawns the effect hidden at the
 * player's HitPoint and parents it here, the SKILLADDHP event turns it on, and OnDestroy drops the
 * listener.
 */
using UnityEngine;

public class CurePolice : MonoBehaviour 
{
    public GameObject m_curePrefeb;
    private GameObject m_cureObj;
    
	// Use this for initialization
	void Start () 
    {
        PlayerData data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        vp_GlobalEvent.Register(EventName.SKILLADDHP, new vp_GlobalCallback(AddHp)); 
        m_cureObj = (GameObject)GameObject.Instantiate(m_curePrefeb, data.HitPoint.transform.position, transform.rotation);
        m_cureObj.SetActive(false);
        m_cureObj.transform.parent = transform;
	}

    void AddHp()
    {
        m_cureObj.SetActive(true);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SKILLADDHP, new vp_GlobalCallback(AddHp));
    }
	
}
