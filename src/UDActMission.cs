using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per-event task progress. The three arrays share one index, equal to the task's position in
/// GetConfig's result.
/// </summary>
public class UDActMission
{
    /// <summary>
    /// 通往途径
    /// </summary>
    public int m_gotoType;
    /// <summary>
    /// 任务配置
    /// </summary>
    public ST_ACTTASK[] m_tasks;
    /// <summary>
    /// 任务的完成记录
    /// </summary>
    public ObscuredInt[] m_taskCount;
    /// <summary>
    ///  任务的状态（0：锁住  1：激活  2：完成  3：完成并领取）
    /// </summary>
    public ObscuredInt[] m_tasksStates;
    /// <summary>
    /// 章节活动用
    /// 章节值
    /// </summary>
    public ObscuredInt m_chapterIndex;
    /// <summary>
    /// 章节活动用
    /// 章节刷新时间
    /// </summary>
    public DateTime m_chapterTime;
}
