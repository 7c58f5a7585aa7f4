/*
 * Fills the bottom info board for one level: title, three mission texts, coin and exp rewards, and
 * a lock panel listing unmet unlock conditions. RefreshInfo is the single entry point. It relies
 * on the Text references cached in Awake. The unlock conditions come from the condition_2 to
 * condition_4 columns of the level table.
 */
using UnityEngine;
using UnityEngine.UI;
/*===============================================
* 功能：界面底部通关信息显示
===============================================*/
public class InfoBoardManager : MonoBehaviour
{

    private Text m_infoText;

    private Text m_targetTextOne;
    private Text m_targetTextTwo;
    private Text m_targetTextThree;

    private Text m_expValue;
    private Text m_coinValue;

    private GameObject m_conditionLock;

    private void Awake()
    {
        m_conditionLock = gameObject.transform.Find("levelLockPanel").gameObject;
        m_infoText = gameObject.transform.Find("Image/info_text").gameObject.GetComponent<Text>();
        m_targetTextOne = gameObject.transform.Find("unlockInfo/target/missionOne/missionTextOne").gameObject.GetComponent<Text>();
        m_targetTextTwo = gameObject.transform.Find("unlockInfo/target/missionTwo/missionTextTwo").gameObject.GetComponent<Text>();
        m_targetTextThree = gameObject.transform.Find("unlockInfo/target/missionThree/missionTextThree").gameObject.GetComponent<Text>();
        m_coinValue = gameObject.transform.Find("unlockInfo/award/coinBoard/coinNumber").gameObject.GetComponent<Text>();
        m_expValue = gameObject.transform.Find("unlockInfo/award/expBoard/expNumber").gameObject.GetComponent<Text>();
    }

    public void RefreshInfo(int levelNum)
    {
        JudgeConditionFinish(levelNum);
        RefreshTitleInfo(levelNum);
        RefreshTargetInfo(levelNum);
        RefreshAwardInfo(levelNum);
    }

    /// <summary>
    /// Each unmet condition is written into the next free slot, condition_1 to condition_3. An
    /// unmet condition in column condition_4 can therefore appear in slot condition_1.
    /// </summary>
    private void JudgeConditionFinish(int levelNum)
    {
        int count = 0;
        // Clearing first keeps texts from a previously shown level from lingering; the panel
        // reappears only if some condition is unmet.
        HideConditionLock();
        // Type -1 ends the scan, so later columns are ignored. Type 1 needs the named level at
        // LEVEL_STAR status, type 2 needs that player level, and type 3 needs that total star
        // count. Other types are skipped. For example, type 3 with param 30 and 25 stars shows the
        // lock with a target of 30.
        for (int i = 2; i <= 4; i++)
        {
            if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_type") == -1)
            {
                return;
            }
            if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_type") == 1)
            {
                if (SaveManager.Instance.loadLevelStatusForLevel(level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param")) != (int)GameDefine.EN_LevelStatus.LEVEL_STAR)
                {
                    count++;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + count.ToString()).GetComponent<Text>().text = count.ToString() + ".Mission Completed " + GlobalData.GetLevel(level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param")) + " Unlock";
               }
            }
            else if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_type") == 2)
            {
                if (PlayerDataManager.GetInstance().GetPlayerLevel() < level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param"))
                {
                    count++;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + count.ToString()).GetComponent<Text>().text = count.ToString() + ".Role Level Reached " + level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param")+ " LV";
                }
            }
            else if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_type") == 3)
            {
                if (SaveManager.Instance.GetAllStarCount() < level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param"))
                {
                    count++;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + count.ToString()).GetComponent<Text>().text = count.ToString() + ".Get the total number of stars to reach " + level.Instance().getIntById(levelNum.ToString(), "condition_" + i.ToString() + "_param");
                }
            }

        }
    }
    public void HideConditionLock()
    {
        m_conditionLock.SetActive(false);
        // Three slots match the three condition columns scanned above.
        for (int i = 1; i <= 3; i++)
        {
            transform.Find("levelLockPanel/condition_" + i.ToString()).GetComponent<Text>().text = "";
        }
    }

    private void ShowConditionLock()
    {
        m_conditionLock.SetActive(true);
    }

    private void RefreshTitleInfo(int levelNum)
    {
        // Broadcasts the page that GlobalData.getLevelPageEx gives for this level on CURCHAPTER
        // before setting the title.
        vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, GlobalData.getLevelPageEx(levelNum));
        m_infoText.text = level.Instance().getById(levelNum.ToString( ), "name");
    }

    private void RefreshTargetInfo(int levelNum)
    {
        m_targetTextOne.text = MissionInfo.GetMissionInfo(levelNum, 1);
        m_targetTextTwo.text = MissionInfo.GetMissionInfo(levelNum, 2);
        m_targetTextThree.text = MissionInfo.GetMissionInfo(levelNum, 3);
    }

    private void RefreshAwardInfo(int levelNum)
    {
        // Award index 1 fills the coin text and index 2 the exp text.
        m_coinValue.text = MissionInfo.GetMissonAward(levelNum, 1).ToString();
        m_expValue.text = MissionInfo.GetMissonAward(levelNum, 2).ToString();
    }

}
