/// <summary>
/// 章节任务状态 as UDActMgr numbers them: 0 not open yet, 2 done, 3 claimed.
/// </summary>
public enum TaskState
{
    TaskState_None = 0,
    TaskState_Complete = 2,
    TaskState_Gain = 3,
}
