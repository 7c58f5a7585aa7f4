/*
 * Forwards every drag callback on this object to a UIWeaponController looked up at Start through
 * the "GetUIWeapon" global event, so dragging here acts on that controller. When re-enabled, it
 * also puts the controller back to a fixed rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogWeaponController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private UIWeaponController m_UIWeaponController = null;

    private void Awake()
    {

    }

    void OnDestroy()
    {

    }

    private void Start()
    {
        var obj = vp_GlobalEventReturn<GameObject>.Send("GetUIWeapon");
        if (obj != null)
        {
            m_UIWeaponController = obj.GetComponent<UIWeaponController>();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnEndDrag(eventData);
    }

    void OnEnable()
    {
        if (m_UIWeaponController != null)
        {
            // OnEnable runs before Start the first time, so this reset only takes effect on later
            // enables, after the controller has been cached.
            m_UIWeaponController.transform.eulerAngles = new Vector3(270, 96 , 0); 
        }
    }
}
