/*
 * Controls the boss panel: a BossKingBlood on the "BossBlood" child, a two-second axe effect, and
 * visibility of the whole panel.
 */
using UnityEngine;

public class BossUIMgr : MonoBehaviour
{
    private Transform m_tranAxe;
    private BossKingBlood m_kingBlood;
    /// <summary>
    /// Found on first use, and added to the child when the prefab lacks one.
    /// </summary>
    public BossKingBlood KingBlood
    {
        get
        {
            if (m_kingBlood == null)
            {
                var tran = transform.Find("BossBlood");
                m_kingBlood = tran.GetComponent<BossKingBlood>();
                if (m_kingBlood == null)
                {
                    m_kingBlood = tran.gameObject.AddComponent<BossKingBlood>();
                }
            }
            return m_kingBlood;
        }
    }

    void Awake()
    {
        m_tranAxe = transform.Find("Axe");
    }

    /// <summary>
    /// While the axe is shown, further calls do nothing, so the 2-second hide timer is never
    /// restarted.
    /// </summary>
    public void SetAxeEff()
    {
        if (!m_tranAxe.gameObject.activeSelf)
        {
            m_tranAxe.gameObject.SetActive(true);
            TimerUtil.In(2f, DestroyAxe);
        }
    }

    void DestroyAxe()
    {
        if (m_tranAxe.gameObject.activeSelf)
        {
            m_tranAxe.gameObject.SetActive(false);
        }
    }

    public void SetVisible(bool visual)
    {
        gameObject.SetActive(visual);
    }
}
