/*
 * Restores HP to the attached enemy when an ADDENEMYHP target event arrives, and shows a cure
 * effect that is spawned once at Start.
 */
using UnityEngine;

public class CureEnemy : MonoBehaviour
{
	public GameObject m_curePrefeb;
	GameObject m_cureObj;
	EnemyModel m_enemyModel;

    // Use this for initialization
    void Start()
	{
		vp_TargetEvent<float>.Register(gameObject, EventName.ADDENEMYHP, AddHp);
		m_enemyModel = gameObject.GetComponent<EnemyModel>();
		m_cureObj = (GameObject)Instantiate(m_curePrefeb, m_enemyModel.HitPoint.transform.position, transform.rotation);
		m_cureObj.transform.parent = transform;
		m_cureObj.SetActive(false);
	}

	void AddHp(float hpp)
	{
		// hpp is a fraction of max HP. With enemy_HP 200, current 150 and hpp 0.5, the sum 150 +
		// 100 is capped to 200.
		m_enemyModel.Enemy_CurrentHp = Mathf.Min(m_enemyModel.enemy_HP, m_enemyModel.Enemy_CurrentHp + m_enemyModel.enemy_HP * hpp);
		m_cureObj.SetActive(true);
	}

	void OnDestroy()
	{
		vp_TargetEvent<float>.Unregister(gameObject, EventName.ADDENEMYHP, AddHp);
	}
}
