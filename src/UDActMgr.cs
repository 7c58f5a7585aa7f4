/*
 * Keeps activities and notices in a lazily created shared manager. RequestAct turns the server
 * JSON array into records and queues those with open status by category. OpenAct then keeps the
 * ones inside their time window, builds each mission from the active_mission table, restores
 * progress from PlayerPrefs, takes the largest exp and drop ratios into GlobalData and saves.
 * ReadLocal rebuilds the open list from PlayerPrefs alone. StatisticsData feeds game progress into
 * tasks, refreshes their states and saves. UIActItem shows one activity's name, badges and red
 * dot, and redraws when player data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class UDActMgr
{

    private static UDActMgr m_instance;
    /// <summary>
    /// Created on first access and shared afterwards.
    /// </summary>
    public static UDActMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UDActMgr();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Open-status entries from the latest reply, before any time check; the open lists hold the
    /// subset whose window covers now, filled by OpenAct and OpenNotice.
    /// </summary>
    public List<UDAct> m_waitActList = new List<UDAct>();
    public List<UDAct> m_openActList = new List<UDAct>();
    public List<UDAct> m_waitNoticeList = new List<UDAct>();
    public List<UDAct> m_openNoticeList = new List<UDAct>();
    /// <summary>
    /// Expects a JSON array. All four lists are cleared first, so the open lists stay empty until
    /// OpenAct runs.
    /// </summary>
    public void RequestAct(JSONNode Node)
    {
        m_waitActList.Clear();
        m_waitNoticeList.Clear();
        m_openActList.Clear();
        m_openNoticeList.Clear();
        for (int i = 0; i < Node.Count; i++)
        {
            UDAct pData = new UDAct();
            pData.m_id = Node[i]["active_ID"].AsInt;
            pData.m_status = Node[i]["Status"].AsInt;
            pData.m_classify = Node[i]["Classify"].AsInt;
            pData.m_priority = Node[i]["Priority"].AsInt;
            pData.m_name = (string)Node[i]["Name"];
            pData.m_mark = Node[i]["Mark"].AsInt;
            pData.m_mode = Node[i]["Mode"].AsInt;
            pData.m_title = (string)Node[i]["Title"];
            pData.m_description = (string)Node[i]["Description"];
            // Each '&' becomes a line break; "A&B" shows as two lines.
            pData.m_description = pData.m_description.Replace("&", "\n");
            pData.m_pic = (string)Node[i]["PictureID"];
            pData.m_beginTime = (string)Node[i]["StartTime"];
            pData.m_endTime = (string)Node[i]["Deadline"];
            pData.m_tips = (string)Node[i]["Tips"];
            pData.m_dropRatio = Node[i]["DropRate"].AsFloat;
            pData.m_expRatio = Node[i]["ExpRate"].AsFloat;
            // The number of reward slots comes from the local active table by id, not from the
            // JSON. With a value of 2, keys Reward1 and Reward2 are read and stored under keys 1
            // and 2.
            pData.m_rewardNum = active.Instance().getIntById(pData.m_id.ToString(), "reward_nub");
            for (int j = 1; j <= pData.m_rewardNum; j++)
            {
                // The slot is converted back to text and parsed again; each entry gives type, ID
                // and nub (amount).
                JSONNode rewardNode = JSONNode.Parse(Node[i]["Reward" + j.ToString()].ToString());
                List<GameDefine.ObjectInfo> objectList = new List<GameDefine.ObjectInfo>();
                for (int k = 0; k < rewardNode.Count; k++)
                {
                    GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
                    objectInfo.objectType = (GameDefine.EN_ObjectType)rewardNode[k]["type"].AsInt;
                    objectInfo.objectId = rewardNode[k]["ID"].AsInt;
                    objectInfo.objectNum = rewardNode[k]["nub"].AsInt;
                    objectList.Add(objectInfo);
                }
                pData.m_rewards.Add(j, objectList);
            }
            // Only open-status entries are queued: HUODONG goes to activities, GONGGAO to notices,
            // and any other category is dropped.
            if (pData.m_status == (int)GameDefine.EN_ActivityStatus.e_Open)
            {
                if (pData.m_classify == (int)GameDefine.EN_ActivityClassify.HUODONG)
                {
                    m_waitActList.Add(pData);
                }
                else if (pData.m_classify == (int)GameDefine.EN_ActivityClassify.GONGGAO)
                {
                    m_waitNoticeList.Add(pData);
                }
            }
        }
    }

    /// <summary>
    /// Parses both times with Convert.ToDateTime in the current culture and returns true when begin
    /// &lt;= now &lt;= end, both ends inclusive. A begin time of tomorrow gives false, and text
    /// that cannot be parsed throws.
    /// </summary>
    public bool CanOpenAct(UDAct act)
    {
        DateTime begin = Convert.ToDateTime(act.m_beginTime);
        DateTime end = Convert.ToDateTime(act.m_endTime);
        if (DateTime.Compare(begin, DateTime.Now) > 0 || DateTime.Compare(DateTime.Now, end) > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 初始化服务器下发的活动
    /// </summary>
    public void OpenAct()
    {
        // The ratios start at 1 and are raised to the largest ratio among the activities opened
        // below. With 1.5 and 2 the result is 2, and a ratio below 1 has no effect.
        GlobalData.m_expRatio = 1;
        GlobalData.m_dropRatio = 1;
        int length = m_waitActList.Count;
        for (int i = 0; i < length; i++)
        {
            UDAct pAct = m_waitActList[i];
            if (CanOpenAct(pAct))
            {
                pAct.m_mission = new UDActMission();
                pAct.m_mission.m_tasks = GetConfig(pAct.m_mode);
                pAct.m_mission.m_taskCount = new ObscuredInt[pAct.m_mission.m_tasks.Length];
                pAct.m_mission.m_tasksStates = new ObscuredInt[pAct.m_mission.m_tasks.Length];
                // Keys are prefixed with the activity id, such as "12chapterIndex"; the default is
                // 1 when nothing is saved.
                pAct.m_mission.m_chapterIndex = PlayerPrefs.GetInt(pAct.m_id.ToString() + "chapterIndex", 1);

                GlobalData.m_dropRatio = GlobalData.m_dropRatio > pAct.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)pAct.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > pAct.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)pAct.m_expRatio;

                // When nothing is saved, the default is now; SaveDate writes the value with
                // ToString, and it is parsed back here.
                pAct.m_mission.m_chapterTime = Convert.ToDateTime(PlayerPrefs.GetString(pAct.m_id.ToString()
                    + "chapterTime", DateTime.Now.ToString()));
                for (int j = 0; j < pAct.m_mission.m_taskCount.Length; j++)
                {
                    // Initiative tasks read their value from game state each time; other tasks
                    // restore the saved count, defaulting to SpecialProcess.
                    if (pAct.m_mission.m_tasks[j].m_readType == (int)(GameDefine.EN_ActReadType.e_Initiative))
                    {
                        pAct.m_mission.m_taskCount[j] = ReadDefault(pAct.m_mission.m_tasks[j].m_readType, pAct.m_mission.m_tasks[j].m_cdtType);
                    }
                    else
                    {
                        pAct.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(pAct.m_id.ToString() + "taskCount" + j.ToString(),
                            SpecialProcess((EN_CDTYPE)pAct.m_mission.m_tasks[j].m_cdtType,
                                pAct.m_mission.m_tasks[j].m_cdtCount));
                        // Example: an UpgradeEquip task with count 5 gets 5 whenever fewer than 5
                        // upgrades exist, replacing the saved count; otherwise SpecialProcess
                        // returns 0 and the saved count stays.
                        pAct.m_mission.m_taskCount[j] = WpnAndEquipProccess((EN_CDTYPE)pAct.m_mission.m_tasks[j].m_cdtType, pAct.m_mission.m_taskCount[j], pAct.m_mission.m_tasks[j].m_cdtCount);
                    }
                    pAct.m_mission.m_tasksStates[j] = PlayerPrefs.GetInt(pAct.m_id.ToString() + "taskStates" + j.ToString(), 0);
                }
                m_openActList.Add(pAct);
            }
            else
            {
                // An activity outside its window still gets a mission with zeroed arrays, but adds
                // no ratio and is not opened or saved.
                pAct.m_mission = new UDActMission();
                pAct.m_mission.m_tasks = GetConfig(pAct.m_mode);
                pAct.m_mission.m_taskCount = new ObscuredInt[pAct.m_mission.m_tasks.Length];
                pAct.m_mission.m_tasksStates = new ObscuredInt[pAct.m_mission.m_tasks.Length];
            }
        }
        // SaveDate writes only the open activities just collected.
        OpenNotice();
        SaveDate();
    }
    /// <summary>
    /// 初始化服务器下发的公告
    /// </summary>
    private void OpenNotice()
    {
        // Notices get the same time check but no mission, ratios or saving.
        int length = m_waitNoticeList.Count;
        for (int i = 0; i < length; i++)
        {
            UDAct pAct = m_waitNoticeList[i];
            if (CanOpenAct(pAct))
            {
                m_openNoticeList.Add(pAct);
            }
        }
    }
    /// <summary>
    /// 处理武器部件和装备获取进度特殊情况判断
    /// </summary>
    public int WpnAndEquipProccess( EN_CDTYPE cdType, int defvalue, int requestCount )
    {
        // Only weapon-part and equipment upgrade tasks can be overridden, and only when
        // SpecialProcess returns a non-zero value; all other types keep defvalue.
        if (cdType == EN_CDTYPE.UpgradeWeaponPart
            || cdType == EN_CDTYPE.UpgradeEquip)
        {
           int tempV  = SpecialProcess(cdType, requestCount);
           if (tempV == 0)
           {
               return defvalue;
           }
           else
           {
               return tempV;
           }
        }
        return defvalue;
    }
    /// <summary>
    /// 特殊处理任务进度
    /// </summary>
    public int SpecialProcess( EN_CDTYPE cdType, int requestCount )
    {
        // Returns requestCount when the current upgrade total is below it, and 0 when the total
        // reaches it or for any other type.
        int finishedCount = 0;
        switch( cdType )
        {
            case EN_CDTYPE.UpgradeWeaponPart:
                if(WeaponDataManager.instance.GetAllWeaponUpCount() < requestCount)
                {
                    finishedCount = requestCount;
                }
                break;
            case EN_CDTYPE.UpgradeEquip:
                if (EquipManager.Instance.GetAllEquipUpCount() < requestCount)
                {
                    finishedCount = requestCount;
                }
                break;
        }
        return finishedCount;
    }
    /// <summary>
    /// 尝试获取本地数据   ***只针对要重启游戏激活的本地数据
    /// </summary>
    public void ReadLocal()
    {
        // Replaces only the open list, using the keys SaveDate writes: "ActivityCount" holds the
        // count, and indexed keys hold each id and mode. Unlike OpenAct, every task count defaults
        // through ReadDefault, and activities outside their window are dropped.
        m_openActList = new List<UDAct>();
        int count = PlayerPrefs.GetInt("ActivityCount", 0);
        GlobalData.m_expRatio = 1;
        GlobalData.m_dropRatio = 1;
        for (int i = 0; i < count; i++)
        {
            UDAct pAct = new UDAct();
            pAct.m_id = PlayerPrefs.GetInt("ActivityCount" + i.ToString(), 0);
            pAct.m_mode = PlayerPrefs.GetInt("ActivityCountMode" + i.ToString(), 0);
            pAct.m_beginTime = PlayerPrefs.GetString(pAct.m_id.ToString()
                + "activityBeginTime", DateTime.Now.ToString());
            pAct.m_endTime = PlayerPrefs.GetString(pAct.m_id.ToString()
                + "activityEndTime", DateTime.Now.ToString());
            pAct.m_dropRatio = PlayerPrefs.GetFloat(pAct.m_id.ToString() + "dropRatio", 1);
            pAct.m_expRatio = PlayerPrefs.GetFloat(pAct.m_id.ToString() + "expRatio", 1);
            pAct.m_mission = new UDActMission();
            pAct.m_mission.m_tasks = GetConfig(pAct.m_mode);
            pAct.m_mission.m_taskCount = new ObscuredInt[pAct.m_mission.m_tasks.Length];
            pAct.m_mission.m_tasksStates = new ObscuredInt[pAct.m_mission.m_tasks.Length];
            pAct.m_mission.m_chapterIndex = PlayerPrefs.GetInt(pAct.m_id.ToString() + "chapterIndex", 1);
            pAct.m_mission.m_chapterTime = Convert.ToDateTime(PlayerPrefs.GetString(pAct.m_id.ToString()
                + "chapterTime", DateTime.Now.ToString()));
            for (int j = 0; j < pAct.m_mission.m_taskCount.Length; j++)
            {
                // The saved count wins; ReadDefault is used only when no key exists.
                pAct.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(pAct.m_id.ToString() + "taskCount" + j.ToString(),
                    ReadDefault(pAct.m_mission.m_tasks[j].m_readType, pAct.m_mission.m_tasks[j].m_cdtType));
                pAct.m_mission.m_tasksStates[j] = PlayerPrefs.GetInt(pAct.m_id.ToString() + "taskStates" + j.ToString(), 0);
            }
            // Ratios come only from activities still inside their window.
            if (CanOpenAct(pAct))
            {
                GlobalData.m_dropRatio = GlobalData.m_dropRatio > pAct.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)pAct.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > pAct.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)pAct.m_expRatio;

                m_openActList.Add(pAct);
            }
        }
    }

    /// <summary>
    /// The result depends only on cdtType. GetGattlingGun gives 1 once level 25 of the first mode
    /// group is unlocked. PlayerLevelUp gives the player level. The two weapon types give 1 when
    /// the gun with that id is owned. Every other type gives 0.
    /// </summary>
    public int ReadDefault(int readType, int cdtType)
    {
        switch (cdtType)
        {
            case (int)EN_CDTYPE.GetGattlingGun:
                if (SaveManager.Instance.ModeGroup[0].GetlevelIsUnlock(25))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            case (int)EN_CDTYPE.PlayerLevelUp:
                return PlayerDataManager.GetInstance().GetPlayerLevel();
            case (int)EN_CDTYPE.GetInfWeapon:
                if (WeaponDataManager.instance.IsNoHaveGunById(1304))
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            case (int)EN_CDTYPE.GetPlatinumWeapon:
                if (WeaponDataManager.instance.IsNoHaveGunById(1205))
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// 获取任务配置
    /// </summary>
    public ST_ACTTASK[] GetConfig(int actType)
    {
        // Matching rows are taken in table order, and that index becomes the task index used in
        // the "taskCount" and "taskStates" keys. Reordering rows therefore moves saved progress
        // onto other tasks, and a mode with no rows gives an empty array.
        List<int> idList = new List<int>();
        for (int i = 0; i < active_mission.Instance().num(); i++)
        {
            if (active_mission.Instance().getInt(i, "active_mode") == actType)
            {
                idList.Add(active_mission.Instance().getInt(i, "id"));
            }
        }
        ST_ACTTASK[] tasks = new ST_ACTTASK[idList.Count];
        for (int i = 0; i < tasks.Length; i++)
        {
            // Fields are written straight into the array elements.
            tasks[i].m_chapter = active_mission.Instance().getIntById(idList[i].ToString(), "active_days");
            tasks[i].m_chapterCount = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_type");
            tasks[i].m_Desciption = active_mission.Instance().getById(idList[i].ToString(), "active_mission_describe");
            tasks[i].m_readType = active_mission.Instance().getIntById(idList[i].ToString(), "mission_complete_type");
            tasks[i].m_cdtType = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_complete");
            tasks[i].m_cdtCount = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_complete_number");
        }
        return tasks;
    }
    /// <summary>
    /// 初始化活动任务状态（针对服务器下发的活动）
    /// </summary>
    public void InitTaskState()
    {
        // Works on the open list only, so OpenAct must have built the missions first.
        for (int i = 0; i < m_openActList.Count; i++)
        {
            InitTaskStateByTye(m_openActList[i]);
        }
    }

    //活动任务初始化
    public void InitTaskStateByTye(UDAct act)
    {
        // In mode 1 (chapters), tasks of the current chapter in state 0 or 1 become active. Past
        // the first chapter this waits for a calendar day after chapterTime: with chapter 2
        // completed yesterday its tasks activate, completed today they stay locked. In other modes
        // every task in state 0 or 1 becomes active. Completed and claimed tasks are never
        // changed.
        int type = act.m_mode;
        //章节类活动
        if (type == 1)
        {
            for (int i = 0; i < act.m_mission.m_tasks.Length; i++)
            {
                if (act.m_mission.m_chapterIndex - 1 != 0)
                {
                    if (DateTime.Now.Date > act.m_mission.m_chapterTime.Date && act.m_mission.m_chapterIndex == act.m_mission.m_tasks[i].m_chapter
                     && (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == 1))
                    {
                        act.m_mission.m_tasksStates[i] = 1;
                    }
                }
                else
                {
                    if (act.m_mission.m_chapterIndex == act.m_mission.m_tasks[i].m_chapter
                        && (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == 1))
                    {
                        act.m_mission.m_tasksStates[i] = 1;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < act.m_mission.m_tasks.Length; i++)
            {
                if (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == 1)
                {
                    act.m_mission.m_tasksStates[i] = 1;
                }
            }
        }
    }


    /// <summary>
    /// 刷新任务状态（用户）
    /// </summary>
    public void RefreshTaskState()
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            RefreshTaskState(m_openActList[i].m_mission, m_openActList[i].m_mode);
        }
    }
    /// <summary>
    /// A task is completed only if it is active and its count has reached the configured target. In
    /// mode 1 only tasks of the current chapter are checked.
    /// </summary>
    public void RefreshTaskState(UDActMission mission, int mode)
    {
        if (mode == 1)
        {
            int chpCompleteCount = 0;
            for (int i = 0; i < mission.m_tasks.Length; i++)
            {
                if (mission.m_chapterIndex == mission.m_tasks[i].m_chapter)
                {
                    if (mission.m_tasksStates[i] == 1 && mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                    {
                        mission.m_tasksStates[i] = 2;
                    }
                    if (mission.m_tasksStates[i] == 2)
                    {
                        chpCompleteCount++;
                    }
                }
            }
            // Two completed tasks finish a chapter. Example: in chapter 1, once two tasks are done
            // the index becomes 2, and the time is stamped so InitTaskStateByTye unlocks chapter 2
            // no earlier than the next day.
            if (chpCompleteCount >= 2)
            {
                mission.m_chapterIndex++;
                mission.m_chapterTime = DateTime.Now;
            }
        }
        else
        {
            for (int i = 0; i < mission.m_tasks.Length; i++)
            {
                if (mission.m_tasksStates[i] == 1 && mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                {
                    mission.m_tasksStates[i] = 2;
                }
            }
        }
    }

    /// <summary>
    /// 活动数据统计
    /// </summary>
    public void StatisticsData(EN_CDTYPE cdType, int data)
    {
        StatisticsData((int)cdType, data);
    }
    /// <summary>
    /// Feeds the value into every open activity's mission.
    /// </summary>
    public void StatisticsData(int cdType, int addData)
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            StatisticsData(m_openActList[i].m_mission, cdType, addData);
        }
    }
    /// <summary>
    /// Only tasks in e_Normal state with a matching condition type change. Passive tasks add, so 3
    /// plus 2 gives 5; Initiative tasks are overwritten with the value. Every open mission is then
    /// refreshed and everything saved, once per mission the outer overload passes in.
    /// </summary>
    public void StatisticsData(UDActMission mission, int cdType, int addData)
    {
        for (int i = 0; i < mission.m_tasks.Length; i++)
        {
            if (mission.m_tasksStates[i] == (int)GameDefine.EN_ActStatus.e_Normal)
            {
                if (mission.m_tasks[i].m_readType == (int)(GameDefine.EN_ActReadType.e_Passive) && mission.m_tasks[i].m_cdtType == cdType)
                {
                    mission.m_taskCount[i] += addData;
                }
                else if (mission.m_tasks[i].m_readType == (int)(GameDefine.EN_ActReadType.e_Initiative) && mission.m_tasks[i].m_cdtType == cdType)
                {
                    mission.m_taskCount[i] = addData;
                }
            }
        }
        RefreshTaskState();
        SaveDate();
    }

    /// <summary>
    /// 保存活动数据
    /// </summary>
    public void SaveDate()
    {
        // Entries left from activities no longer open are not deleted; ReadLocal ignores them
        // because "ActivityCount" bounds the index.
        PlayerPrefs.SetInt("ActivityCount", m_openActList.Count);
        for (int i = 0; i < m_openActList.Count; i++)
        {
            PlayerPrefs.SetInt("ActivityCount" + i.ToString(), m_openActList[i].m_id);
            PlayerPrefs.SetInt("ActivityCountMode" + i.ToString(), m_openActList[i].m_mode);
            PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "chapterIndex", m_openActList[i].m_mission.m_chapterIndex);
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "chapterTime", m_openActList[i].m_mission.m_chapterTime.ToString());
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityBeginTime", m_openActList[i].m_beginTime);
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityEndTime", m_openActList[i].m_endTime);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "dropRatio", m_openActList[i].m_dropRatio);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "expRatio", m_openActList[i].m_expRatio);
            for (int j = 0; j < m_openActList[i].m_mission.m_taskCount.Length; j++)
            {
                PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "taskCount" + j.ToString(), m_openActList[i].m_mission.m_taskCount[j]);
                PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "taskStates" + j.ToString(), m_openActList[i].m_mission.m_tasksStates[j]);
            }
        }
    }

    /// <summary>
    /// 判断活动是否完成
    /// </summary>
    public static bool CheckActTask(int mode, UDAct act)
    {
        // Returns false outside the activity's window.
        if (!Instance.CanOpenAct(act))
        {
            return false;
        }
        UDActMission mission = act.m_mission;
        switch (mode)
        {
            //成长
            case (int)(GameDefine.EN_ActType.e_Growth):
                int count = 0;
                for (int j = 0; j < mission.m_tasks.Length; j++)
                {
                    // Counts completed tasks of the previous chapter, so the result is true just
                    // after RefreshTaskState advances the chapter.
                    if (mission.m_chapterIndex - 1 == mission.m_tasks[j].m_chapter && mission.m_tasksStates[j] == 2)
                    {
                        count++;
                    }
                }
                if (count >= 2)
                {
                    return true;
                }
                break;
            //签到
            case (int)(GameDefine.EN_ActType.e_Sign):
                return false;
            default:
                // True when any task is completed but not claimed (state 2).
                for (int j = 0; j < mission.m_tasks.Length; j++)
                {
                    if (mission.m_tasksStates[j] == 2)
                    {
                        mission.m_tasksStates[j] = 2;
                        return true;
                    }
                }
                break;
        }
        return false;
    }

   
}

/// <summary>
/// One row in the activity list; Refresh must run before any data-change event so m_data is set.
/// </summary>
public class UIActItem : MonoBehaviour
{
    public UDAct m_data;

    private Transform m_trans;
    /// <summary>
    /// 活动名称
    /// </summary>
    private Text m_nameText;
    /// <summary>
    /// 活动新
    /// </summary>
    private GameObject m_newGo;
    /// <summary>
    /// 活动热
    /// </summary>
    private GameObject m_hotGo;
    /// <summary>
    /// 活动限
    /// </summary>
    private GameObject m_limitGo;
    /// <summary>
    /// 活动回
    /// </summary>
    private GameObject m_returnGo;
    /// <summary>
    /// 活动过期
    /// </summary>
    private GameObject m_pastGo;
    /// <summary>
    /// 红点
    /// </summary>
    private GameObject m_redGo;
    /// <summary>
    /// 选中
    /// </summary>
    private GameObject m_selectGo;

    void Awake()
    {
        m_trans = transform;
        m_nameText = m_trans.Find("NameText").GetComponent<Text>();
        m_selectGo = m_trans.Find("Select").gameObject;
        m_newGo = m_trans.Find("New").gameObject;
        m_hotGo = m_trans.Find("Hot").gameObject;
        m_limitGo = m_trans.Find("Limit").gameObject;
        m_returnGo = m_trans.Find("Return").gameObject;
        m_pastGo = m_trans.Find("Past").gameObject;
        m_redGo = m_trans.Find("Red").gameObject;
        m_selectGo.SetActive(false);
    }

    void DataChange()
    {
        Refresh(m_data);
    }

    void OnEnable()
    {
        // Registered only while enabled, so hidden rows do not redraw.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, DataChange);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, DataChange);
    }

    //更新界面
    public void Refresh(UDAct activity)
    {
        // All badges are reset first so reused rows show no stale state. Inside the window, mark 1
        // to 4 shows new, hot, limited or return; outside it only the past badge shows. The red
        // dot follows CheckActTask.
        m_newGo.SetActive(false);
        m_hotGo.SetActive(false);
        m_limitGo.SetActive(false);
        m_returnGo.SetActive(false);
        m_redGo.SetActive(false);
        m_pastGo.SetActive(false);
        m_data = activity;
        if (UDActMgr.Instance.CanOpenAct(activity))
        {
            m_newGo.SetActive(m_data.m_mark == 1);
            m_hotGo.SetActive(m_data.m_mark == 2);
            m_limitGo.SetActive(m_data.m_mark == 3);
            m_returnGo.SetActive(m_data.m_mark == 4);
        }
        else
        {
            m_pastGo.SetActive(true);
        }
        m_nameText.text = activity.m_name;
        if (UDActMgr.CheckActTask(m_data.m_mode, m_data))
        {
            m_redGo.SetActive(true);
        }
    }
   public void Select()
    {
        m_selectGo.SetActive(true);
    }

   public void CancelSelect()
   {
       m_selectGo.SetActive(false);
   }
}
