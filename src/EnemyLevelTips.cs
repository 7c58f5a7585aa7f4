/*
 * Shows left and right screen-edge warnings for active enemies that are off screen. At most every
 * 0.1 s, LateUpdate uses GetLeftRight to count enemies whose screen x is below 0 or beyond
 * Screen.width, counting BUST-type enemies separately. A side with enemies gets its sprite chosen
 * and its alpha pulsed, and a side without enemies is made transparent. Both sides share m_isShow
 * and updateTime.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class EnemyLevelTips : MonoBehaviour
{
	private Image m_leftTipsSprite;
	private Image m_rightTipsSprite;
 
	private bool m_isShow;
	private float updateTime = 0;
 
	public Sprite[] tipSprites;
 
	/// <summary>
	/// Earliest time LateUpdate may run again. Start sets it to Time.time, so the first check runs
	/// on the first frame.
	/// </summary>
	private float m_time;
	void Start()
	{
		m_time = Time.time;
		m_leftTipsSprite = GameObject.Find("enemyTipsLeft").GetComponent<Image>();
		m_rightTipsSprite = GameObject.Find("enemyTipsRight").GetComponent<Image>();
	}
 
	/// <summary>
	/// Uses tipSprites[1] when at least one BUST enemy is on that side and tipSprites[0] otherwise.
	/// </summary>
	void ChangeLeftSprite(int bustCount)
	{
		if (bustCount > 0)
		{
			if (tipSprites.Length > 0)
				m_leftTipsSprite.sprite = tipSprites[1];
		}
		else
		{
			if (tipSprites.Length > 0)
				m_leftTipsSprite.sprite = tipSprites[0];
		}
	}
 
	void ChangeRightSprite(int bustCount)
	{
		if (bustCount > 0)
		{
			if (tipSprites.Length > 0)
				m_rightTipsSprite.sprite = tipSprites[1];
		}
		else
		{
			if (tipSprites.Length > 0)
				m_rightTipsSprite.sprite = tipSprites[0];
		}
	}
 
	void LateUpdate()
	{
		if (Time.time < m_time)
		{
			return;
		}
		m_time = Time.time + .1f;
		int[] LeftRightData = GetLeftRight();
		if (LeftRightData[0] > 0)
		{
			ChangeLeftSprite(LeftRightData[2]);
			showLeftTipsEffect();
		}
		else
		{
			m_leftTipsSprite.color = new Color(1, 1, 1, 0);
		}
 
		if (LeftRightData[1] > 0)
		{
			ChangeRightSprite(LeftRightData[3]);
			showRightTipsEffect();
		}
		else
		{
			m_rightTipsSprite.color = new Color(1, 1, 1, 0);
		}
	}
 
	/// <summary>
	/// Returns four counts: [0] enemies left of the screen, [1] enemies right of it, and [2] and
	/// [3] the BUST-type subset of each side. For example, three enemies off the left, one of them
	/// BUST, give {3, 0, 1, 0}.
	/// </summary>
	int[] GetLeftRight()
	{
		int[] LeftRightData = new int[] { 0, 0, 0, 0 };
		var data = EnemyBornManager.Instance.GetActiveEnemys();
		var n = data.Count;
		for (var i = 0; i < n; i++)
		{
			var item = data[i];
			var type = item.GetComponent<EnemyModel>().enemy_type;
			if (IsLeft(item))
			{
				LeftRightData[0] = LeftRightData[0] + 1;
				if (type == (int)EnemyModel.E_ENEMY_TYPE.BUST)
				{
					LeftRightData[2] = LeftRightData[2] + 1;
				}
			}
			if (IsRight(item))
			{
				LeftRightData[1] = LeftRightData[1] + 1;
				if (type == (int)EnemyModel.E_ENEMY_TYPE.BUST)
				{
					LeftRightData[3] = LeftRightData[3] + 1;
				}
			}
		}
		return LeftRightData;
	}
 
	bool IsLeft(Transform enemyModel)
	{
		// Screen-space x is in pixels from the left edge, so a negative value lies past the left
		// side.
		var v = Camera.main.WorldToScreenPoint(enemyModel.transform.position);
		if (v.x < 0)
		{
			return true;
		}
		return false;
	}
	bool IsRight(Transform enemyModel)
	{
		var v = Camera.main.WorldToScreenPoint(enemyModel.transform.position);
		if (v.x > Screen.width)
		{
			return true;
		}
		return false;
	}
 
	bool CheckEnemyType(EnemyModel.E_ENEMY_TYPE eType)
	{
		switch (eType)
		{
			case EnemyModel.E_ENEMY_TYPE.PEOPLE:
			case EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE:
			case EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE:
				return true;
			default:
				return false;
		}
	}
 
	/// <summary>
	/// An alpha of exactly 1 starts a fade-out over 0.7 s, and an alpha of exactly 0 starts a
	/// fade-in over 0.3 s. Between those the direction is kept while updateTime grows by one
	/// frame's deltaTime per call. Mathf.Lerp clamps t, so the alpha lands exactly on 0 or 1 and
	/// the direction flips.
	/// </summary>
	private void showLeftTipsEffect()
	{
		if (m_leftTipsSprite.color.a == 1) {
			m_isShow = false;
			updateTime = 0;
		}
		else if (m_leftTipsSprite.color.a == 0) {
			m_isShow = true;
			updateTime = 0;
		}
		if (!m_isShow)
		{
			updateTime += Time.deltaTime;
			m_leftTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 0.7f));
		}
		else {
			updateTime += Time.deltaTime;
			m_leftTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 0.3f));
		}
	}
	/// <summary>
	/// Same pulse for the right sprite, using the same m_isShow and updateTime as the left one.
	/// </summary>
	private void showRightTipsEffect()
	{
		if (m_rightTipsSprite.color.a == 1) {
			m_isShow = false;
			updateTime = 0;
		}
		else if (m_rightTipsSprite.color.a == 0) {
			m_isShow = true;
			updateTime = 0;
		}
		if (!m_isShow) {
			updateTime += Time.deltaTime;
			m_rightTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 0.7f));
		}
		else {
			updateTime += Time.deltaTime;
			m_rightTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 0.3f));
		}
	}
}
