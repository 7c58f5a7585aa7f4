/*
 * Counts SetModel calls on a lazily created singleton and sends the success event on the call
 * where the count equals TotalCount.
 */
using UnityEngine;

public class EndModeS1 : MonoBehaviour
{
    private int m_count;
    private int m_totalCount = 1;
    private static EndModeS1 m_instance;

    public int TotalCount
    {
        get { return m_totalCount; }
        set { m_totalCount = value; }
    }

    public static EndModeS1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("EndModeS1").AddComponent<EndModeS1>();
            }
            return m_instance;
        }
    }

    public bool SetModel(EnemyModel enemyModel)
    {
        m_count++;
        if (m_totalCount == m_count)
        {
            vp_GlobalEvent.Send(EventName.GAMESUCESS);
        }
        // Is true only on the matching call, so with TotalCount 2 the calls return false, true,
        // then false.
        return m_totalCount == m_count;
    }
}
