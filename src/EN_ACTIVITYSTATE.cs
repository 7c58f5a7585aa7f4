/// <summary>
/// 在线奖励状态, as SaveManager.OnlineStates holds them.
/// </summary>
public enum EN_ACTIVITYSTATE
{
    UnBegin = 0,
    Begin = 1,
    CanGet = 2,
    GetOver = 3,
}
