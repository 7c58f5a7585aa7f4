/*
 * Fetches the server time over HTTP when one of three global events fires. The response is read as
 * a count of seconds, turned into a DateTime, stored on NetTimeManager, and success or failure is
 * reported through a result event that matches the trigger. Each event starts its own coroutine:
 * IGetData is guarded by m_isRequesting and hands closeLoading to TimerUtil.In with 8 seconds;
 * IGetTimeData is a bare request; IGetEnergyTimeData also passes a caller object back. The
 * coroutines share the loading board field, and handlers are attached only between OnEnable and
 * OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetNetTime : MonoBehaviour
{
    private string m_url = "http://time.example:8091/";//获取时间接口

    /// <summary>
    /// Set by IGetData and cleared when it finishes or when closeLoading runs; only GetNewTime
    /// checks it, so only that path refuses to start a second request.
    /// </summary>
    private bool m_isRequesting = false;
    private bool m_isShowLoading = false;
    /// <summary>
    /// One field serves both IGetData and IGetEnergyTimeData, so it holds only the most recently
    /// created board.
    /// </summary>
    private GameObject loading;

    private void OnEnable()
    {
        // Each Register here is paired with an Unregister of the same handler in OnDisable, so a
        // disabled component receives no requests.
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Register(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Register(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    private void OnDisable()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Unregister(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Unregister(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    private void GetNewTime(bool isShowLoading = true)
    {
        if (m_isRequesting == false)
        {
            m_isShowLoading = isShowLoading;
            StartCoroutine(IGetData());
        }
    }
    /// <summary>
    /// Starts a request on every call without checking or setting m_isRequesting, so several of
    /// these can be in flight at once.
    /// </summary>
    private void GetEnergyTime(bool arg1 = false)
    {
        m_isShowLoading = arg1;
        StartCoroutine(IGetTimeData());
    }

    IEnumerator IGetData()
    {

        m_isRequesting = true;
        // closeLoading sends a failed result and clears m_isRequesting; if it runs before the
        // response, the check below turns a late success into a second false result.
        TimerUtil.In(8f, closeLoading);
        if (m_isShowLoading)
        {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        }
        else
        {
            string responseText = www.text;
            // m_isRequesting is false here only when closeLoading has already run, so a late
            // response does not overwrite the stored time.
            if (responseText.CompareTo("") != 0 && m_isRequesting == true)
            {
                int second = int.Parse(responseText);
                // The Unix epoch moved eight hours forward, so a response of 3600 gives one hour
                // past that shifted epoch.
                DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0);
                startTime = startTime.AddSeconds(second);
                NetTimeManager.Instance.m_netTime = startTime;

                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, true);
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
            }
        }
        // The flag is cleared only after the result is sent, so a GetNewTime call made from a
        // result handler is still ignored.
        TimerUtil.CancelAll("closeLoading");
        m_isRequesting = false;
        if (m_isShowLoading)
        {
            DestroyImmediate(loading);
        }
    }


    /// <summary>
    /// Reports failure and releases the guard, so a later GetNewTime call can start a new request.
    /// </summary>
    public void closeLoading()
    {
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        m_isRequesting = false;
        if (m_isShowLoading)
        {
            DestroyImmediate(loading);
        }
    }

    /// <summary>
    /// Same parse as IGetData but with no loading board and no guard, and the result goes out on
    /// RETURNENERGYTIME.
    /// </summary>
    IEnumerator IGetTimeData()
    {
        WWW www = new WWW(m_url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false);
            yield break;
        }
        string responseText = www.text;
        if (responseText.CompareTo("") != 0)
        {
            int second = int.Parse(responseText);
            DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0);
            startTime = startTime.AddSeconds(second);
            NetTimeManager.Instance.m_netTime = startTime;

            vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, true);
        }
        else
        {
            vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false);
        }
    }

    /// <summary>
    /// 获取体力相关网络时间
    /// </summary>
    private void OnRequestNetTime(bool showLoading, object obj)
    {
        // The flag is passed straight to the coroutine and not stored in m_isShowLoading, so it
        // does not affect IGetData's cleanup.
        StartCoroutine(IGetEnergyTimeData(showLoading, obj));
    }

    /// <summary>
    /// 获取体力相关网络时间真实Api
    /// </summary>
    IEnumerator IGetEnergyTimeData(bool showLoading, object obj)
    {
        if (showLoading)
        {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            // On failure the local clock is sent in place of server time, and obj is returned
            // unchanged so the receiver can match the reply to its request.
            vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, DateTime.Now, obj);
        }
        else
        {
            string responseText = www.text;
            if (responseText.CompareTo("") != 0)
            {
                int second = int.Parse(responseText);
                DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0);
                startTime = startTime.AddSeconds(second);
                NetTimeManager.Instance.m_netTime = startTime;

                vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, true, startTime, obj);
            }
            else
            {
                vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, DateTime.Now, obj);
            }
        }
        if (showLoading)
        {
            DestroyImmediate(loading);
        }
    }
}
