/*
 * Runs a three-stage effect on named child objects. PlayBuffEffect shows the first; Invoke then
 * chains the next stages with delays of 0.17 s, 0.5 s and 1.5 s. The third stage opens the
 * grandparent's buff interface before all three children are hidden again.
 */
using UnityEngine;

public class BufferEffect : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
    public void PlayBuffEffect()
    {
        transform.Find("uief_baodian_02_01").gameObject.SetActive(true);
        // Invoke finds the method by its string name, so renaming a stage method silently breaks
        // the chain.
        Invoke("showTuoWeiEffect" , 0.17f);
    }

    private void showTuoWeiEffect()
    {
        transform.Find("uief_shexian_tuowei01").gameObject.SetActive(true);
        Invoke("showBoomEffect", 0.5f);
    }

    private void showBoomEffect()
    {
        transform.Find("uief_baodian_02").gameObject.SetActive(true);
        transform.parent.parent.GetComponent<ItemChooseManager>().showBuffInterface();
        Invoke("resetEffect", 1.5f);
    }

    private void resetEffect()
    {
        transform.Find("uief_baodian_02_01").gameObject.SetActive(false);
        transform.Find("uief_shexian_tuowei01").gameObject.SetActive(false);
        transform.Find("uief_baodian_02").gameObject.SetActive(false);
    }
}
