/*
 * Fills its Text with the value of Slider_N, where N is the digit 1 to 6 in this object's name.
 * UpdateLabel replaces that text with any value passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class ShowSliderValue : MonoBehaviour
{
    void Start()
    {
        Text uiText = GetComponent<Text>();
        // Each digit is tested in turn, so a name with several digits ends up showing the last
        // matching slider. A name with no digit leaves the text unchanged.
        if( this.gameObject.name.Contains("1") )
        {
            uiText.text = GameObject.Find("Slider_1").GetComponent<Slider>().value.ToString();
        }
        if( this.gameObject.name.Contains("2") )
        {
            uiText.text = GameObject.Find("Slider_2").GetComponent<Slider>().value.ToString();
        }
        if( this.gameObject.name.Contains("3") )
        {
            uiText.text = GameObject.Find("Slider_3").GetComponent<Slider>().value.ToString();
        }
        if( this.gameObject.name.Contains("4") )
        {
            uiText.text = GameObject.Find("Slider_4").GetComponent<Slider>().value.ToString();
        }
        if( this.gameObject.name.Contains("5") )
        {
            uiText.text = GameObject.Find("Slider_5").GetComponent<Slider>().value.ToString();
        }
        if( this.gameObject.name.Contains("6") )
        {
            uiText.text = GameObject.Find("Slider_6").GetComponent<Slider>().value.ToString();
        }
 
    }
 
    public void UpdateLabel( float value )
    {
        Text uiText = this.GetComponent<Text>();
        // Unlike Start, this method tolerates a missing Text component.
        if (uiText != null)
        {
            uiText.text = value.ToString();
        }
    }
}
