/// <summary>
/// 活动任务状态 as UDActMgr numbers them: 1 counting, 2 done, 3 claimed.
/// </summary>
public enum EN_TaskState
{
    TS_Uncomplete = 1,
    TS_CanGet = 2,
    TS_HaveGet = 3,
}
