/*
 * Runs the level screen's info board: it caches the level info, unlock info, item-choose and
 * battle-button panels, adds the star award prefabs at startup, and answers the main-menu back
 * event by closing the item-choose view first, leaving the screen only when that view is already
 * closed.
 */
using UnityEngine;

public class LevelCanvasManager : MonoBehaviour {
    private GameObject m_itemChoose;
    private GameObject m_levelInfo;
    private GameObject m_unLockInfo;
    private GameObject m_startFight;
	// Use this for initialization
	void Awake () {
        m_itemChoose = transform.Find("background/infoBoard/itemChoose").gameObject;
        m_levelInfo = transform.Find("background/infoBoard/info").gameObject;
        m_unLockInfo = transform.Find("background/infoBoard/unlockInfo").gameObject;
        m_startFight = transform.Find("background/infoBoard/itemBattleButton").gameObject;

        Transform parent = transform.Find("background");
        // Both prefabs load from Resources and are parented with worldPositionStays false, so the
        // fixed anchored positions below are relative to background.
        GameObject starAwardPrefab = Instantiate<GameObject>(Resources.Load<GameObject>("mainUI/StarAward"), Vector3.zero, Quaternion.identity) as GameObject;
        starAwardPrefab.name = "StarAward";
        starAwardPrefab.transform.SetParent(parent, false);
        starAwardPrefab.transform.localScale = Vector3.one;
        starAwardPrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(145.5f, 178.2f, 0);
        GameObject starAwardPgPrefab = Instantiate<GameObject>(Resources.Load<GameObject>("mainUI/StarAwardPg"), Vector3.zero, Quaternion.identity) as GameObject;
        starAwardPgPrefab.name = "StarAwardPg";
        starAwardPgPrefab.transform.SetParent(parent, false);
        starAwardPgPrefab.transform.localScale = Vector3.one;
        starAwardPgPrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(3, -1, 0);
    }

    private void OnEnable()
    {
        // Registered on enable and removed on disable, so back presses reach this screen only
        // while it is active.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFormLevel);
    }


    private void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFormLevel);
    }

    private void backFormLevel()
    {
        if (m_itemChoose.activeSelf)
        {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);

        }
        else
        {
            MainFunc.back();
        }
    }

    /// <summary>
    /// Same panel swap as backFormLevel without the fallback; LevelManager calls it so choosing a
    /// level or difficulty closes item choosing.
    /// </summary>
    public void ItemChooseReturn()
    {
        if (m_itemChoose.activeSelf)
        {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);
        }
    }
}
