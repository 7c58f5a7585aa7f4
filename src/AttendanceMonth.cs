/*
 * Runs the monthly sign-in panel. Start asks for network time through a global event, and the
 * listener registered in OnEnable catches the reply, which supplies the year, month and day for
 * every check. On success the panel resets the month count after a month change, updates its
 * labels and button, and builds one cell per day. Pressing the button grants the next day's item
 * once per calendar day and bumps both the monthly count and AttendanceAdd's accumulated count. It
 * then records the date in the lastYear, lastMonth and lastDay keys shared with AttendanceManager
 * and refreshes the reward strip.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using static GameDefine;

public class AttendanceMonth : MonoBehaviour
{
    /// <summary>
    /// 签到item预制
    /// </summary>
    public GameObject m_itemPrefab;
    
    /// <summary>
    /// 显示签到成功天数
    /// </summary>
    private Text m_monthDays;

    /// <summary>
    /// 显示月份
    /// </summary>
    private Text m_monthNum;

    /// <summary>
    /// 叠加奖励界面
    /// </summary>
    private AttendanceAdd m_attAddScript;
    
    /// <summary>
    /// 签到按钮
    /// </summary>
    private Button m_attButton;

    /// <summary>
    /// 签到按钮文字
    /// </summary>
    private Button m_attButtonText;
    
    /// <summary>
    /// 滚动节点
    /// </summary>
    private Transform m_checkText;

    /// <summary>
    /// 年 月 日
    /// </summary>
    private int m_year;
    private int m_month;
    private int m_day;

    /// <summary>
    /// 滚动域
    /// </summary>
    private Transform m_scroll;

    /// <summary>
    /// Unity runs OnEnable before Start, so this listener is in place when Start sends the time
    /// request.
    /// </summary>
    void OnEnable()
    {
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIMERESULT, GetNetTime);    
    }

    void OnDisable()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIMERESULT, GetNetTime);   
    }

    void Awake()
    {
        m_checkText = transform.parent.parent.parent.Find("checkText");
        m_monthDays = transform.parent.Find("monthTitle/monthText").GetComponent<Text>();
        m_monthNum = transform.parent.Find("monthTitle/monnthNumText").GetComponent<Text>();
        // The accumulated-reward view is reached through a fixed path; its counts are updated from
        // here after each sign-in.
        m_attAddScript = transform.parent.parent.Find("rightBoard/scollAdd/allAddAward").GetComponent<AttendanceAdd>();
        m_attButton = transform.parent.Find("monthBtm/Button").GetComponent<Button>();
        m_attButton.onClick.AddListener(AttHand);
        // This is a Button on the label child. Both buttons call AttHand, so a click on either one
        // signs in.
        m_attButtonText = transform.parent.Find("monthBtm/Button/Text").GetComponent<Button>();
        m_attButtonText.onClick.AddListener(AttHand);
    }

    private void OnDestroy()
    {
        m_attButton.onClick.RemoveAllListeners();
        m_attButtonText.onClick.RemoveAllListeners();
    }

    void Start()
    {
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIME, true);
    }

    void AttHand()
    {
        ShowMonthAttendanceEffect();
    }

    void GetNetTime(bool isSucess)
    {
        if (isSucess)
        {
            // All date checks below use NetTimeManager's time rather than the device clock.
            m_year = NetTimeManager.Instance.m_netTime.Year;
            m_month = NetTimeManager.Instance.m_netTime.Month;
            m_day = NetTimeManager.Instance.m_netTime.Day;
            m_monthNum.text = m_month.ToString();

            //刷新本月格子状态
            RefreshMonthStatus();

            //显示月签到格子
            ShowMonthAttendanceItem();
        }
        else
        {
            // Without network time, nothing is built and a network error popup is shown.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
        }
    }

    /// <summary>
    /// 刷新月签到状态
    /// </summary>
    void RefreshMonthStatus()
    {
        // Only the month number is compared. For example, a last sign-in in March with network
        // time in April resets the monthly count to 0.
        if (m_month != GetLastMonth())
        {
            AttendanceMonthDayClear();
        }
        RefreshMonthDays();
        RefreshAttButton();
    }

    /// <summary>
    /// 刷新签到按钮
    /// </summary>
    void RefreshAttButton()
    {
        // Turns the buttons off once today is already signed; nothing here turns them back on.
        if (!GetIsDifferentDay())
        {
            m_attButton.interactable = false;
            m_attButtonText.interactable = false;
        }
    }

    /// <summary>
    /// 刷新显示月签到天数
    /// </summary>
    void RefreshMonthDays()
    {
        m_monthDays.text = GetAttendanceMonthDay().ToString();
    }

    /// <summary>
    /// 显示月签到格子
    /// </summary>
    void ShowMonthAttendanceItem()
    {
        float _perLineNum = 5.0f;

        if (m_scroll == null)
        {
            m_scroll = transform.GetChild(0);
            // The height leaves room for a header row plus one 105-unit row per five days. For 31
            // days that is ceil(6.2) = 7 rows, so 105 + 735 = 840.
            m_scroll.GetComponent<RectTransform>().sizeDelta = new Vector3(0, 70 * 1.5f + 70 * 1.5f * Mathf.CeilToInt(GetMonthDays() / _perLineNum), 0);

        }

        // The item table is chosen by month length, from sign_in_28 to sign_in_31.
        CSVReader _attendanceCSV = ConfigManager.GetCsvData("sign_in_" + GetMonthDays());

        // A bound of 32 covers any month; the loop returns once the day exceeds the month's
        // length.
        for (int i = 0; i < 32; i++)
        {
            int _day = i + 1;
            if (_day > GetMonthDays())
            {
                return;
            }

            GameObject _item = Instantiate(m_itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _item.transform.SetParent(m_scroll, false);
            // The name suffix is the day number that AttendanceItem parses and
            // ShowMonthAttendanceEffect looks up.
            _item.name = "attItem_" + _day;
            _item.GetComponent<AttendanceItem>().CreateItemStatus(
                _attendanceCSV.getIntById(_day.ToString(), "items_ID"),
                _attendanceCSV.getIntById(_day.ToString(), "items_type"),
                _attendanceCSV.getIntById(_day.ToString(), "items_nub"),
                _attendanceCSV.getIntById(_day.ToString(), "VIP_level")
                );
        }
    }

    bool GetIsDifferentDay()
    {
        // Returns true when the year, month or day differs from the last sign-in date stored in
        // PlayerPrefs, meaning today is not yet signed.
        if (m_year != GetLastYear())
        {
            return true;
        }
        if (m_month != GetLastMonth())
        {
            return true;
        }
        if (m_day != GetLastDays())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 隐藏签到文字提示
    /// </summary>
    void HideCheckText()
    {
        m_checkText.gameObject.SetActive(false);
        m_checkText.localPosition = new Vector3(m_checkText.localPosition.x, m_checkText.localPosition.y - 120, m_checkText.localPosition.z);
    }

    /// <summary>
    /// 显示月签到获得物品
    /// </summary>
    void ShowMonthAttendanceEffect()
    {
        if (GetIsDifferentDay())
        {            
            m_checkText.gameObject.SetActive(true);
            m_checkText.DOLocalMoveY(m_checkText.localPosition.y + 120, 1.5f).OnComplete(HideCheckText);
            // Today's cell is the monthly count plus one: with 4 days signed, attItem_5 and table
            // row 5 are used.
            transform.Find("scroll/attItem_" + (GetAttendanceMonthDay() + 1)).GetComponent<AttendanceItem>().finishStatus();
            CSVReader _attendanceCSV = ConfigManager.GetCsvData("sign_in_" + GetMonthDays());
            ObjectInfo _objInfo;
            _objInfo.objectId = _attendanceCSV.getIntById((GetAttendanceMonthDay() + 1).ToString(), "items_ID");
            _objInfo.objectType = (EN_ObjectType)_attendanceCSV.getIntById((GetAttendanceMonthDay() + 1).ToString(), "items_type");
            // VIP buyers get double the count on days whose VIP_level is 1, so 3 becomes 6.
            if (VipManage.GetInstance().GetIsBuyVip() && _attendanceCSV.getIntById((GetAttendanceMonthDay() + 1).ToString(), "VIP_level") == 1)
            {
                _objInfo.objectNum = _attendanceCSV.getIntById((GetAttendanceMonthDay() + 1).ToString(), "items_nub") * 2;                
            }
            else
            {
                _objInfo.objectNum = _attendanceCSV.getIntById((GetAttendanceMonthDay() + 1).ToString(), "items_nub");
            }
            AddObjectManager.Instance.AddObjectByObjectInfo(_objInfo);

            // The reward was read from the count before it is incremented here. The date writes
            // must come before RefreshAttButton, so that GetIsDifferentDay returns false and the
            // buttons turn off.
            SetAttendanceMonthDay();
            SetLastDays(m_day);
            SetLastMonth(m_month);
            SetLastYear(m_year);
            m_attAddScript.refreshAllAwardStatus();
            RefreshAttButton();
        }
    }

    /// <summary>
    /// 获取某月天数
    /// </summary>
    /// <returns></returns>
    int GetMonthDays()
    {
        // Valid only after GetNetTime has set m_year and m_month; with their default 0,
        // DaysInMonth throws.
        return DateTime.DaysInMonth(m_year, m_month);
    }

    void AttendanceMonthDayClear()
    {
        PlayerPrefs.SetInt("attendanceMonthDays", 0);
    }

    /// <summary>
    /// 获取月签到天数
    /// </summary>
    /// <returns></returns>
    public int GetAttendanceMonthDay()
    {
        return PlayerPrefs.GetInt("attendanceMonthDays");
    }

    /// <summary>
    /// 设置月签到天数
    /// </summary>
    void SetAttendanceMonthDay()
    {        
        int _monthAttDay = PlayerPrefs.GetInt("attendanceMonthDays") + 1;
        PlayerPrefs.SetInt("attendanceMonthDays", _monthAttDay);
        RefreshMonthDays();
        m_attAddScript.SetAttendanceAddDay();
    }

    int GetLastYear()
    {
        return PlayerPrefs.GetInt("lastYear");
    }

    void SetLastYear(int year)
    {
        PlayerPrefs.SetInt("lastYear", year);
    }

    int GetLastMonth()
    {
        return PlayerPrefs.GetInt("lastMonth");
    }

    void SetLastMonth(int month)
    {
        PlayerPrefs.SetInt("lastMonth", month);
    }

    int GetLastDays()
    {
        return PlayerPrefs.GetInt("lastDay");
    }

    void SetLastDays(int day)
    {
        PlayerPrefs.SetInt("lastDay", day);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseAttendance()
    {
        // Finds the root by the name AttendanceManager gives it when opening the window.
        Destroy(GameObject.Find("attendanceSystem"));
    }
}
