using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short-lived overlay that hides itself after a fixed delay and brings back the ad icon.
/// </summary>
public class zhonggao : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Start runs only on first activation, so later reactivations do not schedule another
        // hide.
        Invoke("hide", 2.5f);
    }
    /// <summary>
    /// Called by name through Invoke, so renaming this method silently breaks the timer.
    /// </summary>
    void hide() {
        UIData._Instance.showAdicon();
        gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
    }
}
