/*
 * Shows one chapter of an activity's mission as a card: the chapter number, two tasks, up to two
 * item rewards plus a weapon reward, and Get/Got buttons. Chapter index n reads the task pair at
 * positions 2n and 2n+1 of m_tasks and m_tasksStates, and the rewards stored under key n+1.
 * Pressing Get sends an HTTP POST, and the response text is parsed as the current time. Only when
 * that time lies inside the activity's begin–end window are both task states set to gained, the
 * rewards granted, the card redrawn and the manager saved and refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChapterItem : MonoBehaviour
{
    private Transform m_trans;

    // 标题
    private Text m_titletext;

    private Text m_task_1_TitleText;
    private Text m_task_1_ContentText;

    private Text m_task_2_TitleText;
    private Text m_task_2_ContentText;

    private GameObject m_reward_1_Go;
    private Image m_reward_1_bg;
    private Image m_reward_1_IconImage;
    private Text m_reward_1_Text;

    private GameObject m_reward_2_Go;
    private Image m_reward_2_bg;
    private Image m_reward_2_IconImage;
    private Text m_reward_2_Text;

    private GameObject m_weaponShowGo;
    private Image m_weaponIcon;
    private Text m_weaponName;

    private Button m_getButton;
    private Button m_gotButton;

    /// <summary>
    /// Activity and chapter index from the last Refresh; CanGetAward reuses both, so Refresh has to
    /// run before Get is pressed.
    /// </summary>
    private UDAct m_act;
    private int m_index;

    /// <summary>
    /// Reward list for this chapter, filled by Refresh and passed to AddObjectManager on a
    /// successful claim; TryGetValue sets it to null when the chapter has no entry.
    /// </summary>
    private List<GameDefine.ObjectInfo> m_awards;

    private void Awake()
    {
        m_trans = transform;
        m_titletext = m_trans.Find("TitleText").GetComponent<Text>();
        m_task_1_TitleText = m_trans.Find("TaskItem_1/TitleText").GetComponent<Text>();
        m_task_1_ContentText = m_trans.Find("TaskItem_1/ContentText").GetComponent<Text>();
        m_task_2_TitleText = m_trans.Find("TaskItem_2/TitleText").GetComponent<Text>();
        m_task_2_ContentText = m_trans.Find("TaskItem_2/ContentText").GetComponent<Text>();
        m_reward_1_Go = m_trans.Find("RewardItem_1").gameObject;
        m_reward_1_bg = m_trans.Find("RewardItem_1/Background").GetComponent<Image>();
        m_reward_1_IconImage = m_trans.Find("RewardItem_1/Icon").GetComponent<Image>();
        m_reward_1_Text = m_trans.Find("RewardItem_1/Text").GetComponent<Text>();
        m_reward_2_Go = m_trans.Find("RewardItem_2").gameObject;
        m_reward_2_bg = m_trans.Find("RewardItem_2/Background").GetComponent<Image>();
        m_reward_2_IconImage = m_trans.Find("RewardItem_2/Icon").GetComponent<Image>();
        m_reward_2_Text = m_trans.Find("RewardItem_2/Text").GetComponent<Text>();
        m_weaponShowGo = m_trans.Find("Weapon").gameObject;
        m_weaponIcon = m_trans.Find("Weapon/Icon").GetComponent<Image>();
        m_weaponName = m_trans.Find("Weapon/Name").GetComponent<Text>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();

        // Added once in Awake, so the listener stays attached across enable and disable.
        m_getButton.onClick.AddListener(GetAward);
    }

    public void Refresh(UDAct act, int index)
    {
        m_act = act;
        m_index = index;
        // Tasks are stored two per chapter: index 2 reads tasks 4 and 5, and the chapter number
        // comes from the first task of the pair.
        m_titletext.text = string.Format("Chapter {0}", m_act.m_mission.m_tasks[index * 2].m_chapter);
        m_task_1_TitleText.text = string.Format("Mission {0}", m_act.m_mission.m_tasks[index * 2].m_chapterCount);
        m_task_2_TitleText.text = string.Format("Mission {0}", m_act.m_mission.m_tasks[index * 2 + 1].m_chapterCount);
        // Only the first task's state decides whether both descriptions are replaced by the
        // prompt.
        if ((int)act.m_mission.m_tasksStates[index * 2] == (int)TaskState.TaskState_None)
        {
            m_task_1_ContentText.text = ("Please complete the previous chapters");
            m_task_2_ContentText.text = ("Please complete the previous chapters");
        }
        else
        {
            m_task_1_ContentText.text = m_act.m_mission.m_tasks[index * 2].m_Desciption;
            m_task_2_ContentText.text = m_act.m_mission.m_tasks[index * 2 + 1].m_Desciption;
        }

        // Get shows only when both tasks are Complete, and Got only when both are Gain; mixed
        // states show neither button.
        m_getButton.gameObject.SetActive((int)m_act.m_mission.m_tasksStates[index * 2] == (int)TaskState.TaskState_Complete && (int)m_act.m_mission.m_tasksStates[index * 2 + 1] == (int)TaskState.TaskState_Complete);
        m_gotButton.gameObject.SetActive((int)m_act.m_mission.m_tasksStates[index * 2] == (int)TaskState.TaskState_Gain && (int)m_act.m_mission.m_tasksStates[index * 2 + 1] == (int)TaskState.TaskState_Gain);

        // Runs after the texts above and overwrites them. This happens when the chapter time is
        // today, the mission's current chapter is this card's chapter, and that chapter is not 1.
        if (act.m_mission.m_chapterTime.Date == System.DateTime.Now.Date && m_act.m_mission.m_chapterIndex == m_act.m_mission.m_tasks[index * 2].m_chapter && m_act.m_mission.m_chapterIndex != 1)
        {
            m_titletext.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_1_ContentText.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_2_ContentText.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
        }

        // Slots are hidden first so a chapter with fewer rewards does not keep icons from an
        // earlier Refresh.
        m_reward_1_Go.SetActive(false);
        m_reward_2_Go.SetActive(false);
        m_weaponShowGo.SetActive(false);
        // Reward keys start at 1, so chapter index 0 reads key 1.
        if (m_act.m_rewards.TryGetValue((index + 1), out m_awards))
        {
            for (int i = 0; i < m_awards.Count; i++)
			{
                // The slot is picked by list position, not by how many items came before. If
                // element 0 is a weapon and element 1 an item, the item fills slot 2 and slot 1
                // stays hidden. Items at position 2 or later fill no slot.
                if(m_awards[i].objectType != GameDefine.EN_ObjectType.ObjectWeapen)
                {
                    if(i == 0)
                    {
                        m_reward_1_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_1_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId (m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_1_Text.text = "X" + m_awards[i].objectNum;
                        m_reward_1_Go.SetActive(true);
                    }
                    else if(i == 1)
                    {
                        m_reward_2_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_2_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId (m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_2_Text.text = "X" + m_awards[i].objectNum;
                        m_reward_2_Go.SetActive(true);
                    }
                }
                else
                {
                    m_weaponShowGo.SetActive(true);
                    // Icon name and label come from the wpn_config and wpn_name columns of the
                    // weapon's config row, looked up by the id as a string.
                    m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_config"));
                    m_weaponName.text = wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_name");
                }
			}
        }
    }

    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        // The request comes prepared from HttpUtility; this code uses only the response text, read
        // as the current time.
        BestHTTP.HTTPRequest request = HttpUtility.Instance.GetHttp();
        request.MethodType = BestHTTP.HTTPMethods.Post;
        request.Callback = CanGetAward;
        request.Send();
    }

    private void CanGetAward(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
        // A null response shows no popup and sends no event.
        if (response != null)
        {
            System.DateTime dt = HttpUtility.StrToDateTime(response.DataAsText);

            System.DateTime srvDt = System.Convert.ToDateTime(m_act.m_beginTime);
            System.DateTime dtEnd = System.Convert.ToDateTime(m_act.m_endTime);

            // Both bounds are inclusive, so a claim at exactly the begin or end time succeeds.
            if (System.DateTime.Compare(dt, srvDt) >= 0 && System.DateTime.Compare(dt, dtEnd) <= 0)
            {
                // States are set before Refresh runs, so the redraw shows Got and hides Get.
                m_act.m_mission.m_tasksStates[m_index * 2] = (int)TaskState.TaskState_Gain;
                m_act.m_mission.m_tasksStates[m_index * 2 + 1] = (int)TaskState.TaskState_Gain;
                AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);

                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Successfully Received");

                Refresh(m_act, m_index);

                // Persists the changed states first, then lets the manager recompute task states.
                UDActMgr.Instance.SaveDate();
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Activity Has Expired");
            }

            // Sent on success and on expiry alike, so listeners such as UIGiftView refresh in both
            // cases.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }
}
