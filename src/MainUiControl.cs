/*
 * Drives the main menu screen. Awake looks up panels and buttons by scene path and sets which
 * start visible. Start applies VIP unlocks, then routes into the equip, weapon or shop view
 * according to GlobalData flags set before the menu loaded. OnEnable and OnDisable pair up event
 * and button-listener registration. A global int event switches the back button between two
 * sprites and resets the player-detail panel, and RefreshPresentButtons re-runs on each player
 * data change to update gift buttons and red-dot indicators. Update polls the online-time reward
 * states about once per second to show a countdown or a claimable tip.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class MainUiControl : MonoBehaviour
{
    /// <summary>
    /// Seconds between online-timer refreshes in UpdateTime; the accumulator must pass this value
    /// before the reward states are scanned again.
    /// </summary>
    private float m_intervalTime = 0.99f;
    private GameObject m_panelInfo;
    private GameObject m_PanelBtm;
    private AnimationPosition m_animPos;

    private GameObject DetailButtonObject;

    private Button m_UIPlayerButton;

    /// <summary>
    /// Purchase flags for the gift packs, rebuilt by RefreshPresentButtons. Only slots 0 to 2 are
    /// assigned, so slot 3 is always false, and ShowPresent reads all four.
    /// </summary>
    bool[] haveArr;

    /// <summary>
    /// Inspector sprites: index 5 is the back button on the main view, 4 the back button while the
    /// detail panel is open, and 3 the VIP icon once bought. Awake reads index 5, so at least six
    /// entries are required.
    /// </summary>
    [SerializeField]
    Sprite[] m_sprite;

    private GameObject m_settingObject;//设置界面
    private GameObject m_helpObject;//帮助界面
    private GameObject m_aboutObject;//about
    private Text m_aboutText;
    private Text m_versionText;

    private GameObject m_vipObject;   //vip特权
    private GameObject m_vipEffect;//vip特权动画
    //sdk
    private GameObject m_moreGameObject; //更多游戏
    //mission
    private GameObject m_redPoint; //商店红点
    //VIP
    private GameObject m_vipGoldEffect;// vip黄金动画
    private GameObject m_adsPanel;//广告移除界面
    private GameObject m_adsBtn; // 广告移除小角标
    private Button m_btnBack;
    //活动中心
    private GameObject m_actTipGo;
    //大放嘎
    private Button m_CheapGiftButton;
    //在线时长
    private GameObject m_onlineGo;
    private Button m_onlineButton;
    private GameObject m_onlineTipGo;
    private Text m_onlineTimeText;
    private GameObject m_timeGo;

    /// <summary>
    /// Seconds left until the next online reward. UpdateTime recomputes it and OnlineInit sets it
    /// to zero.
    /// </summary>
    private float m_timeValue;
    /// <summary>
    /// Static, so the frame-time accumulator is shared by all instances and kept across scene
    /// loads. UpdateTime adds to it each frame and sets it to zero once it passes the interval.
    /// </summary>
    public static float m_beginTime;
    GameObject m_equipRed;
    GameObject m_weaponRed;

    public void MoreGame()
    {
        SdkManager.GetInstance().MoreGame();
    }
    /////////////////////////////////////////////////////////
    /// 设置界面相关函数
    /////////////////////////////////////////////////////////
    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void GoSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(true);
    }
    //called by backbutton
    public void BackTitle()//backButton
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
    }/// <summary>
    /// 返回设置界面
    /// </summary>
    public void BackSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(true);
        m_helpObject.SetActive(false);
        m_aboutObject.SetActive(false);
    }
    /// <summary>
    /// 打开帮助界面
    /// </summary>
    public void GoHelp()
    {
        // When FunctionSwitch.m_isDebug is set, opening help also erases all saved data before the
        // panel is shown.
        if (FunctionSwitch.m_isDebug)
        {
            SaveManager.Instance.ClearAllData();
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        m_helpObject.SetActive(true);
    }
    /// <summary>
    /// 打开关于面板
    /// </summary>
    public void GoAbout()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        m_aboutObject.SetActive(true);
    }

    public void GoCdKey()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        // Each call spawns a new CdKeyBoard from Resources; this class keeps no reference to it.
        GameObject.Instantiate(Resources.Load("common/CdKeyBoard"));
    }

    private void Awake()
    {
        GlobalData.m_curScene = "MenuScene";
        m_animPos = GetComponent<AnimationPosition>();
        m_btnBack = GameObject.Find("BackBtn").GetComponent<Button>();
        // The back button starts with the main-view sprite, the same one UIReset and
        // changeButtonBack(1) restore.
        m_btnBack.image.sprite = m_sprite[5];
        m_btnBack.image.SetNativeSize();

        m_moreGameObject = GameObject.Find("moreGame").gameObject;
        m_vipObject = GameObject.Find("PanelPresent/PresentVip").gameObject;
        m_vipEffect = GameObject.Find("PanelPresent/PresentVip/uief_libaotubiao-liuguang").gameObject;
        m_vipGoldEffect = GameObject.Find("PanelPresent/PresentVip/ef_vip_tex").gameObject;
        m_vipGoldEffect.SetActive(false);
        m_redPoint = GameObject.Find("missionNewMess").gameObject;
        m_CheapGiftButton = transform.Find("PanelPresent/CheapGift").GetComponent<Button>();

        m_actTipGo = transform.Find("PanelPresent/PresentCenter/TipImg").gameObject;
        m_actTipGo.SetActive(false);

        // The more-games entry is shown only for the e_egame SDK type.
        if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
        {
            m_moreGameObject.SetActive(true);
        }
        else
        {
            m_moreGameObject.SetActive(false);
        }



        m_aboutObject = GameObject.Find("AboutPanel").gameObject;
        m_aboutText = GameObject.Find("aboutInfo").GetComponent<Text>();
        // Replaces the "gameversion" placeholder in the about text with FunctionSwitch.VERSION.
        m_aboutText.text = m_aboutText.text.Replace("gameversion", FunctionSwitch.VERSION);
        m_settingObject = GameObject.Find("SettingPanel").gameObject;
        m_helpObject = GameObject.Find("HelpPanel").gameObject;
        // Settings, help and about all start hidden; GoSetting, GoHelp, GoAbout and BackSetting
        // switch between them.
        m_helpObject.SetActive(false);
        m_settingObject.SetActive(false);
        m_aboutObject.SetActive(false);
        m_panelInfo = GameObject.Find("PanelInfo");
        m_PanelBtm = GameObject.Find("PanelBtm");
        m_panelInfo.SetActive(false);
        GameObject obj = gameObject.transform.Find("PanelInfo/UIPlayerController").gameObject;
        m_UIPlayerButton = obj.GetComponent<Button>();
        // The player button stays non-interactive until OnShowPlayerDetail enables it.
        m_UIPlayerButton.interactable = false;

        DetailButtonObject = gameObject.transform.Find("PlayerDetailButton").gameObject;
        DetailButtonObject.SetActive(true);

        // Registered here and removed in OnDestroy, not in OnEnable or OnDisable, so back-button
        // changes are still handled while this object is disabled.
        vp_GlobalEvent<int>.Register(EventName.CHANGEBUTTONTOBACK, this.changeButtonBack);
        //在线时长
        m_onlineButton = transform.Find("PanelPresent/OnlineTimeButton").GetComponent<Button>();
        m_onlineTipGo = transform.Find("PanelPresent/OnlineTimeButton/TipImg").gameObject;
        m_onlineGo = transform.Find("OnlineInfo").gameObject;
        m_onlineTimeText = transform.Find("PanelPresent/OnlineTimeButton/Time/Text").GetComponent<Text>();
        m_timeGo = transform.Find("PanelPresent/OnlineTimeButton/Time").gameObject;
        m_onlineGo.SetActive(false);

        m_equipRed = transform.Find("PanelBtm/Imagefuc2/equipRedState").gameObject;
        m_weaponRed = transform.Find("PanelBtm/Imagefuc1/weaponRedState").gameObject;

        m_adsPanel = GameObject.Find("adsPanel").gameObject;
        m_adsPanel.SetActive(false);
        m_adsBtn = GameObject.Find("PanelPresent/removeads").gameObject;
        // A stored "showads" value of 1 hides the remove-ads corner button; GotoOnlineInfo checks
        // the same key to skip its ad.
        if (PlayerPrefs.GetInt("showads", 0) == 1)
        {
            m_adsBtn.SetActive(false);
        }
    }
    void showopopp()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_EliteGift, true);
    }
    /// <summary>
    /// Only two values do anything. A value of 0 switches to the detail-view back sprite. A value
    /// of 1 restores the main sprite, rewinds the position animation and runs UIReset, which also
    /// sets the native size.
    /// </summary>
    void changeButtonBack(int para1)
    {
        switch (para1)
        {
            case 0:
                m_btnBack.image.sprite = m_sprite[4];
                break;
            case 1:
                m_btnBack.image.sprite = m_sprite[5];
                m_animPos.Reset();
                UIReset();
                break;
            default:
                break;
        }
    }
    void Start()
    {
        // VIP owners get weapon 1102 unlocked if it is missing and the VIP flag set. This has to
        // happen before ChangeVipImage, which reads that flag.
        if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre))
        {
            if (WeaponDataManager.instance.IsNoHaveGunById(1102))
            {
                WeaponDataManager.instance.weaponUnLock(1102);
            }
            VipManage.GetInstance().SetIsBuyVip(true);
        }
        ChangeVipImage();
        //武器相关
        if (GlobalData.m_exitToEquip)
        {
            MainFunc.gotoEquip();
            GlobalData.m_exitToEquip = false;
        }
        if (GlobalData.m_exitToWeapon)
        {
            // The first weapon ID may be stored as weapon id times 1000 plus level, so values
            // above 9999 are divided by 1000 first. Subtracting 1101 then gives a zero-based
            // index, for example 1103005 → 1103 → 2, or plain 1103 → 2.
            int weaponIdTooGoTo = 0;
            if (PlayerDataManager.GetInstance().GetFirstWeaponIDs() > 9999)
            {
                weaponIdTooGoTo = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000 - 1101;
            }
            else
            {
                weaponIdTooGoTo = PlayerDataManager.GetInstance().GetFirstWeaponIDs() - 1101;
            }
            MainFunc.gotoWeapon(0, weaponIdTooGoTo);
            GlobalData.m_exitToWeapon = false;
        }
        if (GlobalData.m_exitToShop)
        {
            MainFunc.gotoShop(GameDefine.EN_GoodType.GoodWeapen);
            // Returning from the shop also pops the gift at position 2 among the unowned gift
            // slots if either yellow weapon is missing. haveArr already exists here because
            // OnEnable ran RefreshPresentButtons before Start.
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK46) || !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowM82A1))
            {
                ShowPresent(2);
            }
            GlobalData.m_exitToShop = false;
        }
        CheckEquip();
        // On first login the activity tip is hidden, and the enter push fires only for players who
        // are not new.
        if(GlobalData.m_firstLogin)
        {
            m_actTipGo.SetActive(false); // 第一次进入游戏 没必要在谈公告
            if (!GlobalData.m_isNewPlayer)   //新手指引里有新手活动推送触发点 不想出现都出现 只能有这里过滤一次
            {
                PushManager.Instance.PushPoint("enterPush", "all");
            }
        }
    }

    /// <summary>
    /// If no activity is to be shown, it clears the first-login flag and stops; otherwise it opens
    /// the activity menu and its notice.
    /// </summary>
    void ShowNotice()
    {
        if (!GuideManager.Instance().isShowActivity())
        {
            GlobalData.m_firstLogin = false;
            return;
        }
        // 从战斗中退出 这里显示过滤
        MainFunc.m_activityMenu.gameObject.SetActive(true);
        MainFunc.m_activityMenu.ShowNotice();
    }

    //需要在返回游戏的时候做的事情
    void control()
    {
        if (MainFunc.m_currentMenu != MainFunc.m_mainMenu)
        {
            return;
        }
        if (m_panelInfo.activeSelf == true)
        {
            UIReset();
            m_animPos.ResetWeaponAnim();
            m_animPos.RestButtomAnim();
        }
        else
        {
            GoSetting();
        }
    }

    /// <summary>
    /// Returns to the main view: player state 0, detail panel hidden, player button disabled,
    /// detail button and bottom panel shown, main back sprite at native size.
    /// </summary>
    void UIReset()
    {
        vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
        m_panelInfo.SetActive(false);

        m_UIPlayerButton.interactable = false;
        DetailButtonObject.SetActive(true);
        m_PanelBtm.SetActive(true);
        m_btnBack.image.sprite = m_sprite[5];
        m_btnBack.image.SetNativeSize();
    }

    void OnEnable()
    {
        m_panelInfo.SetActive(false);
        vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
        // Both registrations are undone in OnDisable, so enabling again does not register twice.
        vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACKFROMMAIN, this.control);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, this.RefreshPresentButtons);
        if (MainFunc.m_effectMainButton)
        {
            MainFunc.m_effectMainButton.SetActive(false);
        }
        RefreshPresentButtons();
        // Listeners are added on each enable and all removed in OnDisable, which keeps clicks from
        // stacking.
        m_CheapGiftButton.onClick.AddListener(ShowCheapGift);
        m_onlineButton.onClick.AddListener(GotoOnlineInfo);
        OnlineInit();
        CheckWeapon();
        // The tip turns on if any open activity passes CheckActTask, and this loop never turns it
        // off. With no open activities it shows only on first login.
        if (UDActMgr.Instance.m_openActList != null && UDActMgr.Instance.m_openActList.Count > 0) //这里只判断了任务的红点 未判断消耗和充值的情况
        {
            for (int i = 0; i < UDActMgr.Instance.m_openActList.Count; i++)
            {
                if (UDActMgr.CheckActTask(UDActMgr.Instance.m_openActList[i].m_mode, UDActMgr.Instance.m_openActList[i]))
                {
                    m_actTipGo.SetActive(true);
                }
            }
        }
        else if (GlobalData.m_firstLogin)
        {
            m_actTipGo.SetActive(true);
        }
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACKFROMMAIN, this.control);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, this.RefreshPresentButtons);
        m_CheapGiftButton.onClick.RemoveAllListeners();
        m_onlineButton.onClick.RemoveAllListeners();
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.CHANGEBUTTONTOBACK, this.changeButtonBack);
    }
    /// <summary>
    /// Callback passed to PlayButtomAnim, so it runs once the bottom animation ends. The panel
    /// starts one width to the right and tweens to the anchored origin over 0.33 s.
    /// </summary>
    void OnShowPlayerDetail()
    {
        m_panelInfo.SetActive(true);
        RectTransform form = m_panelInfo.transform as RectTransform;
        // The starting x is the panel's own width; y and z keep their current values.
        form.anchoredPosition3D = new Vector3(form.sizeDelta.x, form.anchoredPosition3D.y, form.anchoredPosition3D.z);
        form.DOAnchorPos3D(new Vector3(0f, 0f, 0f), 0.33f);

        PlayerDetail detailObjet = m_panelInfo.GetComponent<PlayerDetail>();
        if (detailObjet != null)
        {
            detailObjet.UpdateUI();
        }
        m_PanelBtm.SetActive(false);
        m_UIPlayerButton.interactable = true;
    }

    /// <summary>
    /// Sends the equip-change and UI-player events and re-initialises player data before starting
    /// the animations; the panel itself appears only in the OnShowPlayerDetail callback.
    /// </summary>
    public void ShowPlayerDetail()
    {
        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        vp_GlobalEvent.Send("ChangeUIPlayerState");
        PlayerDataManager.GetInstance().initPlayerData();

        DetailButtonObject.SetActive(false);
        m_animPos.PlayWeaponAnim();
        m_animPos.PlayButtomAnim(OnShowPlayerDetail);
        m_btnBack.image.sprite = m_sprite[4];
        m_btnBack.image.SetNativeSize();
    }

    /// <summary>
    /// Only ever switches to the bought look; nothing here turns it back.
    /// </summary>
    public void ChangeVipImage()
    {
        if (VipManage.GetInstance().GetIsBuyVip())
        {
            m_vipObject.GetComponent<Image>().sprite = m_sprite[3];
            m_vipObject.GetComponent<Image>().SetNativeSize();
            m_vipEffect.SetActive(false);
            if (!m_vipGoldEffect.activeSelf)
            {
                m_vipGoldEffect.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs on enable and on each PLAYERDATACHANGE, so gift buttons and red dots follow purchases
    /// and progress.
    /// </summary>
    public void RefreshPresentButtons()
    {
        ChangeVipImage();
        RefreshRedPoint();
        haveArr = new bool[4];
        haveArr[0] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
        // Slot 1 counts as owned only when both the TJ and JJ packs are bought.
        haveArr[1] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre) && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
        haveArr[2] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);
        bool cheapBought = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_CheapGift);
        m_CheapGiftButton.gameObject.SetActive(!cheapBought);
        OnlineInit();
        CheckEquip();
        CheckWeapon();
    }
    void RefreshRedPoint()
    {
        if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_null))
        {
            m_redPoint.SetActive(true);
        }
        else
        {
            m_redPoint.SetActive(false);
        }
    }

    public void BuyVip()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
    }
    public void OpenActCenter() // 打开活动列表
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_actTipGo.SetActive(false);
        MainFunc.m_activityMenu.gameObject.SetActive(true);
    }
    /// <summary>
    /// preId is a position among the unowned gift slots, not a slot index. For example, with
    /// haveArr {true,false,false,false}, preId 0 opens e_OldMan (slot 1), 1 opens e_BestGod (slot
    /// 2), and 2 lands on slot 3, which has no popup.
    /// </summary>
    public void ShowPresent(int preId)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        int index = 0;
        for (int i = 0; i < 4; i++)
        {
            if (!haveArr[i])
            {
                if (index == preId)
                {
                    switch (i)
                    {
                        case 0:
                            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie, true);
                            break;
                        case 1:
                            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_OldMan, true);
                            break;
                        case 2:
                            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
                            break;
                        default:
                            break;
                    }
                }
                index++;
            }
        }
    }

    public void ShowCheapGift()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
    }

    /// <summary>
    /// Hides the tip and sets the remaining time to zero. The first reward state equal to e_finish
    /// shows the tip and the "可领取" text, then the scan stops.
    /// </summary>
    public void OnlineInit()
    {
        m_onlineTipGo.SetActive(false);
        m_timeValue = 0;
        for (int i = 0; i < SaveManager.Instance.OnlineStates.Length; i++)
        {
            if (SaveManager.Instance.OnlineStates[i] == (int)SaveManager.EN_OnlineState.e_finish)
            {
                m_onlineTipGo.SetActive(true);
                m_onlineTimeText.text = "可领取";
                break;
            }
        }
    }

    public void GotoOnlineInfo()
    {
        // An ad is shown first unless the "showads" value is 1.
        if (PlayerPrefs.GetInt("showads", 0) != 1)
        {
            UIData._Instance.ShowAd("show");
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        m_onlineGo.SetActive(true);
    }

    /// <summary>
    /// Roughly once per second, and only while the tip is hidden, it scans the reward states in
    /// order. The first e_finish hands off to OnlineInit, and the first e_notFinish shows a
    /// countdown. If neither is found, the time display is hidden.
    /// </summary>
    public void UpdateTime()
    {
        m_beginTime += Time.deltaTime;
        if (m_beginTime > m_intervalTime)
        {
            m_beginTime = 0;
            if (!m_onlineTipGo.activeSelf)
            {
                bool isShowed = false;
                for(int i = 0; i < SaveManager.Instance.OnlineStates.Length; i ++)
                {
                    if(SaveManager.Instance.OnlineStates[i] == (int)SaveManager.EN_OnlineState.e_finish)
                    {
                        OnlineInit();
                        return;
                    }
                    else if(SaveManager.Instance.OnlineStates[i] == (int)SaveManager.EN_OnlineState.e_notFinish)
                    {
                        isShowed = true;
                        m_timeValue = SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime;
                        // Minutes and seconds come from the float remainder, for example 125 →
                        // "02:05".
                        m_onlineTimeText.text = string.Format("{0}:{1}", ((int)(m_timeValue / 60)).ToString("00"), (m_timeValue % 60).ToString("00"));
                        break;
                    }
                }
                if(!isShowed)
                {
                    m_timeGo.SetActive(false);
                }
            }
        }
    }
    void Update()
    {
        UpdateTime();
    }
    public void CheckEquip()
    {
        // Returns early while EquipManager has no instance, leaving the indicator as it was.
        if(EquipManager.Instance == null)
        {
            return;
        }
        if(EquipManager.Instance.EquipCanUpgrade())
        {
            m_equipRed.SetActive(true);
        }
        else
        {
            m_equipRed.SetActive(false);
        }
    }
    //检测红点武器展示
    public void CheckWeapon()
    {
        // Starts off and turns on if any weapon type reports an upgrade.
        m_weaponRed.SetActive(false);
        for (int i = 0; i < WeaponDataManager.WEAPON_TYPE_NUM; i++)
        {
            if (WeaponDataManager.instance.IsWeaponTypeUp(i))
            {
                m_weaponRed.SetActive(true);
            }
        }
    }
}
