using UnityEngine;

public class EndModeF1 : MonoBehaviour
{
    private  FeatureUI m_feature;
    private  EnemyModel m_enemyModel;
    private static EndModeF1 m_instance;

    public static EndModeF1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Created on first access as a new GameObject holding this component.
                m_instance = new GameObject("EndModeF1").AddComponent<EndModeF1>();
            }
            return m_instance;
        }
    }

    public void SetModel(EnemyModel enemyModel, string s)
    {
        // The hostage already shown changes nothing.
        if (m_enemyModel == enemyModel)
        {
            return;
        }
        m_enemyModel = enemyModel;
        if (m_feature == null)
        {
            m_feature = FeatureUI.Create();
        }
        m_feature.SetTarget(enemyModel.transform, 2.0f, s);
        // Each handler is removed before it is added and removes itself after running, so a later
        // SetModel call does not fire it twice.
        m_feature.m_actionMiddle -= KillPeople;
        m_feature.m_actionOver -= SendGameOver;
        m_feature.m_actionMiddle += KillPeople;
        m_feature.m_actionOver += SendGameOver;
    }

    private void KillPeople()
    {
        m_enemyModel.BasicDead();
        m_feature.m_actionMiddle -= KillPeople;
    }

    private void SendGameOver()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        m_feature.m_actionOver -= SendGameOver;
    }
}
