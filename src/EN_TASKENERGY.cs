/// <summary>
/// 领取体力时段, the index into EnergyMgr's time-window array.
/// </summary>
public enum EN_TASKENERGY
{
    Morning = 0,
    Noon = 1,
    Afternoon = 2,
}
