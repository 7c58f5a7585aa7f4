/*
 * Fills a text-only activity panel: Awake caches four Text children found by name under m_trans,
 * and Refresh copies an activity's tips, title, description and date range into them, so Refresh
 * must follow Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActModeFive : UIActMode
{
    private Text m_tipText;
    private Text m_titleText;
    private Text m_timeText;
    private Text m_describeText;

    public override void Awake()
    {
        base.Awake();

        m_modeID = 5;
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_titleText = m_trans.Find("TitleText").GetComponent<Text>();
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
    }

    public void Refresh(UDAct act)
    {
        m_tipText.text = act.m_tips;
        m_titleText.text = act.m_title;
        // Both ends are shown as year-month-day, joined by a spaced dash.
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        m_describeText.text = act.m_description;
    }
}
