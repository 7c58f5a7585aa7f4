/*
 * GuideManager is a singleton created on first use that holds the current tutorial step, a row id
 * in the guide table, and drives it through global events. When guides are on, InitData loads the
 * saved step and registers the GUIDE_START and GUIDE_FINISH handlers. GuideStart applies skip
 * rules, checks the level and start conditions, and instantiates the guideSystem prefab, whose
 * GuideEffectManager shows the overlay. GuideFinish checks the finish type, grants rewards,
 * removes the overlay and calls GuideNext, which saves, advances the step and may raise
 * GUIDE_START again. The static is_guideing blocks a new guide while one is active.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A plain class rather than a component, reached only through Instance().
/// </summary>
public class GuideManager   {

	
	/// <summary>
	/// When true, InitData sets saved slot 1 to step 42, and GuideStart shows guides even when
	/// isForGuideLevel fails.
	/// </summary>
	public static bool is_guide_debug = false;

    /// <summary>
    /// Set when a guide is shown. It is cleared by a matching GuideFinish, or by showCloseUp when
    /// no close-up target is found. While it is true, GuideStart returns right after its skip
    /// check.
    /// </summary>
    public static bool is_guideing = false;

	public static string m_id_level = "level";

	private int m_guideStep;

    /// <summary>
    /// guide_order of the row last compared in SaveGuide; a change in it is what triggers a save.
    /// </summary>
    private int m_guideOrder;

    /// <summary>
    /// The live overlay prefab instance. Once destroyed, Unity's truth test on it is false.
    /// </summary>
    private GameObject m_guideSystem;

	protected static GuideManager m_Instance = null;

	public static GuideManager Instance()
	{
		// The first call builds and initialises the instance, so the event handlers are registered
		// only once.
		if (m_Instance == null) {
			m_Instance = new GuideManager();
			m_Instance.InitData ();
		}
		return m_Instance;
	}

	void InitData()
	{
		// With guides switched off, the step stays 0 and no handlers are registered, so guide
		// events do nothing.
		if (FunctionSwitch.m_isGuide)
        {
            m_guideStep = SaveManager.Instance.loadGuide(1);
            if (is_guide_debug)
            {
                SaveManager.Instance.saveGuide(1, 42);
                m_guideStep = SaveManager.Instance.loadGuide(1);
            }
            m_guideOrder = guide.Instance().getIntById(m_guideStep.ToString(), "guide_order");
			receiveGuideStart ();
			receiveGuideFinish ();
		}
	}

	void receiveGuideStart()
	{
		vp_GlobalEvent<int>.Register("GUIDE_START", GuideStart);
	}

	void receiveGuideFinish()
	{
		vp_GlobalEvent<int>.Register("GUIDE_FINISH", GuideFinish);
	}

	/// <summary>
	/// 随着关卡推进 指在某一关
	/// </summary>
	/// <returns>id</returns>
	public int GetCurrentIDByLevel()
	{
		// Returns the level column of the current row; getIsLevel compares it with
		// GlobalData.levelNum.
		return guide.Instance ().getIntById (m_guideStep.ToString(),m_id_level);

	}


	/// <summary>
	/// 得到当前顺序的下一个guide的id
	/// </summary>
	/// <returns>The next order current I.</returns>
	public int GetNextOrderCurrentID()
	{
		// Scans rows 1 to num for the first one whose guide_order is the current order plus one,
		// and returns its ID column, or -1 if none matches. For example, if the current order is
		// 3, the result is the first row with order 4.
		int nextOrder = guide.Instance ().getIntById (m_guideStep.ToString(), "guide_order")+1;
		for (int index = 0; index < guide.Instance ().num(); index ++) {
			int orderID = guide.Instance ().getIntById ((index+1).ToString (), "guide_order");
			if (nextOrder == orderID) {
				return guide.Instance ().getIntById ((index+1).ToString (), "ID");
			}
		}
		return -1;
	}

    /// <summary>
    /// 得到当前顺序的guide的id
    /// </summary>
    /// <returns>The current order ID.</returns>
    public int GetCurrentOrderCurrentID()
    {
        // Same scan with the current order itself, so the result is the first row of the current
        // order group.
        int nextOrder = guide.Instance().getIntById(m_guideStep.ToString(), "guide_order");
        for (int index = 0; index < guide.Instance().num(); index++)
        {
            int orderID = guide.Instance().getIntById((index + 1).ToString(), "guide_order");
            if (nextOrder == orderID)
            {
                return guide.Instance().getIntById((index + 1).ToString(), "ID");
            }
        }
        return -1;
    }

    /// <summary>
    /// 下一关id指引
    /// </summary>
    /// <returns></returns>
    public int GetNextLevelCurrentID()
    {
        // Returns the ID of the first row after the current step whose level differs. For example,
        // with step 5 and rows 5 to 7 on level 2 and row 8 on level 3, the result is row 8's ID.
        int currentLevel = guide.Instance().getIntById(m_guideStep.ToString(), "level");
        for (int index = 0; index < guide.Instance().num(); index++)
        {
            int level = guide.Instance().getIntById((index + 1).ToString(), "level");
            if (level != currentLevel && (index + 1) > m_guideStep)
            {
                return guide.Instance().getIntById((index + 1).ToString(), "ID");
            }
        }
        return -1;
    }

    /// <summary>
    /// 跳到下一关
    /// </summary>
    public void setNextLevelID()
    {
       // skipNext pairs this jump with unlocking UI buttons 1 to 4.
       GuideManager.Instance().SetCurrentID(15);
    }

    public int  getCurrentLevelItemID()
    {
		// Returns goods_ID of the row that ends the first run of rows matching
		// GlobalData.levelNum, meaning a matching row whose next row has another level. The last
		// row is handled alone so the scan never reads row num + 1. Example: rows 3 to 5 on level
		// 2 and row 6 on level 3, with levelNum 2, gives row 5.
		for (int index = 0; index < guide.Instance ().num(); index ++)//总数
		{
			int level = guide.Instance().getIntById((index + 1).ToString(), "level");//判断当前关卡下
			if (index == guide.Instance ().num () - 1) {//最后一个
				if ((int)GlobalData.levelNum == level) {
					return guide.Instance().getIntById((index + 1).ToString(), "goods_ID");
                    
				}
				return -1;
			}
			int secondRoundLevel = guide.Instance().getIntById((index + 2).ToString(), "level");//不是最后一个 但是他的下一个不等于该关卡 说明是最后一个
			if ((int)GlobalData.levelNum == level && secondRoundLevel != (int)GlobalData.levelNum) {
				return guide.Instance().getIntById((index + 1).ToString(), "goods_ID");

			}
		}

		return -1;

    }

    public int getLastItemID()
    {
       
		// Looks at the row before the current step, and returns its goods_ID only if that row
		// belongs to the current level.
		int level = guide.Instance().getIntById((m_guideStep - 1).ToString(), "level") ;//判断当前关卡下
		if ( (int)GlobalData.levelNum == level) {
			return guide.Instance().getIntById((m_guideStep - 1).ToString(), "goods_ID");

		}
		return -1;

	}
		
	/// <summary>
	/// 判断guideStep下一个是不是要一并处理
	/// </summary>
	/// <returns></returns>
	public bool isMoreTogether()
	{
        // A together value of "-1" means the current row is not grouped with others.
        string id = guide.Instance().@get(m_guideStep - 1, "together").ToString();
		if (id == "-1")
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 得到指引id
	/// </summary>
	public int GetCurrentID()
	{
		return m_guideStep;
	}

	/// <summary>
	/// 设置指引id
	/// </summary>
	public void SetCurrentID(int guideStep)
	{
		 m_guideStep = guideStep;
	}
    /// <summary>
    /// 判断该指引是否需要一并触发
    /// </summary>
    /// <returns></returns>
	public bool isEquiTogethers(string index,string [] togethers)
	{
		// Every entry is compared with no early exit, and an empty array gives false.
		bool isEqui = false;
		for(var i=0;i<togethers.Length;i++)
		{
			if(index == togethers[i])
			{
				isEqui = true;
			}
		}
		return isEqui;
	}

    /// <summary>
    /// 跳过下一关
    /// </summary>
    public void skipNext()
    {
        // skipNext 50 jumps to the fixed step and unlocks buttons 1 to 4; 1 advances like a
        // finished step; other values do nothing.
        if (guide.Instance().getIntById(m_guideStep.ToString(), "skipNext") == 50)
        {
            GuideManager.Instance().setNextLevelID();
            LevelLockManager.Instance().unLockUIButton(1);

            LevelLockManager.Instance().unLockUIButton(2);

            LevelLockManager.Instance().unLockUIButton(3);

            LevelLockManager.Instance().unLockUIButton(4);
            
        }
        else if (guide.Instance().getIntById(m_guideStep.ToString(), "skipNext") == 1)
        {
            GuideManager.Instance().GuideNext();
        }
      
    }
    
  

    public bool GetIsShowGuide(int startType)
    {
        bool isShowGuide = false;
        int guideStep = m_guideStep;//记录保存表中的指引
        int level = guide.Instance().getIntById(m_guideStep.ToString(), "level");//关卡id
        int guideCount = guide.Instance().getIntById(m_guideStep.ToString(), "guide_step");
        int guideOrder = guide.Instance().getIntById(m_guideStep.ToString(), "guide_order");
        // Splitting "-1" gives a one-element array, so togethers[0] is "-1" for rows with no
        // group.
        string[] togethers = guide.Instance().@get(m_guideStep - 1, "together").ToString().Split('|');

        // Steps with guide_step above 1, or with no group, only check that their own
        // conditions_start equals startType.
        if (guideCount > 1 || togethers[0] == "-1")
        {
            if (guide.Instance().getIntById(guideStep.ToString(), "conditions_start") == startType)
            {
                isShowGuide = true;
            }
        }
        else {
            // Otherwise, rows on the same level whose guide_order is in the together list or
            // equals the current order are checked in row order. The first one that starts on
            // startType becomes the current step.
            for (int index= 0; index < guide.Instance().num(); index ++)
            {
                int id = guide.Instance().getIntById((index+1).ToString(), "guide_order");
                int currentLevel = guide.Instance().getIntById((index + 1).ToString(), "level");
                if (level == currentLevel)
                {
                    if (isEquiTogethers(id + "", togethers) || guideOrder == id)
                    {

                        if (guide.Instance().getIntById((index + 1).ToString(), "conditions_start") == startType)
                        {

                            Instance().SetCurrentID(index + 1);
                            isShowGuide = true;
                            break;
                        }
                    }
                }
            }
            
            
        }
        return isShowGuide;
    }

	/// <summary>
	/// Check whether onGuide
	/// </summary>
	public bool isGuide()
	{
		return is_guideing;
	}

    public bool isShowActivity()
    {
        if (FunctionSwitch.m_isGuide == false)
            return true;
        // With guides on, only steps 1 and 2 hide the activity; every other step and the
        // guides-off case return true.
        if(m_guideStep == 1 || m_guideStep == 2)
            return false;
        else
            return true;
    }
	public bool getIsLevel()//指引是不是在根据关卡指引 但是这个关卡的指引已经完成
    {
        // This returns false only when the current row's level is not -1 and differs from
        // GlobalData.levelNum.
        if ((int)GlobalData.levelNum == GuideManager.Instance().GetCurrentIDByLevel() && GuideManager.Instance().GetCurrentIDByLevel() != -1)
        {
            return true;
        }
        else if ((int)GlobalData.levelNum != GuideManager.Instance().GetCurrentIDByLevel() && GuideManager.Instance().GetCurrentIDByLevel() != -1)
        {
            return false;
        }
        return true;
        
    }
	private void GuideStart(int startType)
	{
        // The skip check runs before the is_guideing test, so a skip can move the step while an
        // overlay is still showing.
        bool isGuide = isForGuideLevel();
		if (isGuide ) {
			GuideSkip (guide.Instance ().getIntById (m_guideStep.ToString(), "skip"));
		}
        if(is_guideing == true)
        {
            return;
        }
        // GetIsShowGuide may move m_guideStep, so musicId, god_state and start_UI below are read
        // from the row it picked.
        if (GetIsShowGuide(startType) && (is_guide_debug || isGuide))
        {
            is_guideing = true;
            string lst = guide.Instance().@get(m_guideStep - 1, "musicId");
            if (lst != "-1")
            {
                AudioMusicManager.PlayEffectByID(lst);
            }
            if (guide.Instance().@get(m_guideStep - 1, "god_state") == "1")
            {
                PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
            }
            LevelLockManager.Instance().unLockUIButton(guide.Instance().getIntById(m_guideStep.ToString(), "start_UI"));
            CreateGuide();
        }
	}

    ///指引与关卡对照是否正确
    private bool isForGuideLevel()
    {
        // Finds the highest of the first 30 level slots with a non-zero status, counted from 1.
        // For example, statuses 1, 1, 0 and so on give 2, and all zeros give -1, which is logged.
        int maxLevelId = -1;
        for (int i = 0; i < 30; i++)
        {
            if (SaveManager.Instance.loadLevelStatus()[i] != 0)
            {
                maxLevelId = i + 1;
            }
        }
        if (maxLevelId == -1)
        {
            LogSystem.Logger.LogError("关卡存档错误");
        }
        // Passes when level_out is at most the highest unlocked level, and level is at most the
        // current level, with -1 meaning no limit for either. For example, level_out 3 with
        // highest unlocked level 2 fails.
        if ((guide.Instance().getIntById(m_guideStep.ToString(), "level_out") <= maxLevelId || guide.Instance().getIntById(m_guideStep.ToString(), "level_out") == -1) &&
		(guide.Instance().getIntById(m_guideStep.ToString(), "level") <= (int)GlobalData.levelNum || guide.Instance().getIntById(m_guideStep.ToString(), "level") == -1))
        {
            return true;
        } 
        return false;
    }

    private void CreateGuide()
    {
        // A new overlay is made only when none exists, or when the step has moved past the id the
        // existing overlay captured in Awake.
        if (!m_guideSystem || m_guideStep > m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>().GetCurrentID())
        {
            m_guideSystem = UnityEngine.Object.Instantiate(Resources.Load("items/guideSystem")) as GameObject;
            m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>().showGuide();
        }
        
    
        
    }

    /// <summary>
    /// This restores the button and resumes the game, but leaves is_guideing and the step as they
    /// are.
    /// </summary>
    public void HideGuide()
    {
        if (m_guideSystem)
        {
            GuideEffectManager tempGuideEffectManager = m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>();
            tempGuideEffectManager.HighlightButtonBack();
            tempGuideEffectManager.backGuidePause();
            GameObject.Destroy(m_guideSystem);
        }
        
    }

	private void GuideFinish(int finishType)	
	{
		//当前指引是否符合要完成条件
		if (finishType == guide.Instance ().getIntById (m_guideStep.ToString(), "conditions_finish")) {
			is_guideing = false;

            if (guide.Instance().getIntById(m_guideStep.ToString(), "wpn_ID") != -1)
            {
                // The weapon reward is sent as an event with 1 and the row's wpn_ID, and
                // send_diamond is added to the diamond count. -1 in either column means no reward.
                vp_GlobalEvent<int, int>.Send(EventName.SENDGUIDEAWARD, 1, guide.Instance().getIntById(m_guideStep.ToString(), "wpn_ID"));
            }
            if (guide.Instance().getIntById(m_guideStep.ToString(), "send_diamond") != -1)
            {
                PlayerDataManager.GetInstance().DiamondsChange(guide.Instance().getIntById(m_guideStep.ToString(), "send_diamond"));
            }

            if (m_guideSystem)
            {
			    GuideEffectManager tempGuideEffectManager = m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>();
                tempGuideEffectManager.HighlightButtonBack();
                tempGuideEffectManager.backGuidePause();
                GameObject.Destroy(m_guideSystem);
            }
            SendAward();//发放装备奖励
            
            GuideNext ();
            // Runs after GuideNext, so it reads the row that just finished: finishing step 7
            // advances to 8, and row 7 is checked.
            RefreshItemData();//物品刷新价格
		}




	}

    private void RefreshItemData()
    {
        int tempGuideNum = guide.Instance().getIntById((m_guideStep - 1).ToString(), "conditions_finish");
        if (tempGuideNum == 42 || tempGuideNum == 43 || tempGuideNum == 44 || tempGuideNum == 11)
        {
            if (GameObject.Find("allItem") != null)
            {
                GameObject.Find("allItem").GetComponent<ItemChooseManager>().RefreshPrice();
            }
        }  
    }



    //购买新装备发放
    private void SendAward()
    {
 
    }
	/// <summary>
	/// 进行下一步 指引id++
	/// </summary>
	public void GuideNext()
	{
        // SaveGuide runs before the increment because it compares against the row after the
        // current one.
        SaveGuide();
        m_guideStep += 1;
        // When the new row starts on condition 1, GUIDE_START is sent at once, so steps can follow
        // each other with no outside trigger.
        if (guide.Instance().getIntById(m_guideStep.ToString(), "conditions_start") == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 1);
        }
	}

    /// <summary>
    /// 保存指引id数据
    /// </summary>
    public void SaveGuide()
    {
        int  tempOrder = m_guideOrder;
        // Progress is saved only when guide_order changes. For example, with steps 4 to 6 on order
        // 2 and step 7 on order 3, moving from 3 to 4 saves 4. Moving from 4 to 5 and from 5 to 6
        // saves nothing, and moving from 6 to 7 saves 7, so a restart goes back to the start of
        // the group.
        m_guideOrder = guide.Instance().getIntById((m_guideStep + 1).ToString(), "guide_order");
        if (tempOrder != m_guideOrder)
        {
            SaveManager.Instance.saveGuide(1, m_guideStep + 1);
        }
    }

    private void returnGuide()
    {
        // Puts the in-memory step back to the one last saved in slot 1.
        m_guideStep=SaveManager.Instance.loadGuide(1);
    }
    /// <summary>
    /// 跳过该指引
    /// </summary>
	private void GuideSkip(int skip)
	{
        
       // skip 1 checks mode 2 (equipUpgrade) and skip 2 checks mode 1 (weaponUpgrade). Skips 3 to
       // 5 check the mode with the same number. When the mode is done, the step jumps to the first
       // row of the next guide_order and is saved at once.
       if(skip == 1 && GetGuideModeStatus(2))
{
            
			GuideManager.Instance ().SetCurrentID (GuideManager.Instance ().GetNextOrderCurrentID ());
            SaveManager.Instance.saveGuide(1, m_guideStep);

        }
        if (skip == 2 && GetGuideModeStatus(1))
        {
			GuideManager.Instance ().SetCurrentID (GuideManager.Instance ().GetNextOrderCurrentID ());
            SaveManager.Instance.saveGuide(1, m_guideStep);

        }
        if (skip == 3 && GetGuideModeStatus(3))//商城购买
        {
			GuideManager.Instance ().SetCurrentID (GuideManager.Instance ().GetNextOrderCurrentID ());
            SaveManager.Instance.saveGuide(1, m_guideStep);

        }
        if (skip == 4 && GetGuideModeStatus(4))//购买进化版第二把枪
        {
			GuideManager.Instance ().SetCurrentID (GuideManager.Instance ().GetNextOrderCurrentID ());
            SaveManager.Instance.saveGuide(1, m_guideStep);

        }
        if (skip == 5 && GetGuideModeStatus(5))//购买VIP
        {
			GuideManager.Instance ().SetCurrentID (GuideManager.Instance ().GetNextOrderCurrentID ());
            SaveManager.Instance.saveGuide(1, m_guideStep);
        }
    }

    public void SetGuideModeStatus(int modelType)
    {
        // Modes 1 to 3 are stored as PlayerPrefs flags, which read as 0 until set. Modes 4 and 5
        // are not stored here, because GetGuideModeStatus checks purchases for them.
        if (modelType == 1 && PlayerPrefs.GetInt("weaponUpgrade") == 0)
        {
            PlayerPrefs.SetInt("weaponUpgrade", 1);
        }
        if (modelType == 2 && PlayerPrefs.GetInt("equipUpgrade") == 0)
        {
            PlayerPrefs.SetInt("equipUpgrade", 1);
        }
        
        if (modelType == 3 && PlayerPrefs.GetInt("shopBuy") == 0)
        {
            PlayerPrefs.SetInt("shopBuy", 1);
        }

       
    }

    public bool GetGuideModeStatus(int modelType)
    {
        // Modes 1 to 3 read the PlayerPrefs flags, and modes 4 and 5 ask BuyManager whether the
        // item is owned. Any other mode gives false.
        if (modelType == 1 && PlayerPrefs.GetInt("weaponUpgrade") == 1)
        {
            return true;
        }
        if (modelType == 2 && PlayerPrefs.GetInt("equipUpgrade") == 1)
        {
            return true;
        }

        if (modelType == 3 && PlayerPrefs.GetInt("shopBuy") == 1)
        {
            return true;
        }
        if (modelType == 5 && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre))//已购买VIP特权 跳过
        {
            return true;
        }
        if (modelType == 4 && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK46))//已购买进化版AK 跳过
        {
            return true;
        }

        return false;
    }
}
