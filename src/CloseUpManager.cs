/*
 * Runs a scripted camera close-up. StartCloseUp aims a child camera from 2 units above the Player
 * at a target, hides the scene UI and slows time to 0.8. FixedUpdate then drives CloseUpAction
 * through two phases flagged by m_isStartCloseUp and m_isEndCloseUp. The first zooms the field of
 * view from 60 to 15 and shows guide text. After a 1.5 s pause in delayReturn, the second zooms
 * back to 60 and restores the time scale, game state and UI. m_updateTime is the timer both phases
 * share, reset before each.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseUpManager : MonoBehaviour {

    Transform m_mainCamera;
    Camera m_closeUpCamera;
    GameObject m_sceneUI;
    Transform m_closeUpObject;

    float m_updateTime;
    bool m_isStartCloseUp;
    bool m_isEndCloseUp;
    /// <summary>
    /// Holds the time scale from before the close-up so it can be restored at the end.
    /// </summary>
    float m_savedTimeScale = 1f;

    public Transform m_testObject;

    void Start()
    {
    }
    public void StartCloseUp(Transform closeUpObject)
    {
        // A null or destroyed transform makes the call do nothing.
        if (closeUpObject)
        {
            vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
            m_closeUpObject = closeUpObject;
            m_mainCamera = GameObject.Find("Player").transform;
            transform.position = new Vector3(m_mainCamera.position.x, m_mainCamera.position.y + 2, m_mainCamera.position.z);
            m_closeUpCamera = transform.Find("Camera").GetComponent<Camera>();
            m_closeUpCamera.transform.LookAt(m_closeUpObject);
            m_closeUpCamera.transform.Rotate(-4, 0, 0);
            m_sceneUI = GameObject.Find("sceneUI");
            m_sceneUI.SetActive(false);
            EnemyBornManager.Instance.showLuckBagUi(false);
            m_savedTimeScale = Time.timeScale;
            Time.timeScale = 0.8f;
            m_updateTime = 0f;
            m_isStartCloseUp = true;
        }
    }

    void CloseUpAction(int orginField, int targetField)
    {
        m_updateTime += Time.deltaTime;
        // Lerp clamps t at 1, so after 0.5 s of accumulated time the field of view equals the
        // target exactly, which the equality check relies on; halfway (0.25 s) from 60 to 15 gives
        // 37.5.
        m_closeUpCamera.fieldOfView = Mathf.Lerp(orginField, targetField, m_updateTime / 0.5f);
        if (m_closeUpCamera.fieldOfView == targetField)
        {
            if (targetField == 15)
            {
                // A table value of "-1" leaves the text already on the component in place.
                if (guide.Instance().getById(GuideManager.Instance().GetCurrentID().ToString(), "camera_word") != "-1")
                {
                    transform.Find("closeUpCanvas/closeUpText").GetComponent<Text>().text = guide.Instance().getById(GuideManager.Instance().GetCurrentID().ToString(), "camera_word");
                }
                transform.Find("closeUpCanvas/closeUpText").gameObject.SetActive(true);
                m_isStartCloseUp = false;
                // Clearing the start flag stops the zoom-in; Invoke runs on scaled time, so at 0.8
                // the 1.5 s pause lasts about 1.875 real seconds.
                Invoke("delayReturn", 1.5f);
            }
            if (targetField == 60)
            {
                Time.timeScale = m_savedTimeScale;
                PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_GamePlay;
                m_isEndCloseUp = false;
                FinishGuide();
            }
        }
    }
    /// <summary>
    /// 停顿
    /// </summary>
    void delayReturn()
    {
        transform.Find("closeUpCanvas/closeUpText").gameObject.SetActive(false);
        // The timer is reset before the end flag is set, so the zoom-out starts from 15.
        m_updateTime = 0f;
        m_isEndCloseUp = true;
    }

    void FinishGuide()
    {
        m_sceneUI.SetActive(true);
        EnemyBornManager.Instance.showLuckBagUi(true);
        vp_GlobalEvent<System.Int32>.Send("GUIDE_FINISH", 23);
        GameObject.Find("crouchButton").GetComponent<CrouchButtonPress>().playerCrouch();
    }

    void FixedUpdate()
    {
        if (m_isStartCloseUp)
        {
            CloseUpAction(60, 15);
        }

        if (m_isEndCloseUp)
        {
            CloseUpAction(15, 60);
        }
    }
}
