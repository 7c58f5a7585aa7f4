/*
 * Turns a press and release on the level map into a page change by comparing the map's position at
 * press and at release; DirectionButtonEvent then moves or snaps back from the press position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelScollManager : MonoBehaviour , IBeginDragHandler, IEndDragHandler,IPointerDownHandler, IPointerUpHandler

{
    private Transform m_allMap;
    private DirectionButtonEvent m_directButton;
    private Vector3 m_pressPos;

    // Use this for initialization
    void Start () {
        m_allMap = GameObject.Find("allMap").transform;
        m_directButton = GameObject.Find("directionButton").GetComponent<DirectionButtonEvent>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_pressPos = m_allMap.localPosition;
        // Direction buttons are switched off while the map is held.
        m_directButton.setButtonStatusFalse();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        float changeLength = (m_allMap.localPosition.x - m_pressPos.x);
        // A release more than 40 units left of the press position calls rightMove, more than 40
        // right calls leftMove, and anything within 40 returns the map to where it was.
        if (changeLength < -40.0f)
        {
            m_directButton.rightMove(m_pressPos);
        }
        else if(changeLength > 40.0f)
        {
            m_directButton.leftMove(m_pressPos);
        }
        else
        {
            m_directButton.resumeOriginalPos(m_pressPos);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

}
