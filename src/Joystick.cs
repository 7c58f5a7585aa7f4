/*
 * Turns drags on this UI element into camera-rotation deltas for CameraRootController and switches
 * crosshair aim assist by the horizontal swipe direction. OnDrag and OnDrop set a dragging flag
 * and forward the events to the camera. Update runs UpdateJoyStickChange only while a drag is
 * active, the button is shown and touch has been enabled through SetTouchEnable. Each finger's
 * last screen position is kept in m_basePoint and re-based whenever the number of touches changes.
 * Every later Moved touch yields a delta divided by the fixed 1280x720 reference size. Awake
 * registers the global camera-move and arrival handlers and OnDestroy removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IDropHandler
{
    private Vector2 m_direction = Vector2.zero;
    bool m_UseMobileInput;
    CameraRootController m_camera;
    bool m_IsTouch;
    bool m_firstPoint;
    int m_touchCount;
    bool m_isShowButton = true;
    /// <summary>
    /// One last-seen screen position per touch index, allocated with MAX_TOUCH_NUM entries in
    /// Start; each frame's delta is measured against it and it is then overwritten.
    /// </summary>
    Vector2[] m_basePoint;

    CrossHairSight m_CrossHairSight;

    bool m_bDraging;
    /// <summary>
    /// Starts false, so no drag input is processed until SetTouchEnable(true) is called.
    /// </summary>
    bool m_bTouch;

    private void Awake()
    {
        GlobalData.m_curScene = "PlayScene";
        vp_GlobalEvent.Register(EventName.CAMERAMOVE, EventCameraMove);
        vp_GlobalEvent.Register(EventName.PLAYARRIVE, PlayerArrive);
        EnableCrosshair();
    }

    void EnableCrosshair()
    {
        transform.Find("Crosshair/FireCrosshair").gameObject.SetActive(true);
        transform.Find("Crosshair/CrouchCrosshair").gameObject.SetActive(true);
        transform.Find("Crosshair/snipeCrossHair").gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.CAMERAMOVE, EventCameraMove);
        vp_GlobalEvent.Unregister(EventName.PLAYARRIVE, PlayerArrive);
    }

    void EventCameraMove()
    {

    }

    void PlayerArrive()
    {
        BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
    }

    private void Start()
    {
        m_UseMobileInput = false;
        m_basePoint = new Vector2[MAX_TOUCH_NUM];
        m_touchCount = 0;

        m_camera = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);

        // A locked right button hides the joystick image and also blocks drag processing, because
        // m_isShowButton gates Update.
        if (LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockType.E_rightButton))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }

        Transform child = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
        if (child)
        {
            m_CrossHairSight = child.GetComponent<CrossHairSight>();
        }
    }
    public void SetTouchEnable(bool _value)
    {
        m_bTouch = _value;
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Clearing the stored touch count makes the next touch frame re-base its start points
        // instead of measuring from old ones.
        m_bDraging = false;

        m_firstPoint = false;
        m_touchCount = 0;
        if (m_camera != null)
        {
            m_camera.OnDrop(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_bDraging = true;

        if (m_camera != null)
        {
            m_camera.OnDrag(eventData);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bDraging && m_isShowButton && m_bTouch == true)
        { 
            UpdateJoyStickChange();
        }

        if (Input.GetButtonDown("Fire1"))
        {
            // The press position becomes base point 0 for the mouse branch of
            // UpdateJoyStickChange.
            m_basePoint[0] = Input.mousePosition;

            m_IsTouch = true;
        }
        if (Input.GetButtonUp("Fire1"))
        {
            m_IsTouch = false;
        }

    }


    const int MAX_TOUCH_NUM = 5;


    float sceenWidth = 1280.0f;
    float sceenHeight = 720.0f;


    void UpdateJoyStickChange()
    {
        // Because this is set true just before the test below, the mouse branch is not entered and
        // m_direction is reset to zero on each call before touch handling.
        m_UseMobileInput = true;

        //PC version
        if (Input.GetMouseButton(0) && !m_UseMobileInput)
        {
            m_direction.x = Input.GetAxis("Mouse X") * 4 / sceenWidth;
            m_direction.y = Input.GetAxis("Mouse Y") * 4 / sceenHeight;

            if (m_IsTouch)
            {
                Vector3 currentpos = Input.mousePosition;
                // Example: a mouse moving from (600,300) to (664,336) gives (64/1280, 36/720) =
                // (0.05, 0.05).
                Vector2 currentDir = new Vector2(((float)currentpos.x - m_basePoint[0].x) / sceenWidth, ((float)currentpos.y - m_basePoint[0].y) / sceenHeight);

                m_camera.UpDateCameraRoot(currentDir);

                m_basePoint[0] = currentpos;

                if (m_CrossHairSight != null)
                {
                    if (m_direction.x > 0.0f)
                    {
                        m_CrossHairSight.aimAssist(false);

                    }
                    else if (m_direction.x < 0.0f)
                    {
                        m_CrossHairSight.aimAssist(true);

                    }

                }
            }
        }
        else
        {
            m_direction = Vector2.zero;
        }

        if (Input.touchCount > 0)
        {
            //Determine if the first point
            if (m_touchCount != Input.touchCount)
            {
                m_firstPoint = true;
            }
            if (m_firstPoint)
            {
                // All slots are cleared, then the live touches are copied; the return makes this
                // frame produce no camera movement, so there is no jump.
                for (int i = 0; i < MAX_TOUCH_NUM; ++i)
                {
                    m_basePoint[i] = Vector2.zero;
                }

                for (int i = 0; i < Input.touchCount; i++)
                {
                    m_basePoint[i] = Input.GetTouch(i).position;
                }

                m_touchCount = Input.touchCount;
                m_firstPoint = false;
                return;
            }

            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    // If several touches moved, the last in index order wins. Example: a finger
                    // going from (640,360) to (672,360) gives (32/1280, 0) = (0.025, 0).
                    m_direction = new Vector2((Input.GetTouch(i).position.x - m_basePoint[i].x) / sceenWidth, (Input.GetTouch(i).position.y - m_basePoint[i].y) / sceenHeight);

                    m_basePoint[i] = Input.GetTouch(i).position;

                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    // An Ended touch later in the list overrides any earlier Moved delta with
                    // zero.
                    m_direction = Vector2.zero;

                }
            }

            // 0.001 in normalized units is about 1.3 pixels horizontally or 0.7 pixels vertically
            // at the reference size.
            if (Mathf.Abs(m_direction.x) > 0.001f || Mathf.Abs(m_direction.y) > 0.001f)
            {

                m_camera.UpDateCameraRoot(m_direction);

                //开局，tap右边时，暂停辅助瞄准功能
                if (m_direction.x > 0.0f)
                {
                    // A rightward swipe passes false and a leftward one passes true; a purely
                    // vertical swipe leaves aim assist as it was.
                    m_CrossHairSight.aimAssist(false);

                }
                else if (m_direction.x < 0.0f)
                {
                    m_CrossHairSight.aimAssist(true);

                }
            }
        }
        else
        {
            // With no fingers down, the next touch is treated as a first point and re-based.
            m_firstPoint = false;
            m_touchCount = 0;
        }
    }
    /// <summary>
    /// Returns the value left by the last UpdateJoyStickChange call, which is zero when the last
    /// call saw no movement.
    /// </summary>
    public Vector2 getDirectionInfo()
    {
        return m_direction;
    }

    /// <summary>
    /// Sets the drag gate and makes the joystick image opaque or fully transparent.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;

        Color color;
        if (m_isShowButton)
        {
            color = new Color(1, 1, 1, 1);
        }
        else
        {
            color = new Color(1, 1, 1, 0);
        }
        transform.Find("joystickImage").GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Changes only the drag gate; the image colour is left as it is.
    /// </summary>
    public void setJoystickCanMove(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
    }
}
