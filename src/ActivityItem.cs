/*
 * Drives one row of an activity reward list: it clones an award template into a grid, shows one
 * button or the time label according to a numeric state, and counts down while the state is Begin.
 * A caller first runs CreateAward with a reward ID, then feeds UpdateUI with the saved state and
 * UpdateTime with the seconds left. Pressing the button shown in the CanGet state runs GetAward,
 * which grants every reward, stores GetOver in the save data and re-runs UpdateUI so the row
 * switches to its claimed look.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityItem : MonoBehaviour {
    AwardItem m_item;
    Text m_timeText;
    Transform m_trans;
    HorizontalLayoutGroup m_grid;
    Button m_ungetButton;
    Button m_waitButton;
    Button m_getButton;

    EN_ACTIVITYSTATE m_state;

    int m_awardID;
    int m_id;
    GameDefine.ObjectInfo[] m_awards;
    GameObject go;
	// Use this for initialization
	void Awake () {
        m_trans = transform;
        // The awardItem child is only a template; it stays hidden and CreateAward clones it.
        m_item= m_trans.Find("awardItem").GetComponent<AwardItem>();
        m_item.gameObject.SetActive(false);
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_grid= m_trans.Find("Grid").GetComponent<HorizontalLayoutGroup>();
        m_ungetButton= m_trans.Find("UnGetButton").GetComponent<Button>();
        m_waitButton= m_trans.Find("WaitButton").GetComponent<Button>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_ungetButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_waitButton.gameObject.SetActive(false);
        m_timeText.text = string.Format("尚未开始");
    }

    public void CreateAward(int award_id)
    {
        m_awardID = award_id;
        m_awards= RankManager.Instance.GetReward(m_awardID);
        // Each reward gets its own clone under the grid, with position, rotation and scale reset
        // so the layout group places it.
        for (int i = 0; i < m_awards.Length; i++)
        {
            m_item.gameObject.SetActive(false);
            go = Instantiate(m_item.gameObject);
            go.SetActive(true);
            go.transform.SetParent(m_grid.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<AwardItem>().UpdateUI(m_awards[i]);
        }
    }

	public void UpdateUI(int state,int id)
    {
        // The whole refresh is skipped when the state is unchanged, so repeated calls with the
        // same state keep the current buttons and text.
        if ((int)m_state != state)
        {
            m_waitButton.gameObject.SetActive(false);
            m_ungetButton.gameObject.SetActive(false);
            m_getButton.gameObject.SetActive(false);
            m_timeText.gameObject.SetActive(false);
            m_state = (EN_ACTIVITYSTATE)state;
            m_id = id;
            switch (m_state)
            {
                case EN_ACTIVITYSTATE.UnBegin:
                    m_waitButton.gameObject.SetActive(false);
                    m_timeText.gameObject.SetActive(true);
                    m_timeText.text = string.Format("尚未开始");
                    break;
                case EN_ACTIVITYSTATE.Begin:
                    m_waitButton.gameObject.SetActive(true);
                    m_timeText.gameObject.SetActive(true);
                    break;
                case EN_ACTIVITYSTATE.CanGet:
                    m_ungetButton.gameObject.SetActive(true);
                    vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                    m_timeText.gameObject.SetActive(false);
                    break;
                case EN_ACTIVITYSTATE.GetOver:
                    m_getButton.gameObject.SetActive(true);
                    m_timeText.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public void UpdateTime(float time)
    {
        if (m_state == EN_ACTIVITYSTATE.Begin)
        {
            // Minutes and seconds are each padded to two digits; for time 125 this shows 02:05.
            m_timeText.text = string.Format("剩余时间: <color=#00ff00>{0}:{1}</color>", ((int)(time / 60)).ToString("00"), (time % 60).ToString("00"));
        }
    }

    void GetAward()
    {
        // Grants each reward in turn, then stores GetOver for this row's ID and reads it back, so
        // UpdateUI sees a new state and shows the claimed button.
        for (int i = 0; i < m_awards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i]);
        }
        SaveManager.Instance.SetOnlineStates(m_id, (int)EN_ACTIVITYSTATE.GetOver);
        UpdateUI((int)SaveManager.Instance.OnlineStates[m_id],m_id);
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已成功领取");
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    private void OnEnable()
    {
        // OnDisable removes every listener, so enabling the row again adds exactly one handler
        // instead of stacking them.
        m_ungetButton.onClick.AddListener(() => GetAward());
    }
    private void OnDisable()
    {
        m_ungetButton.onClick.RemoveAllListeners();
    }
}
