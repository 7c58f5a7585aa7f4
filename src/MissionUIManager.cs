/*
 * Drives the mission screen, which has daily and main-line tabs, each with its own scroll view,
 * select mark and red dot. Awake caches those pairs and builds one row per mission. OnEnable
 * switches to the daily tab, refreshes rows and red dots, and subscribes to back, claim and
 * net-time events; OnDisable undoes the subscriptions. A claim either grants at once or first
 * waits for a net-time result that gates VIP and energy rewards. Each grant refreshes the screen
 * and shows the award popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class MissionUIManager : MonoBehaviour {
    //格子预设
    public GameObject m_missionPrefab;
    public float duration = 0.33f;
    //日常列表
    private List<GameObject> m_dailyTaskList;
    private List<GameObject> m_mainTaskList;
    //滚动内容
    private List<Transform> m_contents;
    //选择框
    private List<GameObject> m_selects;
    //滑动组件
    private List<ScrollRect> m_scrolls;
    //小红点
    private List<GameObject> m_redPoints;
    //奖励弹窗
    private GameObject m_awardPop;
    //当前内容
    private MissionDataManager.STR_MissionContent m_currentContent;
    //界面类型
    private MissionDataManager.EN_MissionType m_currentType = MissionDataManager.EN_MissionType.e_daily;

    void Awake() {
        //奖励弹窗
        m_awardPop = transform.Find("AwardPop").gameObject;
        //滚动内容
        m_contents = new List<Transform>();
        // Index 0 of every cached pair belongs to the daily tab and index 1 to the main-line tab.
        // A mission type with value n uses index n-1.
        for (int i = 0; i < 2; i++) {
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "MissionScoll/Scoll", i + 1, "/Content")));
        }
        //选择框
        m_selects = new List<GameObject>();
        for (int i = 0; i < 2; i++) {
            m_selects.Add(transform.Find(string.Format("{0}{1}{2}", "BottomBoard/Mission", i + 1, "/SelectImg")).gameObject);
        }
        //滑动组件
        m_scrolls = new List<ScrollRect>();
        for (int i = 0; i < 2; i++) {
            m_scrolls.Add(transform.Find(string.Format("{0}{1}", "MissionScoll/Scoll", i + 1)).GetComponent<ScrollRect>());
        }
        //小红点
        m_redPoints = new List<GameObject>();
        for (int i = 0; i < 2; i++) {
            m_redPoints.Add(transform.Find(string.Format("{0}{1}{2}", "BottomBoard/Mission", i + 1, "/NewMess")).gameObject);
        }
        // Rows are built once here, from the list lengths at this moment. Later refreshes reuse
        // them by index, not by rebuilding.
        CreateMissionUI();
    }
	
	// Use this for initialization
	void Start () {
        // Start runs after the first Awake and OnEnable, so the popup is hidden once before any
        // claim can open it.
        HideAwardPop();
	}



    void OnEnable() {
        // The daily tab is reselected on every enable, which also replays the row pop-in
        // animation.
        DisPlayMissionByType(MissionDataManager.EN_MissionType.e_daily);
        RefreshAll();
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Register(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
    }


	void OnDisable() {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Unregister(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
	}

    /// <summary>
    /// 创建初始化任务格子
    /// </summary>
    private void CreateMissionUI() {
        m_dailyTaskList = new List<GameObject>();
        List<MissionDataManager.STR_MissionContent> dailyTaskList = MissionManager.Instance.m_dailyMissionList;
        for(int i = 0;i< dailyTaskList.Count; i++) {
            // Each row sits 140 units below the previous one: y is -66, -206, -346 for the first
            // three. Because SetParent keeps local values, these positions become local to the
            // scroll content.
            Vector3 pos = new Vector3(0f, -66+-140*i, 0f);
            GameObject grid = Instantiate(m_missionPrefab, pos, Quaternion.identity);
            grid.transform.SetParent(m_contents[0], false);
            m_dailyTaskList.Add(grid);
        }
        m_mainTaskList = new List<GameObject>();
        List<MissionDataManager.STR_MissionContent> mainTaskList = MissionManager.Instance.m_mainMissionList;
        for (int i = 0; i < mainTaskList.Count; i++) {
            Vector3 pos = new Vector3(0f, -66 + -140 * i, 0f);
            GameObject grid = Instantiate(m_missionPrefab, pos, Quaternion.identity);
            grid.transform.SetParent(m_contents[1], false);
            m_mainTaskList.Add(grid);
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void RefreshAll() {
        RefreshMissionUI();
        RefreshRedPoint();
    }

    private void RefreshMissionUI(MissionDataManager.EN_MissionType type = MissionDataManager.EN_MissionType.e_null) {
        // The mission manager updates its lists first, so rows read current data. e_null refreshes
        // both tabs.
        MissionManager.Instance.RefreshCurrentMission();
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily) {
            List<MissionDataManager.STR_MissionContent> dailyTaskList = MissionManager.Instance.m_dailyMissionList;
            for (int i = 0; i < m_dailyTaskList.Count; i++) {
                m_dailyTaskList[i].GetComponent<MissionModel>().RefreshSingleMission(dailyTaskList[i]);
            }
        }
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine) {
            List<MissionDataManager.STR_MissionContent> mainTaskList = MissionManager.Instance.m_mainMissionList;
            for (int i = 0; i < m_mainTaskList.Count; i++) {
                m_mainTaskList[i].GetComponent<MissionModel>().RefreshSingleMission(mainTaskList[i]);
            }
        }
    }

    private void RefreshRedPoint() {
        for (int i = 0; i < 2; i++) {
            // Loop index i checks mission type i+1, so dot 0 follows daily and dot 1 follows
            // main-line.
            if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType((MissionDataManager.EN_MissionType)(i+1))) {
                m_redPoints[i].SetActive(true);
            } else {
                m_redPoints[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 根据类型更新UI显示
    /// </summary>
    private void DisPlayMissionByType(MissionDataManager.EN_MissionType type) {
        m_currentType = type;
        for (int i = 0; i < 2; i++) {
            if ((int)type - 1 == i) {
                // The shown tab's content is moved back to y 264 on each switch. StopMovement on
                // both scroll rects halts any leftover inertia.
                m_contents[i].localPosition = new Vector3(0, 264f, 0);
                m_contents[i].parent.gameObject.SetActive(true);
                m_selects[i].gameObject.SetActive(true);
            } else {
                m_contents[i].parent.gameObject.SetActive(false);
                m_selects[i].gameObject.SetActive(false);
            }
            m_scrolls[i].StopMovement();
        }
        PlayAnimation(m_currentType);
    }
    private void ShowAwardPop(List<GameDefine.ObjectInfo> objList) {
        m_awardPop.SetActive(true);
        List<GameObject> awards = new List<GameObject>();
        // Reads objList at indexes 0..2, the same three-entry layout as the rows. Counts of -1
        // hide their popup slot.
        for (int i = 0; i < 3; i++) {
            GameObject awardGo = m_awardPop.transform.Find("AwardPanel/Award" + (i + 1).ToString()).gameObject;
            if (objList[i].objectNum == -1) {
                //如果值为-1，代表没有此项数据
                awardGo.SetActive(false);
            } else {
                awards.Add(awardGo);
                Image iconImage = awardGo.transform.Find("Icon").GetComponent<Image>();
                iconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(objList[i].objectId);
                iconImage.SetNativeSize();
                awardGo.transform.Find("Num").GetComponent<Text>().text = string.Format("x{0}", objList[i].objectNum);
                awardGo.transform.Find("Board").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(objList[i].objectType, objList[i].objectId);
                awardGo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 隐藏奖励弹窗
    /// </summary>
    public void HideAwardPop() {
        m_awardPop.SetActive(false);
    }

    #region 按钮点击
    /// <summary>
    /// 选择按钮
    /// </summary>
    /// <param name="index"></param>
    public void ClickButton(int index) {
        // The button index is compared with the type's integer value, so pressing the tab already
        // shown does nothing.
        if (index != (int)m_currentType) {
            DisPlayMissionByType((MissionDataManager.EN_MissionType)index);
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }
    /// <summary>
    /// MissionModel中领取按钮发来的消息
    /// </summary>
    /// <param name="content"></param>
    public void AcceptReceiveAwardMsg(MissionDataManager.STR_MissionContent content) {
        // Stored so AcceptNetTimeMsg, which arrives later through a global event, knows which
        // mission to grant.
        m_currentContent = content;
        // The VIP and energy ids ask for the net time first; AcceptNetTimeMsg checks it and grants.
        if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip 
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3) {
            print("vip每日奖励");
            vp_GlobalEvent<bool>.Send(EventName.GETNETTIME, true);
        } else {
            ReceiveAward();
        }
    }
    /// <summary>
    /// 发奖接口
    /// </summary>
    private void ReceiveAward() {
        // The manager grants first, and rows and red dots are then redrawn from its updated state
        // before the popup lists the rewards.
        MissionManager.Instance.ReceiveAward(m_currentContent);
        RefreshAll();
        ShowAwardPop(m_currentContent.objList);
    }
    /// <summary>
    /// 网络时间管理发来的网络结果
    /// </summary>
    /// <param name="isSuc"></param>
    private void AcceptNetTimeMsg(bool isSuc) {
        // Handles every net-time result while the screen is enabled. It acts on the last stored
        // content.
        if (isSuc == false) {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError);
        } else {
            if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip) {
                
                // The VIP reward goes out at most once per net-time calendar day. If the last
                // saved date is the 5th, a claim on the 6th grants and saves the 6th. A second
                // claim that day does nothing and shows no popup.
                if (NetTimeManager.Instance.m_netTime.Date > SaveManager.Instance.getLastGetVipAwardDate().Date) {
                    //vip未领奖且为vip
                    ReceiveAward();
                    //保存数据
                    SaveManager.Instance.saveLastGetVipAwardDate(NetTimeManager.Instance.m_netTime);
                }
            } else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3) {
                // DateTime.Parse on a bare time like "12:00" uses today's local date. The windows
                // below are only meaningful when the net date matches the local date, so a
                // mismatch stops here.
                if (NetTimeManager.Instance.m_netTime.Date != System.DateTime.Now.Date) {
                    //本地时间与网络时间日期不符
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Please network to synchronize the local time");
                    return;
                }

                System.DateTime curTime = NetTimeManager.Instance.m_netTime;
                // The window is chosen by time, not by which of the three energy ids was claimed.
                // Bounds are inclusive: 13:30 marks slot 0 and grants, and 15:00 falls outside all
                // three windows and shows the popup. The slot is set before ReceiveAward, so the
                // refresh inside it sees the new value.
                if (curTime >= System.DateTime.Parse("12:00") && curTime <= System.DateTime.Parse("14:00")) {
                    EnergyMgr.Instance.m_timeOverArray[0] = 2;   //可领
                    ReceiveAward();
                } else if (curTime >= System.DateTime.Parse("18:00") && curTime <= System.DateTime.Parse("20:00")) {
                    EnergyMgr.Instance.m_timeOverArray[1] = 2;   //可领
                    ReceiveAward();
                } else if (curTime >= System.DateTime.Parse("21:00") && curTime <= System.DateTime.Parse("23:00")) {
                    EnergyMgr.Instance.m_timeOverArray[2] = 2;   //可领
                    ReceiveAward();
                } else {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Please network to synchronize the local time");
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// 返回按钮调用
    /// </summary>
    private void backFromMissionUI() {
        // Runs on the MAINMENUBACK event aimed at this transform.
        MainFunc.back();
    }




    /// <summary>
    /// Each row grows from zero scale, the i-th over duration/2*(i+1) seconds. With 0.33 these are
    /// 0.165, 0.33 and 0.495 seconds, so rows appear one after another.
    /// </summary>
    private void PlayAnimation(MissionDataManager.EN_MissionType type) {
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily) {
            for (int i = 0; i < m_dailyTaskList.Count; i++) {
                m_dailyTaskList[i].transform.localScale = Vector3.zero;
                m_dailyTaskList[i].transform.DOScale(Vector3.one, duration / 2 * (i + 1));
            }
        }
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine) {
            for (int i = 0; i < m_mainTaskList.Count; i++) {
                m_mainTaskList[i].transform.localScale = Vector3.zero;
                m_mainTaskList[i].transform.DOScale(Vector3.one, duration / 2 * (i + 1));
            }
        }
    }
}
