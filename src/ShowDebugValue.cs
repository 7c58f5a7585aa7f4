/*
 * Drives one debug label whose name holds a digit 1 to 6. The value sent to the game is the
 * matching slider's progress times an editor base value. Start seeds both, and each setter
 * recomputes the product and pushes it through SetGameInfo.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ShowDebugValue : MonoBehaviour
{
    private float m_progressVal = 5.0f;
    private float m_editorVal;
    void Start()
    {
        // Every digit is tested, so with several digits the last matching slider wins; with none,
        // progress stays at 5.
        if( this.gameObject.name.Contains("1") )
        {
            m_progressVal = GameObject.Find("Slider_1").GetComponent<Slider>().value ;
        }
        if( this.gameObject.name.Contains("2") )
        {
            m_progressVal = GameObject.Find("Slider_2").GetComponent<Slider>().value ;
        }
        if( this.gameObject.name.Contains("3") )
        {
            m_progressVal = GameObject.Find("Slider_3").GetComponent<Slider>().value ;
        }
        if( this.gameObject.name.Contains("4") )
        {
            m_progressVal = GameObject.Find("Slider_4").GetComponent<Slider>().value ;
        }
        if( this.gameObject.name.Contains("5") )
        {
            m_progressVal = GameObject.Find("Slider_5").GetComponent<Slider>().value ;
        }
        if( this.gameObject.name.Contains("6"))
        {
            m_progressVal =  GameObject.Find("Slider_6").GetComponent<Slider>().value;
        }
 
        // float.Parse throws when the name has no digit 1 to 6, because the lookup then returns an
        // empty string.
        m_editorVal = float.Parse(DebugUIManager.GetEditorDefaultInfo(transform.name));
 
        UpdateLabel();
    }
 
 
	public void setProgressVal( float value )
    {
        m_progressVal = value;
        UpdateLabel();
    }
 
    public void setEditorVal( string value )
    {
        m_editorVal = float.Parse(value);
        UpdateLabel();
    }
 
    public void UpdateLabel()
    {
        DebugUIManager.SetGameInfo( transform.name,m_progressVal* m_editorVal );
        Text uiText = GetComponent<Text>();
        if (uiText != null)
        {
            uiText.text = (m_progressVal * m_editorVal).ToString();
        }
    }
}
