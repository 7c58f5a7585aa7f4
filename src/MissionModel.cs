/*
 * Shows one mission row: its description, up to three reward slots, and one of three state panels.
 * Awake caches the slot and panel objects by child path. RefreshSingleMission fills them from a
 * mission record and keeps that record for the claim buttons. ClickGetAward sends the stored
 * record to the mission list's root transform. clickgetsuccess sends a copy with reward counts
 * doubled along the same route.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MissionModel : MonoBehaviour {
    private Text m_describe;
    private List<GameObject> m_awards;
    private List<GameObject> m_states;
    private MissionDataManager.STR_MissionContent m_content;

    void Awake() {
        // Paths are fixed: three children AwardPanel/Award1..3 and three StatePanel/State1..3,
        // which RefreshSingleMission indexes 0..2.
        m_describe = transform.Find("Describe").GetComponent<Text>();
        //奖励
        m_awards = new List<GameObject>();
        for (int i = 0; i < 3; i++) {
            Transform awardTrans = transform.Find("AwardPanel/Award" + (i + 1).ToString());
            m_awards.Add(awardTrans.gameObject);
        }
        //状态
        m_states = new List<GameObject>();
        for (int i = 0; i < 3; i++) {
            Transform stateTrans = transform.Find("StatePanel/State" + (i + 1).ToString());
            m_states.Add(stateTrans.gameObject);
        }
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 刷新单个任务
    /// </summary>
    /// <param name="content"></param>
    public void RefreshSingleMission(MissionDataManager.STR_MissionContent content) {
        m_content = content;
        //描述
        m_describe.text = content.describe;
        //奖励
        List<GameDefine.ObjectInfo> objList = content.objList;
        // objList is read at indexes 0, 1 and 2 whatever its length, so each mission needs at
        // least three entries. An objectNum of -1 marks an empty slot.
        for (int i = 0; i < 3; i++) {
            if (objList[i].objectNum == -1) {
                //如果值为-1，代表没有此项数据
                m_awards[i].SetActive(false);
            } else {
                Sprite icon = IconManager.Instance.GetSpriteOfItemByItemId(objList[i].objectId);
                m_awards[i].transform.Find("Icon").GetComponent<Image>().sprite = icon;
                m_awards[i].transform.Find("Num").GetComponent<Text>().text = string.Format("x{0}", objList[i].objectNum);
                m_awards[i].transform.Find("board").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(objList[i].objectType, objList[i].objectId);
                m_awards[i].SetActive(true);
            }
        }
        //状态
        for (int i = 0; i < 3; i++) {
            // A state whose integer value is n shows panel n-1 and hides the rest. Value 1 shows
            // State1. A value of 0 or above 3 leaves all three hidden.
            if (i == (int)content.state - 1) {
                m_states[i].SetActive(true);
            } else {
                m_states[i].SetActive(false);
            }
        }
        // Only the unfinished state adjusts its panel. Missions of the additive condition type
        // show progress such as "3/10" in State_1. All others show State_2 instead.
        switch (content.state) {
            case MissionDataManager.EN_missionState.e_unComplete:
                GameObject stateGo = m_states[(int)content.state - 1];
                //调整进度显示
                if (content.condition.conditionType == MissionDataManager.EN_conditionType.e_canAdd) {
                    Text progress = stateGo.transform.Find("State_1").GetComponent<Text>();
                    progress.text = string.Format("{0}/{1}", content.condition.conditionCurrentNum, content.condition.conditionMaxNum);
                    progress.gameObject.SetActive(true);
                    stateGo.transform.Find("State_2").gameObject.SetActive(false);
                } else {
                    stateGo.transform.Find("State_1").gameObject.SetActive(false);
                    stateGo.transform.Find("State_2").gameObject.SetActive(true);
                }
                break;
            case MissionDataManager.EN_missionState.e_completeUnGet:
                break;
        }
    }
    

    #region 按钮点击
    
    /// <summary>
    /// 点击事件派发
    /// </summary>
    public void ClickGetAward() {
        // The rows are parented under MissionScoll/ScollN/Content of MissionUIManager, so four
        // parent steps reach that manager's transform. That is where MISSIONRECEIVEAWARD is
        // registered. Changing the hierarchy depth breaks this delivery.
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Send(transform.parent.parent.parent.parent, EventName.MISSIONRECEIVEAWARD, m_content);
        print("日常任務====" + transform.parent.parent.parent.parent);
        print("日常任务====" + EventName.MISSIONRECEIVEAWARD + "--------" + m_content.objList.ToString());
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void ClickGetAward2() {
        Debug.Log("双倍奖励");
        // The row object and view state are stored on UIData before the ad is shown, so the ad's
        // result handling can find this row.
        UIData._Instance.singlenode = this.gameObject;
        UIData._Instance.viewstate = 3;
        UIData._Instance.ShowAdXX();

    }

    /// <summary>
    /// 第三方广告-双倍的成功回调方法
    /// </summary>
    public void clickgetsuccess() {
        MissionDataManager.STR_MissionContent curcontet;
        curcontet = new MissionDataManager.STR_MissionContent();
        // The copy gets a list of its own, so the doubling leaves m_content's list as it is.
        curcontet = m_content;
        curcontet.objList = new List<GameDefine.ObjectInfo>(m_content.objList);
        for (int i = 0; i < curcontet.objList.Count; i++) {
            GameDefine.ObjectInfo cur;
            print(curcontet.objList[i].objectType.ToString());
            print(curcontet.objList[i].objectId.ToString());
            print(curcontet.objList[i].objectNum.ToString());
            cur = new GameDefine.ObjectInfo();
            cur = curcontet.objList[i];
            // Only non-negative counts are doubled: 5 becomes 10, while -1 stays -1, so the award
            // popup still hides empty slots.
            if (cur.objectNum >= 0) {
                cur.objectNum *= 2;
            }
            curcontet.objList[i] = cur;
        }
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Send(transform.parent.parent.parent.parent, EventName.MISSIONRECEIVEAWARD, curcontet);
        AudioMusicManager.PlayEffectByID("UI_button");

    }
    #endregion

}
