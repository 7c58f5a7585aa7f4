/*
 * One row of a timed activity's task list. Refresh shows the task text, one of three buttons for
 * its state and up to two reward slots, and keeps the act, index and reward list for claiming. The
 * Get button sends an HTTP request whose response body is parsed as a time. Inside the act's
 * begin–end window the task is marked claimed, its rewards are granted, the row is redrawn and the
 * activity data is saved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using static GameDefine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITaskItem : MonoBehaviour
{
    private Text m_titleText;
    private Button m_getButton;
    private Button m_gotButton;
    private Button m_uncompleteButton;

    private UDAct m_act;
    private int m_index;

    GameObject m_reward_1_Go;
    Image m_reward_1_bg;
    Image m_reward_1_IconImage;
    Text m_reward_1_Text;

    GameObject m_reward_2_Go;
    Image m_reward_2_bg;
    Image m_reward_2_IconImage;
    Text m_reward_2_Text;

    List<ObjectInfo> m_awards;

    void Awake()
    {
        m_awards = null;
        // 获取组件
        m_titleText = transform.Find("TitleText").GetComponent<Text>();
        m_getButton = transform.Find("GetButton").GetComponent<Button>();
        m_gotButton = transform.Find("GotButton").GetComponent<Button>();
        m_uncompleteButton = transform.Find("UncompleteButton").GetComponent<Button>();
        // 奖励相关组件
        m_reward_1_Go = transform.Find("RewardItem_1").gameObject;
        m_reward_1_bg = transform.Find("RewardItem_1/Background").GetComponent<Image>();
        m_reward_1_IconImage = transform.Find("RewardItem_1/Icon").GetComponent<Image>();
        m_reward_1_Text = transform.Find("RewardItem_1/Text").GetComponent<Text>();

        m_reward_2_Go = transform.Find("RewardItem_2").gameObject;
        m_reward_2_bg = transform.Find("RewardItem_2/Background").GetComponent<Image>();
        m_reward_2_IconImage = transform.Find("RewardItem_2/Icon").GetComponent<Image>();
        m_reward_2_Text = transform.Find("RewardItem_2/Text").GetComponent<Text>();

        // 注册事件
        m_getButton.onClick.AddListener(GetAward);
    }

    // 刷新item界面
    public void Refresh(UDAct act,int index)
    {
        m_act = act;
        m_index = index;
        m_titleText.text = m_act.m_mission.m_tasks[index].m_Desciption;
        // At most one of the three buttons shows, the one matching the stored state; any other
        // state shows none.
        m_getButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index] == (ObscuredInt)(int)EN_TaskState.TS_CanGet);
        m_gotButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index] == (ObscuredInt)(int)EN_TaskState.TS_HaveGet);
        m_uncompleteButton.gameObject.SetActive((m_act.m_mission.m_tasksStates[index] == (ObscuredInt)(int)EN_TaskState.TS_Uncomplete));

        m_reward_1_Go.SetActive(false);
        m_reward_2_Go.SetActive(false);
        // Rewards are keyed from 1, so task index 0 reads key 1; on a miss, m_awards is set to
        // null.
        if (act.m_rewards.TryGetValue(index + 1, out m_awards))
        {
            for (int i = 0; i < m_awards.Count; i++)
            {
                // Slots follow list position, not the count shown. Weapon entries are skipped but
                // still use up their position, so a weapon first leaves slot 1 hidden, and entries
                // past the second are never shown.
                if (m_awards[i].objectType == EN_ObjectType.ObjectWeapen) continue;
                if (i == 0)
                {
                    m_reward_1_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                    m_reward_1_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                    m_reward_1_Text.text = "X" + m_awards[i].objectNum.ToString();
                    m_reward_1_Go.SetActive(true);
                }
                else if (i == 1)
                {
                    m_reward_2_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                    m_reward_2_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                    m_reward_2_Text.text = "X" + m_awards[i].objectNum.ToString();
                    m_reward_2_Go.SetActive(true);
                }
            }
        }
    }

    // 领取任务奖励
    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // HTTP判断是否在活动时间内
        var m_httpRequest = HttpUtility.Instance.GetHttp();
        m_httpRequest.MethodType = BestHTTP.HTTPMethods.Post;
        m_httpRequest.Callback = CanGetAward;
        m_httpRequest.Send();
    }
    // 服务器时间返回后进行检测
    private void CanGetAward(BestHTTP.HTTPRequest originalRequest,BestHTTP.HTTPResponse response)
    {
        // A null response does nothing: no message, no state change and no data-change event.
        if (response != null)
        {
            // 时间检查
            DateTime serverTime = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            // Both bounds are inclusive, and begin and end are parsed with Convert.ToDateTime,
            // which uses the current culture.
            if (DateTime.Compare(serverTime, beginTime) >= 0 && DateTime.Compare(serverTime, endTime) <= 0)
            {
                // The state is set before Refresh so that the redraw hides Get and shows Got.
                m_act.m_mission.m_tasksStates[m_index] = (int)EN_TaskState.TS_HaveGet;
                // Grants the list captured by the last Refresh.
                AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Successfully Received");
                Refresh(m_act, m_index);

                // 数据中存储一下
                UDActMgr.Instance.SaveDate();
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Activity Has Expired");
            }
            // Sent on both the success and the expired branches.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }
}
