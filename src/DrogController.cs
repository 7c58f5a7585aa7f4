/*
 * Forwards pointer drag and drop events from this UI object to a UIPlayerController, which Start
 * fetches by sending the global "GetUIPlayer" request. Clicks are accepted but do nothing. Every
 * drag and drop handler needs that lookup to have succeeded before the first drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IPointerClickHandler
{
    private UIPlayerController m_UIPlayerController;
    void Awake()
    {

    }

    void OnDestroy()
    {

    }

    // Use this for initialization
    void Start()
    {
        // The reply may be null, and then the controller field stays unset.
        GameObject go = vp_GlobalEventReturn<GameObject>.Send("GetUIPlayer");
        if (go != null)
        {
            m_UIPlayerController = go.GetComponent<UIPlayerController>();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrag(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnEndDrag(eventData);
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrop(eventData);
    }


}
