/*
 * Base for UI buttons that show their state through the Image tint: enabling sets
 * Button.interactable and a full or dimmed tint, while hiding only drops the tint alpha to zero.
 * Subclasses override the empty click handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class BaseButton : MonoBehaviour, IPointerClickHandler
{
    public Color m_ColorVisiable = Color.white;
    public Color m_ColorEnable = Color.white;
    public Color m_ColorDisable;
    public Color m_ColorDisVisiable;

    /// <summary>
    /// Runs at each Awake and sets the disabled color (30% alpha) and the hidden color (0 alpha),
    /// so inspector values for these two are replaced.
    /// </summary>
    public void Awake()
    {
        m_ColorDisable = new Color(1, 1, 1, 0.3f);
        m_ColorDisVisiable = new Color(1, 1, 1, 0f);
    }

    /// <summary>
    /// 点击响应
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerClick(PointerEventData eventData)
    {

    }


    public virtual void SetIsEnable(bool _isEnabled)
    {
        this.GetComponent<Button>().interactable = _isEnabled;
        if (_isEnabled)
        {
            this.GetComponent<Image>().color = m_ColorEnable;
        }
        else
        {
            this.GetComponent<Image>().color = m_ColorDisable;
        }
    }

    /// <summary>
    /// Showing also re-enables the button, while hiding leaves interactable as it was.
    /// </summary>
    public virtual void SetIsVisiable(bool _IsVisiable)
    {
        if (_IsVisiable)
        {
            this.SetIsEnable(_IsVisiable);
        }
        else
        {
            this.GetComponent<Image>().color = m_ColorDisVisiable;
        }
    }
}
