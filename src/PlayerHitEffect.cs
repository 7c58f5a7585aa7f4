/*
 * Shows this hit indicator at full alpha and hides it 2 seconds later; calling showHitEffect again
 * while it is shown restarts the 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHitEffect : MonoBehaviour {

	private float timeCount ;
    private bool isCDTime ;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
        if (isCDTime)
        {
            this.timeCount += Time.deltaTime;

            if (this.timeCount > 2.0f)
            {
                this.hideEffect();
            }

        }
	}

    public void showHitEffect()
    {
        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        this.isCDTime = true;
        this.timeCount = 0.0f;
    }

    private void hideEffect()
    {
        this.isCDTime = false;
        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
}
