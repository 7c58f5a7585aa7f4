/*
 * Shows a 0 to 1 value as a whole percentage, truncating: 0.456 shows "45".
 */
using UnityEngine;

public class ShowProgressText : MonoBehaviour {
    void Start()
    {

    }

    public void SetProgressText(float value)
    {
        GetComponent<UnityEngine.UI.Text>().text = ((int)(value * 100)).ToString();
    }

}
