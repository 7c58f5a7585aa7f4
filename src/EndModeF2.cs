/*
 * Counts SetModel calls on a lazily created singleton. Only on the call that reaches TotalCount
 * does it point a FeatureUI at that enemy and send the fail event once the UI's over action fires.
 */
using UnityEngine;

public class EndModeF2 : MonoBehaviour
{
    private int m_count;
    private int m_totalCount = 1;
    private FeatureUI m_feature;
    private EnemyModel m_enemyModel;
    private static EndModeF2 m_instance;

    public int TotalCount
    {
        get { return m_totalCount; }
        set { m_totalCount = value; }
    }

    public static EndModeF2 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("EndModeF2").AddComponent<EndModeF2>();
            }
            return m_instance;
        }
    }

    public void SetModel(EnemyModel enemyModel, string s)
    {
        m_enemyModel = enemyModel;
        if (m_feature == null)
            m_feature = FeatureUI.Create();
        m_count++;
        // Uses equality, not greater-or-equal, so with TotalCount 3 only the third call shows the
        // UI and later calls pass it by.
        if (m_totalCount == m_count)
        {
            m_feature.SetTarget(enemyModel.transform, 2.0f, s);
            m_feature.m_actionOver += SendGameOver;
        }
    }

    private void SendGameOver()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        m_feature.m_actionOver -= SendGameOver;
    }
}
