/*
 * A left-move button that sends the LEFTMOVE global event on pointer down when two independent
 * flags both allow it. m_isShow is driven by RUNSIDE events and by UILeftMove; it sets
 * Button.enabled and picks the show colour, which has 0.3 alpha when off. m_isShowButton comes
 * from the level lock and the cover count; it sets interactable and makes the image fully
 * transparent when off. The UILEFTMOVE event reports a guide step, disables both direction buttons
 * and switches the crouch button into crouch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeftDirectionButtonPress : MonoBehaviour, IPointerDownHandler
{
    public bool m_isShow = false;
    private CrouchButtonPress crouch;
    private Color m_showColor;
    private RightDirectionButtonPress m_rightButton;
    void Awake()
    {
        vp_GlobalEvent<int>.Register(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Register(EventName.UILEFTMOVE, UILeftMove);
    }
    void Start()
    {
        m_rightButton = GameObject.Find("rightDirection").GetComponent<RightDirectionButtonPress>();
        // Runs before SetButtonStatus so that m_showColor is set before SetButtonStatus copies it
        // into the image.
        setButtonStatus(m_isShow);
        crouch = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        if (LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockType.E_leftButton))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
        // Delayed so the cover manager's position list is filled; with one or no cover positions,
        // the button is hidden.
        Invoke("DelayStart", 0.5f);
    }

    void DelayStart()
    {
        if (CoversManager.Instance.GetPosListCount() <= 1)
        {
            SetButtonStatus(false);
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Unregister(EventName.UILEFTMOVE, UILeftMove);
    }
    public void setButtonStatus(bool isShow)
    {
        m_isShow = isShow;
        GetComponent<Button>().enabled = m_isShow;

        if (m_isShow)
        {
            m_showColor = new Color(1, 1, 1, 1);

        }
        else
        {
            m_showColor = new Color(1, 1, 1, 0.3f);
        }
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }
    void UpdateButtonStatus(int type)
    {
        // RUNSIDE value 1 disables the button; any other value enables it.
        if (type == 1)
        {
            setButtonStatus(false);
        }
        else
        {
            setButtonStatus(true);
        }
    }

    void Update()
    {
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy) return;

        if (m_isShow && m_isShowButton)
        {
            vp_GlobalEvent.Send(EventName.LEFTMOVE);
        }
    }

    void UILeftMove()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 25);
        m_rightButton.setButtonStatus(false);
        this.setButtonStatus(false);
        crouch.setCrouchStatus(true);
        crouch.changeCrossCircle();
    }

    public void pressLeftButton()
    {

    }
    /// <summary>
    /// Starts true; setButtonStatus reads it to decide whether its chosen colour is actually shown.
    /// </summary>
    private bool m_isShowButton = true;
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color show;
        if (m_isShowButton)
        {
            show = m_showColor;
        }
        else
        {
            show = new Color(1, 1, 1, 0);
        }
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = show;
    }
}
