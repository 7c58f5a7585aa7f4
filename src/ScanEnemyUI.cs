/*
 * Drives the scan overlay for one enemy: child panels for scanning, not a target and confirmed
 * target, plus an escape warning and a kill counter. Awake hooks a global enemy-dead event that
 * updates the counter, and answers a global request with this UI's transform; OnDestroy removes
 * both. Start finds the child panels, hides them, reads the progress bar's full width and shows
 * the counter as 0 of the level's target count. ShowScanUI chooses the visible panel and whether
 * scanning runs. While it runs, LateUpdate grows the progress bar each frame so it fills over 2
 * seconds.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ScanEnemyUI : MonoBehaviour {
    //类型
    public enum EnemyType {
        T_None      = 0,        //无类型
        T_Scaning   = 1,        //识别中
        T_NotTarget = 2,        //不是目标
        T_Target    = 3,        //是目标
        T_Dead      = 4,        //敌人死亡
    };

    private EnemyModel          m_enemyModel        = null;
    private Transform           m_transform         = null; //UI父节点
    private Transform           m_TScaningPlane     = null; //孩子节点-识别中
    private Transform           m_TNotTarget        = null; //孩子节点-非目标
    private Transform           m_TComfireTarget    = null; //孩子节点-是目标
    private Transform           m_TWarning          = null; //报警提示
    private Transform           m_TKillNum          = null; //左上方打死的目标数量

    private Text                m_KillNumText       = null; //击杀目标数
    /// <summary>
    /// Level target count from GameModeManager, read in Start; it is still 0 if a kill event
    /// arrives before Start.
    /// </summary>
    private int                 m_KillTotalNum      = 0;    //目标总数
    private int                 m_KillCurNum        = 0;    //目标当前数
    private Image               progressBar         = null;	//进度条
    private bool                m_ScanRun           = false;//扫描识别中
    /// <summary>
    /// Despite the name, this holds the current bar width in the same units as m_ScanTotalWidth,
    /// from 0 up to it.
    /// </summary>
    private float               m_ScanPrecent       = 0f;   //当前扫描的百分比
    /// <summary>
    /// The bar's width as laid out in the scene, read in Start; scanning draws the bar from 0 up to
    /// this width.
    /// </summary>
    private float               m_ScanTotalWidth    = 0f;   //扫描进度条全长度
    private StringBuilder       m_killTextStr       = null;  //杀敌目标字符显示
    private EnemyType           m_enemyType         = EnemyType.T_None; //当前状态

    private void Awake() {
        // Registered in Awake, so a kill can be counted before Start, while the text is still
        // missing and m_KillTotalNum is still 0.
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, new vp_GlobalCallback<EnemyModel>(EventEnemyDead));
        vp_GlobalEventReturn<Transform>.Register(EventName.SCANENEMYTYPE, new vp_GlobalCallbackReturn<Transform>(GetScanUI));
        m_transform     = transform;
    }

    private void OnDestroy() {
        // New delegate instances for the same method and target compare equal, so these match the
        // ones registered in Awake.
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, new vp_GlobalCallback<EnemyModel>(EventEnemyDead));
        vp_GlobalEventReturn<Transform>.Unregister(EventName.SCANENEMYTYPE, new vp_GlobalCallbackReturn<Transform>(GetScanUI));
    }
    /// <summary>
    /// 接受消息获取扫描UI的GameObject
    /// </summary>
    private Transform GetScanUI() {
        // A destroyed transform tests false, so a real null is returned instead of the destroyed
        // object.
        if (m_transform) {
            return m_transform;
        }
        return null;
    }

    /// <summary>
    /// 扫描进度条
    /// </summary>
    /// <param name="_time">扫描时间</param>
    public void UpdateProgressByTime(float _time) {
        if (progressBar && m_ScanRun) {
            // Adds this frame's share of the full width, so the bar fills in _time seconds.
            // Example: width 200, _time 2 and frame time 0.02 give 200 / (2 / 0.02) = 2 per frame,
            // full after 100 frames. A _time of 0 gives an infinite step, which the clamp turns
            // into a full bar.
            m_ScanPrecent += m_ScanTotalWidth / (_time / Time.deltaTime);
            if (m_ScanPrecent > m_ScanTotalWidth) {
                m_ScanPrecent = m_ScanTotalWidth;
            }
            progressBar.rectTransform.sizeDelta =
                new Vector2(m_ScanPrecent, progressBar.rectTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// 扫描进度条
    /// </summary>
    /// <param name="_prcent">扫描百分比</param>
    public void UpdateProgressByPrecent(float _prcent) {
        // Uses the argument directly as the width, not scaled by m_ScanTotalWidth, and leaves
        // m_ScanPrecent alone, so while scanning the next LateUpdate overwrites it with the
        // accumulated width.
        if (progressBar && m_ScanRun) {
            progressBar.rectTransform.sizeDelta =
                new Vector2(_prcent, progressBar.rectTransform.sizeDelta.y);
        }
    }

    private void Start() {
        m_killTextStr               = new StringBuilder();
        m_TScaningPlane             = transform.Find("Scaning");
        if (m_TScaningPlane) {
            Transform tProgress     = m_TScaningPlane.Find("progressBar");
            progressBar             = tProgress.GetComponent<Image>();
            // The scene's initial bar width becomes the full length the scan fills to.
            m_ScanTotalWidth        = progressBar.rectTransform.sizeDelta.x;
            m_TScaningPlane.gameObject.SetActive(false);
        }
        m_TNotTarget                = transform.Find("NotTarget");
        if (m_TNotTarget) {
            m_TNotTarget.gameObject.SetActive(false);
        }
        m_TComfireTarget            = transform.Find("Target");
        if (m_TComfireTarget) {
            m_TComfireTarget.gameObject.SetActive(false);
        }
        m_TWarning                  = transform.Find("EscapeWarning");
        if (m_TWarning) {
            m_TWarning.gameObject.SetActive(false);
        }
        
        m_TKillNum                  = transform.Find("TargetKillNum");
        if (m_TKillNum) {
            Transform tTKillNum     = m_TKillNum.Find("TextKillNum");
            m_KillNumText           = tTKillNum.GetComponent<Text>();
            m_TKillNum.gameObject.SetActive(false);
        }
        //关卡限制的击杀目标最大数量
        m_KillTotalNum              = GameModeManager.GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
        // m_KillCurNum is still 0 here, so the counter reads, for example, "0/5".
        SetTargetNum(0);
    }

    /// <summary>
    /// 显示杀伤目标数量
    /// </summary>
    /// <param name="_value"></param>
    public void ShowKillNum(bool _value = true)
    {
        if (m_TKillNum) {
            m_TKillNum.gameObject.SetActive(_value);
        }
    }

    /// <summary>
    /// 显示报警
    /// </summary>
    /// <param name="_value"></param>
    public void ShowWarning(bool _value = true)
    {
        if (m_TWarning) {
            m_TWarning.gameObject.SetActive(_value);
        }
    }

    //有敌人死亡执行
    private void EventEnemyDead(EnemyModel e) {
        //剩余需要击杀敌人数，然后计算需要击杀为
        var leftKillNum     = vp_GlobalEventReturn<int, int>.Send(EventName.ENEMY_TYPE_COUNT, 9);//闪避类型
        // Kills are the level target minus the remaining count that the enemy-count handler
        // reports for kind 9; example: target 5 with 3 left gives 2, shown as "2/5".
        m_KillCurNum        = m_KillTotalNum - leftKillNum; //击杀目标 （总数-剩余目标）
        SetTargetNum(m_KillCurNum);
    }

    //设置击杀目标数量
    private void SetTargetNum(int _value)
    {
        // Builds "current/total" from m_KillCurNum and m_KillTotalNum in one reused StringBuilder,
        // cleared first; nothing is shown while the text component is missing.
        if (m_KillNumText) {
            m_killTextStr.Remove(0, m_killTextStr.Length);
            m_killTextStr.Append(m_KillCurNum.ToString());
            m_killTextStr.Append("/");
            m_killTextStr.Append(m_KillTotalNum.ToString());
            m_KillNumText.text          = m_killTextStr.ToString();
        }
    }

    //设置击杀目标数量
    public void SetKillNum(int _value) {
        // The count is stored even before Start finds the text, and it appears on the next call
        // that rewrites it.
        m_KillCurNum                    = _value;
        if (m_KillNumText) {
            m_killTextStr.Remove(0, m_killTextStr.Length);
            m_killTextStr.Append(m_KillCurNum.ToString());
            m_killTextStr.Append("/");
            m_killTextStr.Append(m_KillTotalNum.ToString());
            m_KillNumText.text          = m_killTextStr.ToString();
        }
    }

    //扫描识别
    public void ShowScanUI(EnemyType _type) {
        // Every case except scanning stops the scan and resets the width to 0, so a later scan
        // starts from an empty bar; setting scanning twice in a row keeps the current width.
        m_enemyType = _type;
        switch (m_enemyType) {
            default:
                break;
            case EnemyType.T_None:
            case EnemyType.T_Dead:
                m_ScanRun           = false;
                m_ScanPrecent       = 0f;   //当前扫描的百分比
                if (m_TScaningPlane) {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget) {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget) {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
            case EnemyType.T_NotTarget:
                m_ScanRun           = false;
                m_ScanPrecent       = 0f;   //当前扫描的百分比
                if (m_TScaningPlane) {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget) {
                    m_TNotTarget.gameObject.SetActive(true);
                }
                if (m_TComfireTarget) {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
            case EnemyType.T_Scaning:
                if (m_TScaningPlane) {
                    m_TScaningPlane.gameObject.SetActive(true);
                    // Scanning starts only if the scanning panel exists, since the progress bar
                    // lives inside it.
                    m_ScanRun   = true;
                }
                if (m_TNotTarget) {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget) {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
            case EnemyType.T_Target:
                m_ScanRun           = false;
                m_ScanPrecent       = 0f;   //当前扫描的百分比
                if (m_TScaningPlane) {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget) {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget) {
                    m_TComfireTarget.gameObject.SetActive(true);
                }
                break;
        }
    }

    private void LateUpdate() {
        // The 2-second fill time is fixed here and applied once per frame after other updates.
        UpdateProgressByTime(2f);
    }
}
