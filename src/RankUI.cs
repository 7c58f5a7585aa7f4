/*
 * Builds and refreshes the endless-mode leaderboard screen from RankManager data, and hosts two
 * reward popups and a power-stage list. Awake finds every widget by path, hides the templates and
 * popups, then clones one row per rival plus a final row for the player, and one item per power
 * stage. OnEnable picks which battle buttons to show, redraws through UpdateUI and wires button
 * listeners that OnDisable removes. Row and stage items call back into ShowPopAward and
 * ShowPowerAward through their m_parentUI reference; the matching get buttons grant the stored
 * awards and broadcast PLAYERDATACHANGE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜UI
/// </summary>
public class RankUI : MonoBehaviour {

    /// <summary>
    /// 自身的transform
    /// </summary>
    Transform m_trans;
    /// <summary>
    /// 最高分数
    /// </summary>
    Text m_highestScoreText;

    /// <summary>
    /// 玩家昵称
    /// </summary>
    Text m_playerNickNameText;

    /// <summary>
    /// 随机名字按钮
    /// </summary>
    Button m_randomNameButton;

    /// <summary>
    /// 滚动列表
    /// </summary>
    VerticalLayoutGroup m_verticalGrid;

    /// <summary>
    /// 滚动列表里的滚动项
    /// </summary>
    RankItem m_rankItem;

    /// <summary>
    /// 滚动列表里的滚动项集合
    /// </summary>
    List<RankItem> m_rankList;

    /// <summary>
    /// 排行榜数据集合
    /// </summary>
    List<RankData> m_rankDataList;

    /// <summary>
    /// 弹出的奖励层
    /// </summary>
    GameObject m_popAward;

    /// <summary>
    /// 每日奖励列表
    /// </summary>
    HorizontalLayoutGroup m_popAwardGrid;

    /// <summary>
    /// 每日奖励列表的每项
    /// </summary>
    AwardItem m_awardItem;

    /// <summary>
    /// 领取今日奖励的关闭按钮
    /// </summary>
    Button m_awardCloseButton;

    /// <summary>
    /// 领取今日奖励按钮
    /// </summary>
    Button m_awardGetButton;

    /// <summary>
    /// 奖励标题
    /// </summary>
    Text m_titleText;

    /// <summary>
    /// 当前弹出奖励层的奖励内容
    /// </summary>
    GameDefine.ObjectInfo[] m_curPopAwards;

    /// <summary>
    /// 武器图标
    /// </summary>
    GameObject m_weaponShowGo;

    /// <summary>
    /// 武器图标
    /// </summary>
    Image m_weaponIcon;

    /// <summary>
    /// 武器名称
    /// </summary>
    Text m_weaponName;
    /// <summary>
    /// 能量阶段层
    /// </summary>
    GameObject m_powerStage;

    /// <summary>
    /// 能量阶段集合
    /// </summary>
    List<PowerStageItem> powerStageList;

    /// <summary>
    /// 能量阶段单项
    /// </summary>
    PowerStageItem m_powerStageItem;

    /// <summary>
    /// 能量阶段滚动列表
    /// </summary>
    GridLayoutGroup m_powerStageGrid;
    /// <summary>
    /// 能量阶段按钮
    /// </summary>
    Button m_powerStageButton;
    /// <summary>
    /// 关闭能量阶段按钮
    /// </summary>
    Button m_closePowerStageButton;

    /// <summary>
    /// 领取能量阶段奖励层
    /// </summary>
    GameObject m_getPowerAwardGo;

    /// <summary>
    /// 当前弹出的能量阶段奖励内容
    /// </summary>
    GameDefine.ObjectInfo[] m_curPowerAwards;
    /// <summary>
    /// 能量阶段的奖品更
    /// </summary>
    HorizontalLayoutGroup m_powerAwardGrid;
    /// <summary>
    /// 能量阶段奖品项
    /// </summary>
    AwardItem m_powerAwardItem;
    /// <summary>
    /// 能量阶段的领取按钮
    /// </summary>
    Button m_closePowerAward;

    /// <summary>
    /// 战斗按钮
    /// </summary>
    Button m_battleButton;
    /// <summary>
    /// 继续战斗按钮
    /// </summary>
    Button m_continuButton;
    /// <summary>
    /// 第一次进入关卡按钮
    /// </summary>
    Button m_firstBattleButton;

    /// <summary>
    /// 当前奖励对应的UI排名
    /// </summary>
    int m_uiRank;

    /// <summary>
    /// Every path is resolved once here; a renamed or moved child makes Find return null and the
    /// following call throw. Rows are created here so both lists exist before OnEnable calls
    /// UpdateUI, since Unity runs Awake first.
    /// </summary>
    void Awake() {
        m_trans = transform;
        m_highestScoreText = m_trans.Find("root/highestScore/scoreText").GetComponent<Text>();
        m_playerNickNameText = m_trans.Find("root/name/nameText").GetComponent<Text>();
        m_randomNameButton = m_trans.Find("root/name/randomButton").GetComponent<Button>();
        m_verticalGrid = m_trans.Find("root/notice/grid").GetComponent<VerticalLayoutGroup>();
        m_rankItem = m_verticalGrid.transform.Find("rankItem").GetComponent<RankItem>();
        // The template row stays inactive and is only cloned, so it never appears as a ranked
        // entry.
        m_rankItem.gameObject.SetActive(false);
        m_popAward = m_trans.Find("root/popAward").gameObject;
        m_popAwardGrid = m_popAward.transform.Find("AwardPanel").GetComponent<HorizontalLayoutGroup>();
        m_awardItem = m_popAward.transform.Find("awardItem").GetComponent<AwardItem>();
        m_awardItem.gameObject.SetActive(false);
        m_awardCloseButton = m_popAward.transform.Find("closeButton").GetComponent<Button>();
        m_titleText = m_popAward.transform.Find("Title").GetComponent<Text>();
        m_awardGetButton = m_popAward.transform.Find("getButton").GetComponent<Button>();
        m_weaponShowGo = m_trans.Find("root/popAward/Weapon").gameObject;
        m_weaponIcon = m_trans.Find("root/popAward/Weapon/Icon").GetComponent<Image>();
        m_weaponName = m_trans.Find("root/popAward/Weapon/Name").GetComponent<Text>();
        m_popAward.SetActive(false);
        // The power stage panel, its template item and the get-power-award popup are found the
        // same way; the popup is hidden here and the stage panel at the end of
        // CreatePowerStageItem.
        m_powerStage = m_trans.Find("root/powerStage").gameObject;
        m_powerStageGrid = m_trans.Find("root/powerStage/scrollrect/grid").GetComponent<GridLayoutGroup>();
        m_powerStageItem = m_trans.Find("root/powerStage/scrollrect/grid/powerStageItem").GetComponent<PowerStageItem>();
        m_powerStageButton = m_trans.Find("root/powerStageButton").GetComponent<Button>();
        m_closePowerStageButton = m_trans.Find("root/powerStage/closeButton").GetComponent<Button>();
        m_battleButton = m_trans.Find("root/notice/battleButton").GetComponent<Button>();
        m_continuButton = m_trans.Find("root/notice/continueButton").GetComponent<Button>();
        m_firstBattleButton = m_trans.Find("root/notice/firstBattleButton").GetComponent<Button>();
        m_getPowerAwardGo = m_trans.Find("root/getPowerAward").gameObject;
        m_powerAwardGrid = m_trans.Find("root/getPowerAward/AwardPanel").GetComponent<HorizontalLayoutGroup>();
        m_closePowerAward = m_trans.Find("root/getPowerAward/closeButton").GetComponent<Button>();
        m_powerAwardItem = m_trans.Find("root/getPowerAward/awardItem").GetComponent<AwardItem>();
        m_powerAwardItem.gameObject.SetActive(false);
        m_getPowerAwardGo.SetActive(false);
        CreateRankItem();
        CreatePowerStageItem();
    }

    void OnEnable() {
        // A max endless level of 0 shows only the first-battle button; otherwise continue and
        // battle appear. First-battle and battle both route to GotoBattle.
        if (SaveManager.Instance.GetMaxInfinite() == 0) {
            m_firstBattleButton.gameObject.SetActive(true);
            m_continuButton.gameObject.SetActive(false);
            m_battleButton.gameObject.SetActive(false);
        } else {
            m_firstBattleButton.gameObject.SetActive(false);
            m_continuButton.gameObject.SetActive(true);
            m_battleButton.gameObject.SetActive(true);
        }
        UpdateUI();
        // Listeners are added on every enable and cleared with RemoveAllListeners on disable, so
        // re-enabling does not stack duplicate handlers.
        m_randomNameButton.onClick.AddListener(RandomName);
        m_awardCloseButton.onClick.AddListener(ClosePopAward);
        m_awardGetButton.onClick.AddListener(GetPopAward);
        m_powerStageButton.onClick.AddListener(ShowPowerStage);
        m_closePowerStageButton.onClick.AddListener(ClosePowerStage);
        m_battleButton.onClick.AddListener(GotoBattle);
        m_continuButton.onClick.AddListener(ContinuBattle);
        m_firstBattleButton.onClick.AddListener(GotoBattle);
        m_closePowerAward.onClick.AddListener(GetPowerAward);
        // The back event is registered with this transform as its target.
        vp_TargetEvent.Register(m_trans, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnDisable() {
        m_randomNameButton.onClick.RemoveAllListeners();
        m_awardCloseButton.onClick.RemoveAllListeners();
        m_awardGetButton.onClick.RemoveAllListeners();
        m_powerStageButton.onClick.RemoveAllListeners();
        m_closePowerStageButton.onClick.RemoveAllListeners();
        m_battleButton.onClick.RemoveAllListeners();
        m_continuButton.onClick.RemoveAllListeners();
        m_firstBattleButton.onClick.RemoveAllListeners();
        m_closePowerAward.onClick.RemoveAllListeners();
        vp_TargetEvent.Unregister(m_trans, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnBackMain() {
        MainFunc.back();
    }

    /// <summary>
    /// 随机玩家名字
    /// </summary>
    void RandomName() {
        AudioMusicManager.PlayEffectByID("UI_button");
        // RankManager changes the stored name, then UpdateUI redraws it along with the table.
        RankManager.Instance.RandomPlayerName();
        UpdateUI();
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    void UpdateUI() {
        m_highestScoreText.text = string.Format("{0}", RankManager.Instance.PlayerRankData.m_recodeScore);
        m_playerNickNameText.text = RankManager.Instance.PlayerRankData.m_nikeName;
        // Sorts by week score, highest first. Equal scores compare as 0, and List.Sort does not
        // keep their previous order.
        m_rankDataList.Sort(delegate(RankData left, RankData right) {
            if (left.m_weekScore < right.m_weekScore)
                return 1;
            if (left.m_weekScore > right.m_weekScore)
                return -1;
            return 0;
        });
        int cout = m_rankDataList.Count;
        // m_rankList keeps its rows in creation order while the data list is re-sorted, so row i
        // is redrawn with whatever entry now sits at index i and shown as rank i+1. Both lists
        // have the same count because CreateRankItem fills them together.
        for (int i = 0; i < cout; i++) {
            // The player's entry is found by reference. When its stored m_rank is at most count-1,
            // the award uses its sorted position; otherwise the award id comes from GetCsvID on
            // its week score. With 10 rows and m_rank 4, a player sorted to index 2 refreshes
            // award 3.
            if (m_rankDataList[i] == RankManager.Instance.PlayerRankData) {
                if (m_rankDataList[i].m_rank <= cout - 1) {
                    RankManager.Instance.RefreshRankAward(i + 1);
                } else {
                    int csvID = RankManager.Instance.GetCsvID(m_rankDataList[i].m_weekScore);
                    RankManager.Instance.RefreshRankAward(csvID);
                }
            }
            m_rankList[i].UpdateUI(m_rankDataList[i], i + 1);
        }
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    void GotoBattle() {
        // Starting fresh resets the endless level counter to 0.
        GlobalData.InfiniteLevelCount = 0;
        DoBattle();
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    void ContinuBattle() {
        int maxLevel = SaveManager.Instance.GetMaxInfinite();
        // Integer division rounds the max level down to a multiple of 10: 37 becomes 30 and 9
        // becomes 0. Mathf.Max keeps the result from going below 0.
        GlobalData.InfiniteLevelCount = Mathf.Max(0, maxLevel / 10 * 10);
        DoBattle();
    }

    /// <summary>
    /// 进入游戏逻辑部分
    /// </summary>
    void DoBattle() {
        AudioMusicManager.PlayEffectByID("UI_button");
        // The mode type and the join statistic are set before the loading scene starts.
        GlobalData.SetModeType(EN_MODETYPE.E_Infinite);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.joinEndless, 1);
        Application.LoadLevel("loading");
    }

    /// <summary>
    /// 创建排行item
    /// </summary>
    void CreateRankItem() {
        m_rankList = new List<RankItem>();
        m_rankDataList = new List<RankData>();
        // One row per rival entry, parented to the vertical grid with local position, rotation and
        // scale reset, and given this UI as m_parentUI for its callbacks.
        for (int i = 0; i < RankManager.Instance.EnemyRankDatas.Length; i++) {
            GameObject rankGo = GameObject.Instantiate(m_rankItem.gameObject) as GameObject;
            rankGo.SetActive(true);
            RankItem rankItem = rankGo.GetComponent<RankItem>();
            rankGo.transform.SetParent(m_verticalGrid.transform);
            rankGo.transform.localPosition = Vector3.zero;
            rankGo.transform.localEulerAngles = Vector3.zero;
            rankGo.transform.localScale = Vector3.one;
            rankItem.UpdateUI(RankManager.Instance.EnemyRankDatas[i], i + 1);
            rankItem.m_parentUI = this;
            m_rankList.Add(rankItem);
            m_rankDataList.Add(RankManager.Instance.EnemyRankDatas[i]);
        }
        // The player's row is always appended last and first shows rank rivals+1; UpdateUI later
        // moves its data to its sorted place.
        GameObject rankPlayerGo = GameObject.Instantiate(m_rankItem.gameObject) as GameObject;
        RankItem rankPlayerItem = rankPlayerGo.GetComponent<RankItem>();
        rankPlayerGo.SetActive(true);
        rankPlayerGo.transform.SetParent(m_verticalGrid.transform);
        rankPlayerGo.transform.localPosition = Vector3.zero;
        rankPlayerGo.transform.localEulerAngles = Vector3.zero;
        rankPlayerGo.transform.localScale = Vector3.one;
        rankPlayerItem.UpdateUI(RankManager.Instance.PlayerRankData, RankManager.Instance.EnemyRankDatas.Length + 1);
        rankPlayerItem.m_parentUI = this;
        m_rankList.Add(rankPlayerItem);
        m_rankDataList.Add(RankManager.Instance.PlayerRankData);
    }

    /// <summary>
    /// 显示弹出奖励奖励
    /// </summary>
    /// <param name="rewardID">奖励ID</param>
    /// <param name="state">领取状态</param>
    public void ShowPopAward(int rewardID, EN_AWARDSTATE state, RankData data, int uiRank, string rankText) {
        m_popAward.gameObject.SetActive(true);
        // Reuses the award items already under the grid, inactive ones included, so items hidden
        // by an earlier call are found again. The template sits outside the grid and is not
        // counted.
        List<AwardItem> items = m_popAwardGrid.transform.GetComponentsInChildren<AwardItem>(true).ToList();
        int count = items.Count;
        // Kept for GetPopAward, which reports this rank to RankManager when the award is claimed.
        m_uiRank = uiRank;
        m_curPopAwards = RankManager.Instance.GetReward(rewardID);
        m_titleText.text = string.Format("排名{0}奖励", rankText);
        // The item list is resized to the award count. With 2 existing items and 5 awards, 3
        // template clones are added. With 5 items and 2 awards, indices 4, 3 and 2 are hidden and
        // dropped from the local list, but they stay under the grid for reuse.
        if (m_curPopAwards.Length > count) {
            for (int i = m_curPopAwards.Length - count; i > 0; i--) // |数组长度永远大于等于1|
            {
                GameObject go = GameObject.Instantiate(m_awardItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.SetParent(m_popAwardGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                AwardItem awardItem = go.GetComponent<AwardItem>();
                items.Add(awardItem);
            }
        } else {
            for (int i = count - 1; i > (m_curPopAwards.Length - 1); i--) {
                items[i].gameObject.SetActive(false);
                items.RemoveAt(i);
            }
        }
        m_weaponShowGo.SetActive(false);
        for (int i = 0; i < items.Count; i++) {
            // A weapon award has no item slot and shows in the separate weapon panel. That panel
            // is hidden before the loop and shown when any award in the list is a weapon.
            if (m_curPopAwards[i].objectType != GameDefine.EN_ObjectType.ObjectWeapen) {
                items[i].gameObject.SetActive(true);
                items[i].UpdateUI(m_curPopAwards[i]);
            } else {
                items[i].gameObject.SetActive(false);
                m_weaponShowGo.SetActive(true);
                // Weapon name and icon come from the weapon config looked up by objectId; if
                // several weapons are listed, the panel keeps the last one.
                m_weaponName.text = wpnConfig.Instance().getById(m_curPopAwards[i].objectId.ToString(), "wpn_name");
                m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_curPopAwards[i].objectId.ToString(), "wpn_config"));
            }
        }
        // Close shows only for e_UnComplete and get only for e_Complete; any other state shows
        // neither button.
        m_awardCloseButton.gameObject.SetActive(state == EN_AWARDSTATE.e_UnComplete);
        m_awardGetButton.gameObject.SetActive(state == EN_AWARDSTATE.e_Complete);
    }

    /// <summary>
    /// 领取弹出的排行奖励
    /// </summary>
    void GetPopAward() {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Grants each award from the last ShowPopAward call, marks that rank's award through
        // RankManager, redraws the table and broadcasts PLAYERDATACHANGE before hiding the popup.
        for (int i = 0; i < m_curPopAwards.Length; i++) {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_curPopAwards[i]);
        }
        RankManager.Instance.GetRankAward(m_uiRank);
        UpdateUI();
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        m_popAward.SetActive(false);
    }
    /// <summary>
    /// 关闭排行弹出界面
    /// </summary>
    void ClosePopAward() {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Closing only hides the popup; nothing is granted, and the stored awards stay until the
        // next ShowPopAward.
        m_popAward.SetActive(false);
    }
    /// <summary>
    /// 创建power 阶段
    /// </summary>
    void CreatePowerStageItem() {
        // Creates one item per RankManager.PowerStages entry in array order, so list index i
        // matches stage i. Each item gets the rewards for its stage's m_rewardID along with its
        // index.
        powerStageList = new List<PowerStageItem>();
        m_powerStageItem.gameObject.SetActive(false);
        int count = RankManager.Instance.PowerStages.Length;
        for (int i = 0; i < count; i++) {
            GameObject powerStageGo = GameObject.Instantiate(m_powerStageItem.gameObject) as GameObject;
            powerStageGo.SetActive(true);
            PowerStageItem power = powerStageGo.GetComponent<PowerStageItem>();
            powerStageGo.transform.SetParent(m_powerStageGrid.transform);
            powerStageGo.transform.localPosition = Vector3.zero;
            powerStageGo.transform.localEulerAngles = Vector3.zero;
            powerStageGo.transform.localScale = Vector3.one;
            power.m_parentUI = this;
            powerStageList.Add(power);
            GameDefine.ObjectInfo[] infos = RankManager.Instance.GetReward((int)RankManager.Instance.PowerStages[i].m_rewardID);
            power.UpdateUI(infos, i);
        }
        m_powerStage.SetActive(false);
    }
    /// <summary>
    /// 显示能量阶段界面
    /// </summary>
    void ShowPowerStage() {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_powerStage.SetActive(true);
        (m_powerStageGrid.transform as RectTransform).anchoredPosition = new Vector2(0, -700);
        int count = powerStageList.Count;
        for (int i = 0; i < count; i++) {
            // State values are cast straight to EN_AWARDSTATE, so stage data must use the same
            // numbering as that enum.
            powerStageList[i].UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[i].m_state);
        }
    }
    /// <summary>
    /// 关闭能量阶段界面
    /// </summary>
    void ClosePowerStage() {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_powerStage.SetActive(false);
    }

    /// <summary>
    /// 弹出能量阶段领取界面
    /// </summary>
    /// <param name="infos"></param>
    public void ShowPowerAward(GameDefine.ObjectInfo[] infos) {
        // Same reuse and resize scheme as ShowPopAward, without the weapon panel: every kept item
        // is shown and filled.
        m_getPowerAwardGo.SetActive(true);
        // Stored for GetPowerAward, which grants exactly these objects.
        m_curPowerAwards = infos;
        List<AwardItem> items = m_powerAwardGrid.transform.GetComponentsInChildren<AwardItem>(true).ToList();
        int count = items.Count;
        if (m_curPowerAwards.Length > count) {
            for (int i = m_curPowerAwards.Length - count; i > 0; i--) // |数组长度永远大于等于1|
            {
                GameObject go = GameObject.Instantiate(m_powerAwardItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.SetParent(m_powerAwardGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                AwardItem awardItem = go.GetComponent<AwardItem>();
                items.Add(awardItem);
            }
        } else {
            for (int i = count - 1; i > (m_curPowerAwards.Length - 1); i--) {
                items[i].gameObject.SetActive(false);
                items.RemoveAt(i);
            }
        }
        for (int i = 0; i < items.Count; i++) {
            items[i].gameObject.SetActive(true);
            items[i].UpdateUI(m_curPowerAwards[i]);
        }
    }

    /// <summary>
    /// 获取能量阶段奖励
    /// </summary>
    public void GetPowerAward() {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Hides the popup, grants the awards stored by ShowPowerAward, re-reads each stage state
        // from RankManager and broadcasts PLAYERDATACHANGE. This method does not change any stage
        // state itself.
        m_getPowerAwardGo.SetActive(false);
        for (int i = 0; i < m_curPowerAwards.Length; i++) {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_curPowerAwards[i]);
        }
        int count = powerStageList.Count;
        for (int i = 0; i < count; i++) {
            powerStageList[i].UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[i].m_state);
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
