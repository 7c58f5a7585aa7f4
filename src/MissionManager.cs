/*
 * Keeps two views over the mission table: every daily mission, and at most one current main-line
 * mission per mission type. The refresh methods recompute each entry's progress and state from
 * save data, then sort the list so claimable items come first. IsAnyMissionCompleteNotGetByType
 * refreshes before it checks, and ReceiveAward grants the rewards and saves the claimed flag that
 * the next refresh reads. The singleton is built eagerly, and its constructor loads
 * MissionDataManager's list first because both views are copied from it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MissionManager
{
    private static MissionManager m_instance = new MissionManager();

    public static MissionManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Both lists hold struct copies, so refreshing them never changes
    /// MissionDataManager.m_missionList.
    /// </summary>
    public List<MissionDataManager.STR_MissionContent> m_dailyMissionList;      //每日任务列表
    public List<MissionDataManager.STR_MissionContent> m_mainMissionList;       //主线任务列表

    public MissionManager()
    {
        InitMission();
    }

    public void InitMission()
    {
        MissionDataManager.Instance.InitMissionList();

        InitCurrentDailyMission();
        InitCurrentMainMission();
    }

    private void InitCurrentDailyMission()
    {
        if (m_dailyMissionList == null)
        {
            m_dailyMissionList = new List<MissionDataManager.STR_MissionContent>();

            List<MissionDataManager.STR_MissionContent> allMissionList = MissionDataManager.Instance.m_missionList;

            for (int i = 0; i < allMissionList.Count; i++)
            {
                MissionDataManager.STR_MissionContent content = allMissionList[i];

                // Daily missions keep table order until the first refresh sorts them.
                if (content.missionType == MissionDataManager.EN_MissionType.e_daily)
                {
                    m_dailyMissionList.Add(content);
                }
            }
        }
    }

    private void InitCurrentMainMission()
    {
        if (m_mainMissionList == null)
        {
            m_mainMissionList = new List<MissionDataManager.STR_MissionContent>();

            List<MissionDataManager.STR_MissionContent> allMissionList = MissionDataManager.Instance.m_missionList;

            // Until the first refresh, the main list holds the first row of each run of same-type
            // main-line rows. The start value of -1 makes the first main-line row always begin a
            // run.
            int iType = -1;

            for (int i = 0; i < allMissionList.Count; i++)
            {
                MissionDataManager.STR_MissionContent content = allMissionList[i];

                if (content.missionType == MissionDataManager.EN_MissionType.e_mainLine)
                {
                    if (iType != content.type)
                    {
                        m_mainMissionList.Add(content);
                        iType = content.type;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The default e_null refreshes both lists, e_daily or e_mainLine refreshes only that list, and
    /// any other type refreshes nothing.
    /// </summary>
    public void RefreshCurrentMission(MissionDataManager.EN_MissionType type = MissionDataManager.EN_MissionType.e_null)
    {
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            RefreshCurrentDailyMission();
        }

        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            RefreshCurrentMainMission();
        }
    }

    private void RefreshCurrentDailyMission()
    {
        for (int i = 0; i < m_dailyMissionList.Count; i++)
        {
            MissionDataManager.STR_MissionContent content = m_dailyMissionList[i];

            // The struct is copied out, updated by reference, then stored back, and without the
            // store the list would keep its old values.
            RefreshSingleMissionData(ref content);

            m_dailyMissionList[i] = content;
        }

        // List.Sort uses CompareTo and is not stable, so missions of equal rank may change order
        // between refreshes.
        m_dailyMissionList.Sort();
    }

    private void RefreshCurrentMainMission()
    {
        List<MissionDataManager.STR_MissionContent> allMissionList = MissionDataManager.Instance.m_missionList;
        // Rebuilds the main list from scratch by walking the table rows, with the wanted type
        // starting at 1. For each type, it takes the first row whose award is unclaimed. If every
        // row of that type is claimed, it takes the last one, detected when the next row's type
        // differs or the table ends. Types must appear in ascending order from 1 with no gaps,
        // since a row only matches the current iType. Example: for type 1 rows A (claimed) and B
        // (unclaimed), B is added, and if both are claimed B is still added.
        int iType = 1;

        m_mainMissionList.Clear();

        for (int i = 0; i < allMissionList.Count; i++)
        {
            MissionDataManager.STR_MissionContent content = allMissionList[i];

            if (content.missionType == MissionDataManager.EN_MissionType.e_mainLine)
            {
                if (iType == content.type)
                {
                    RefreshSingleMissionData(ref content);

                    if (content.state != MissionDataManager.EN_missionState.e_alreadyGet)
                    {
                        m_mainMissionList.Add(content);

                        iType++;
                    }
                    else if (i == allMissionList.Count - 1 || allMissionList[i + 1].type != iType)
                    {
                        m_mainMissionList.Add(content);

                        iType++;
                    }
                }
            }
        }

        m_mainMissionList.Sort();
    }

    private void RefreshSingleMissionData(ref MissionDataManager.STR_MissionContent content)
    {
        content.condition.conditionCurrentNum = MissionDataManager.Instance.GetMissionConditionNumById(content.condition.conditionId);

        // Only a complete mission can read as claimed, so an unfinished mission shows e_unComplete
        // even when its award flag is saved as true.
        if (IsMissionComplete(content.condition) == true)    //任务完成
        {
            content.state = MissionDataManager.EN_missionState.e_completeUnGet;

            if (IsMissionAwardGet(content.id) == true)
            {
                content.state = MissionDataManager.EN_missionState.e_alreadyGet;
            }
        }
        else
        {
            content.state = MissionDataManager.EN_missionState.e_unComplete;     //任务未完成
        }
    }

    private bool IsMissionComplete(MissionDataManager.STR_Condition condition)
    {
        // A target of 0 or less counts as complete right away.
        return condition.conditionMaxNum <= condition.conditionCurrentNum;
    }

    private bool IsMissionAwardGet(int missionId)
    {
        return SaveManager.Instance.getMissionAwardDataById(missionId);
    }

    //任务是否有 可领取而没有领取的
    public bool IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType type = MissionDataManager.EN_MissionType.e_null)
    {
        bool isComplete = false;

        // The list is refreshed first so the answer reflects current save data. With e_null, a
        // claimable mission in either list returns true.
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            RefreshCurrentDailyMission();

            for (int i = 0; i < m_dailyMissionList.Count; i++)
            {
                if (m_dailyMissionList[i].state == MissionDataManager.EN_missionState.e_completeUnGet)
                {
                    isComplete = true;
                    break;
                }
            }
        }

        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            RefreshCurrentMainMission();

            for (int i = 0; i < m_mainMissionList.Count; i++)
            {
                if (m_mainMissionList[i].state == MissionDataManager.EN_missionState.e_completeUnGet)
                {
                    isComplete = true;
                    break;
                }
            }
        }

        return isComplete;
    }

    /// <summary>
    /// Grants every reward in objList, saves the claimed flag under content.id, then broadcasts
    /// PLAYERDATACHANGE. The lists keep the old state until the next refresh.
    /// </summary>
    public void ReceiveAward(MissionDataManager.STR_MissionContent content)
    {
        AddObjectManager.Instance.AddObjectByObjectInfoList(content.objList);

        SaveManager.Instance.saveMissionAwardDataById(content.id , true);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// Resets the saved claimed flag for every daily mission id, and the list entries change only
    /// on the next refresh.
    /// </summary>
    public void ClearDailyAwardData()
    {
        for (int i = 0; i < m_dailyMissionList.Count; i++)
        {
            SaveManager.Instance.saveMissionAwardDataById(m_dailyMissionList[i].id, false);
        }
    }

    /// <summary>
    /// Clears the saved start flag for every daily mission id.
    /// </summary>
    public void ClearDailyIstartData()
    {
        for (int i = 0; i < m_dailyMissionList.Count; i++)
        {
            SaveManager.Instance.saveMissionIsStartById(m_dailyMissionList[i].id, false);
        }
    }
}
