/*
 * Holds the match (march) state as a lazily created singleton: whether it is open, whether it is
 * in progress, and its rule and award texts. RequestMarchInfo feeds a JSON node to
 * OnResponseMarchInfo, which fills those fields. HttpRequest posts form fields with BestHTTP, and
 * HttpResponse zlib-decompresses the reply, parses it as JSON and hands it to the stored callback.
 * On any failure in that step, a network popup is shown instead.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using Ionic.Zlib;
using UnityEngine;

using SimpleJSON;
using DG.Tweening;
using UnityEngine.UI;

public class MarchManager
{

    private static MarchManager m_instance;

    /// <summary>
    /// 比赛规则的文本
    /// </summary>
    public string m_marchRule = string.Empty;
    /// <summary>
    /// 比赛奖励文本
    /// </summary>
    public string m_marchAward = string.Empty;

    private Action<JSONNode> m_action;
    /// <summary>
    /// 比赛是否开启
    /// </summary>
    public bool m_isMarchunlock;
    /// <summary>
    /// 比赛中的状态
    /// </summary>
    public bool m_isMarchPrecess;

    /// <summary>
    /// 比赛排名数据
    /// </summary>
    public List<RankData> m_ranksData;

    /// <summary>
    /// 极限奖励
    /// </summary>
    public List<GameDefine.ObjectInfo> m_awardsData;

    private static readonly object lockHelper = new object();
    /// <summary>
    /// Double-checked locking: the unlocked null test skips the lock once the instance exists. The
    /// second test inside the lock keeps two threads that both saw null from building two
    /// instances.
    /// </summary>
    public static MarchManager Instance {
        get {
            if (m_instance == null) {
                lock (lockHelper) {
                    if (m_instance == null) {
                        m_instance = new MarchManager();
                    }
                }
            }
            return m_instance;
        }

    }

    public void RequestMarchInfo()
    {
        // This text has status 0 and marchlock "close", so the handler sets m_isMarchunlock to
        // false and leaves the rule, award and process fields at their current values.
        string receiveData = "{\"status\":\"0\",\"marchlock\":\"close\",\"marchstate\":\"process\",\"marchaward\":\"Event reward\",\"ruledesc\":\"Rule description\"}";
        JSONNode node = JSON.Parse(receiveData);
        OnResponseMarchInfo(node);

    }

    void OnResponseMarchInfo(JSONNode node)
    {
        // Fields are read only when status is 0. The rule, award and in-progress state are
        // refreshed only when marchlock is exactly "open"; any other value, including a missing
        // one, counts as closed.
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            string lockStr = node["marchlock"].Value;
            m_isMarchunlock = (lockStr == "open") ? true : false;
            if (m_isMarchunlock)
            {
                m_marchRule = node["ruledesc"].Value;
                m_marchAward = node["marchaward"].Value;
                m_isMarchPrecess = (node["marchstate"].Value == "process") ? true : false;
            }
        }
    }

    public void RequestCommitScore()
    {
    }

    void OnResponseCommitScore(JSONNode node)
    {
        if (node != null && node["status"] != null)
        {
            int status = node["status"].AsInt;
        }
    }

    public void RequestCommitCellNum()
    {

    }

    void OnResponseCommitCellNum(JSONNode node)
    {
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            Debug.Log("commit success");
        }
    }

    /// <summary>
    /// 第一个是请求地址，第二个是请求http超时时间，第三个是请求回调，和第四个传参数
    /// </summary>
    /// <param name="methorUrl"></param>
    /// <param name="outtime"></param>
    /// <param name="action"></param>
    /// <param name="parameters"></param>
    public void HttpRequest(string methorUrl, int outtime, Action<JSONNode> action, params KeyValuePair<string, object>[] parameters)
    {
        // Only one callback is held; HttpResponse invokes whatever m_action holds when the reply
        // arrives.
        m_action = action;
        Uri tempUri = new Uri(methorUrl);
        HTTPRequest request = new HTTPRequest(tempUri);
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        // Parameters whose value is null are skipped rather than sent as empty fields. The fixed
        // app, platform, version and channel fields are appended after the caller's.
        foreach (var item in parameters)
        {
            string strValue = item.Value?.ToString();
            if (strValue != null)
                request.AddField(item.Key.ToString(), strValue);
        }

        request.AddField("appid", "1");
        request.AddField("os", FunctionSwitch.PLATFORM);
        request.AddField("gameversion", FunctionSwitch.VERSION);
        request.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        request.Send();
    }
    void HttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        JSONNode tempNode = null;
        try
        {
            // The body must be a zlib stream holding JSON text. If the response is null, the data
            // isn't zlib, or the callback itself throws, the catch shows the network popup
            // instead.
            tempNode = JSON.Parse(ZlibStream.UncompressString(response.Data));

            m_action(tempNode);
        }
        catch
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Please check the network");
        }
    }
}
