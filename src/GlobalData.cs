/*
 * Holds game-wide static state and a few helper singletons. GlobalData keeps scene names, player
 * resources, audio flags and the current level and mode; setting levelNum or the mode rewrites
 * m_nextScene from the level table, so scene loading depends on that order. The level helpers
 * treat the first half of all levels as simple and the second half as difficult, and turn a level
 * number into a chapter and a position. IconManager loads sprites from Resources, Layers builds
 * physics masks from layer names, LevelLockManager unlocks battle controls by number,
 * NetTimeManager stores the server time that GetNetTime writes, and PauseGameManager counts nested
 * pauses.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public enum EN_MODETYPE
{
    E_Adventure,
    E_Infinite,
    // The level modes are all the adventure levels: SetModeType is only given E_Adventure or
    // E_Infinite, and the value indexes SaveManager.ModeGroup.
    E_NORMAL = E_Adventure,
    /// <summary>
    /// Because these aliases equal 0, a check such as CurModeType == E_Battle is true in any
    /// adventure level, and a switch on them takes the E_Adventure case.
    /// </summary>
    E_Battle = E_Adventure,
    E_RookieGuide = E_Adventure,
}
public static class GlobalData
{
    //这个外部访问不了
    private static EN_MODETYPE m_curModeType;

    public static int InfiniteLevelCount = 0; //无限模式关卡数，每一次创建无限模式都应该是重新计算

    #region 公共变量
    /// <summary>
    /// 当前所在场景名字
    /// </summary>
    public static string m_curScene = null;

    /// <summary>
    /// 下一场景名字
    /// </summary>
    public static string m_nextScene = null;

    /// <summary>
    /// 是否自动弹出助推器板子
    /// </summary>
    public static bool m_isAttenderShow = false;

    /// <summary>
    /// 是否正在退出战斗进入主界面
    /// </summary>
    public static bool m_isExitFormBattle = false;

    //以下状态用于当玩家在商店购买武器时，返回需要跳转到该状态
    /// <summary>
    /// 跳转到装备面板
    /// </summary>
    public static bool m_exitToEquip = false;
    /// <summary>
    /// 跳转到武器板子
    /// </summary>
    public static bool m_exitToWeapon = false;
    /// <summary>
    /// 跳转到商店
    /// </summary>
    public static bool m_exitToShop = false;

    #endregion

    #region 关于玩家资源信息
    /// <summary>
    /// 玩家当前等级
    /// </summary>
    public static ObscuredInt m_playerLevel = 1;

    /// <summary>
    /// 玩家当前血量
    /// </summary>
    public static ObscuredInt m_playerHp = 100;

    /// <summary>
    /// 玩家拥有金币数量
    /// </summary>
    public static ObscuredInt m_goldNum = 100;

    /// <summary>
    /// 掉落机率
    /// </summary>
    public static ObscuredFloat m_dropRatio = 1.0f;

    /// <summary>
    /// 经验加成
    /// </summary>
    public static ObscuredFloat m_expRatio = 1.0f;

    /// <summary>
    /// 计算掉落后的值
    /// </summary>
    public static ObscuredInt GetDropCount(int count)
    {
        // Scales and rounds down: 7 with a ratio of 1.5 gives 10.5, which becomes 10.
        return (ObscuredInt)Mathf.Floor(count * m_dropRatio);
    }

    /// <summary>
    /// 计算经验加成后的值
    /// </summary>
    public static ObscuredFloat GetExpCount(ObscuredFloat exp)
    {
        // Rounded down but kept as a float: 33 experience with a ratio of 1.2 gives 39.6, stored
        // as 39.
        return (ObscuredFloat)Mathf.Floor((float)exp * m_expRatio);
    }
    #endregion

    #region 战斗相关
    /// <summary>
    /// 预加载玩家战斗场景名字
    /// </summary>
    public static string PRE_BATTLESCENE_NAME = "PlayScene_";

    /// <summary>
    /// 嫌否是战斗场景中退出的玩家失败
    /// </summary>
    public static bool m_isNewPlayer = false;

    /// <summary>
    /// 玩家战斗次数(处理炸弹计算使用)
    /// </summary>
    public static int m_totalBattleFaile = 0;
    #endregion

    #region 游戏全局关卡
    /// <summary>
    /// Backing field for levelNum; writing it directly skips the scene-name update that the
    /// property setter performs.
    /// </summary>
    private static ObscuredInt m_levelNum = 0;//当前是哪一关
    /// <summary>
    /// 判断当前关卡是否是简单关卡
    /// </summary>
    public static bool m_isSimple = true;

    /// <summary>
    /// 是否已经通关
    /// </summary>
    public static bool m_isfinishLevel = false;

    /// <summary>
    /// Wraps the public fields m_isCloseEffect and m_isCloseMusic, so code using either the field
    /// or the property sees the same flag.
    /// </summary>
    public static bool isCloseEffect      
    {
        get { return m_isCloseEffect; }
        set { m_isCloseEffect = value; }
    }

    public static bool isCloseMusic
    {
        get { return m_isCloseMusic; }
        set { m_isCloseMusic = value; }
    }

    /// <summary>
    /// 是否为第一次登陆
    /// </summary>
    public static bool m_firstLogin = true;
    
    public static ObscuredInt levelNum
    {
        get { return m_levelNum; }
        set
        {
            m_levelNum = value;
            // The scene suffix comes from the level table's playscene column, not the level
            // number; a row whose column holds "3" gives "PlayScene_3".
            m_nextScene = PRE_BATTLESCENE_NAME + level.Instance().getById(value.ToString(),"playscene");
        }
    }

    public static ObscuredInt ChapterNum
    {
        // Rounds levelNum / 5 up: level 10 is chapter 2, level 11 is chapter 3, and level 0 gives
        // 0.
        get
        {
            int page;
            if (levelNum % 5 == 0)
            {
                page = levelNum / 5;
            }
            else
            {
                page = levelNum / 5 + 1;
            }
            return (ObscuredInt)page;
        }

    }

    public static ObscuredInt nextLevelNum
    {
        get
        {
            // The next level is whatever the current level's unlock_1_param column holds, not
            // levelNum + 1.
            return (ObscuredInt)level.Instance().getIntById(m_levelNum.ToString(), "unlock_1_param");
        }
    }

    public static void setNextLevelScene(ObscuredInt id)
    {
        // Unlike the levelNum setter, the id is appended as it is, with no table lookup.
        m_nextScene = PRE_BATTLESCENE_NAME + id;
    }
    /// <summary>
    /// 加载当前进度（未使用）
    /// </summary>
    public static string GetMaxLevelName()
    {
        ObscuredInt maxLevel = SaveManager.Instance.GetMaxLevel();

        return "Level_" + maxLevel;
    }

    /// <summary>
    /// 获取当前关卡名字（未使用）
    /// </summary>
    public static string GetCurrentSelectLevelName()
    {
        string name;
        // Only the infinite mode is told apart; every other value, aliases included, uses the
        // adventure name.
        if (CurModeType == EN_MODETYPE.E_Infinite)
        {
            name = "Endless mode_wave" + GlobalData.InfiniteLevelCount;
        }
        else
        {
            name = "Level_" + GlobalData.levelNum;
        }

        return name;
    }

    /// <summary>
    /// 获取应该显示的关卡名字
    /// </summary>
    public static string GetLevel(int level)
    {
        string difficulty;//难度选项
        ObscuredInt levelTrue;//改变后的关卡数
        ObscuredInt pageTrue;//改变后的章节数
        // Worked example with m_maxLevelCount 100: level 57 is difficult, levelTrue is 7, the page
        // is (56 % 50) / 5 + 1 = 2 and the position is 7 % 5 = 2, giving "Difficult2-2"; level 10
        // gives "Simple2-5".
        pageTrue = (ObscuredInt)getLevelPage(level);

        if (isLevelSimple(level))
        {
            difficulty = "Simple";
            levelTrue = (ObscuredInt)level;
        }
        else
        {
            difficulty = "Difficult";
            // Difficult levels are numbered again from 1 by removing the simple half.
            levelTrue = level - SaveManager.Instance.m_maxLevelCount / 2;
        }
        //计算关卡位置
        ObscuredInt change;
        change = levelTrue % 5;
        // A remainder of 0 means the last slot of a five-level chapter, so it shows as 5, not 0.
        if (change == 0)
        {
            change = 5;
        }

        return difficulty + pageTrue.ToString() + "-" + change;

    }

    /// <summary>
    /// 判断是不是简单关卡
    /// </summary>
    public static bool isLevelSimple(int level)
    {
        //大于总关卡数一半的时候属于困难关
        if (level > SaveManager.Instance.m_maxLevelCount / 2)
        {
            // Integer division rounds the half down, so with 101 levels level 51 is already
            // difficult.
            return false;
        }

        // Exactly half still counts as simple: with 100 levels, 50 is simple and 51 is not.
        return true;
    }

    public static int getLevelPage(int level)
    {
        float page;
        int chapter;
        // Every operand is an int, so this is integer division; the modulus folds difficult levels
        // onto the same pages as simple ones. With m_maxLevelCount below 2 the divisor is 0 and
        // this throws DivideByZeroException.
        page = ((level - 1) % (SaveManager.Instance.m_maxLevelCount / 2)) / 5 + 1;
        chapter = (int)page;

        return chapter;
    }

    /// <summary>
    /// Same formula as ChapterNum but applied to the argument, and it does not fold difficult
    /// levels: level 57 gives page 12.
    /// </summary>
    public static int getLevelPageEx(int levelNum)
    {
        int page;
        if (levelNum % 5 == 0)
        {
            page = levelNum / 5;
        }
        else
        {
            page = levelNum / 5 + 1;
        }
        return page;
    }
    #endregion

    #region 游戏模式相关
    /// <summary>
    /// 当前模式类型
    /// </summary>
    public static EN_MODETYPE CurModeType
    {
        // Read-only; the only writer is SetModeType, so changing the mode always goes through the
        // data refresh there.
        get { return m_curModeType; }
    }

    /// <summary>
    /// 设置模式
    /// </summary>
    public static void SetModeType(EN_MODETYPE modeType)
    {
        m_curModeType = modeType;
        // Called for its side effects on m_nextScene; the returned ModeData is dropped here.
        GetCurModeData();
    }

    /// <summary>
    /// 获得当前模式数据
    /// </summary>
    public static ModeData GetCurModeData()
    {
        ModeData modeData = null;

        switch (m_curModeType)
        {
            case EN_MODETYPE.E_Adventure:
                // Assigning the field back through the property recalculates m_nextScene from the
                // level table for the current level.
                levelNum = m_levelNum;
                // E_Adventure is 0, so adventure data is always read from the first ModeGroup
                // entry.
                modeData = SaveManager.Instance.ModeGroup[(int)m_curModeType];
                break;
            case EN_MODETYPE.E_Infinite:
                //判断无限模式加载的场景
                m_nextScene = string.Format(PRE_BATTLESCENE_NAME + "Base");
                break;
        }

        return modeData;
    }

    public static bool m_isCloseEffect = false;
    public static bool m_isCloseMusic = false;

    #endregion
}
/// <summary>
/// Created eagerly by the static initializer; it keeps no cache, so every call goes back to
/// Resources.Load.
/// </summary>
public class IconManager
{
    public static IconManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    private static IconManager m_instance = new IconManager();

    private Sprite GetSpriteOfDiamond()
    {
        return GetSpriteByImgName("z_zuanshi");
    }
    private Sprite GetSpriteOfGold()
    {
        return GetSpriteByImgName("z_jingbi");
    }
    public Sprite GetSpriteOfItemByItemId(int id)
    {
        // These ids are reserved for currencies and rewards and are checked before the item table,
        // so they never reach the items_pic lookup.
        if (id == 8888) //钻石
        {
            return GetSpriteOfDiamond();
        }
        else if (id == 9999) //金币
        {
            return GetSpriteOfGold();
        }
        else if (id == 7777)//体力
        {
            return GetSpriteByImgName("icon_tl");
        }
        else if (id == 1234)//抽奖
        {
            return GetSpriteByImgName("luckBag");
        }
        string imgName = items.Instance().getById(id.ToString(), "items_pic");
        return GetSpriteByImgName(imgName);
    }
    public Sprite GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType type, int objId)
    {
        // Only objects of type ObjectItem whose items_type is 2 get a quality frame; anything else
        // falls through with -1 to the default frame.
        if (type == GameDefine.EN_ObjectType.ObjectItem && items.Instance().getIntById(objId.ToString(), "items_type") == 2)
        {
            int qualityId = items.Instance().getIntById(objId.ToString(), "items_value");
            return GetSpriteOfColorById(qualityId);
        }
        return GetSpriteOfColorById(-1);
    }
    private Sprite GetSpriteOfColorById(int qualityId)
    {
        // Quality values outside 1 to 3 use the normal frame, the same as 0.
        switch (qualityId)
        {
            case 0:
                return GetSpriteByImgName("contianer_bag_normal");
            case 1:
                return GetSpriteByImgName("contianer_bag_green");
            case 2:
                return GetSpriteByImgName("contianer_bag_blue");
            case 3:
                return GetSpriteByImgName("contianer_bag_perpul");
            default:
                return GetSpriteByImgName("contianer_bag_normal");
        }
    }

    public Sprite GetSpriteByImgName(string name)
    {
        Sprite sp = Resources.Load(name, typeof(Sprite)) as Sprite;

        // A missing sprite is logged and null is still returned, so callers must handle null.
        if (sp == null)
        {
            LogSystem.Logger.LogError("can not load " + name);
        }
        return sp;
    }
}

/// <summary>
/// Reading any Mask field first initializes Layers, because Mask reads these layer indexes.
/// </summary>
public class Layers
{
    public static class Mask
    {
        /// <summary>
        /// Every layer hits except Debris. LayerMask.NameToLayer returns -1 for an undefined name,
        /// and C# masks the shift count, so that case sets bit 31.
        /// </summary>
        public static int BulletBlockers = ~((1 << Layers.Debris));
        public static int PlayerBlockers = ~((1 << Layers.Debris) | (1 << Layers.PlayerCover) | (1 << Layers.Police));

        public static int EnemyBlockers = ~((1 << Layers.Debris) | (1 << Layers.Enemy) | (1 << Layers.Crate));

        /// <summary>
        /// Unlike the blocker masks, this one includes only the Police and People layers.
        /// </summary>
        public static int Players = (1 << Layers.Police) | (1 << Layers.People);
    }

    public static int Default = LayerMask.NameToLayer("Default");
    public static int Enemy = LayerMask.NameToLayer(enemy);
    public static int Police = LayerMask.NameToLayer(police);
    public static int People = LayerMask.NameToLayer(people);
    public static int Debris = LayerMask.NameToLayer(debris);
    public static int Empty = LayerMask.NameToLayer(empty);
    public static int Crate = LayerMask.NameToLayer(crate);
    public static int Sand = LayerMask.NameToLayer(sand);
    public static int Floor = LayerMask.NameToLayer(floor);
    public static int RPG = LayerMask.NameToLayer(rpg);
    public static int PlayerCover = LayerMask.NameToLayer(Cover);

    private const string enemy = "Enemy";
    private const string police = "Police";
    private const string debris = "Debris";
    private const string empty = "Empty";
    private const string crate = "Crate";
    private const string sand = "Sand";
    private const string floor = "Floor";
    private const string rpg = "RPG";
    private const string people = "People";
    private const string Cover = "PlayerCover";
}
public class LevelLockManager
{
    public static int btnId_BigSkill = 6;
    public static int btnId_ReloadSpecialBullet = 8;
    public static int btnId_Medikit = 9;
    public static int btnId_bazooka = 12;

    /// <summary>
    /// Created on the first Instance() call, which also runs InitData once.
    /// </summary>
    protected static LevelLockManager m_Instance = null;

    public static LevelLockManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LevelLockManager();
            m_Instance.InitData();
        }
        return m_Instance;
    }

    void InitData()
    {
    }

    public bool GetInterfaceIsLock(int interfaceType)
    {
        // With the guide switched off, no interface is ever locked.
        if (!FunctionSwitch.m_isGuide)
        {
            return false;
        }
        //界面大于了当前进度的话，锁定失效
        if (interfaceType <= guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "unlock_UI"))
        {
            return false;
        }
        return true;
    }

    public void setReloadSpecialBullet(bool isShow)
    {
        // GameObject.Find only returns active objects, so the button must exist and be active here
        // or GetComponent is called on null.
        GameObject go = GameObject.Find("ReloadSpecialBullet");
        go.GetComponent<SpecialBulletButtonPress>().SetIsVisiable(isShow);
    }

    public void setMedikitButton(bool isShow)
    {
        GameObject go = GameObject.Find("item_3");
        go.GetComponent<AddHpButton>().SetButtonStatus(isShow);
    }

    public void setBazookaButton(bool isShow)
    {
        GameObject go = GameObject.Find("item_1");
        go.GetComponent<ThrowGrenades>().SetButtonStatus(isShow);
    }

    public void unLockUIButton(int startUI)
    {
        // Each number unlocks one control. 8 and 10 use the same component on different objects, 7
        // and 12 to 14 hide a grey overlay by deactivating it, and numbers with no branch, such as
        // 11 or 15, do nothing.
        if (startUI == 1)
        {
            GameObject joyStickGameObject = GameObject.Find("joyStickControl");
            joyStickGameObject.GetComponent<Joystick>().SetButtonStatus(true);
        }
        if (startUI == 2)
        {
            GameObject fireButton = GameObject.Find("fireButton");
            fireButton.GetComponent<FireButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 3)
        {
            GameObject crouchButton = GameObject.Find("crouchButton");
            crouchButton.GetComponent<CrouchButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 4)
        {
            GameObject addBulletButton = GameObject.Find("addBulletButton");
            addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 5)
        {
            GameObject rightDirectionButton = GameObject.Find("rightDirection");
            rightDirectionButton.GetComponent<RightDirectionButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 6)
        {
            GameObject leftDirectionButton = GameObject.Find("leftDirection");
            leftDirectionButton.GetComponent<LeftDirectionButtonPress>().SetButtonStatus(true);

        }
        if (startUI == 7)
        {
            GameObject bigSkillButton = GameObject.Find("itemChooseBoard_4/greyShader");
            bigSkillButton.gameObject.SetActive(false);
        }


        //send button
        if (startUI == 8)
        {
            GameObject go = GameObject.Find("item_2");
            go.GetComponent<ThrowGrenades>().SetButtonStatus(true);
        }
        if (startUI == 9)
        {
            GameObject go = GameObject.Find("item_3");
            go.GetComponent<AddHpButton>().SetButtonStatus(true);
        }
        if (startUI == 10)
        {
            GameObject go = GameObject.Find("item_1");
            go.GetComponent<ThrowGrenades>().SetButtonStatus(true);
        }
        if (startUI == 12)
        {
            GameObject go = GameObject.Find("itemChooseBoard_2/greyShader");
            go.gameObject.SetActive(false);
        }
        if (startUI == 13)
        {
            GameObject go = GameObject.Find("itemChooseBoard_3/greyShader");
            go.gameObject.SetActive(false);
        }
        if (startUI == 14)
        {
            GameObject go = GameObject.Find("itemChooseBoard_1/greyShader");
            go.gameObject.SetActive(false);
        }
        if (startUI == 16)
        {
            // The item is added before the events are sent, so listeners refreshing the skill
            // display see the new count.
            ItemManager.instance.AddItem(901, 1);
            vp_GlobalEvent.Send(EventName.PLAYSKILLUPDATE);
            vp_GlobalEvent.Send(EventName.SHOW_BIG_SKILL);
        }
        if (startUI == 17)
        {
            // The player's data is fetched through a returning event, and one of the current
            // weapon's bullet items is granted before the reload button is shown.
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            ItemManager.instance.AddItem((int)playerData.WeaponData.BulletItem.item_ID, 1);
            Instance().setReloadSpecialBullet(true);
            vp_GlobalEvent.Send(EventName.UPDATESPECIALBULLET);
        }
    }
}
public class NetTimeManager
{
    /// <summary>
    /// Left at default(DateTime) until a GetNetTime request succeeds, and overwritten by every
    /// successful request.
    /// </summary>
    public DateTime m_netTime;

    public static NetTimeManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    private static NetTimeManager m_instance = new NetTimeManager();
}
/// <summary>
/// 暂停游戏计数
/// </summary>
public class PauseGameManager
{
    protected static PauseGameManager m_Instance;
    /// <summary>
    /// Counts pauses that are still open; time stays frozen while it is above zero.
    /// </summary>
    private int m_PauseCount;
    public static PauseGameManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new PauseGameManager();
        }
        return m_Instance;
    }
    /// <summary>
    /// 外部程序暂停游戏计数
    /// </summary>
    public void PauseGame()
    {
        m_PauseCount += 1;
        if (m_PauseCount > 0)
        {
            // Any positive count freezes Unity time; a second pause leaves the scale at 0.
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// 外部程序继续游戏计数
    /// </summary>
    public void ResumeGame()
    {
        // Nested pauses need as many resumes: after two pauses the first resume leaves time
        // frozen. Extra resumes push the count below 0, and it is reset to 0 so a later single
        // pause still freezes.
        m_PauseCount -= 1;
        if (m_PauseCount <= 0)
        {
            Time.timeScale = 1;
            if (m_PauseCount < 0)
            {
                m_PauseCount = 0;
            }
        }
    }
}
/// <summary>
/// A plain pair of an item id and a quantity, with no checks on either value.
/// </summary>
public class SGood
{
    public int m_id;
    public int m_count;
}
