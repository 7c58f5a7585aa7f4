using UnityEngine;
using UnityEngine.EventSystems;
 
/// <summary>
/// Shows the first touch position when the text is clicked.
/// </summary>
public class ShowPoint : MonoBehaviour , IPointerClickHandler
{
    // Use this for initialization
    void Start()
    {
 
    }
 
    // Update is called once per frame
    void Update()
    {
 
    }
 
    public void  OnPointerClick(PointerEventData eventData)
    {
 
        // Input.GetTouch(0) throws when no touch is active, as with a mouse click.
        gameObject.GetComponent<UnityEngine.UI.Text>().text = Input.GetTouch(0).position.ToString();
    }
}
