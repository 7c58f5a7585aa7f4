using UnityEngine;

/// <summary>
/// 首冲框
/// </summary>
public class FirstBuyDiamond : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Close()
	{
		// Destroys the whole panel object, not just this component.
		Object.Destroy(this.gameObject);
	}
}
