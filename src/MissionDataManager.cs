/*
 * Loads every row of the mission table once into a list of mission structs. It also reports, per
 * condition kind, how far the player has got, reading save data, energy timers and player data.
 * MissionManager builds its daily and main-line lists from m_missionList and fills in
 * conditionCurrentNum and state through GetMissionConditionNumById. The entries kept here stay at
 * state e_null with a current count of 0, and the single instance is created when the class is
 * first used.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MissionDataManager
{
    private static MissionDataManager m_instance = new MissionDataManager();

    public static MissionDataManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Filled in table-row order by InitMissionList and null until that runs, so readers depend on
    /// InitMissionList having been called first.
    /// </summary>
    public List<STR_MissionContent> m_missionList;

    public enum EN_MissionType
    {
        e_null,
        e_daily,
        e_mainLine,
        e_max,
        e_attMonthDay,       //每日领取的每月签到任务
        e_attMonthAll,      //全月的每日领取任务
    }

    public enum EN_conditionType
    {
        e_null,     //程序代码中判断
        e_notCanAdd,    //计数器的任务不能增加
        e_canAdd,   //计数器的任务可以增加
        e_max,
    }

    /// <summary>
    /// Main-line conditions use 1 to 8 and daily ones use 101 to 111. Values are cast straight from
    /// the table's mission_complete column, and GetMissionConditionNumById switches on them.
    /// </summary>
    public enum EN_missionConditionId
    {
        e_mainNull = 0,     //空
        e_weaponNum = 1,    //拥有武器数量
        e_weaponUp = 2,    //武器任强数量
        e_equieUp = 3,      //装备强化数量
        e_roleLevel = 4,    //角色等级 
        e_fightSuccess = 5, //战斗成功数量
        e_headShoot = 6,    //爆头数量
        e_generalMaxLevel = 7,  //完成普通模式关卡数量
        e_difficultMaxLevel = 8,     //完成困难模式关卡数量
        e_mainMax,

        e_dailyNull = 100,      //空
        e_buyVip = 101,     //购买vip  
        e_dailyFightLevel = 102,    //关卡次数
        e_dailyUseBuff = 103,   //使用buff次数
        e_dailyHeadShoot = 104, //爆头次数
        e_dailyKill = 105,  //毙敌次数
        e_dailyWeaponUp = 106,  //武器强化次数
        e_dailyEquipUp = 107,   //装备强化次数
        e_dailyUseItem = 108,   //使用道具次数
        e_dailyAddEnergy1 = 109,    //领取清晨能量
        e_dailyAddEnergy2 = 110,    //领取午餐能量
        e_dailyAddEnergy3 = 111,    //领取下午能量
        e_dailyMax,
    }

    /// <summary>
    /// e_null is the state before a mission's first refresh, and MissionManager replaces it with
    /// one of the other three states.
    /// </summary>
    public enum EN_missionState
    {
        e_null = 0,
        e_completeUnGet = 1,
        e_unComplete = 2,
        e_alreadyGet = 3,   //已领取
        e_max,
    }

    /// <summary>
    /// This is a value type, so a copy read from a list must be written back for a changed state or
    /// count to stay in that list.
    /// </summary>
    public struct STR_MissionContent : System.IComparable<STR_MissionContent>
    {
        public EN_MissionType missionType;      //主任务还是日常任务
        public int id;
        public int type;
        public string name;
        public string describe;
        public STR_Condition condition;            //完成任务的条件
        public List<GameDefine.ObjectInfo> objList;         //奖励物品列表
        public EN_missionState state;

        /// <summary>
        /// Daily missions of type 1 sort ahead of everything, and the rest sort by state; items
        /// of equal rank return 0.
        /// </summary>
        public int CompareTo(STR_MissionContent other)
        {
            int iret = 0;
            int iThis = (int)this.state;
            int iOther = (int)other.state;

            if(other.missionType == EN_MissionType.e_daily &&other.type == 1 )
            {
                iOther = -1;
            }
            if(this.missionType == EN_MissionType.e_daily && this.type ==1 )
            {
                iThis = -1;
            }
            // Ranks follow the state values, so an ascending sort orders daily type 1 (-1), then
            // completed but unclaimed (1), then unfinished (2), then claimed (3). For example, a
            // claimed daily type-1 mission still ranks -1 and sorts ahead of an unclaimed main
            // mission ranked 1.
            if(iThis > iOther)
            {
                iret = 1;
            }
            else if(iThis < iOther)
            {
                iret = -1;
            }

            return iret;
        }
    }

    public struct STR_Condition
    {
        public EN_missionConditionId conditionId;
        public EN_conditionType conditionType;
        /// <summary>
        /// A mission counts as complete once conditionCurrentNum reaches this value, since
        /// MissionManager compares them with &lt;=.
        /// </summary>
        public int conditionMaxNum;
        public int conditionCurrentNum;
    }

    /// <summary>
    /// Builds the list only on the first call, and later calls leave the existing list untouched.
    /// Rows are fetched by string ids 1 through num(), so the table's row ids must run
    /// consecutively from 1.
    /// </summary>
    public void InitMissionList()
    {
        if (m_missionList == null)
        {
            m_missionList = new List<STR_MissionContent>();

            for (int i = 0; i < mission.Instance().num(); i++)
            {
                STR_MissionContent missionContent = GetMissionCsvDataById(i + 1);
                m_missionList.Add(missionContent);
            }
        }
    }

    /// <summary>
    /// Reads one table row by its row number into a fresh struct, casting the raw ints to enums
    /// without range checks. The row's mission_ID column, not csvId, becomes content.id, and that
    /// is the key used for the saved award flags.
    /// </summary>
    private STR_MissionContent GetMissionCsvDataById(int csvId)
    {
        STR_MissionContent content = new STR_MissionContent();
        content.missionType = (EN_MissionType)(mission.Instance().getIntById(csvId.ToString(), "mission_type"));
        content.id = (int)mission.Instance().getIntById(csvId.ToString(), "mission_ID");
        content.type = mission.Instance().getIntById(csvId.ToString(), "mission_main_type");
        content.name = mission.Instance().getById(csvId.ToString(), "mission_name");
        content.describe = mission.Instance().getById(csvId.ToString(), "mission_describe");
        content.state = EN_missionState.e_null;
        content.condition = new STR_Condition();
        content.condition.conditionId = (EN_missionConditionId)(mission.Instance().getIntById(csvId.ToString(), "mission_complete"));
        content.condition.conditionType = (EN_conditionType)(mission.Instance().getIntById(csvId.ToString(), "mission_complete_type"));
        content.condition.conditionMaxNum = mission.Instance().getIntById(csvId.ToString(), "mission_complete_number");
        content.condition.conditionCurrentNum = 0;
        content.objList = new List<GameDefine.ObjectInfo>();

        // Always adds exactly three reward entries, one per numbered column group
        // (mission_reward_type1, ID1 and number1 up to 3), even when a slot in the table is empty.
        for (int i = 0; i < 3; i++)
        {
            GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
            obj.objectType = (GameDefine.EN_ObjectType)(mission.Instance().getIntById(csvId.ToString(), "mission_reward_type" + (i + 1).ToString()));
            obj.objectId = mission.Instance().getIntById(csvId.ToString(), "mission_reward_ID" + (i + 1).ToString());
            // The count is stored as an ObscuredInt from the anti-cheat library, which keeps the
            // value masked in memory.
            obj.objectNum = (ObscuredInt)(mission.Instance().getIntById(csvId.ToString(), "mission_reward_number" + (i + 1).ToString()));

            content.objList.Add(obj);
        }

        return content;
    }

    //获取具体任务条件中，当前的实际数量
    public int GetMissionConditionNumById(EN_missionConditionId conditionId)
    {
        // Condition ids with no case, such as e_mainNull, e_dailyNull and the max markers, fall
        // through and report 0.
        int iNum = 0;

        switch (conditionId)
        {
            case EN_missionConditionId.e_buyVip:        //购买vip
                // VIP counts as 1 or 0, so a table target above 1 can never be reached.
                iNum = (SaveManager.loadVIPPresent() == true) ? 1 : 0;
                break;
            case EN_missionConditionId.e_dailyFightLevel:   //关卡次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_fightLevel);
                break;
            case EN_missionConditionId.e_dailyUseBuff:  //使用buff次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_useBuff);
                break;
            case EN_missionConditionId.e_dailyHeadShoot:    //爆头次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_headShoot);
                break;
            case EN_missionConditionId.e_dailyKill: //毙敌次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_killNum);
                break;
            case EN_missionConditionId.e_dailyWeaponUp: //武器强化次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_weaponUp);
                break;
            case EN_missionConditionId.e_dailyEquipUp:  //装备强化次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_equipUp);
                break;
            case EN_missionConditionId.e_dailyUseItem:  //使用道具次数
                iNum = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_useItem);
                break;
            case EN_missionConditionId.e_dailyAddEnergy1:   //领取清晨能量
                // The three energy conditions read EnergyMgr.GetTimeOver for the matching time
                // slot instead of a saved counter.
                iNum = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Morning);
                break;
            case EN_missionConditionId.e_dailyAddEnergy2:   //领取中午能量
                iNum = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Noon);
                break;
            case EN_missionConditionId.e_dailyAddEnergy3:   //领取下午能量
                iNum = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Afternoon);
                break;
            case EN_missionConditionId.e_weaponNum: //拥有武器数量
                iNum = WeaponDataManager.instance.getWeaponHaveNum();
                break;
            case EN_missionConditionId.e_weaponUp:  //武器强化数量
                iNum = SaveManager.Instance.loadWeaponUpNum();
                break;
            case EN_missionConditionId.e_equieUp:   //装备强化数量
                iNum = SaveManager.Instance.loadEquipUpNum();
                break;
            case EN_missionConditionId.e_roleLevel: //角色等级
                iNum = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
                break;
            case EN_missionConditionId.e_fightSuccess:  //战斗成功数量
                iNum = (int)SaveManager.loadSuccessNum();
                break;
            case EN_missionConditionId.e_headShoot: //爆头数量
                iNum = (int)PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum;
                break;
            case EN_missionConditionId.e_generalMaxLevel:   //完成普通模式关卡数量
                // Integer division turns the highest reached level into a count of finished groups
                // of five. A max level of 1 gives 0, 6 gives 1 and 11 gives 2.
                iNum = (SaveManager.Instance.getGeneralMaxLevel() - 1) / 5;
                break;
            case EN_missionConditionId.e_difficultMaxLevel: //完成困难模式关卡数量
                iNum = (SaveManager.Instance.getDifficultMaxLevel() - 1) / 5;
                break;
        }

        return iNum;
    }
}
