/*
 * Shows the results board after a level is cleared, then grants that level's rewards and saves its
 * progress. Start finds the UI nodes and reads the level's three objectives. It works out which
 * objectives were met, fills in the reward labels and the drop list, and saves the level status,
 * stars and unlocks. Timers then chain the reveal: the title, then each completed objective node
 * and its star effect 0.35 seconds apart, then the experience bar. The bar fills in 0.8-second
 * segments in FixedUpdate, one level per segment. At 4.5 seconds LevelEnd adds gold, diamonds and
 * dropped items with any VIP bonus, and turns on the buttons.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SucessBoardManager : MonoBehaviour
{
    private GameObject m_awardOneNode;
    private GameObject m_awardTwoNode;
    private GameObject m_awardThreeNode;
    private Image m_awardOne;
    private Image m_awardTwo;
    private Image m_awardThree;

    private Image m_expProgress;    //等级经验进度条

    private Text m_awardTextOne;     //成就文本
    private Text m_awardTextTwo;
    private Text m_awardTextThree;

    private Text m_expValue;        //奖励value
    private Text m_coinValue;
    private Text m_diamondValue;

    private Transform m_expValuePercent;
    private Transform m_coinValuePercent;
    private Transform m_diamondValuePercent;

    private Text m_expVipValue;     //vip奖励value
    private Text m_coinVipValue;
    private Text m_diamondVipValue;

    private Text m_levelValue;      //等级

    /// <summary>
    /// Type and threshold of each of the level's three objectives, read in Start from the level
    /// table's obj_N_type and obj_N_param columns and tested in showMission.
    /// </summary>
    private ObscuredInt m_awardOneType;
    private ObscuredInt m_awardTwoType;
    private ObscuredInt m_awardThreeType;

    private float m_awardOneValue;
    private float m_awardTwoValue;
    private float m_awardThreeValue;

    private Button m_returnChoose;
    private Button m_nextLevel;

    /// <summary>
    /// Number of completed objectives. It is also how many leading entries of m_missionArray are
    /// valid, and the star count that LockLevel saves.
    /// </summary>
    private int m_finishMissionCount = 0;
    private bool m_isStartLv = false;
    /// <summary>
    /// 1-based cursors into m_missionArray for the node reveal chain and the star effect chain.
    /// Each one advances until it reaches m_finishMissionCount.
    /// </summary>
    private ObscuredInt m_missionCount = 1;
    private ObscuredInt m_missionEffectCount = 1;
    /// <summary>
    /// Seconds spent in the current bar segment; FixedUpdate divides it by 0.8, so each segment
    /// takes 0.8 seconds and this is reset to zero before the next.
    /// </summary>
    private ObscuredFloat m_lvPercentTime = 0.0f;
    /// <summary>
    /// Start fraction of the current bar segment, in the range 0 to 1.
    /// </summary>
    private ObscuredFloat m_curExpPercent;
    /// <summary>
    /// End fraction of the current bar segment; 1.0 means the segment fills the bar and the player
    /// gains a level.
    /// </summary>
    private ObscuredFloat m_wiiExpPercent;
    private int m_playerLevel;
    private bool m_levelUp = false;
    /// <summary>
    /// Numbers (1 to 3) of the completed objectives, packed at the front in order; for example
    /// objectives 1 and 3 done gives [1, 3, 0] with m_finishMissionCount 2.
    /// </summary>
    private int[] m_missionArray;
    /// <summary>
    /// Experience still to be put into the bar after the current segment; ProgressExp uses it up
    /// one level at a time.
    /// </summary>
    private ObscuredFloat m_extraExp = 0.0f;
    private Transform m_success_ScrollZ;

    // Use this for initialization
    void Start()
    {
        m_missionArray = new int[3];
        m_awardOneNode = transform.Find("awardInfo_1").gameObject;
        m_awardTwoNode = transform.Find("awardInfo_2").gameObject;
        m_awardThreeNode = transform.Find("awardInfo_3").gameObject;

        m_awardOne = m_awardOneNode.transform.Find("award_1").gameObject.GetComponent<Image>();
        m_awardTwo = m_awardTwoNode.transform.Find("award_2").gameObject.GetComponent<Image>();
        m_awardThree = m_awardThreeNode.transform.Find("award_3").gameObject.GetComponent<Image>();

        m_expProgress = transform.Find("prgressUnderboard/currentProgress").GetComponent<Image>();

        m_awardTextOne = m_awardOne.transform.Find("award_text_1").gameObject.GetComponent<Text>();
        m_awardTextTwo = m_awardTwo.transform.Find("award_text_2").gameObject.GetComponent<Text>();
        m_awardTextThree = m_awardThree.transform.Find("award_text_3").gameObject.GetComponent<Text>();

        m_expValue = transform.Find("expImg/expCount").GetComponent<Text>();
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();

        m_expValuePercent = transform.Find("expImg/expPercent");
        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");

        m_expVipValue = m_expValuePercent.Find("vipValue").GetComponent<Text>();
        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();

        m_levelValue = transform.Find("lvBG/lvNumber").GetComponent<Text>();

        m_returnChoose = transform.Find("exitButtonFirst").GetComponent<Button>();
        m_nextLevel = transform.Find("nextLevel").GetComponent<Button>();

        // All level table lookups use the current level number as a string key.
        m_awardOneType = level.Instance().getIntById(((int)GlobalData.levelNum).ToString(), "obj_1_type");
        m_awardTwoType = level.Instance().getIntById(((int)GlobalData.levelNum).ToString(), "obj_2_type");
        m_awardThreeType = level.Instance().getIntById(((int)GlobalData.levelNum).ToString(), "obj_3_type");

        m_awardOneValue = level.Instance().getFloatById(((int)GlobalData.levelNum).ToString(), "obj_1_param");
        m_awardTwoValue = level.Instance().getFloatById(((int)GlobalData.levelNum).ToString(), "obj_2_param");
        m_awardThreeValue = level.Instance().getFloatById(((int)GlobalData.levelNum).ToString(), "obj_3_param");

        // Starting fill fraction of the bar, for example 30 of 120 experience gives 0.25.
        m_curExpPercent = (PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP /
            (float)PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP);

        m_expProgress.fillAmount = m_curExpPercent;
        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        // showMission must run before showSucessBoard and LockLevel, because both read the
        // m_finishMissionCount and m_missionArray it fills.
        refreshLevel();
        showMission();
        showMoney();
        showSucessBoard();
        LockLevel();

        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", GetComponent<AudioSource>(), 0);
        vp_GlobalEvent.Send(EventName.NEXT_LEVEL);
    }

    void showSucessBoard()
    {
        ShowDropItem();
        // Timeline from Start: at 0.5 s the title, which then starts the objective reveals; at 4.5
        // s the rewards are granted and the buttons enabled.
        TimerUtil.In(0.5f, showTitleEffect);
        TimerUtil.In(4.5f, LevelEnd);
    }

    void showTitleEffect()
    {
        gameObject.transform.Find("Amin").gameObject.SetActive(true);
        // The node reveal starts 0.5 s after the title and the star effects 1.0 s after it, so
        // each star appears after its node.
        TimerUtil.In(0.5f, showMissionEffect);
        TimerUtil.In(1.0f, showMissionParticleEffect);
    }

    void showMissionParticleEffect()
    {
        // The cursor is 1-based, hence the minus one. The star effect is enabled only if a node
        // with that objective number exists.
        string strAwardNodeName = "awardNode_" + m_missionArray[m_missionEffectCount - 1];
        if (transform.Find(strAwardNodeName))
        {
            string strObjName = "awardNode_" + m_missionArray[m_missionEffectCount - 1] + "/award_"
                + m_missionArray[m_missionEffectCount - 1] + "/uief_xingxing_award";
            transform.Find(strObjName).gameObject.SetActive(true);
        }

        // Schedules itself every 0.35 s until the cursor has visited every completed objective.
        if (m_missionEffectCount < m_finishMissionCount)
        {
            m_missionEffectCount++;
            TimerUtil.In(0.35f, showMissionParticleEffect);
        }
    }

    void showMissionEffect()
    {
        //播放音效
        AudioMusicManager.PlayEffectByID("UI_score");
        // Reveals the node for the objective under the cursor, then reschedules itself every 0.35
        // s until all completed ones are shown.
        Transform obj = transform.Find("awardNode_" + m_missionArray[m_missionCount - 1]);
        if (obj)
            obj.gameObject.SetActive(true);

        if (m_missionCount < m_finishMissionCount)
        {
            m_missionCount++;
            TimerUtil.In(0.35f, showMissionEffect);
            return;
        }

        // The experience animation starts 0.7 s after the last reveal, and only for players below
        // level 40; otherwise the bar keeps its starting fill.
        if (PlayerDataManager.GetInstance().GetPlayerLevel() < 40f)
        {
            TimerUtil.In(0.7f, showProgressEffect);
        }
    }


    void showProgressEffect()
    {
        // Experience reward is the level's award field 2 scaled by the VIP bonus, for example 200
        // * (1 + 0.25) = 250, before GetExpCount converts it.
        float expValue = MissionInfo.GetMissonAward((int)GlobalData.levelNum, 2) * (1.0f + VipManage.GetInstance().GetExpAdd());
        m_extraExp = GlobalData.GetExpCount(expValue);
        ProgressExp();
    }

    //进度条经验叠加
    void ProgressExp()
    {
        HeroData heroData = PlayerDataManager.GetInstance().m_playerData;
        // Re-reads the hero data each call, so after a level-up the next segment starts from
        // whatever AddExp left there.
        m_curExpPercent = heroData.hero_cur_EXP / (float)heroData.hero_MaxEXP;
        float left = heroData.hero_MaxEXP - heroData.hero_cur_EXP;
        // Example: 80 of 100 with 50 extra gives left = 20. That is not enough, so the segment
        // goes 0.8 to 1.0, AddExp(20) is applied and 30 extra remains for the next segment.
        if (m_extraExp < left)
        {
            PlayerDataManager.GetInstance().AddExp(m_extraExp);
            // The whole remainder fits in this level, so the bar stops partway; for example 80 of
            // 100 plus 10 ends at 0.9.
            m_wiiExpPercent = m_curExpPercent + (m_extraExp / (float)heroData.hero_MaxEXP);
            m_extraExp = 0;
        }
        else
        {
            m_wiiExpPercent = 1.0f;
            // Going from 39 sets level 40 directly and drops the remaining experience instead of
            // calling AddExp.
            if (PlayerDataManager.GetInstance().GetPlayerLevel() == 39f)
            {
                PlayerDataManager.GetInstance().m_playerData.hero_cur_level = 40;
                m_extraExp = 0.0f;
            }
            else
            {
                PlayerDataManager.GetInstance().AddExp(left);
                m_extraExp -= left;
            }
        }

        // Hands the segment to FixedUpdate, which animates it and calls ProgressExp again if the
        // bar filled.
        m_isStartLv = true;
    }

    void FixedUpdate()
    {
        if (m_isStartLv)
        {
            m_lvPercentTime += Time.deltaTime;
            // Mathf.Lerp clamps its third argument to 1, so the fill stops exactly at the target
            // once 0.8 s have passed.
            m_expProgress.fillAmount = Mathf.Lerp(m_curExpPercent, m_wiiExpPercent, m_lvPercentTime / 0.8f);

            if (m_expProgress.fillAmount >= m_wiiExpPercent && m_curExpPercent != m_wiiExpPercent)
            {
                m_isStartLv = false;
                // A full bar counts as a level-up: the label goes up by one, the timer resets and
                // the next segment is prepared at once.
                if (m_wiiExpPercent == 1.0f)
                {
                    m_playerLevel++;
                    m_levelValue.text = m_playerLevel.ToString();
                    m_lvPercentTime = 0.0f;
                    ProgressExp();

                    // The level-up popup is shown once, after the last segment has used up the
                    // extra experience.
                    if (m_levelUp == false && m_extraExp == 0)
                    {
                        m_levelUp = true;
                        playerLevel();
                    }
                }
            }
        }
    }

    void playerLevel()
    {
        // In FixedUpdate m_levelUp is set just before this call, so from there it always takes the
        // popup branch.
        if (m_levelUp == true)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp, false);
        }
        else
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 53);
        }
    }

    void LevelEnd()
    {
        //金币叠加vip奖励
        float value = MissionInfo.GetMissonAward((int)GlobalData.levelNum, 1) * (1.0f + VipManage.GetInstance().GetGoldAdd());

        //钻石叠加vip奖励
        ObscuredInt diamondValue = (int)(DropItemDataManger.Instance.GetDropItemNumByType(
            DropItemDataManger.EN_DropItemType.e_diamond) * (ObscuredFloat)(1.0f + VipManage.GetInstance().GetDiamondAdd()));

        GameDefine.ObjectInfo objectInfo;

        objectInfo = new GameDefine.ObjectInfo();
        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectGold;
        // Gold, diamonds and regular items all pass through GlobalData.GetDropCount before being
        // added.
        objectInfo.objectNum = GlobalData.GetDropCount((int)value);
        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);

        objectInfo = new GameDefine.ObjectInfo();
        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        objectInfo.objectNum = GlobalData.GetDropCount((int)diamondValue);
        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);

        Dictionary<int, DropItem> dropItemDict = DropItemDataManger.Instance.GetItems();
        foreach (int itemId in dropItemDict.Keys)
        {
            DropItem dropItem = dropItemDict[itemId];
            // Item id 1234 is the lucky bag: it goes to LuckBagManager and is saved there, not
            // added as an inventory object.
            if (itemId == 1234)
            {
                //幸运袋特殊处理
                LuckBagManager.AddNumber(dropItem.itemCount);
                SaveManager.Instance.saveLuckBag();
                continue;
            }
            objectInfo = new GameDefine.ObjectInfo();
            objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objectInfo.objectNum = GlobalData.GetDropCount(dropItem.itemCount);
            objectInfo.objectId = itemId;
            AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);
        }

        // Buttons become usable only after all rewards have been added.
        EnableButton();
    }

    void EnableButton()
    {
        m_returnChoose.interactable = true;
        m_nextLevel.interactable = true;
        vp_GlobalEvent.Send(EventName.SENDPOP);
    }

    void showMoney()
    {
        // Labels show the base amounts without VIP; when VIP is bought, the bonus shows separately
        // as a percentage.
        m_expValue.text = GlobalData.GetExpCount(MissionInfo.GetMissonAward((int)GlobalData.levelNum, 2)).ToString();
        m_coinValue.text = GlobalData.GetDropCount((int)MissionInfo.GetMissonAward((int)GlobalData.levelNum, 1)).ToString();
        m_diamondValue.text = (GlobalData.GetDropCount(DropItemDataManger.Instance.GetDropItemNumByType
            (DropItemDataManger.EN_DropItemType.e_diamond))).ToString();

        if (VipManage.GetInstance().GetIsBuyVip())
        {
            // Bonuses are fractions, so 0.2 is shown as "+20%".
            m_expVipValue.text = "+" + (VipManage.GetInstance().GetExpAdd() * 100) + "%";
            m_coinVipValue.text = "+" + (VipManage.GetInstance().GetGoldAdd() * 100) + "%";
            m_diamondVipValue.text = "+" + (VipManage.GetInstance().GetDiamondAdd() * 100) + "%";
        }
        else
        {
            // Without VIP the percentage nodes are hidden entirely.
            m_expValuePercent.gameObject.SetActive(false);
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
        }
    }


    void showMission()
    {
        if (MissionInfo.isFinishMission((int)m_awardOneType, m_awardOneValue) == true)
        {
            // Each objective met writes its number into the next free slot, so completed
            // objectives stay packed in order 1, 2, 3.
            m_missionArray[m_finishMissionCount] = 1;
            m_finishMissionCount += 1;
        }

        if (MissionInfo.isFinishMission((int)m_awardTwoType, m_awardTwoValue) == true)
        {
            m_missionArray[m_finishMissionCount] = 2;
            m_finishMissionCount += 1;
        }

        if (MissionInfo.isFinishMission((int)m_awardThreeType, m_awardThreeValue) == true)
        {
            m_missionArray[m_finishMissionCount] = 3;
            m_finishMissionCount += 1;
        }

        // All three objective descriptions are shown, whether or not they were completed.
        m_awardTextOne.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 1);
        m_awardTextTwo.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 2);
        m_awardTextThree.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 3);

    }

    void ShowDropItem()
    {
        Dictionary<int, DropItem> dropItemDict = DropItemDataManger.Instance.GetItems();
        foreach (int key in dropItemDict.Keys)
        {
            // One row from the SucDropItem prefab per dropped item, added to the scroll content.
            GameObject obj = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            obj.transform.SetParent(m_success_ScrollZ);
            obj.transform.localScale = Vector3.one;
            Sprite iconSp = IconManager.Instance.GetSpriteOfItemByItemId(key);
            obj.transform.Find("icon").GetComponent<Image>().sprite = iconSp;
            Sprite iconBgSp = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, key);
            obj.transform.Find("iconbg").GetComponent<Image>().sprite = iconBgSp;
            Text nameText = obj.transform.Find("name").GetComponent<Text>();

            // Item id 1234 has no entry in the items table, so its name is set in code.
            if (key == 1234)
            {
                nameText.text = "Lucky Bag";
            }
            else
            {
                string name = items.Instance().getById(key.ToString(), "items_name");
                nameText.text = name;
            }
            int num = GlobalData.GetDropCount(dropItemDict[key].itemCount);
            obj.transform.Find("num").GetComponent<Text>().text = num.ToString();
        }
        // Each row is 100 units wide, so for example 4 items make the content 400 by 120.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(dropItemDict.Count * 100, 120);
    }

    void refreshLevel()
    {
        m_playerLevel = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        m_levelValue.text = m_playerLevel.ToString();
    }

    void LockLevel()
    {
        // First clear: status 1 becomes 2, and the progress marker is saved on one of two tracks.
        // Levels up to 20 go in m_level_no_s; later ones go in m_level_no_d minus 20, so level 23
        // stores 3.
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(GlobalData.levelNum) == 1)
        {
            SaveManager.Instance.saveLevelStatus(GlobalData.levelNum, 2);
            if (GlobalData.levelNum <= 20)
            {
                PlayerDataManager.GetInstance().P_gameData.m_level_no_s = GlobalData.levelNum;
            }
            else
            {
                PlayerDataManager.GetInstance().P_gameData.m_level_no_d = GlobalData.levelNum - 20;
            }
        }

        // Stars are saved only when the new count is at least the stored one, so a worse replay
        // never lowers them.
        if (SaveManager.Instance.loadLevelStarForLevel(GlobalData.levelNum) <= (int)m_finishMissionCount)
        {
            SaveManager.Instance.saveLevelStar(GlobalData.levelNum, m_finishMissionCount);
        }

        // Each of the three unlock slots whose type is 1 names a level in its param; that level
        // moves from status 0 to 1, and one already unlocked or cleared is left as it is.
        for (int index = 1; index <= 3; ++index)
        {
            if (level.Instance().getIntById(((int)GlobalData.levelNum).ToString(), "unlock_" + index + "_type") == 1)
            {
                int param = level.Instance().getIntById(((int)GlobalData.levelNum).ToString(), "unlock_" + index + "_param");
                if ((int)SaveManager.Instance.loadLevelStatusForLevel(param) == 0)
                {
                    SaveManager.Instance.saveLevelStatus(param, 1);
                }
            }
        }
    }

    public void ExitButton()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 14);
    }

    public void nextLevelButton()
    {

    }
}
