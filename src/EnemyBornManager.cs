/*
 * Spawns and tracks a level's enemies and civilians from a CSV level table, with one spawn per
 * row. Start loads the table (a fixed level file, or in endless mode up to twenty rows copied from
 * a combined table) and takes one pooled model per row into m_allenemys, keyed by prefix and row
 * ID; it also counts rows per wave. Global events drive the rest: the first PLAYER_FIRST_ARRIVED
 * spawns the first group through AddNextCount, and each ENEMYDEAD may release the next group once
 * the previous wave has thinned. The last death either reports success or, in endless mode,
 * re-runs Init two seconds later. m_currentEnemyCount is the shared row cursor that all of these
 * read and advance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LogSystem;
using DG.Tweening;
using BehaviorDesigner.Runtime;
using Nightmare.Effect;

/// <summary>
/// 敌人生命管理器
/// </summary>
public partial class EnemyBornManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken.
    /// </summary>
    protected static EnemyBornManager instance = null;
    public static EnemyBornManager Instance {
        get{
            return instance;
        }
    }

    public GameObject m_sceneUI;//游戏相机的画布
    public GameObject m_fade;
    public GameObject m_luckUi;//幸运袋

    /// <summary>
    /// 所有关卡中的敌人列表
    /// </summary>
    private Dictionary<string, EnemyModel> m_allenemys = new Dictionary<string, EnemyModel>();
    /// <summary>
    /// 每波的敌人数量
    /// </summary>
    private Dictionary<int, int> m_waveCount = new Dictionary<int, int>();
    /// <summary>
    /// 目前场景上敌人列表
    /// </summary>
    private List<EnemyModel> m_enemys = new List<EnemyModel>();
    /// <summary>
    /// 目前场景上民众列表
    /// </summary>
    private List<EnemyModel> m_peoples = new List<EnemyModel>();
    /// <summary>
    /// 目前场景上所有存活怪物列表
    /// </summary>
    private List<Transform> m_activeEnemys = new List<Transform>();
    /// <summary>
    /// 是否出现过第一波敌人
    /// </summary>
    private bool m_first = true;
    /// <summary>
    /// The backing field is static, so the value outlives this component; Init resets it to 1 and
    /// AddEnemy raises it to the highest wave spawned so far.
    /// </summary>
    public static int LastWave
    {
        get { return m_lastWave; }
        set { m_lastWave = value; }
    }
    /// <summary>
    /// 当前已加载到的关卡表行号
    /// </summary>
    private int m_currentEnemyCount;
    /// <summary>
    /// enemy_number_level表中的数据
    /// </summary>
    private CSVReader m_levelData;
    /// <summary>
    /// 极限难度时的当前关卡编号
    /// </summary>
    private int m_level_wave;
    /// <summary>
    /// Row index into the endless table used to build the current endless level; Init moves it
    /// forward and keeps it within the table size.
    /// </summary>
    private int m_level_count;
    /// <summary>
    /// 目前最大的波数
    /// </summary>
    private static int m_lastWave = 1;



    /// <summary>
    /// 是否第一次进入，为了旁白出现而定义的一个变量
    /// </summary>
    public static bool isFade = true;

    /// <summary>
    /// The cached lookups below use Unity's overloaded ! check, so a destroyed object is looked up
    /// again by name; GameObject.Find only returns active objects.
    /// </summary>
    private Transform m_blindage;
    /// <summary>
    /// 场景上的掩护所节点
    /// </summary>
    public Transform Blindage {
        get 
        {
            if (!m_blindage)
            {
                m_blindage = GameObject.Find("blindage").transform;
            }
            return m_blindage;
        }
    }

    private Transform m_bornPoint;
    /// <summary>
    /// 场景上的生成点节点
    /// </summary>
    public Transform BornPoint {
        get 
        {
            if (!m_bornPoint)
            {
                m_bornPoint = GameObject.Find("bornPoint").transform;
            }
            return m_bornPoint;
        }
    }

    private GameObject m_joy;
    /// <summary>
    /// 场景上游戏操作事件相关物件
    /// </summary>
    public GameObject Joy
    {
        get
        {
            if (!m_joy)
            {
                m_joy = GameObject.Find("joyStickControl");
            }
            return m_joy;
        }
    }

    private FPSCameraController m_camCtl;
    /// <summary>
    /// 场景相机控制
    /// </summary>
    public FPSCameraController CamCtl
    {
        get
        {
            if (!m_camCtl)
            {
                // Uses Camera.main, so the main camera must carry an FPSCameraController.
                m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
            }
            return m_camCtl;
        }
    }


    void Awake() 
    {
        // The static flag is reset for each new manager so showFade can run once per scene.
        isFade = true;
        // Added before the UI, whose BattleUIManager sends the endless starting score.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            this.gameObject.AddComponent<EndlessCalculation>();
        }
        // sceneUI is built before Instance is set, and addFade later takes its UICamera from it.
        var ui = Instantiate(Resources.Load("battleui/sceneUI")) as GameObject;
        ui.name = "sceneUI";
        m_sceneUI = ui;

        GameModeManager.Instance.Init();

        instance = this;
        m_level_wave = 0;
        m_level_count = 0;
        // Every handler registered here is unregistered in OnDestroy, because the events are
        // static and would otherwise keep calling a destroyed component.
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Register(EventName.ISLASTENMEY, EventIsLastEnemy);
        // In Defend mode enemies are not activated on a timer at spawn; they wait for
        // PEOPLE_ARRIVED, which ActiveEnemys handles.
        if (GameModeManager.GameMode == GameModeType.Defend)
        {
            vp_GlobalEvent.Register(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        vp_GlobalEventReturn<int, int>.Register(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, FirstArrived);
        if (FunctionSwitch.m_isDebug)
        {
            Joy.transform.Find("FpsText").gameObject.SetActive(true);
        }
        vp_GlobalEvent.Register(EventName.LEVEL1_GUID_OVER,showFade);

        vp_GlobalEvent.Register(EventName.PLAYER_DOWN_ACTION, playerDownAction);
    }

    /// <summary>
    /// Runs on PLAYER_DOWN_ACTION: stops firing, hides the common event mask, then forces a crouch.
    /// </summary>
    public void playerDownAction()
    {
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);

    }


    /// <summary>
    /// Holds the text between addFade and the end of the fade tween, when fadeOver reads it; a
    /// second addFade before then replaces both the text and m_fade.
    /// </summary>
    private string m_textContent = "";
    public void showFade()
    {
        if (isFade)
        {
            isFade = false;
            addFade("盾王逃走了，继续追捕！");
        }
    }

    /// <summary>
    /// 生成引导文本界面
    /// </summary>
    public void addFade(string textContent)
    {
        m_textContent = textContent;
        //创建预设
        m_fade = Instantiate(Resources.Load("items/fadeSystem")) as GameObject;
        //绑定摄像机
        Canvas fade = m_fade.transform.Find("fadeCanvas").GetComponent<Canvas>();
        // Needs m_sceneUI from Awake with a child named UICamera.
        fade.worldCamera = m_sceneUI.transform.Find("UICamera").gameObject.GetComponent<Camera>();
        UnityEngine.UI.Image fadeImg = fade.transform.Find("fadeImage").GetComponent<UnityEngine.UI.Image>();
        Sequence s = DOTween.Sequence();
        // DOFade(1, 2) takes the image alpha to fully opaque over two seconds; the text is shown
        // only after the sequence completes.
        s.Append(fadeImg.DOFade(1, 2));
        s.OnComplete(fadeOver);
    }

    public void fadeOver()
    {
        m_fade.transform.Find("fadeCanvas/fadeImage").GetComponent<TextPopEffect>().ShowTextContent(m_textContent);
    }

    public void showLuckBagUi(bool isShow)
    {
        // m_luckUi is an inspector field and may be unset, in which case the call does nothing.
        if (m_luckUi)
        {
            m_luckUi.SetActive(isShow);
        }
    }

    /// <summary>
    /// 清理管理器上的怪物列表
    /// </summary>
    private void ClearEnemy()
    {
        // Clears the bookkeeping only; RemoveAllEnemy is what returns the models to the pool.
        m_allenemys.Clear();
        m_waveCount.Clear();
        m_enemys.Clear();
        m_peoples.Clear();
    }

    void OnDestroy() 
    {
        // ClearGameCache must run before ClearEnemy, because DisappearAllEnemys and RemoveAllEnemy
        // walk m_allenemys, which ClearEnemy empties.
        ClearGameCache();
        ClearEnemy();
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Unregister(EventName.ISLASTENMEY, EventIsLastEnemy);
        // Mirrors the condition in Awake so the Defend-only handler is removed.
        if (GameModeManager.GameMode == GameModeType.Defend)
        {
            vp_GlobalEvent.Unregister(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        vp_GlobalEventReturn<int, int>.Unregister(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, FirstArrived);
        vp_GlobalEvent.Unregister(EventName.LEVEL1_GUID_OVER, showFade);

        vp_GlobalEvent.Unregister(EventName.PLAYER_DOWN_ACTION, playerDownAction);
    }

    /// <summary>
    /// 清理一局游戏的缓存，多次测试发现不清理缓存会导致回到一个场景变慢
    /// </summary>
    private void ClearGameCache()
    {
        ColliderCache.Instance.Clear();

        //清理死人
        DisappearAllEnemys();

        //清理所有敌人
        RemoveAllEnemy();

        //清理定时器
        TimerUtil.DestroyAll();

        //清理dotween
        DOTween.Clear();

        //清理dicalManager
        DecalManager.Instance.Clear();

        // The Behavior Designer global list of next targets is emptied when present, so entries
        // from this round are not left in the global variable.
        SharedVec3List m_allNextTarget = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
        if (m_allNextTarget != null)
        {
            m_allNextTarget.Value.Clear();
        }

        //清理所有物品倒计时
        CountDownCtrl.Instance.CloseAll();

        //清理缓存池
        ResoucesLoading.Instance.RemoveAllDespawn();
    }

    void Start()
    {
        // When resuming endless mode, m_level_wave starts from the stored wave count and
        // m_level_count from the same number capped at the endless table size; Init then advances
        // both once.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            m_level_wave = GlobalData.InfiniteLevelCount;
            int totalCount = endless_level.Instance().num();
            m_level_count = Mathf.Min(m_level_wave, totalCount);
        }
        // Init must run before LoadEnemys because it selects m_levelData and clears m_allenemys.
        Init();
        LoadEnemys();
        // The medikit and bazooka buttons are shown only when their interface is not locked.
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_Medikit))
        {
            LevelLockManager.Instance().setMedikitButton(false);
        }
        else
        {
            LevelLockManager.Instance().setMedikitButton(true);
        }
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_bazooka))
        {
            LevelLockManager.Instance().setBazookaButton(false);
        }
        else
        {
            LevelLockManager.Instance().setBazookaButton(true);
        }
    }

    /// <summary>
    /// 控制第一批敌人下车后，陆续加载后续敌人
    /// </summary>
    private void FirstArrived() 
    {
        // The first arrival spawns from the models already loaded in Start; later arrivals reload
        // every row over several frames through LoadEnemys2, which calls AddNextCount when it
        // finishes.
        if (!m_first)
        {
            // The coroutine is started by name, so StopCoroutine with the same string can stop it.
            StartCoroutine("LoadEnemys2");
        }
        else
        {
            AddNextCount();
        }
        m_first = false;
    }

    /// <summary>
    /// 每局游戏初始化，初始化完后自动添加本局游戏第一群怪物
    /// </summary>
    private void Init()
    {
        // Init is also called from a timer in endless mode after the last enemy dies, so every
        // step here runs again for each endless level.
        ClearEnemy();
        m_lastWave = 1;
        m_currentEnemyCount = 0;
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            // The wave count is stored and saved before the increment, so the saved value is the
            // count before this round.
            GlobalData.InfiniteLevelCount = m_level_wave;

            SaveManager.Instance.SaveMaxInfinite(m_level_wave);

            m_level_wave++;

            int oldCount = m_level_count;
            int totalCount = endless_level.Instance().num();
            // Example with totalCount 5: a count of 4 becomes 5. On the next Init oldCount is 5,
            // so min(6, 5) gives 5 and the override sets 4. From then on the value alternates
            // between 4 and 5.
            m_level_count = Mathf.Min(m_level_count + 1, totalCount);
            if (oldCount == totalCount)
            {
                m_level_count = totalCount - 1;
            }
            // The returned reader is the shared endless_level_all2 instance, rebuilt on each call.
            m_levelData = GetEndLessLevelData(m_level_count);
        }
        else
        {
            // Non-endless levels read the file named level_ followed by the level number, e.g.
            // level_3.
            m_levelData = ConfigManager.GetCsvData("level_" + GlobalData.levelNum);
        }
        // SimpleDamage objects listen for NEWLEVEL and restore themselves.
        vp_GlobalEvent.Send(EventName.NEWLEVEL);
        // Must follow the table load because it counts the rows of m_levelData per wave.
        GetWaveCount();
    }

    private CSVReader GetEndLessLevelData(int level_count)
    {
        CSVReader allData = endless_level_all.Instance();

        CSVReader second = endless_level_all2.Instance();
        // Cleared before refilling, so rows from the previous endless level are dropped.
        second.DataList.Clear();

        // At most twenty rows are looked up, with keys made of the level index, an underscore and
        // the row number, e.g. 3_1 to 3_20 for index 3; missing keys are skipped, so the table may
        // be shorter.
        int maxCount = 20;
        for (int i = 0; i < maxCount; i++)
        {
            string keyid = level_count + "_" + (i + 1);
            Dictionary<string, string> temp;
            if (allData.Datadic.TryGetValue(keyid, out temp))
            {
                second.DataList.Add(temp);
            }
        }
        // Rebuilds the by-ID lookup after DataList changed, so getById sees the new rows.
        second.RefreshDataDic();
        return second;
    }

    /// <summary>
    /// 加载第一波怪物
    /// </summary>
    private void LoadEnemys() 
    {
        // Loads every row in one frame; nothing is positioned or activated until AddNextCount.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            LoadOneEnemy(i);
        }
    }

    IEnumerator LoadEnemys2()
    {
        // Spreads loading over frames with a one-frame yield and then a 0.1 second wait per row,
        // so a ten-row table takes at least a second before AddNextCount spawns the first group.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            yield return null;
            LoadOneEnemy(i);
            yield return new WaitForSeconds(0.1f);
        }
        AddNextCount();
    }

    private void LoadOneEnemy(int i)
    {
        #region 生成敌人
        EnemyModel e = null;
        // id is the row's ID column; every later lookup goes by id, so IDs must be unique within
        // the table.
        string id = m_levelData.get(i, "ID");
        string monId = m_levelData.getById(id, "enemy_ID");
        // An enemy_ID of -1 logs the error and leaves e null, so no enemy is registered for this
        // row.
        if (monId == "-1")
        {
            LogSystem.Logger.LogError("can not find enemy in level_" + GlobalData.levelNum + " ID=" + id);
        }
        else
        {
            if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
            {
                e = ResoucesLoading.Instance.GetAndSetEnemy(monId);
                SetEnemyData(id, "enemy", e);
            }
            else
            {
                e = ResoucesLoading.Instance.GetAndSetEnemy(monId);
                SetEnemyData(id, "enemy", e);
                // Any LevelBoosAk already on the model is removed first, and a new one is added
                // only when the guide blood value is not -1.
                var enemy = e.gameObject.GetComponent<LevelBoosAk>();
                if (enemy != null)
                {
                    Destroy(enemy);
                }
                if (e.GuidBlood1 != -1)
                {
                    e.gameObject.AddComponent<LevelBoosAk>().setBlood(e.GuidBlood1, e.GuidBlood1Guide);
                }

            }
        }
        // When the row also names a civilian, the enemy is registered inside this block before e
        // is reused for the civilian; the civilian is then registered at the end under its people
        // key.
        if (GameModeManager.Instance.HavePeople())
        {
            //把该怪物组信息赋值给民众
            string id2 = m_levelData.getById(id, "pm_ID");
            if (id2 != "-1")
            {
                if (e != null)
                {
                    // Dictionary.Add throws on a key that already exists, which is why each row ID
                    // may appear only once.
                    m_allenemys.Add(e.ID, e);
                    e.BehaviorTree.EnableBehavior();
                }
                if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
                {
                    // The civilian is taken from the pool with the row's pm_ID, then given the
                    // "people" prefix and ID.
                    e = ResoucesLoading.Instance.GetAndSetEnemy(id2);
                    SetEnemyData(id, "people", e);
                }
                else
                {
                    e = ResoucesLoading.Instance.GetAndSetEnemy(id2);
                    SetEnemyData(id, "people", e);
                }
            }
        }
        if (e != null)
        {
            m_allenemys.Add(e.ID, e);
            e.BehaviorTree.EnableBehavior();
        }
        #endregion
    }

    /// <summary>
    /// 每关的每波怪物的数量
    /// </summary>
    private void GetWaveCount()
    {
        // The last row's wave is taken as the highest, so rows must be ordered by wave; a higher
        // wave on an earlier row would have no key, and the indexer below would throw.
        int wave = m_levelData.getInt(m_levelData.num() - 1, "wave");  
        for (int i = wave; i > 0 ; i--)
        {
            m_waveCount[i] = 0;
        }
        // Example: rows with waves 1, 1, 2 give {1: 2, 2: 1}. AddEnemy decrements these as rows
        // spawn, so the values become counts of rows not yet spawned.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            int _wave = m_levelData.getInt(i, "wave");
            m_waveCount[_wave] = m_waveCount[_wave]+1;
        }
    }

    /// <summary>
    /// Answers ISLASTENMEY; endless mode never has a last enemy.
    /// </summary>
    private bool EventIsLastEnemy()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            return false;
        }
        // True when the cursor is on the last row and one spawned enemy is left; the battle UI is
        // also disabled before returning.
        if (m_enemys.Count == 1 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            vp_GlobalEvent<bool>.Send(EventName.DISABLE_BATTLEUI, true);
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// 敌人死亡事件
    /// </summary>
    /// <param name="e"></param>
    public virtual void EnemyDieEvent(EnemyModel e) 
    {

        // Removing from both lists lets the same handler serve enemies and civilians.
        m_enemys.Remove(e);
        m_peoples.Remove(e);

        //对敌人最后一个移除的通用接口
        ResoucesLoading.Instance.AddModelCache(e);

        // Only the row after the cursor is checked, and only when it belongs to wave 2 or later; a
        // death never releases a wave-1 row here.
        int nextCount = m_currentEnemyCount + 1;
        //下一个出生点判断出生逻辑
        if (nextCount <= m_levelData.num() - 1)
        {
            string id = m_levelData.get(nextCount, "ID");
            int newwave = m_levelData.getIntById(id, "wave");
            int lastWave = newwave - 1;
            if (newwave > 1)//第二波以后的判断逻辑
            {
                // Two values gate the next group: currentcount is how many spawned enemies of the
                // previous wave remain, and count is how many of its rows have not spawned.
                // Example: the next row is wave 2 with enemy_number 1; once every wave-1 row has
                // spawned and one wave-1 enemy remains, both values are at most 1 and the wave-2
                // group spawns.
                int currentcount = GetWaveCont(lastWave);
                int enemy_number = m_levelData.getIntById(id, "enemy_number");
                int count = m_waveCount[lastWave];
                //一群怪物一起出
                if (currentcount <= enemy_number && count<= enemy_number)
                {
                    m_currentEnemyCount++;
                    AddNextCount();
                }
            }
            
        }
        //最后怪物移除后
        if (m_enemys.Count==0 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            // Reached when no spawned enemy remains and the cursor is on the last row. Endless
            // mode hides the mask and starts the next endless level two seconds later; other modes
            // report success with the last model.
            if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
            {
                BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                TimerUtil.In(2f, Init);
            }
            else
            {
                vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE,e);
            }
        }
    }
    //获取多个敌人
    private int GetWaveCont(int lastWave) 
    {
        //得到大于wave的当前场景上有多少个敌人，第2波之后使用
        int count = 0;
        // Counts enemies whose Wave equals lastWave exactly.
        for (int i = 0; i < m_enemys.Count; i++)
        {
            if (lastWave == m_enemys[i].Wave)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 加载下一个敌人
    /// </summary>
    private void AddNextCount()
    {
        string id = m_levelData.get(m_currentEnemyCount, "ID");
        AddEnemy(id);
        if (GameModeManager.Instance.HavePeople())
        {
            AddPeople(id);
        }
        // After spawning the row at the cursor, the method keeps advancing while the next row
        // shares both wave and enemy_number, so such rows appear as one group. Example: rows (wave
        // 1, 3), (wave 1, 3), (wave 2, 1) spawn rows 0 and 1 together and leave the cursor on row
        // 1. Recursion depth equals the group length.
        int nextCount = m_currentEnemyCount + 1;
        if (nextCount <= m_levelData.num() - 1)
        {
            string nextid = m_levelData.get(nextCount, "ID");
            if (m_levelData.getIntById(nextid, "wave") == m_levelData.getIntById(id, "wave") && m_levelData.getIntById(nextid, "enemy_number")== m_levelData.getIntById(id, "enemy_number"))
            {
                m_currentEnemyCount++;
                AddNextCount();
            }
        }
    }

    /// <summary>
    /// 根据该id取得敌人模型，并且配置其出生点等参数
    /// 分为enemy和people两种，但都在levelData的一行中
    /// </summary>
    /// <param name="id"></param>
    private void AddEnemy(string id) 
    {
        // After game over nothing is spawned and the wave counts are left unchanged.
        if (PlayerDataManager.GetInstance().m_IsGameOver) return;
        int wave = m_levelData.getIntById(id, "wave");
        if (wave > m_lastWave) 
        {
            m_lastWave = wave;
        }
        //减去该波敌人的数量
        m_waveCount[wave] = m_waveCount[wave]-1;
        int spawn_pos = m_levelData.getIntById(id, "spawn_pos");
        string[] attack_pos = m_levelData.getArrayById(id,"attack_pos");
        float delayActive = m_levelData.getFloatById(id, "spawn_delay");
        //取
        EnemyModel e = GetEnemy(id);
        if (e == null)
        {
            LogSystem.Logger.LogError("can not find currentEnemyCount id=" + id);
            return;
        }

        //配置其关卡id
        e.Wave = wave;
        //配置场景出生点
        e.spawn_pos = spawn_pos;
        //配置遮荫点
        e.attack_pos = attack_pos;

#region 设置敌人位置
        // Spawn points are children of BornPoint named spawnPoint_ plus the number, e.g.
        // spawnPoint_4.
        Transform spawn = EnemyBornManager.Instance.BornPoint.Find("spawnPoint_" + e.spawn_pos);
        if (!spawn)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + e.spawn_pos);
        }
        e.transform.position = spawn.position;
        e.transform.rotation = spawn.rotation;
        //配置延迟开启行为树
        e.DelayActive = delayActive;
        // Outside Defend mode the enemy activates after spawn_delay seconds; in Defend mode
        // ActiveEnemys starts the same delay when the civilians arrive.
        if (GameModeManager.GameMode != GameModeType.Defend)
        {
            TimerUtil.In(delayActive, ActiveEnemy, e);
        }
#endregion

        //其余流程
        m_enemys.Add(e);
    }

    /// <summary>
    /// 取民众模型，根据关卡表的遮荫点1，遮荫点2，出生延迟配置
    /// </summary>
    /// <param name="id"></param>
    private void AddPeople(string id) 
    {
        // Returns without action when the row had no civilian, since LoadOneEnemy registers one
        // only for a pm_ID other than -1.
        EnemyModel e = GetPeople(id);
        if (e == null)
        {
            return;
        }
        //民众出生点
        int spawn_pos = m_levelData.getIntById(id, "pm_spawn");
        int wave = m_levelData.getIntById(id, "wave");
        float delayActive = m_levelData.getFloatById(id, "pm_delay");
        //遮荫点
        string[] attack_pos = m_levelData.getArrayById(id, "pm_move");

        e.Wave = wave;
        e.spawn_pos = spawn_pos;
        e.attack_pos = attack_pos;

#region 设置民众位置
        Transform spawn = EnemyBornManager.Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        if (!spawn)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + spawn_pos);
        }
        e.transform.position = spawn.position;
        e.transform.rotation = spawn.rotation;
        // Civilians are activated on their own pm_delay timer in every mode.
        TimerUtil.In(delayActive, ActiveEnemy, e);
#endregion

        //其余流程
        m_peoples.Add(e);
    }

    /// <summary>
    /// 民众到达之后，激活尚未激活的怪物
    /// </summary>
    private void ActiveEnemys() 
    {
        // Only models not yet Loaded are scheduled, each with the spawn_delay stored by AddEnemy,
        // counted from this event.
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            if (!e.Loaded)
            {
                TimerUtil.In(e.DelayActive, ActiveEnemy,e);
            }
        }
    }

    /// <summary>
    /// 激活怪物
    /// </summary>
    /// <param name="m"></param>
    private void ActiveEnemy(object m)
    {
        // Takes object because TimerUtil passes its argument untyped; a timer that fires after
        // game over does nothing.
        if (PlayerDataManager.GetInstance().m_IsGameOver) return;
        EnemyModel e = m as EnemyModel;
        // Health is reset on activation, so a reused pooled model starts full; Loaded then
        // includes it in StopAllEnemys and GetActiveEnemys and excludes it from ActiveEnemys.
        e.Enemy_CurrentHp = e.enemy_HP;
        //激活行为树
        e.Loaded = true;
        e.Animator.gameObject.SetActive(true);
        
    }

    /// <summary>
    /// 根据关卡表中的arria和killstation设定怪物名字
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pre"></param>
    /// <param name="m"></param>
    private void SetEnemyData(string id, string pre, EnemyModel m) 
    {
        // The prefix plus the row ID is the key that GetEnemy and GetPeople look up, e.g. row 5
        // gives enemy5 and people5; modes other than the two below set only this ID.
        m.ID = pre + id;
        //引导关特殊配置
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            m.Arrived = "-1";
            m.Killed = "-1";
            m.GuidFire = "-1";
            m.guideKilled = -1;
            // Example: m_level_count 3 and ID enemy5 give the name 3_enemy5.
            m.name = GetLevelId() + "_" + m.ID;
        }
        else if (GlobalData.CurModeType == EN_MODETYPE.E_RookieGuide)
        {
            // Guide rows are keyed by level number and row ID, e.g. 2_5; a name of -1 falls back
            // to the level-and-ID form.
            string key = GlobalData.levelNum + "_" + id;
            string name = levelGuide.Instance().getById(key, "enemyname");
            if (!"-1".Equals(name))
            {
                m.name = name;
            }
            else
            {
                m.name = GetLevelId() + "_" + m.ID;
            }
            string arrive = levelGuide.Instance().getById(key, "arrived");
            m.Arrived = arrive;
            string killed = levelGuide.Instance().getById(key, "killed");
            m.Killed = killed;
            string fire = levelGuide.Instance().getById(key, "fire");
            m.GuidFire = fire;


            //配置cd
            int blood1 = levelGuide.Instance().getIntById(key, "blood1");
            m.GuidBlood1 = blood1;
            int guideKilled = levelGuide.Instance().getIntById(key, "guideKilled");
            m.guideKilled = guideKilled;
            int blood1_guide = levelGuide.Instance().getIntById(key, "blood1_guide");
            m.GuidBlood1Guide = blood1_guide;
        }
    }

    public EnemyModel GetEnemy(string id)
    {
        EnemyModel e = null;
        // Returns null when the key is missing, because TryGetValue leaves e at its default.
        m_allenemys.TryGetValue("enemy" + id, out e);
        return e;
    }

    public EnemyModel GetPeople(string id)
    {
        EnemyModel e = null;
        m_allenemys.TryGetValue("people" + id, out e);
        return e;
    }

    /// <summary>
    /// 让场景上所有怪物停止行动，不使用behaviorDesigner的中断行为树方法
    /// </summary>
    public void StopAllEnemys()
    {
        // Models not yet activated are skipped, and the Unity null check skips destroyed objects.
        foreach (KeyValuePair<string, EnemyModel> item in m_allenemys)
        {
            var stop = item.Value;
            if (stop && stop.Loaded)
            {
                stop.Stop();
            }
        }
    }


    /// <summary>
    /// 让场景上所有怪物停止行动，隐蔽起来
    /// </summary>
    public void DisappearAllEnemys()
    {
        // Unlike StopAllEnemys, this covers every registered model, whether activated or not.
        foreach (KeyValuePair<string, EnemyModel> item in m_allenemys)
        {
            var m = item.Value;
            if (m)
            {
                m.Stop();
                m.Disappear();
            }
        }
    }

    /// <summary>
    /// 返回场景上某种怪物的数量，目前吉普车使用
    /// </summary>
    /// <param name="enemy_type"></param>
    /// <returns></returns>
    public int GetEnemyCount(int enemy_type) 
    {
        // Counts all registered models of the type that have health above zero; it answers the
        // ENEMY_TYPE_COUNT event.
        int count = 0;
        foreach (KeyValuePair<string, EnemyModel> item in m_allenemys)
        {
            var m = item.Value;
            if (m && m.enemy_type == enemy_type && m.Enemy_CurrentHp > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetAvtiveEnemyCount() 
    {
        // Counts spawned enemies not yet reported dead, including those whose activation timer has
        // not fired; civilians are not counted.
        return m_enemys.Count;
    }

    /// <summary>
    /// 返回场景上当前存活的怪物的模型的list，目前吉普车类使用
    /// </summary>
    /// <returns></returns>
    public List<Transform> GetActiveEnemys()
    {
        // The same list object is cleared and refilled on each call, so a caller holding an
        // earlier result sees it change.
        m_activeEnemys.Clear();
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            if (e && e.Enemy_CurrentHp > 0 && e.Loaded)
            {
                m_activeEnemys.Add(e.transform);
            }
        }
        return m_activeEnemys;
    }

    /// <summary>
    /// 1为不被推，2为被推
    /// </summary>
    /// <param name="statu"></param>
    public void SetActiveEnemyStatu(int statu)
    {
        foreach (var item in m_enemys)
        {
            // Only activated enemies with health left are affected, and enemy_type 13 is excluded.
            if (item.enemy_type !=13 && item.Loaded && item.Enemy_CurrentHp>0)
            {
                // EffectOnEnemy is added on first use so that the targeted event has a receiver
                // component on the enemy.
                var effect =item.transform.GetComponent<EffectOnEnemy>();
                if (effect == null)
                {
                    effect = item.transform.gameObject.AddComponent<EffectOnEnemy>();
                }
                vp_TargetEvent<EnemyModel, int>.Send(effect.transform, EventName.ENEMY_EFFECT_INVICCIBLE, item, statu, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// 获得关卡Id
    /// </summary>
    /// <returns></returns>
    public string GetLevelId()
    {
        string levelId ;
        // Endless mode returns the clamped table index, not the wave count; once the cap is
        // reached it alternates between the table size and one less.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            levelId = m_level_count + "";
        }
        else
        {
            levelId = GlobalData.levelNum + "";
        }
        return levelId;
    }

    /// <summary>
    /// 获取关卡数据
    /// </summary>
    /// <returns></returns>
    public CSVReader GetLevelData()
    {
        // Returns the whole level or endless_level table, not the per-level m_levelData built in
        // Init.
        CSVReader levelData = null;

        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            levelData = endless_level.Instance();
        }
        else
        {
            levelData = level.Instance();
        }
        return levelData;
    }

    /// <summary>
    /// 清理所有场景上怪物，归还给缓存池
    /// </summary>
    private void RemoveAllEnemy()
    {
        // Hands each model back to the pool; m_allenemys itself is emptied separately by
        // ClearEnemy.
        foreach (KeyValuePair<string, EnemyModel> item in m_allenemys)
        {
            var m = item.Value;
            if (m)
            {
                ResoucesLoading.Instance.AddModelCache(m);
            }
        }
    }

    /// <summary>
    /// 刷新场景上所有敌人的行为树
    /// </summary>
    private void EnableAllTree() 
    {
        // Enables the behaviour tree of every registered model that still exists.
        foreach (KeyValuePair<string, EnemyModel> item in m_allenemys)
        {
            var m = item.Value;
            if (m)
            {
                m.BehaviorTree.EnableBehavior();
            }
        }
    }
}
