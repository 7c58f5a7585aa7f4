using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ad popup panel that shows an ad unless ads were removed, and offers the purchase that removes
/// them.
/// </summary>
public class removeads : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }
    public void showads() {
        // A stored "showads" value of 1 suppresses the ad, but the panel itself is still shown.
        if (PlayerPrefs.GetInt("showads", 0) != 1) {
            UIData._Instance.ShowAd("show");
        }

        gameObject.SetActive(true);
    }
    public void close() {
        UIData._Instance.hideAdBN();
        gameObject.SetActive(false);
    }
    public void buyads() {

        print("购买去广告");
        // The product key passed here must match what the purchase handler expects.
        UIData._Instance.buyshow("quguanggao");


    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
