using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeFunc : MonoBehaviour, IPointerClickHandler
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Pointer-click entry point from the Unity EventSystems interface.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {

    }
}
