/*
 * Keeps eight page-indicator dots, point_1 to point_8, and highlights the one for the given page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//继承自MonoBehaviour,于是自动就绑定到了GameObject
public class LevelPointManager : MonoBehaviour {

    public Sprite currentPointImage;
    public Sprite otherPointImage;
    private List<Image> m_pointVec;

    // Use this for initialization
    void Awake () {
        m_pointVec = new List<Image>();
        for (int i = 1; i <= 8; i++)
        {
            m_pointVec.Add(base.gameObject.transform.Find("point_" + i.ToString()).gameObject.GetComponent<Image>());
        }
    }

    public void PointChange(int pointNum)
    {
        // pointNum is 0-based, e.g. 2 highlights point_3; a number outside 0 to 7 leaves every dot
        // unhighlighted.
        for (int i = 0; i < m_pointVec.Count; i++)
        {
            if (i != pointNum)
            {
                m_pointVec[i].overrideSprite = otherPointImage;
            }
            else
            {
                m_pointVec[i].overrideSprite = currentPointImage;

            }
        }
    }
}
