/*
 * Holds the data for one activity or notice sent by the server, and drives the activity window
 * that switches between gift, activity and notice panels with three toggles. Turning on the
 * activity or notice toggle posts a form request. The zlib-compressed JSON reply is handed to
 * UDActMgr, which rebuilds its lists, opens the activities whose time window covers now, then
 * initialises and refreshes task states. Only after that is the panel for whichever toggle is
 * still on made visible. Toggle listeners exist only while the window is enabled, and each enable
 * starts on the gift panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Filled from one element of the server JSON by UDActMgr.RequestAct, or partly from PlayerPrefs by
/// UDActMgr.ReadLocal; m_mission stays null until UDActMgr builds it.
/// </summary>
public class UDAct
{
    /// <summary>
    /// 活动id
    /// </summary>
    public int m_id;
    /// <summary>
    /// 活动状态
    /// </summary>
    public int m_status;
    /// <summary>
    /// 活动分类
    /// </summary>
    public int m_classify;
    /// <summary>
    /// 优先级
    /// </summary>
    public int m_priority;
    /// <summary>
    /// 活动类型
    /// </summary>
    public int m_mode;
    /// <summary>
    /// 标记
    /// </summary>
    public int m_mark;
    /// <summary>
    /// 开始时间
    /// </summary>
    public string m_beginTime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public string m_endTime;
    /// <summary>
    /// 活动描述
    /// </summary>
    public string m_description;
    /// <summary>
    /// 活动tips
    /// </summary>
    public string m_tips;
    /// <summary>
    /// 活动title
    /// </summary>
    public string m_title;
    /// <summary>
    /// 活动名称
    /// </summary>
    public string m_name;
    /// <summary>
    /// 活动图片ID
    /// </summary>
    public string m_pic;
    /// <summary>
    /// 奖励项数量
    /// </summary>
    public int m_rewardNum;
    /// <summary>
    /// 经验倍率
    /// </summary>
    public float m_expRatio;
    /// <summary>
    /// 掉落倍率
    /// </summary>
    public float m_dropRatio;
    /// <summary>
    /// 任务
    /// </summary>
    public UDActMission m_mission;
    /// <summary>
    /// 奖励物品
    /// </summary>
    public Dictionary<int, List<GameDefine.ObjectInfo>> m_rewards = new Dictionary<int, List<GameDefine.ObjectInfo>>();
}


public class UIActivity : MonoBehaviour
{
    private Transform m_trans;
    /// <summary>
    /// 礼包Toggle
    /// </summary>
    private Toggle m_giftTgl;
    /// <summary>
    /// 活动Toggle
    /// </summary>
    private Toggle m_actTgl;
    /// <summary>
    /// 公告Toggle
    /// </summary>
    private Toggle m_noticeTgl;
    /// <summary>
    /// 礼包中心面板
    /// </summary>
    private GameObject m_giftGo;
    /// <summary>
    /// 活动中心面板
    /// </summary>
    private GameObject m_actGo;
    /// <summary>
    /// 公告中心面板
    /// </summary>
    private GameObject m_noticeGo;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button m_closeButton;
    /// <summary>
    /// Counts failed replies since the activity or notice toggle was last turned on; both handlers
    /// reset it to 0 before sending.
    /// </summary>
    private int m_retry;

    /// <summary>
    /// Created once per Awake from the Resources prefab; shown while a request is pending and
    /// hidden on success or after the last retry fails.
    /// </summary>
    private GameObject m_loadingGo;

    void Awake()
    {
        m_trans = transform;
        m_giftTgl = m_trans.Find("Root/Group/GiftToggle").GetComponent<Toggle>();
        m_actTgl = m_trans.Find("Root/Group/ActToggle").GetComponent<Toggle>();
        m_noticeTgl = m_trans.Find("Root/Group/NoticeToggle").GetComponent<Toggle>();
        m_giftGo = m_trans.Find("Root/GiftCenter").gameObject;
        m_actGo = m_trans.Find("Root/ActCenter").gameObject;
        m_noticeGo = m_trans.Find("Root/NoticeCenter").gameObject;
        m_closeButton = m_trans.Find("Root/CloseButton").GetComponent<Button>();
        m_closeButton.onClick.AddListener(() =>
        {
            // Deactivating the window runs OnDisable, which clears all toggles and their
            // listeners.
            gameObject.SetActive(false);
            AudioMusicManager.PlayEffectByID("UI_button");
        });

        m_loadingGo = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        m_loadingGo.SetActive(false);

    }
    
    void OnEnable()
    {
        // Added here and removed in OnDisable, so enabling the window again does not stack
        // duplicate handlers.
        m_giftTgl.onValueChanged.AddListener(OpenGift);
        m_actTgl.onValueChanged.AddListener(OpenAct);
        m_noticeTgl.onValueChanged.AddListener(OpenNotice);
        // OnDisable left this toggle off, so the assignment is a real change that fires OpenGift
        // through the listener just added.
        m_giftTgl.isOn = true;
    }
    
    void OnDisable()
    {
        // Toggles are cleared while listeners are still attached; the handlers get false and
        // ignore it, so nothing is shown or sent.
        m_giftTgl.isOn = false;
        m_actTgl.isOn = false;
        m_noticeTgl.isOn = false;
        m_giftTgl.onValueChanged.RemoveAllListeners();
        m_actTgl.onValueChanged.RemoveAllListeners();
        m_noticeTgl.onValueChanged.RemoveAllListeners();
    }

    void OpenGift(bool isOn)
    {
        // A toggle turning off does nothing here; panels are hidden only by the handler of the
        // toggle that turns on.
        if(isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            m_giftGo.SetActive(isOn);
            m_actGo.SetActive(false);
            m_noticeGo.SetActive(false);
        }

    }

    void OpenAct(bool isOn)
    {
        if(isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            m_retry = 0;
            // The activity panel is not shown yet; OnRequestFinish shows it once data has loaded,
            // and only if this toggle is still on.
            RequestHttp();
            m_giftGo.SetActive(false);
            m_noticeGo.SetActive(false);
        }
    }

    void OpenNotice(bool isOn)
    {
        if(isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            m_retry = 0;
            RequestHttp();
            m_giftGo.SetActive(false);
            m_actGo.SetActive(false);
        }
    }

    /// <summary>
    /// Only opens the notices if the window is enabled, because the toggle listeners are attached
    /// only then.
    /// </summary>
    public void ShowNotice()
    {
        m_noticeTgl.isOn = true;
    }

    //HTTP请求
    public void RequestHttp()
    {
        // Each call sends a new request with a 5-second timeout; the reply comes back through
        // OnRequestFinish, which may call this again to retry.
        BestHTTP.HTTPRequest pHttp = HttpUtility.Instance.GetHttp();
        pHttp.MethodType = BestHTTP.HTTPMethods.Post;
        pHttp.Callback = OnRequestFinish;
        pHttp.Timeout = TimeSpan.FromSeconds(5);
        pHttp.AddField("appid", "1");
        pHttp.AddField("os", FunctionSwitch.PLATFORM);
        pHttp.AddField("gameversion", FunctionSwitch.VERSION);
        pHttp.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        pHttp.Send();
        m_loadingGo.SetActive(true);
    }

    /// <summary>
    /// Any exception from decompressing, parsing or the manager calls falls into the catch. The
    /// manager calls must run in this order: RequestAct fills the waiting lists, OpenAct builds
    /// missions and the open lists, and then task states are initialised and refreshed.
    /// </summary>
    private void OnRequestFinish(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
        SimpleJSON.JSONNode node = null;
        try
        {
            node = SimpleJSON.JSONNode.Parse(Ionic.Zlib.ZlibStream.UncompressString(response.Data));
            UDActMgr.Instance.RequestAct(node);
            UDActMgr.Instance.OpenAct();
            UDActMgr.Instance.InitTaskState();
            UDActMgr.Instance.RefreshTaskState();
            // The panel chosen at reply time is shown, so switching toggles while the request is
            // pending shows the newer choice.
            if (m_actTgl.isOn)
            {
                m_actGo.SetActive(true);
            }

            if (m_noticeTgl.isOn)
            {
                m_noticeGo.SetActive(true);
            }
            if (m_loadingGo != null)
            {
                m_loadingGo.SetActive(false);
            }
            if (GlobalData.m_firstLogin)
            {
                GlobalData.m_firstLogin = false;
            }
        }
        catch
        {
            // Example: first failure sets the counter to 1 and sends again; a second failure
            // reaches 2 and stops with the steps below.
            m_retry++;
            if (m_retry < 2)
            {
                RequestHttp();
                return;
            }
            m_loadingGo.SetActive(false);

            // On a first login, if the manager's waiting list is empty at this point, the activity
            // menu entry is hidden instead of showing the network dialog.
            if (GlobalData.m_firstLogin && UDActMgr.Instance.m_waitActList.Count <= 0)
            {
                GlobalData.m_firstLogin = false;
                //没有活动时去掉活动入口按钮
                MainFunc.m_activityMenu.gameObject.SetActive(false);
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Please check the network");
            }
        }
    }
}
