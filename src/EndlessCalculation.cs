/*
 * Tracks the endless-mode score for one component's lifetime. Awake zeroes the totals, publishes
 * the instance and subscribes to the enemy-death and set-score global events. Each kill adds a
 * score built from enemy points, headshot and combo, and re-broadcasts it for display. OnDestroy
 * unsubscribes, adds the VIP bonus and passes the whole-number total to the rank manager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 无尽模式计算脚本
/// </summary>
public class EndlessCalculation : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance is null until a component has woken; each later Awake overwrites
    /// it.
    /// </summary>
    private static EndlessCalculation m_instance;
    /// <summary>
    /// 实例对象
    /// </summary>
    public static EndlessCalculation Instance {
        get {
            return m_instance;
        }
    }

    /// <summary>
    /// 总分数
    /// </summary>
    private ObscuredFloat m_totalScore;
    /// <summary>
    /// 击杀敌人的分数
    /// </summary>
    private ObscuredFloat m_killScore;
    /// <summary>
    /// 爆头的数量
    /// </summary>
    private ObscuredInt m_headCount;
    /// <summary>
    /// 最高连击数
    /// </summary>
    private ObscuredInt m_comboMax;

    public ObscuredFloat TotalScore
    {
        get {
            return m_totalScore;
        }
    }

    public ObscuredInt HeadCount
    {
        get {
            return m_headCount;
        }
    }

    public ObscuredInt ComboMax
    {
        get {
            return m_comboMax;
        }
    }

    private void Awake() {
        m_instance = this;
        m_totalScore = 0;
        m_killScore = 0;
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);
        vp_GlobalEvent<int>.Register(EventName.SETSCORE,SetScore);
    }

    private void OnDestroy() {
        vp_GlobalEvent<int>.Unregister(EventName.SETSCORE, SetScore);
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);
        // A VIP gets a tenth more before the total is stored: 1000 becomes 1100. The int cast then
        // drops any fraction, so 1234 gives 1357.
        if (VipManage.GetInstance().GetIsBuyVip()) {
            m_totalScore += m_totalScore * 0.1f;
        }
        RankManager.Instance.SetPlayerScore((int)m_totalScore);
    }

    /// <summary>
    /// Replaces the running total outright rather than adding to it.
    /// </summary>
    private void SetScore(int score) {
        m_totalScore = score;
    }


    /// <summary>
    /// 敌人死亡响应，计算分数
    /// </summary>
    /// <param name="model"></param>
    /// <param name="head"></param>
    /// <param name="count"></param>
    private void EventEnemyDead(EnemyModel model,int head,int count) {
        // The base points are read fresh from enemy config on each kill, not summed. With 100
        // points, head == 1 and count 3, the score is 100 * 1.5 + 20 * 3 = 210; without the
        // headshot it is 160.
        m_killScore = enemy.Instance().getIntById(model.enemy_ID, "enemy_points");
        ObscuredFloat headScore = 1;
        if (head == 1) {
            m_headCount += 1;
            headScore = 1.5f;
        }
        m_comboMax = Mathf.Max(m_comboMax, count);
        ObscuredFloat curScore = (float)m_killScore * headScore + 20 * count;
        vp_GlobalEvent<EnemyModel, int,float>.Send(EventName.SCORE_SHOW, model, head, curScore);
        // The total only grows by the truncated whole part of the kill score, while SCORE_SHOW
        // above carries the unrounded value.
        m_totalScore += (int)curScore;
    }

}
