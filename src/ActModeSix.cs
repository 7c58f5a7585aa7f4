/*
 * Builds a scrolling task list for activity mode 6. Awake looks up the header texts and a template
 * task item, and Create makes one clone of the template per config entry for this mode. Refresh
 * fills the header and passes each clone its index, so the row count is settled once Awake has
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActModeSix : UIActMode
{
    private Text m_timeText;
    private Text m_titleText;
    private Text m_tipText;
    private Transform m_grid;
    private UITaskItem m_item;

    private List<UITaskItem> m_taskList;

    public override void Awake()
    {
        base.Awake();

        m_modeID = 6;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_titleText = m_trans.Find("TitleText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        // The template sits under the grid, so the clones end up as its siblings.
        m_item = m_trans.Find("ScrollRect/Grid/TaskItem").GetComponent<UITaskItem>();

        Create();
    }

    public void Create()
    {
        ST_ACTTASK[] configArray = UDActMgr.Instance.GetConfig(m_modeID);
        m_taskList = new List<UITaskItem>();

        for (int i = 0; i < configArray.Length; i++)
        {
            CreateTaskItem();
        }
    }

    private void CreateTaskItem()
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_item.gameObject);
        // Because SetParent keeps world position by default, local position and scale are reset so
        // the clone lines up in the grid.
        itemObj.transform.SetParent(m_grid);
        itemObj.transform.localPosition = Vector3.zero;
        itemObj.transform.localScale = Vector3.one;
        itemObj.SetActive(true);
        UITaskItem item = itemObj.GetComponent<UITaskItem>();
        m_taskList.Add(item);
    }

    public void Refresh(UDAct act)
    {
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        m_titleText.text = act.m_title;
        m_tipText.text = act.m_tips;
        for (int i = 0; i < m_taskList.Count; i++)
        {
            // The index equals the clone's position in creation order.
            m_taskList[i].Refresh(act, i);
        }
    }
}
