/*
 * Builds a scrolling chapter list for activity mode 1: Awake caches the date text and a template
 * chapter item, Create clones that template, and Refresh writes the date range and passes each
 * clone its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActModeOne : UIActMode
{
    private Text m_timeText;
    private Transform m_grid;
    private UIChapterItem m_item;

    List<UIChapterItem> m_chapters;

    public override void Awake()
    {
        base.Awake();
        m_modeID = 1;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_item = m_trans.Find("ScrollRect/Grid/ChapterItem").GetComponent<UIChapterItem>();

        Create();
    }

    public void Create()
    {
        ST_ACTTASK[] configArray = UDActMgr.Instance.GetConfig(m_modeID);
        m_chapters = new List<UIChapterItem>();

        // One chapter item per two config entries; integer division rounds down, so 7 entries give
        // 3 items and 1 entry gives none.
        for (int i = 0; i < configArray.Length/2; i++)
        {
            CreateChapterItem();
        }
    }

    private void CreateChapterItem()
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_item.gameObject);
        // SetParent keeps world position, hence the local position and scale resets that follow.
        itemObj.transform.SetParent(m_grid);
        itemObj.transform.localPosition = Vector3.zero;
        itemObj.transform.localScale = Vector3.one;
        itemObj.SetActive(true);
        UIChapterItem item = itemObj.GetComponent<UIChapterItem>();
        m_chapters.Add(item);
    }

    public void Refresh(UDAct act)
    {
        m_timeText.text =   string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        for (int i = 0; i < m_chapters.Count; i++)
        {
            m_chapters[i].Refresh(act, i);
        }
    }
}
