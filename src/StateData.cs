/*
 * Loads the state-transition table once into a lazily created singleton. Each row of
 * StateTranslate adds its behaviour ID, event ID, end action and condition ID to four parallel
 * lists. The same index in every list therefore refers to the same row. The constructor does the
 * load, so the table must be readable before the first GetInstance call.
 */
using System.Collections.Generic;

public class StateData
{
    private static StateData m_StateData = null;
    public List<int> m_ActionList = new List<int>();
    public List<int> m_EventList = new List<int>();
    public List<GameDefine.RoleActionType> m_EndActionList = new List<GameDefine.RoleActionType>();
    public List<GameDefine.ConditiopnID> m_ConditionIDList = new List<GameDefine.ConditiopnID>();

    public static StateData GetInstance()
    {
        if(m_StateData == null)
        {
            m_StateData = new StateData();
        }
        return m_StateData;
    }

    public StateData()
    {
        initAllData();
    }

    public void initAllData()
    {
        for (int i = 0; i < StateTranslate.Instance().num(); i++)
        {
            m_ActionList.Add(StateTranslate.Instance().getInt(i, "BehaveID"));
            m_EventList.Add(StateTranslate.Instance().getInt(i, "EventID"));
            m_EndActionList.Add((GameDefine.RoleActionType)StateTranslate.Instance().getInt(i, "EndBehaveID"));
            m_ConditionIDList.Add((GameDefine.ConditiopnID)StateTranslate.Instance().getInt(i, "ConditionID"));
        }
    }
}
