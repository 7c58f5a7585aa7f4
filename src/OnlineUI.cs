/*
 * Builds the online-time reward panel. Awake clones one ActivityItem per saved online state and
 * gives each its reward ID from the online_time_reward table. While the panel is open, each item's
 * remaining time and state are refreshed about once a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineUI : MonoBehaviour {

    ActivityItem m_item;
    Button m_closeButton;
    int[] m_rewardsArray;
    GridLayoutGroup m_grid;
    ActivityItem[] m_itemArray;
    GameObject go;
    const float m_intervalTime = 0.99f;
    float m_beginTime;

	// Use this for initialization
	void Awake () {
        // Saving and then loading makes the OnlineStates and m_onlineCondition read below current.
        SaveManager.Instance.SaveOnlineData();
        SaveManager.Instance.LoadOnlineData();

        m_item = transform.Find("ActivityItem").GetComponent<ActivityItem>();
        m_item.gameObject.SetActive(false);
        m_grid = transform.Find("scrollrect/grid").GetComponent<GridLayoutGroup>();
        m_closeButton = transform.Find("CloseBtn").GetComponent<Button>();

        m_rewardsArray = new int[online_time_reward.Instance().num()];

        // Table rows are keyed "1" to num() and stored at index i-1.
        for (int i = 1; i <= m_rewardsArray.Length; i++)
        {
            m_rewardsArray[i-1] = online_time_reward.Instance().getIntById(i.ToString(),"reward_ID");
        }

        // One item is made per saved state. The reward table needs at least this many rows, or
        // m_rewardsArray[i] throws.
        m_itemArray = new ActivityItem[SaveManager.Instance.OnlineStates.Length];

        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i] = CreateItem();
            m_itemArray[i].CreateAward(m_rewardsArray[i]);
        }
	}



    ActivityItem CreateItem()
    {
        go = Instantiate(m_item.gameObject);
        go.SetActive(true);

        go.transform.SetParent(m_grid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;

        return go.GetComponent<ActivityItem>();
    }

    private void OnEnable()
    {
        // The refresh timer continues from MainUiControl.m_beginTime rather than starting at zero.
        m_beginTime = MainUiControl.m_beginTime;
        m_closeButton.onClick.AddListener(CloseUI);

        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i],i);
        }
    }

    private void OnDisable()
    {
        // Removing the listeners on disable stops a reopened panel from adding CloseUI twice.
        m_closeButton.onClick.RemoveAllListeners();
    }

    void CloseUI()
    {
        UIData._Instance.hideAdBN();
        AudioMusicManager.PlayEffectByID("UI_button");
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {

        m_beginTime += Time.deltaTime;

        // Each item's time left is its condition minus the saved online time. The timer is reset
        // to zero, dropping any overshoot past 0.99 s.
        if (m_beginTime > m_intervalTime)
        {
            m_beginTime = 0;
            for (int i = 0; i < m_itemArray.Length; i++)
            {
                m_itemArray[i].UpdateTime(SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime);
                m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
            }           
        }        
	}
}
