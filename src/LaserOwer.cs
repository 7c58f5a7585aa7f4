/*
 * Passes a shot count to every LaserScope under this object and hides the object when the count is
 * -1.
 */
using UnityEngine;

public class LaserOwer : MonoBehaviour
{
    private LaserScope[] m_laserScope;

    public void SetLaserScope()
    {
        m_laserScope = GetComponentsInChildren<LaserScope>(true);
    }

    public void Shoot(int attackCount)
    {
        if (attackCount == -1)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);

        // Stays null until SetLaserScope runs, so before that Shoot only sets activity.
        if (m_laserScope != null)
        {
            for (int i = 0; i < m_laserScope.Length; i++)
            {
                m_laserScope[i].Shoot(attackCount);
            }
        }
    }
}
