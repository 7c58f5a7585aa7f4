using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click target that uses the current item through ItemManager.
/// </summary>
public class ItemUse : MonoBehaviour, IPointerClickHandler
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        ItemManager.instance.use();
    }
}
