/// <summary>
/// One activity task, a row of the active_mission table (UDActMgr.GetConfig).
/// </summary>
public struct ST_ACTTASK
{
    public int m_chapter;       //active_days
    public int m_chapterCount;  //active_mission_type
    public int m_cdtType;       //active_mission_complete, an EN_CDTYPE
    public int m_cdtCount;      //active_mission_complete_number
    public int m_readType;      //mission_complete_type, a GameDefine.EN_ActReadType
    public string m_Desciption; //active_mission_describe
}
