/*
 * Binds a slider to the saved touch sensitivity: a slider value v sets CameraMoveSpeed to v*100,
 * and the plus and minus buttons step it by 0.01.
 */
using UnityEngine;

public class PauseSliderManager : MonoBehaviour {

	void Start () {        
        // The int cast applies to m_TouchSen before the float division, for example 55 becomes
        // 0.55.
        GetComponent<UnityEngine.UI.Slider>().value = (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen/100f;
	}

    public void AddButtonPress()
    {
        // The slider clamps to its range, so pressing at the maximum leaves the value and speed
        // unchanged.
        GetComponent<UnityEngine.UI.Slider>().value = GetComponent<UnityEngine.UI.Slider>().value+0.01f;
        setCameraSpeed(GetComponent<UnityEngine.UI.Slider>().value);
    }

    public void MinButtonPress()
    {
        GetComponent<UnityEngine.UI.Slider>().value = GetComponent<UnityEngine.UI.Slider>().value - 0.01f;
        setCameraSpeed(GetComponent<UnityEngine.UI.Slider>().value);
    }

    public void setCameraSpeed(float value)
    {
     
       // CameraRoot is looked up by name on each call.
       GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed = value*100.0f;
      
    }
}
