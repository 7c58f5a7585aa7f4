/*
 * Opens and closes the game's popup windows through one lazily created instance. Callers pick a
 * popup with ShowPopUI or ShowPresentPopUI, which request an ad unless the "showads" preference is
 * 1 and then route each EN_PopType to a helper. Most gift helpers ask BuyManager whether the kind
 * is already owned, then call CreatePopUI with the "common/PresentModel" prefab and that kind.
 * CreatePopUI pauses the game only while ShowPopUI has m_isPause set, and RemovePopUI always
 * resumes before destroying. Toggle flags and a saved failure baseline carry state between calls,
 * which alternates some offers and spaces out the automatic ones.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUiManager
{
    public int m_exeLv;
    /// <summary>
    /// Alternates the old-man offer between e_TJPre and e_JJPre while both are unowned, starting
    /// with e_TJPre.
    /// </summary>
    public bool m_isAssadult;
    /// <summary>
    /// Saved failure count at the last time IsFailTwice returned true; it starts from the saved
    /// value at construction.
    /// </summary>
    public int m_extFailNum;
    /// <summary>
    /// True only during a ShowPopUI call, which sets it from isPause and clears it before
    /// returning.
    /// </summary>
    public bool m_isPause;
    public bool m_isReborn;
    /// <summary>
    /// Toggles for the pro-and-item popups; false means the next call shows the item gift.
    /// </summary>
    public bool m_isAntitank;
    public bool m_isRocket;
    private static PopUiManager m_popUiManager;

    /// <summary>
    /// Private, so GetInstance is the only way to build one; it reads the player level and saved
    /// failures, so those managers must be usable on first access.
    /// </summary>
    private PopUiManager()
    {
        this.m_exeLv = PlayerDataManager.GetInstance().P_playerData.m_level;
        this.m_isAssadult = true;
        this.m_extFailNum = SaveManager.loadFailNum();
        this.m_isReborn = false;
        this.m_isAntitank = false;
        this.m_isRocket = false;
    }

    public GameObject CreatePopUI(string popName, BuyManager.EN_KindType type = BuyManager.EN_KindType.e_Null)
    {
        BuyManager.KindsInfo kindsById;
        // The pause comes before the prefab is created; a popup created while m_isPause is false
        // leaves the game running.
        if (this.m_isPause)
        {
            PauseGameManager.Instance().PauseGame();
        }
        if (type != BuyManager.EN_KindType.e_Null)
        {
            // popName is a path under a Resources folder, such as "common/PresentModel".
            GameObject popObj = UnityEngine.Object.Instantiate(Resources.Load(popName)) as GameObject;
            kindsById = BuyManager.GetInstance().GetKindsById(type);
            int showType = kindsById.showType;
            // showType 1 shows a single preview image and 2 the gift board with the kind's items;
            // any other value leaves the prefab as loaded.
            if (showType == 1)
            {
                popObj.GetComponent<PresentModel>().CreateSingleModel(kindsById);
            }
            else if (showType == 2)
            {
                popObj.GetComponent<PresentModel>().ShowGift(kindsById);
            }
            return popObj;
        }
        else
        {
            return UnityEngine.Object.Instantiate(Resources.Load(popName)) as GameObject;
        }
    }

    private void ShowAntitankProAndItem()
    {
        if (this.m_isAntitank)
        {
            this.ShowAntitankProfesserPresent();
        }
        else
        {
            this.ShowItemPresent();
        }
        // Flipping after each call alternates the offers: item first, then professer, then item
        // again.
        this.m_isAntitank = !this.m_isAntitank;
    }

    private void ShowAntitankProfesserPresent()
    {
        this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankeProfesser);
    }

    private void ShowAntitankPresent()
    {
        if (this.IsShowAntitank())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankPre);
        }
    }

    private void ShowAvatarBombBuyBoard()
    {
        this.CreatePopUI("common/AvatarBombBuyBoard", BuyManager.EN_KindType.e_Null);
    }

    private void ShowBestPowerPresentByClick()
    {
        if (this.IsShowBestPower())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BestPre);
        }
    }

    private void ShowBulletClipBuyBoard()
    {
        this.CreatePopUI("common/BulletclipBuyBoard", BuyManager.EN_KindType.e_Null);
    }

    public void ShowDiamondGift(float count)
    {
        // Picks the pack tier from the amount: 500 opens e_ABigDiamond, 1000 e_TooBigDiamond and
        // 2000 e_VeryBigDiamond.
        if (count <= 660f)
        {
            this.ShowPopUI(EN_PopType.e_ABigDiamond, true);
        }
        else if (count <= 1875f)
        {
            this.ShowPopUI(EN_PopType.e_TooBigDiamond, true);
        }
        else
        {
            this.ShowPopUI(EN_PopType.e_VeryBigDiamond, true);
        }
    }

    public void ShowDiamondGift(ref BuyManager.KindsInfo goods, Action action)
    {
        // goods is passed by ref, so the price read afterwards is whatever ReturnSuccessBuy left
        // in it.
        BuyManager.GetInstance().ReturnSuccessBuy(ref goods, action);
        this.ShowDiamondGift((float) goods.goodPrice);
    }

    private void ShowFailBuyBoard()
    {
        this.CreatePopUI("common/FailBuyBoard", BuyManager.EN_KindType.e_Null);
    }

    private void ShowNetErrorBoard()
    {
        this.CreatePopUI("common/NetErrorBoard", BuyManager.EN_KindType.e_Null);
    }

    private void ShowItemPresent()
    {
        if (this.IsShowItem())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ItemPre);
        }
    }

    private void ShowJJPresent()
    {
        if (this.IsShowAWP())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
        }
    }

    private void ShowNewBiePresent()
    {
        if (this.IsShowNewBie())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_NewBiePre);
        }
    }

    private void ShowOldManPresentByClick()
    {
        // With both kinds unowned, each click alternates them; with one owned the other shows;
        // with both owned nothing opens.
        if (this.IsShowAssault() && this.IsShowAWP())
        {
            if (this.m_isAssadult)
            {
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            else
            {
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
            this.m_isAssadult = !this.m_isAssadult;
        }
        else
        {
            if (this.IsShowAssault())
            {
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            if (this.IsShowAWP())
            {
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
        }
    }

    public void ShowOldManAndBestPowerPresentByAuto()
    {
        // While interface 11 is locked, no automatic offer is made.
        if (!LevelLockManager.Instance().GetInterfaceIsLock(11))
        {
            // On the first failure of the day, once for saved key 43, the elite gift opens if
            // unowned; the key is marked even when elite is owned, and the failure check below
            // then still runs.
            if ((SaveManager.Instance.LoadTodayFaileNum() == 1) && (SaveManager.Instance.LoadGiftPopCount(43) == 0))
            {
                SaveManager.Instance.SaveGiftPopCount(43, 1);
                if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
                {
                    this.ShowPopUI(EN_PopType.e_EliteGift, true);
                    return;
                }
            }
            // IsFailTwice moves the baseline when it returns true, so the next automatic offer
            // needs two more failures.
            if (this.IsFailTwice())
            {
                if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
                {
                    // Elite comes first; best-power shows only when elite is owned and best-power
                    // isn't, and with both owned nothing opens.
                    this.ShowPopUI(EN_PopType.e_EliteGift, true);
                }
                else if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre))
                {
                    this.ShowPopUI(EN_PopType.e_BestGod, true);
                }
            }
        }
    }

    private void ShowPlayerLevelUp()
    {
        if (this.IsLevelUp())
        {
            // The level-up event is sent before the popup exists.
            vp_GlobalEvent.Send(EventName.LEVELUPMESSAGE);
            this.CreatePopUI("common/PlayerLvUpUi", BuyManager.EN_KindType.e_Null);
        }
    }

    public void ShowPopUI(EN_PopType type, bool isPause = true)
    {
        // Any value other than 1 requests an ad, including the default 0 when the key is absent.
        if (PlayerPrefs.GetInt("showads", 0) != 1)
        {
            UIData._Instance.ShowAd("show");
        }
        // Read by CreatePopUI; cleared at the end so later direct CreatePopUI calls don't pause.
        this.m_isPause = isPause;
        switch (type)
        {
            case EN_PopType.e_LevelUp:
                this.ShowPlayerLevelUp();
                break;

            case EN_PopType.e_SuccessBuyBoard:
                this.ShowSuccessBuyBoard();
                break;

            case EN_PopType.e_ReBorn:
                this.ShowReBornPresent();
                break;

            case EN_PopType.e_FailBuyBoard:
                this.ShowFailBuyBoard();
                break;

            case EN_PopType.e_NetError:
                this.ShowNetErrorBoard();
                break;

            case EN_PopType.e_BuybulletBoard:
                this.ShowBulletClipBuyBoard();
                break;

            case EN_PopType.e_BuyAvatarBombBoard:
                this.ShowAvatarBombBuyBoard();
                break;

            // Opens the same board as e_BuyAvatarBombBoard.
            case EN_PopType.e_BuyCommomBoard:
                this.ShowAvatarBombBuyBoard();
                break;

            case EN_PopType.e_FirstBuyDiamond:
                // Instantiated directly rather than through CreatePopUI, so this popup never
                // pauses the game.
                UnityEngine.Object.Instantiate(Resources.Load("common/FirstBuyDiamond"));
                break;

            default:
                // Types that neither switch handles, such as e_CustomDialog, open nothing on this
                // path.
                this.ShowPresentPopUI(type);
                break;
        }
        this.m_isPause = false;
    }

    /// <summary>
    /// Reached from ShowPopUI with m_isPause possibly set, or from the public overload, where it is
    /// false.
    /// </summary>
    private void ShowPresentPopUI(EN_PopType type)
    {
        switch (type)
        {
            case EN_PopType.e_NewBie:
                this.ShowNewBiePresent();
                break;

            case EN_PopType.e_TJGod:
                this.ShowTJPresent();
                break;

            case EN_PopType.e_JJGod:
                this.ShowJJPresent();
                break;

            case EN_PopType.e_OldMan:
                this.ShowOldManPresentByClick();
                break;

            case EN_PopType.e_BestGod:
                this.ShowBestPowerPresentByClick();
                break;

            case EN_PopType.e_Vip:
                this.ShowVIPPresentByClick();
                break;

            case EN_PopType.e_Item:
                this.ShowItemPresent();
                break;

            case EN_PopType.e_Antitank:
                this.ShowAntitankPresent();
                break;

            case EN_PopType.e_AntitankProfesser:
                this.ShowAntitankProfesserPresent();
                break;

            case EN_PopType.e_Rocket:
                this.ShowRocketPresent();
                break;

            case EN_PopType.e_RocketProfesser:
                this.ShowRocketProfesserPresent();
                break;

            case EN_PopType.e_ABigGold:
                this.ShowABigGold();
                break;

            case EN_PopType.e_ABigDiamond:
                this.ShowABigDiamond();
                break;

            case EN_PopType.e_AntitankProAndItem:
                this.ShowAntitankProAndItem();
                break;

            case EN_PopType.e_RocketProAntItem:
                this.ShowRocketProAndItem();
                break;

            case EN_PopType.e_XunZhang:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_XunZhang);
                break;

            case EN_PopType.e_SmallXunZhang:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SmallXunZhang);
                break;

            case EN_PopType.e_ZhiZunXunZhang:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ZhiZunXunZhang);
                break;

            case EN_PopType.e_TooBigDiamond:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigBigDiamond);
                break;

            case EN_PopType.e_VeryBigDiamond:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigDiamond);
                break;

            case EN_PopType.e_CheapGift:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CheapGift);
                break;

            case EN_PopType.e_EliteGift:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ELITE);
                break;

            case EN_PopType.e_CureBag:
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CureBag);
                break;
        }
    }

    public void ShowPresentPopUI(EN_PopType type, string dialog)
    {
        if (PlayerPrefs.GetInt("showads", 0) != 1)
        {
            UIData._Instance.ShowAd("show");
        }
        if (type == EN_PopType.e_CustomDialog)
        {
            // The text goes into a fixed child path of the DialogBoard prefab; this board doesn't
            // pause because m_isPause is false here.
            this.CreatePopUI("common/DialogBoard", BuyManager.EN_KindType.e_Null).transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text = dialog;
        }
        else
        {
            this.ShowPresentPopUI(type);
        }
    }

    private void ShowRocketProAndItem()
    {
        if (this.m_isRocket)
        {
            this.ShowRocketProfesserPresent();
        }
        else
        {
            this.ShowItemPresent();
        }
        // Same alternation as ShowAntitankProAndItem, but with its own flag.
        this.m_isRocket = !this.m_isRocket;
    }

    private void ShowRocketProfesserPresent()
    {
        this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_RocketProfesser);
    }

    private void ShowRocketPresent()
    {
        if (this.IsShowRocket())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_rocketPre);
        }
    }

    private void ShowReBornPresent()
    {
        if (this.IsShowReBorn())
        {
            this.CreatePopUI("common/ReBornPresent", BuyManager.EN_KindType.e_Null);
        }
    }

    private void ShowSuccessBuyBoard()
    {
        this.CreatePopUI("common/SuccessBuyBoard", BuyManager.EN_KindType.e_Null);
    }

    private void ShowABigDiamond()
    {
        if (this.IsShowABigDiamond())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
        }
    }

    private void ShowABigGold()
    {
        if (this.IsShowABigGold())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigGOld);
        }
    }

    private void ShowTJPresent()
    {
        if (this.IsShowAssault())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
        }
    }

    public void ShowVIPPresentOrDiamondByAuto()
    {
        // A daily e_showVip count of 0 marks the first automatic call of the day; the increment
        // below makes later calls that day skip.
        if (!LevelLockManager.Instance().GetInterfaceIsLock(11) && this.IsNewDay())
        {
            if (this.IsShowVIP())
            {
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
            }
            else
            {
                // Players who already own the VIP gift get the big-diamond offer instead.
                this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
            }
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_showVip, 1);
        }
    }

    private void ShowVIPPresentByClick()
    {
        if (this.IsShowVIP())
        {
            this.CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
        }
    }

    private bool IsFailTwice()
    {
        bool flag = false;
        // Example: a baseline of 3 and a saved count of 5 give 2, so it returns true and the
        // baseline becomes 5; a saved count of 4 returns false and keeps 3.
        if ((SaveManager.loadFailNum() - this.m_extFailNum) >= 2)
        {
            this.m_extFailNum = SaveManager.loadFailNum();
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Constant true, so a requested level-up popup always opens.
    /// </summary>
    private bool IsLevelUp()
    {
        return true;
    }

    private bool IsNewDay()
    {
        return (SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_showVip) == 0);
    }

    private bool IsShowABigDiamond()
    {
        return true;
    }

    private bool IsShowABigGold()
    {
        return true;
    }

    private bool IsShowAntitank()
    {
        return true;
    }

    /// <summary>
    /// The gates that check ownership pass only while BuyManager reports the kind unowned; the
    /// others return true unconditionally.
    /// </summary>
    private bool IsShowAssault()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre);
    }

    private bool IsShowAWP()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
    }

    private bool IsShowBestPower()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);
    }

    private bool IsShowItem()
    {
        return true;
    }

    private bool IsShowNewBie()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
    }

    private bool IsShowReBorn()
    {
        return true;
    }

    private bool IsShowRocket()
    {
        return true;
    }

    public bool IsShowVIP()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre);
    }

    public static PopUiManager GetInstance()
    {
        // Created on the first call; every later call returns the same instance.
        if (m_popUiManager == null)
        {
            m_popUiManager = new PopUiManager();
        }
        return m_popUiManager;
    }

    public void RemovePopUI(GameObject popObj)
    {
        // Resumes unconditionally, even for popups that never paused the game.
        PauseGameManager.Instance().ResumeGame();
        // DestroyImmediate removes the object within this call rather than at the end of the
        // frame.
        UnityEngine.Object.DestroyImmediate(popObj);
    }

    public enum EN_PopType
    {
        /// <summary>
        /// Values run from 1 to 33 with no gaps; the hex literals cover 16 to 32.
        /// </summary>
        e_LevelUp = 1,
        e_NewBie = 2,
        e_ReBorn = 3,
        e_TJGod = 4,
        e_JJGod = 5,
        e_BestGod = 6,
        e_Vip = 7,
        e_Item = 8,
        e_Antitank = 9,
        e_AntitankProfesser = 10,
        e_Rocket = 11,
        e_RocketProfesser = 12,
        e_ABigGold = 13,
        e_ABigDiamond = 14,
        e_OldMan = 15,
        e_SuccessBuyBoard = 0x10,
        e_FailBuyBoard = 0x11,
        e_AntitankProAndItem = 0x12,
        e_RocketProAntItem = 0x13,
        e_BuybulletBoard = 20,
        e_BuyAvatarBombBoard = 0x15,
        e_NetError = 0x16,
        e_CustomDialog = 0x17,
        e_XunZhang = 0x18,
        e_ZhiZunXunZhang = 0x19,
        e_TooBigDiamond = 0x1a,
        e_VeryBigDiamond = 0x1b,
        e_CheapGift = 28,
        e_CureBag = 0x1d,
        e_FirstBuyDiamond = 30,
        e_SmallXunZhang = 0x1f,
        e_BuyCommomBoard = 0x20,
        e_EliteGift = 33,
    }
}
