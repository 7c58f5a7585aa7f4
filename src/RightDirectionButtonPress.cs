/*
 * A pointer-down button that sends the RIGHTMOVE global event only while two separate flags allow
 * it. The first flag, m_isShow, is set by the RUNSIDE event through setButtonStatus, which toggles
 * Button.enabled and picks a full or 0.3 alpha tint. The second, m_isShowButton, is set by
 * SetButtonStatus from the interface lock and the cover count; when false, it hides the image
 * completely. Handling UIRIGHTMOVE reports guide step 24, turns off both direction buttons and
 * switches the sibling crouch button into its crouch state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
public class RightDirectionButtonPress : MonoBehaviour, IPointerDownHandler
{
    [HideInInspector]
    public bool m_isShow = false;
    /// <summary>
    /// Visibility flag from the lock state; while false the image stays fully transparent whatever
    /// m_isShow says.
    /// </summary>
    private bool m_isShowButton = true;
    private CrouchButtonPress crouch;

    /// <summary>
    /// Tint last chosen by setButtonStatus, reused by SetButtonStatus when the button is shown
    /// again.
    /// </summary>
    private Color m_showColor;

    private LeftDirectionButtonPress m_leftDirection;

    private void Awake()
    {
        vp_GlobalEvent<int>.Register(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Register(EventName.UIRIGHTMOVE, this.UIRightMove);
    }
    
    void Start()
    {
        // Runs before SetButtonStatus below so m_showColor already holds a tint when it is
        // applied.
        setButtonStatus(m_isShow);
        crouch = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_leftDirection = GameObject.Find("leftDirection").GetComponent<LeftDirectionButtonPress>();


        if (LevelLockManager.Instance().GetInterfaceIsLock(3))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }

        // Invoked by name, so renaming DelayStart silently stops the half-second check.
        Invoke("DelayStart", 0.5f);
    }

    void DelayStart()
    {
        // With zero or one cover positions there is nowhere to move sideways, so the button is
        // hidden.
        if (CoversManager.Instance.GetPosListCount() <= 1) {
            SetButtonStatus(false);
        }
    }
    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Unregister(EventName.UIRIGHTMOVE, this.UIRightMove);
    }

    /// <summary>
    /// Lower-case setButtonStatus is a different method from SetButtonStatus: this one drives
    /// Button.enabled and the tint, the other drives interactable and visibility.
    /// </summary>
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

        // m_showColor is updated even while hidden, so a later SetButtonStatus(true) restores the
        // right alpha.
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
        // Type 2 disables the button; every other value enables it.
        if (type == 2)
        {
            setButtonStatus(false);
            return;
        }
        setButtonStatus(true);
    }

    void Update()
    {

    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (m_isShow && m_isShowButton)
        {
            vp_GlobalEvent.Send(EventName.RIGHTMOVE);
        }

    }
    private void UIRightMove()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 24);
        m_leftDirection.setButtonStatus(false);
        this.setButtonStatus(false);

        crouch.setCrouchStatus(true);
        crouch.changeCrossCircle();
    }

    public void pressRightButton()
    {
    }

    /// <summary>
    /// Changes interactable and the image only; m_isShow and Button.enabled are left as they were.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color c;
        if (m_isShowButton)
        {
            c = m_showColor;
        }
        else
        {
            c = new Color(1, 1, 1, 0);
        }

        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = c;
    }


}
