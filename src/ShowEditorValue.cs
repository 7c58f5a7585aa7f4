/*
 * Shows the editor base value for the setting chosen by the digit in this object's name.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ShowEditorValue : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = DebugUIManager.GetEditorDefaultInfo(transform.name);
    }
}
