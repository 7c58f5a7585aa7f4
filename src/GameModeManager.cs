/*
 * Runs the end-of-level flow for the current level mode and decides what enemies aim at. A static
 * mode number, read by Init from the level table or set through GameMode, chooses how the enemy
 * fail and success events are handled. Awake registers seven global event handlers, and OnDestroy
 * removes the same seven. Success paths and the endless board pass through GameEnd, which stops
 * enemies, hides the battle UI and sends GAME_END. The no-death fail path marks game over and
 * sends POPFAILBOARD, whose handler pauses the game and records the loss.
 */
using UnityEngine;

//
// 使用单件模式
//
public class GameModeManager : MonoBehaviour
{
    /// <summary>
    /// Code compares these values with the int m_gameMode. Until Init runs or GameMode is set, the
    /// static holds 0, which matches no member, so every mode branch below is skipped.
    /// </summary>
    public enum E_MODE
    {
        NONE = -1,
        NORMAL = 1,
        BUST = 2,
        SAVE_PEOPLE = 3,
        DARK_KILL = 4,
        GUARD = 5,
        BOSS = 6,
    }

    private static GameModeManager m_instance;
    /// <summary>
    /// Because the mode is static, it stays set when the component is destroyed and it is shared
    /// with any later instance.
    /// </summary>
    private static int m_gameMode;

    /// <summary>
    /// The component is created through AddComponent, not new. Instance builds a fresh
    /// "GameModeManager" object on first use. Unity's == treats a destroyed component as null, so a
    /// new one is made after destruction.
    /// </summary>
    private GameModeManager() { }

    public static GameModeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject gameObj = new GameObject("GameModeManager");
                m_instance = gameObj.AddComponent<GameModeManager>();
            }
            return m_instance;
        }
    }


    public static int GameMode
    {
        get { return m_gameMode; }
        set { m_gameMode = value; }
    }

    public void Init()
    {
        // The level number is formatted as the row id, and the int in column "level_mode" becomes
        // the mode.
        m_gameMode = level.Instance().getIntById(string.Format("{0}", GlobalData.levelNum), "level_mode");
    }



    void Awake()
    {
        vp_GlobalEvent.Register(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Register(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Register(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Register(EventName.ENDLESS_BOARD, ShowEndLessBoard);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Unregister(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Unregister(EventName.ENDLESS_BOARD, ShowEndLessBoard);
    }

    //返回场景内指定的敌人数量
    public static int GetLevelTarget(EnemyModel.E_ENEMY_TYPE et)
    {
        // Only DARK_KILL counts anything; every other mode returns 0. The level's CSV is read on
        // each call. Each row's enemy_ID is looked up in the enemy table, and rows whose
        // enemy_type equals et add one. For example, three matching rows return 3.
        int num = 0;
        CSVReader csv = ConfigManager.GetCsvData("level_" + GlobalData.levelNum);
        if (m_gameMode == (int)E_MODE.DARK_KILL)
        {
            for (int i = 0; i < csv.num(); i++)
            {
                string enemyid = csv.get(i, "enemy_ID");
                if (enemy.Instance().getIntById(enemyid, "enemy_type") == (int)et)
                {
                    ++num;
                }
            }
        }
        return num;
    }

    //敌人逃跑
    private void EventGameFailMode(EnemyModel enemyModel)
    {
        // SAVE_PEOPLE and GUARD report a hostage loss through EndModeF1, and DARK_KILL reports
        // through EndModeF2. BUST re-sends GAMEFAIL_NODEAD, which reaches EventGameFall through
        // the handler registered in Awake. Any other mode ignores the event.
        if (m_gameMode == (int)E_MODE.SAVE_PEOPLE || m_gameMode == (int)E_MODE.GUARD)
        {
            EndModeF1.Instance.SetModel(enemyModel, "Hostages die, game fails");
        }
        else if (m_gameMode == (int)E_MODE.DARK_KILL)
        {
            EndModeF2.Instance.SetModel(enemyModel, "Assassination target reaches the end, the game fails");
        }
        else if (m_gameMode == (int)E_MODE.BUST)
        {
            vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        }
    }

    //消灭敌人成功
    private void EventGameSucessMode(EnemyModel enemyModel)
    {
        // For DARK_KILL, TotalCount is set before SetModel, and GameEnd runs only when SetModel
        // returns true. The BOSS branch and the final branch do the same thing: they end the game
        // at once.
        if (m_gameMode == (int)E_MODE.DARK_KILL)
        {
            EndModeS1 esm1 = EndModeS1.Instance;
            esm1.TotalCount = GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
            if (esm1.SetModel(enemyModel))
            {
                GameEnd();
            }
        }
        else if (m_gameMode == (int)E_MODE.BOSS)
        {
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
        else
        {
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
    }

    public bool HavePeople()
    {
        return (GameMode == (int)E_MODE.SAVE_PEOPLE || GameMode == (int)E_MODE.GUARD);
    }

    public int GetKidnapId(string enemyid)
    {
        CSVReader csv = ConfigManager.GetCsvData("level_" + GlobalData.levelNum);
        // Every "enemy" substring is removed before lookup, so "enemy12" becomes row id "12" in
        // the kidnap_ID column.
        enemyid = enemyid.Replace("enemy", "");
        return csv.getIntById(enemyid, "kidnap_ID");
    }

    public Transform GetEnemyTarget(int head)
    {
        Transform enemyTargetTransform = null;
        // head 1 picks the hit point, head 2 picks the first body point, and any other value picks
        // the root. In GUARD mode the target is hostage "1", and the method returns null when that
        // hostage is missing. The "point ?" tests use Unity's bool conversion, so a missing or
        // destroyed point falls back to the model's own transform.
        if (m_gameMode == (int)E_MODE.GUARD)
        {
            EnemyModel kidnapModel = EnemyBornManager.Instance.GetPeople("1");
            if (kidnapModel != null)
            {
                if (head == 1)
                {
                    HitPoint point = kidnapModel.HitPoint;
                    enemyTargetTransform = point ? point.transform : kidnapModel.transform;
                }
                else if (head == 2)
                {
                    if (kidnapModel.BodyPoint != null && kidnapModel.BodyPoint.Length > 0)
                    {
                        BodyPoint point = kidnapModel.BodyPoint[0];
                        enemyTargetTransform = point ? point.transform : kidnapModel.transform;
                    }
                    else
                    {
                        // When no body point exists, the result falls back to the hostage's root.
                        enemyTargetTransform = kidnapModel.transform;
                    }
                }
                else
                {
                    enemyTargetTransform = kidnapModel.transform;
                }
            }
        }
        else
        {
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            if (head == 1)
            {
                HitPoint point = playerData.HitPoint;
                enemyTargetTransform = point ? point.transform : playerData.transform;
            }
            else if (head == 2)
            {
                // The player's BodyPoint is a single component, unlike the hostage's array.
                if (playerData.BodyPoint != null)
                {
                    BodyPoint point = playerData.BodyPoint;
                    enemyTargetTransform = point ? point.transform : playerData.transform;
                }
                else
                {
                    enemyTargetTransform = playerData.transform;
                }
            }
            else
            {
                enemyTargetTransform = playerData.transform;
            }
        }

        return enemyTargetTransform;
    }

    // 获取玩家根节点
    public Transform GetEnemyTargetRoot()
    {
        Transform transform = null;
        // After game over this returns null, and no player data is requested.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            transform = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).PlayerRoot.transform;
        }

        return transform;
    }

    private void ShowFailBoard()
    {
        // The game is paused first, then the loss is saved, the daily fail count rises by one, and
        // the e_fightLevel daily counter rises by one.
        PauseGameManager.Instance().PauseGame();
        SaveManager.saveFailNum();

        SaveManager.Instance.SaveTodayFaileNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
    }

    private void DisableBattleUI(bool disable)
    {
        // Passing true hides the controls: the scope event gets the inverse flag, and both the
        // joystick canvas and the luck bag UI are turned off. GameObject.Find sees only active
        // objects, so this requires "sceneUI" to be active.
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, !disable);

        GameObject uiCanvas = GameObject.Find("sceneUI").transform.Find("Canvas/joyStickControl").gameObject;
        uiCanvas.SetActive(!disable);

        EnemyBornManager.Instance.showLuckBagUi(!disable);
    }

    private void EventGameFall()
    {
        // The game-over flag is set first, so GetEnemyTargetRoot returns null from here on. The
        // order ends with POPFAILBOARD, which runs ShowFailBoard.
        PlayerDataManager.GetInstance().m_IsGameOver = true;

        EnemyBornManager.Instance.StopAllEnemys();
        DisableBattleUI(true);

        vp_GlobalEvent.Send(EventName.SETPLAYERHP);

        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.POPFAILBOARD);
    }

    private void GameEnd()
    {
        // The kill-all statistic is recorded before enemies stop and the UI is hidden. GAME_END is
        // sent last, after the HP update.
        GameStatistics.SetKillAllEnemy();
        EnemyBornManager.Instance.StopAllEnemys();
        DisableBattleUI(true);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.SETPLAYERHP);
        vp_GlobalEvent.Send(EventName.GAME_END);
    }

    private void ShowEndLessBoard()
    {
        GameEnd();

        // GameObject.Find needs "resultSucess" to be active, while transform.Find also finds its
        // inactive child.
        GameObject.Find("resultSucess").transform.Find("resultSucessImage2").gameObject.SetActive(true);
    }

    private void ShowSucessBoard()
    {
        // The win is counted and the daily and chapter statistics are updated around GameEnd,
        // before the result image is shown.
        SaveManager.saveSuccessNum();

        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);

        GameEnd();
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 1);


        // WaitShow is delayed by the last frame's deltaTime, so the image turns on after the
        // end-of-game steps.
        TimerUtil.In(Time.deltaTime, WaitShow);

        int pushId = GuideManager.Instance().getLastItemID();
        // A pushId of -1 means there is no guide item, and then the level-based push runs instead.
        // During a guide, the item is pushed only if it is not already owned.
        if (pushId != -1 && FunctionSwitch.m_isGuide)
        {
            //因为只能跳出一次
            if (!BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)pushId))
            {
                PushManager.Instance.ShowPoint((BuyManager.EN_KindType)pushId, true);
            }
        }
        else
        {
            PushManager.Instance.PushPoint("successPush", GlobalData.levelNum.ToString(), true);
        }
    }

    private void WaitShow()
    {
        // This needs "resultSucess" to be active when the timer fires.
        GameObject.Find("resultSucess").transform.Find("resultSucessImage").gameObject.SetActive(true);
    }
}
