/*
 * Decides at startup whether to fetch remote activity data and open today's sign-in window. The
 * window opens only if the stored last sign-in date differs from today, the window has not been
 * shown this session and the device is online. In that case it posts a request, applies daily and
 * weekly resets, and opens the window unless interface 11 is locked or a VIP popup is showing.
 * Otherwise activity data comes from local storage. The response callback decompresses and parses
 * the reply for UDActMgr, and loads local data when the request does not succeed.
 */
using UnityEngine;
using System;
using System.Text;
using BestHTTP;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class AttendanceManager : MonoBehaviour
{
    GameObject m_attendanceSystem;

    void Start()
    {
        createAttendance();
    }

    /// <summary>
    /// Posts app id, platform, version and channel fields; the result arrives asynchronously in
    /// OnRequestFinish.
    /// </summary>
    public void RequestHttp()
    {
        var dataCountRequest = HttpUtility.Instance.GetHttp();
        dataCountRequest.MethodType = HTTPMethods.Post;
        dataCountRequest.Callback = new OnRequestFinishedDelegate(OnRequestFinish);
        dataCountRequest.AddField("appid", "1");
        dataCountRequest.AddField("os", FunctionSwitch.PLATFORM);
        dataCountRequest.AddField("gameversion", FunctionSwitch.VERSION);
        dataCountRequest.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        dataCountRequest.Send();
    }

    private void OnRequestFinish(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            JSONNode _jsonData = null;
            // Inside the try, the body is decompressed as zlib, parsed as JSON and passed to
            // UDActMgr, then activities are opened and task states are initialized and refreshed.
            // Any exception stops this chain and is ignored.
            try
            {
                //json解析
                _jsonData = JSONNode.Parse(Ionic.Zlib.ZlibStream.UncompressString(response.Data));
                UDActMgr.Instance.RequestAct(_jsonData);
                UDActMgr.Instance.OpenAct();
                UDActMgr.Instance.InitTaskState();
                UDActMgr.Instance.RefreshTaskState();
            }
            catch
            {

            }
        }
        else
        {
            // A missing or unsuccessful response loads the locally stored activity data instead.
            UDActMgr.Instance.ReadLocal();
            return;
        }
    }
    void createAttendance() 
    {
        // An offline start, or a second start on the same day, skips both the request and the
        // window and loads local activity data.
        if (isFirstLoginToday() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestHttp();
            // Resets energy purchases and energy tasks once per calendar day, and also resets the
            // ranking on a Monday.
            if (LocalCheckNewDay())
            {
                EnergyMgr.Instance.ResetBuyCount();
                EnergyMgr.Instance.ResetEnergyTask();
                if (TodayIsMonday() == true)
                    RankManager.Instance.Reset();
            }
            // The window stays closed while interface 11 is locked or the VIP popup is shown.
            if (LevelLockManager.Instance().GetInterfaceIsLock(11) == true)
                return;
            if (PopUiManager.GetInstance().IsShowVIP())
                return;
            OpenAttendance();
        }
        else
        {
            UDActMgr.Instance.ReadLocal();
        }
    }

    private bool TodayIsMonday()
    {
        StringBuilder weekLog = new StringBuilder();
        // Compares the DayOfWeek name against Monday using the local device clock.
        weekLog.Append(System.DateTime.Now.DayOfWeek.ToString());
        if (weekLog.ToString().Equals("Monday"))
        {
            return true;
        }
        return false;
    }

    void OpenAttendance()
    {
        // Unity's null check also treats a destroyed object as missing, so a new window is
        // instantiated after CloseAttendance destroys the old one. The fixed name is what lets
        // CloseAttendance find it.
        if (!m_attendanceSystem)
        {
            m_attendanceSystem = Instantiate(Resources.Load("items/attendace/attendanceSystem"), Vector3.zero, Quaternion.identity) as GameObject;
            m_attendanceSystem.name = "attendanceSystem";
        }
        else 
        {
            m_attendanceSystem.SetActive(true);
        }
        // Once this flag is set, isFirstLoginToday returns false for as long as the flag stays
        // true.
        GlobalData.m_isAttenderShow = true;
    }

    bool LocalCheckNewDay()
    {
        // AttendanceDay stores today as yyyy-MM-dd. An empty value on first run, or a different
        // date, stores today and reports a new day.
        DateTime _tmpTime = new DateTime();
        string _saveTime = PlayerPrefs.GetString("AttendanceDay");
        if (string.IsNullOrEmpty(_saveTime))
        {
            PlayerPrefs.SetString("AttendanceDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
            return true;
        }
        else
        {
            _tmpTime = Convert.ToDateTime(_saveTime);
            if (DateTime.Now.Date != _tmpTime.Date)
            {
                PlayerPrefs.SetString("AttendanceDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 今天第一次登陆
    /// </summary>
    /// <returns></returns>
    bool isFirstLoginToday()
    {
        // The last-date keys are written by AttendanceMonth when the player signs in. On a fresh
        // install they read 0, so the year differs and this returns true.
        if (GlobalData.m_isAttenderShow)
            return false;
        if (GetAttendanceYear() != GetLastAttendanceYear())
        {
            return true;
        }
        if (GetAttendanceMonth() != GetLastAttendanceMonth())
        {
            return true;
        }
        if (GetAttendanceDay() != GetLastAttendanceDay())
        {
            return true;
        }

        return false;
    }

    int GetAttendanceYear()
    {
        return System.DateTime.Now.Year;
    }

    int GetAttendanceMonth()
    {
        return System.DateTime.Now.Month;
    }

    int GetAttendanceDay()
    {
        return System.DateTime.Now.Day;
    }

    int GetLastAttendanceYear()
    {
        return PlayerPrefs.GetInt("lastYear");
    }

    int GetLastAttendanceMonth()
    {
        return PlayerPrefs.GetInt("lastMonth");
    }

    int GetLastAttendanceDay()
    {
        return PlayerPrefs.GetInt("lastDay");
    }
}
