/*
 * Shows the player's HP as a filled bar and "current/max" text, driven by UPDATEPROGRESS events
 * that carry the current HP. Start reads max HP once from player data and draws a full bar. At
 * zero HP the component tells the fire button and sends GAMEFAIL_ROLEDEAD. Below 80% fill, a glow
 * effect follows the bar's filled edge.
 */
using UnityEngine;

public class HPProgressUpdate : MonoBehaviour
{

	PlayerData m_playerData;
    UnityEngine.UI.Text resultText;
	float m_maxHP;
	UnityEngine.UI.Image m_hpImage;
	UnityEngine.UI.Text m_progressText;
	PlayerHurtEffect m_playHurt;
	FireButtonPress m_fireButtonScript;
	float m_curHp;
	Transform m_ProgressEffect;
	Vector3 m_effecfPosition = Vector3.zero;
	Color m_TargetColor;
	int m_FlashDir;
	float m_FlashSpeed;

    private void Awake() 
    {
        vp_GlobalEvent<float>.Register(EventName.UPDATEPROGRESS, HpProgress);
        vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Register(EventName.SETPLAYERHP, SendHpPercent);
    }
    private void OnDestroy()
    {
        vp_GlobalEvent<float>.Unregister(EventName.UPDATEPROGRESS, HpProgress);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Unregister(EventName.SETPLAYERHP, SendHpPercent);
    }

    void Start()
	{
		m_fireButtonScript = GameObject.Find ("fireButton").GetComponent<FireButtonPress>();
		GameObject obj = GameObject.Find("ef_xuetiao_guang");
		if (obj) 
		{
			m_ProgressEffect = obj.transform;
			m_effecfPosition = m_ProgressEffect.localPosition;
			m_ProgressEffect.gameObject.SetActive (false);
		}
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		m_hpImage = GetComponent<UnityEngine.UI.Image> ();
		m_progressText = GameObject.Find ("hpProgressText").GetComponent<UnityEngine.UI.Text> ();
		if (m_playerData != null) 
		{
			// The int cast drops any fraction of the total HP.
			m_maxHP = (int)m_playerData.HeroData1.hero_total_HP ;
		}
		HpProgress (m_maxHP);
	}

	public float GetHpPercent(){
		// Example: 340 of 400 HP gives 85.
		float progress = (m_curHp / m_maxHP) * 100;

		return progress;
	}

	void HpProgress(float curHp)
	{
        vp_GlobalEvent<int>.Send("GUIDE_START", 21);
        m_curHp = curHp;
		// Any value of 0 or below shows "0/0" and runs death handling. Nothing guards against
		// repeats, so every such update runs it again.
		if (curHp > 0f) 
		{
			m_hpImage.fillAmount = curHp / m_maxHP;
			m_progressText.text = curHp.ToString () + "/" + m_maxHP.ToString ();
		} 
		else
		{
			m_progressText.text = "0/0";
			m_hpImage.fillAmount = 0f;
			m_fireButtonScript.playerDie ();
			vp_GlobalEvent.Send (EventName.GAMEFAIL_ROLEDEAD);
        }
		// Also true after death, since the percent is then 0 or less.
		if (GetHpPercent () < 85) {
			vp_GlobalEvent<int>.Send ("GUIDE_START", 43);
		}
		if (m_hpImage.fillAmount < 0.8f) 
		{
			if (m_ProgressEffect != null && m_ProgressEffect.gameObject.activeSelf == false) 
			{
				m_ProgressEffect.gameObject.SetActive (true);
			}
			if (m_ProgressEffect != null) 
			{
				// Example: bar width 200 and fill 0.5 place the glow 100 units right of the bar's
				// local x.
				m_effecfPosition.x = m_hpImage.transform.localPosition.x + (m_hpImage.rectTransform.rect.width  * m_hpImage.fillAmount) ;
				m_effecfPosition.y = m_hpImage.transform.localPosition.y;
				m_ProgressEffect.localPosition = m_effecfPosition;
			}
		}
		else 
		{
			if (m_ProgressEffect != null && m_ProgressEffect.gameObject.activeSelf == true) 
			{
				m_ProgressEffect.gameObject.SetActive (false);
			}
		}
	}

    public void SendHpPercent()
    {
        // Floored. Example: fill 0.876 records 87.
        GameStatistics.setHpPercent((int)Mathf.Floor(m_hpImage.fillAmount * 100));
    }
    private void EventResurgence()
    {
        BattleUIManager.Instance.HideEventMask(true,BattleUIManager.HideMaskType.E_commom);
    }
}
