/*
 * Holds the game's shared definitions: enums for enemy actions, role actions, cannon states,
 * items, currencies, activities, guides and levels; plain data structs for role, weapon, item,
 * game and player values; and string and int constants for sound keys and item ids. The role
 * action numbers and the m_ActionDir map tie actions to name strings, and several enums mirror one
 * another number for number. Nothing here holds behavior or mutable state except the two public
 * static collections, which any code can change at run time.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameDefine
{
    /// <summary>
    /// 敌人动作
    /// </summary>
    public enum AIActType
    {
        /// <summary>
        /// Members after Act_None count upward by one, so Act_Idle is 1 and Act_RPGFire is 14.
        /// </summary>
        Act_None = 0,
        Act_Idle,
        Act_Move,
        Act_Walk,
        Act_Run,
        Act_Dead,
        Act_Aim,
        Act_Fire,
        Act_Reload,
        Act_Call,
        Act_Flash,
        Act_FlashHide,
        Act_FlashShow,
        Act_RPGAim,
        Act_RPGFire,
    };
    public enum ActionEndType
    {
        /// <summary>
        /// T_End is 0 and T_Break is 1.
        /// </summary>
        T_End = 0,
        T_Break,
    };
    /// <summary>
    /// Each value equals the RoleActionType value for the same action (Event_Fire 2 and E_Fire 2,
    /// Event_Victory 1000 and E_Vectory 1000), so an int cast between the two enums lands on the
    /// matching action. Event_ForceCrouch 999 and Event_Reborn 1001 have no RoleActionType
    /// counterpart.
    /// </summary>
    public enum ActionEvent
    {
        Event_UpEnable = -11,
        Event_UpIdle = -10,
        Event_Empty = -1,
        Event_Idle = 0,
        Event_Run = 1,
        Event_Fire = 2,
        Event_Crouch = 3,
        Event_Reload = 4,
        Event_Swap = 5,
        Event_GrendeAim = 6,
        Event_GrendeFire = 7,
        Event_CrouchAim = 8,
        Event_Slide = 9,
        Event_Dead = 10,
        Event_RunRight = 11,
        Event_RunLeft = 12,
        /// <summary>
        /// Side variants are the base action number times ten plus one for right and two for left.
        /// Run 1 gives 11 and 12, Crouch 3 gives 31 and 32, Reload 4 gives 41 and 42, and Slide 9
        /// gives 91 and 92.
        /// </summary>
        Event_CrouchRight = 31,
        Event_CrouchLeft = 32,
        Event_ReloadRight = 41,
        Event_ReloadLeft = 42,
        Event_SlideRight = 91,
        Event_SlideLeft = 92,
        Event_RPGAim = 100,
        Event_RPGFire = 101,
        Event_AvatarSkill = 102,
        Event_ForceCrouch = 999,//死亡强制蹲下
        Event_Victory = 1000,
        Event_Reborn = 1001,
    };


    /// <summary>
    /// Every member has an explicit value, so their order here does not matter. E_RunForward 10001
    /// and E_None -2 have no ActionEvent counterpart. E_UpEnable, E_Empty, E_CrouchAim,
    /// E_AvatarSkill and E_None have no key in m_ActionDir, so reading them through the dictionary
    /// indexer throws KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public enum RoleActionType
    {
        E_UpEnable = -11,
        E_UpIdle = -10,//上半身待机
        E_Empty = -1,//进IDLE动作用 
        E_Idle = 0,     //待机
        E_Run = 1,     //跑步
        E_RunForward = 10001,
        E_Fire = 2,     //开火
        E_Crouch = 3,     //蹲
        E_Reload = 4,     //装弹
        E_SwapWeapon = 5, //切换武器
        E_GrenadesAim = 6,    // 瞄准投弹
        E_GrenadesFire = 7,    // 开始投弹
        E_CrouchAim = 8,    //蹲下瞄准
        E_Slide = 9,     //翻滚
        E_SlideRight = 91,   //右翻滚
        E_SlideLeft = 92,   //左翻滚
        E_Dead = 10,    //死亡
        E_RunRight = 11,    //右跑
        E_RunLeft = 12,   //左跑
        E_CrouchRight = 31,   //右蹲
        E_CrouchLeft = 32,    //左蹲
        E_ReloadRight = 41,    //右装弹
        E_ReloadLeft = 42,    //左装弹
        E_RPG_Aim = 100,  //RPG瞄准
        E_RPG_Fire = 101, //开火
        E_AvatarSkill = 102, //变身 
        E_Vectory = 1000,//胜利
        E_None = -2,    //未设置
    };

    /// <summary>
    /// The two constant strings differ only by the "Up" prefix.
    /// </summary>
    public const string ActionString = "State";
    public const string UpActionString = "UpState";

    /// <summary>
    /// 角色各个动作挂载的动画控制器
    /// </summary>
    public static Dictionary<RoleActionType, string> m_ActionDir = new Dictionary<RoleActionType, string>
    {
        { RoleActionType.E_Fire , "FireTree" },
        { RoleActionType.E_Idle , "StandingAim" },
        { RoleActionType.E_Run , "RunTree" },
        { RoleActionType.E_RunForward, "run_forward" },
        { RoleActionType.E_RunRight, "RunRight" },
        { RoleActionType.E_RunLeft , "RunLeft" },
        { RoleActionType.E_Slide , "SlideTree"},
        { RoleActionType.E_SlideLeft, "CrouchLeftSlide" },
        { RoleActionType.E_SlideRight, "CrouchRightSlide" },
        { RoleActionType.E_Crouch , "CrouchTree" },
        { RoleActionType.E_CrouchLeft , "crouchleftforword"},
        { RoleActionType.E_CrouchRight , "crouchrightforword"},
        { RoleActionType.E_GrenadesAim , "AimGrenadeTree" },
        { RoleActionType.E_GrenadesFire , "FireGrenadeTree" },
        { RoleActionType.E_RPG_Aim , "aim_stand_RPG_right" },
        { RoleActionType.E_RPG_Fire , "fire_RPG_right" },
        { RoleActionType.E_Vectory , "victory" },
        { RoleActionType.E_Dead , "Dead" },
        { RoleActionType.E_UpIdle, "UpIdle"},
        { RoleActionType.E_SwapWeapon, "Sweapweapon"},
        { RoleActionType.E_Reload, "ReloadTree"},
        { RoleActionType.E_ReloadLeft, "ReloadLeft"},
        { RoleActionType.E_ReloadRight, "ReloadRight"},
   };

    /// <summary>
    /// The 20 names follow the same order as the values of m_ActionDir, but without "run_forward",
    /// "ReloadLeft" and "ReloadRight". A name added to the dictionary has to be added here
    /// separately if code walks this array.
    /// </summary>
    public static string[] G_ActionArray = {"FireTree", "StandingAim", "RunTree", "RunRight", "RunLeft", "SlideTree",
        "CrouchLeftSlide", "CrouchRightSlide", "CrouchTree", "crouchleftforword", "crouchrightforword", "AimGrenadeTree",
        "FireGrenadeTree", "aim_stand_RPG_right", "fire_RPG_right", "victory", "Dead", "UpIdle", "Sweapweapon", "ReloadTree" };

    

    /// <summary>
    /// The values are explicit and run 0 to 7, so a stored int maps straight back to a state.
    /// </summary>
    public enum CannonState
    {
        S_None = 0,
        S_Lock = 1,     //锁定
        S_UnLock = 2,   //解锁
        S_Scan = 3,     //扫描
        S_Idle = 4,     //待机
        S_Fire = 5,     //开火
        S_Aim = 6,     //射击
        S_Die = 7,      //死亡
    };

    /// <summary>
    /// C_NO is -1 and sits below C_Reject 0, so a default ConditiopnID is C_Reject, not C_NO.
    /// </summary>
    public enum ConditiopnID
    {
        C_NO = -1,   //无条件
        C_Reject = 0,  //拒绝
        C_Allow = 1,   //允许
        C_Break = 2,   //打断
        C_Force = 3   //强制
    };

    /// <summary>
    /// The members count from 0, from E_Cure 0 to E_BulletLine 4.
    /// </summary>
    public enum E_EffectType
    {
        E_Cure = 0,
        E_Resurgence,
        E_God,
        E_Vectory,
        E_BulletLine,
    }

    /// <summary>
    /// The states count from 0, so E_UI is 0 and E_GameOver is 4. A default E_GameState is
    /// therefore E_UI.
    /// </summary>
    public enum E_GameState
    {
        E_UI = 0,
        E_God,
        E_Dead,
        E_GamePlay,
        E_GameOver,
    }

    // 主消息结构体
    public struct MessageStu
    {
        /// <summary>
        /// An object array carries any number and type of arguments. Readers must cast each element
        /// back and check the length themselves. A default MessageStu holds a null array.
        /// </summary>
        public object[] m_Arguments;       // 参数
    };
    /// <summary>
    /// 主菜单到游戏界面的切换标记
    /// </summary>
    public const string MESSAGE = "MessageType";
    /// <summary>
    /// The only member, MSG_CameraEnd, has the value 0.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 相机运动到末端消息
        /// </summary>
        MSG_CameraEnd,
    };
    /// <summary>
    /// 获得物品类型
    /// </summary>
    public enum EN_GoodType
    {
        /// <summary>
        /// Counting starts at 1, so GoodPresent is 4 and GoodMax is 5. The default value 0 matches
        /// no member.
        /// </summary>
        GoodDiamond = 1,
        GoodGold,
        GoodWeapen,
        GoodPresent,
        GoodMax
    }
    /// <summary>
    /// 物品类型
    /// </summary>
    public enum EN_ItemType
    {
        /// <summary>
        /// Counting starts at 1, so ItemSpecialBullet is 4.
        /// </summary>
        ItemItem = 1,
        ItemComponent,
        ItemMedal,
        ItemSpecialBullet
    }

    /// <summary>
    /// 控件单位类型
    /// </summary>
    public enum EN_UnitType
    {
        /// <summary>
        /// UnitRMB is 1, UnitDiamond 2, UnitGold 3 and UnitMax 4. No member is 0, so
        /// default(EN_UnitType) is not UnitNull but an unnamed 0.
        /// </summary>
        UnitNull = -1,
        UnitRMB = 1,
        UnitDiamond,
        UnitGold,
        UnitMax
    }

    /// <summary>
    /// 每日任务类型
    /// </summary>
    public enum DailyDataType
    {
        /// <summary>
        /// e_null is 0 and e_max is 9, one above e_useItem 8. GameModeManager adds to e_fightLevel
        /// (2) on every win and every loss.
        /// </summary>
        e_null = 0,
        e_showVip,
        e_fightLevel,
        e_useBuff,
        e_headShoot,
        e_killNum,
        e_weaponUp,
        e_equipUp,
        e_useItem,
        e_max,
    }
    /// <summary>
    /// 角色饰品
    /// </summary>
    public enum RoleEquip
    {
        //眼镜
        E_Gless = 0,

        //头饰
        E_Helmet,

        //衣服
        E_Armor,

        //服饰
        E_Suit,

        //鞋子
        E_Boots,



        //手腕
        E_gloves,
    }

    /// <summary>
    /// 角色数据结构
    /// </summary>
    public struct P_RoleData
    {
        /// <summary>
        /// The fields use ObscuredInt from the imported AntiCheat namespace in place of plain int.
        /// m_equipID is an array reference, so copying the struct copies the reference and both
        /// copies share one array. A default value holds null there.
        /// </summary>
        public ObscuredInt m_UniqueID;  //唯一ID
        public ObscuredInt m_roleID;
        public ObscuredInt m_level;
        public ObscuredInt m_curExp;
        public ObscuredInt[] m_equipID;//装备
    }

    /// <summary>
    /// 武器Data
    /// </summary>
    public struct P_WeaponData
    {
        /// <summary>
        /// This struct holds only value fields, so each copy is independent.
        /// </summary>
        public ObscuredInt m_UniqueID;  //唯一ID
        public ObscuredInt m_weaponID;
        public ObscuredInt m_level;
        public ObscuredInt m_owner;
        public ObscuredInt m_bulletNum;
    }

    /// <summary>
    /// 物品Data
    /// </summary>
    public struct P_ItemData
    {
        /// <summary>
        /// An item is the pair of its id and its count.
        /// </summary>
        public ObscuredInt m_itemID;
        public ObscuredInt m_itemNum;
    }

    public struct P_GameData
    {
        /// <summary>
        /// The struct has four counters and no array, so it copies fully by value.
        /// </summary>
        public ObscuredInt m_KillNum;
        public ObscuredInt m_HeadShootNum;
        public ObscuredInt m_level_no_s;
        public ObscuredInt m_level_no_d;
    }

    /// <summary>
    /// 物品结构
    /// </summary>
    public enum EN_ObjectType
    {
        /// <summary>
        /// Counting starts at 1, so ObjectVip is 6 and ObjectMax is 7.
        /// </summary>
        ObjectDiamond = 1,
        ObjectGold,
        ObjectWeapen,
        ObjectItem,
        ObjectEnergy,
        ObjectVip,
        ObjectMax
    }

    public enum EN_ITEM_TYPE
    {
        /// <summary>
        /// The members count from 1, from E_Grenade 1 to E_ZOMBIEBOMB 10.
        /// </summary>
        E_Grenade=1,
        E_RPG,
        E_CURE,
        E_PLAYER_ADD,
        E_OIL,
        E_RELIVE,
        E_CANNON,
        E_BURN,
        E_AVATARBOMB,
        E_ZOMBIEBOMB
    }

    //技能ID
    public enum itemIDs
    {
        /// <summary>
        /// 401, 402 and 403 equal IntGRENADE_ID, IntRPG_ID and IntCURE_ID and the strings
        /// GRENADE_ID, RPG_ID and CURE_ID below. Changing one requires changing the others.
        /// </summary>
        E_Grenades = 401,
        E_RPG = 402,
        E_Cure = 403,
        E_LUCKBAG = 1234//福袋
    }
    /// <summary>
    /// 物品信息结构
    /// </summary>
    public struct ObjectInfo
    {
        /// <summary>
        /// objectId is a plain int, while objectNum is obscured.
        /// </summary>
        public EN_ObjectType objectType;
        public int objectId;
        public ObscuredInt objectNum;
    }

    public struct P_PlayerInfo
    {
        /// <summary>
        /// The three flags use ObscuredBool, and the money and sensitivity values use ObscuredInt.
        /// </summary>
        public ObscuredInt m_GoldMoney;  //玩家金币
        public ObscuredInt m_Diamonds;   //钻石
        public ObscuredInt m_TouchSen; //滑动灵敏度
        public ObscuredBool m_IsMusicClose;  //背景音乐关闭
        public ObscuredBool m_IsEffectclose;   //音效关闭
        public ObscuredBool m_IsPopBuyUI;    //购买界面是否跳出
    }

    /// <summary>
    /// 武器类型
    /// </summary>
    public enum EN_WPN_TYPE
    {
        /// <summary>
        /// E_KNIFE jumps to 5, so the value 4 has no member.
        /// </summary>
        E_RIFE = 1, //步枪
        E_SNIPE,    //狙击
        E_MACHINE,  //机枪
        E_KNIFE = 5,     //刀
    }

    /// <summary>
    /// 活动任务状态: 2 = can get, 3 = got (UDActMgr numbers the task states 0..3)
    /// </summary>
    public enum EN_ROLEGIFTLINGQU
    {
        ROLEGIFTLINGQU_CANGET = 2,
        ROLEGIFTLINGQU_HASGOT = 3,
    }

    /// <summary>
    /// 活动任务计数中 (UDActMgr.InitTaskStateByTye sets state 1)
    /// </summary>
    public enum EN_ActStatus
    {
        e_Normal = 1,
    }

    /// <summary>
    /// active_mission.mission_complete_type, read as the mission table's column of the same name:
    /// 1 = the counter is set (not added to), 2 = the counter is added to.
    /// </summary>
    public enum EN_ActReadType
    {
        e_Initiative = 1,
        e_Passive = 2,
    }

    /// <summary>
    /// 活动类型 (UDAct.m_mode): 1 the chapter activity, 5 the sign-in, which CheckActTask never
    /// marks.
    /// </summary>
    public enum EN_ActType
    {
        e_Growth = 1,
        e_Sign = 5,
    }

    /// <summary>
    /// The server's activity Status.
    /// </summary>
    public enum EN_ActivityStatus
    {
        e_Open = 1,
    }

    /// <summary>
    /// The server's activity Classify: 活动 or 公告.
    /// </summary>
    public enum EN_ActivityClassify
    {
        HUODONG = 1,
        GONGGAO = 2,
    }

    /// <summary>
    /// GuideManager.SetGuideModeStatus ids; BuyManager marks weapon 1201 with 3 as well.
    /// </summary>
    public enum EN_GuideType
    {
        Guide_pre_enterBattle = 3,
    }

    /// <summary>
    /// 关卡状态: 0 locked, 1 open, 2 passed (SaveManager / ModeData)
    /// </summary>
    public enum EN_LevelStatus
    {
        /// <summary>
        /// State 1 (open) has no member here, so code testing for it compares with a bare number.
        /// </summary>
        LEVEL_LOCK = 0,
        LEVEL_STAR = 2,
    }


    // 场景音乐
    public const string MUSIC_BUTTON = "UI_button";
    //装备升级
    public const string MUSIC_EQUIPLEVELUP = "UI_levelup_wpn";

    /// <summary>
    /// Each constant's value is the key that gets passed on. BG_success carries the value
    /// "BG_sucess", so that spelling is what a lookup sees.
    /// </summary>
    public const string BG_out_music = "BG_out_music";
    public const string BG_in_music = "BG_in_music";
    public const string BG_success = "BG_sucess";
    public const string BG_fail = "BG_fail";

    // 武器音效
    public const string wpn_MP5_reload = "wpn_MP5_reload";
    public const string wpn_MP5_ready = "wpn_MP5_ready";
    public const string wpn_MP5_fire = "wpn_MP5_fire";
    public const string wpn_AK_reload = "wpn_AK_reload";
    public const string wpn_AK_ready = "wpn_AK_ready";
    public const string wpn_AK_fire = "wpn_AK_fire";
    public const string wpn_M4_reload = "wpn_M4_reload";
    public const string wpn_M4_ready = "wpn_M4_ready";
    public const string wpn_M4_fire = "wpn_M4_fire";
    public const string wpn_sniper_reload = "wpn_sniper_reload";
    public const string wpn_sniper_ready = "wpn_sniper_ready";
    public const string wpn_sniper_fire = "wpn_sniper_fire";
    public const string wpn_switch = "wpn_switch";

    /// <summary>
    /// These two are plain string keys that sit among the sound names but are not grouped with
    /// them.
    /// </summary>
    public const string GUID_BOSS_1_1_1 = "guid_boss_1_1_1";
    public const string GUIDSPECIAL = "m_guidspecial";

    //命中
    public const string Bullet_BodyImpact = "Bullet_BodyImpact";
    public const string Bullet_Impact1 = "Bullet_Impact1";
    public const string Bullet_Impact2 = "Bullet_Impact2";
    public const string Bullet_Impact3 = "Bullet_Impact3";
    public const string Bullet_Impact4 = "Bullet_Impact4";
    public const string Bullet_Impact5 = "Bullet_Impact5";
    public const string Bullet_Impact6 = "Bullet_Impact6";

    //角色音效
    public const string player_pain_small = "player_pain_small";
    public const string player_Dead = "player_Dead";
    public const string player_footstep1 = "player_footstep1";
    public const string player_footstep2 = "player_footstep2";
    public const string player_footstep3 = "player_footstep3";
    public const string player_footstep4 = "player_footstep4";
    public const string player_footstep5 = "player_footstep5";
    public const string player_die1 = "player_die1";
    public const string player_die2 = "player_die2";

    //UI 音效
    public const string UI_button = "UI_button";
    public const string UI_levelup_hero = "UI_levelup_hero";
    public const string UI_levelup_wpn = "UI_levelup_wpn";
    public const string UI_score = "UI_score";
    public const string UI_loading = "UI_loading";

    //战斗
    public const string fight_heart = "fight_heart";
    public const string fight_bomb = "fight_bomb";
    public const string fight_head_shot = "fight_head_shot";
    public const string fight_yes = "fight_yes";
    public const string fight_grenade_countdown = "fight_grenade_countdown";
    public const string fight_grenade_fly = "fight_grenade_fly";
    public const string fight_grenade_throw = "fight_grenade_throw";
    public const string fight_add_hp = "fight_add_hp";
    public const string fight_rocket = "fight_rocket";
    public const string fight_wonderful = "fight_wonderful";
    public const string fight_fabulous = "fight_fabulous";
    /// <summary>
    /// The constant names number 1 to 4, while their values carry the counts 3, 5, 7 and 9.
    /// </summary>
    public const string combo_audio1 = "combo_3_killingspree";
    public const string combo_audio2 = "combo_5_dominating";
    public const string combo_audio3 = "combo_7_multikill";
    public const string combo_audio4 = "combo_9_unstoppable";
    public const string fight_bullet_fly = "fight_bullet_fly";

    /// <summary>
    /// These ints equal the itemIDs members. 901 has no itemIDs member and no string form below.
    /// </summary>
    public const int IntGRENADE_ID = 401;
    public const int IntRPG_ID = 402;
    public const int IntCURE_ID = 403;
    public const int IntAVATARBOMB_ID = 901;

    /// <summary>
    /// These are the same three ids as text.
    /// </summary>
    public const string GRENADE_ID = "401";
    public const string RPG_ID = "402";
    public const string CURE_ID = "403";

    public const int MONEY_UP_LINE = 9999999;
}
