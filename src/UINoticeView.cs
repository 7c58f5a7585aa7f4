/*
 * Notice board. On each enable it destroys the old rows and clones one per notice from UDActMgr:
 * open notices first, then waiting ones not already open. It then selects the first row and fills
 * the details panel with the name, date range, tips, title and description. Clicking a row moves
 * the highlight and redraws the details.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UINoticeView : MonoBehaviour 
{
    private List<UINoticeItem> m_noticeItems;
    private UINoticeItem m_curNotice;

    private Transform m_trans;
    private GameObject m_NoticePrefab;
    private Transform m_grid;
    private GameObject m_desGo;
    private Text m_tipsText;
    private Text m_titleText;
    private Text m_timeText;
    private Text m_describeText;
    private Text m_desNameText;

    void Awake()
    {
        m_trans = transform;
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_NoticePrefab = m_trans.Find("ScrollRect/Grid/NoticeItem").gameObject;
        m_tipsText = m_trans.Find("Des/TipsText").GetComponent<Text>();
        m_titleText = m_trans.Find("Des/TitleText").GetComponent<Text>();
        m_timeText = m_trans.Find("Des/TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("Des/DescribeText").GetComponent<Text>();
        m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
        m_desGo = m_trans.Find("Des").gameObject;
        m_noticeItems = new List<UINoticeItem>();
    }

    private void Refresh ()
    {
        // After a rebuild the first row is selected and the details panel shown; with no rows
        // nothing here changes.
        if(m_noticeItems.Count > 0)
        {
            m_curNotice = m_noticeItems[0];
            RefreshDes(m_curNotice);
            m_curNotice.Select();
            m_desGo.SetActive(true);
        }
        else if(m_curNotice == null && m_noticeItems.Count < 0)
        {
            m_curNotice = null;
            m_desGo.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // DestroyImmediate removes the old rows at once, before the new clones are parented to the
        // same grid.
        while (m_noticeItems.Count > 0) 
        {
            GameObject obj = m_noticeItems[0].gameObject;
            m_noticeItems.RemoveAt(0);
            GameObject.DestroyImmediate(obj);
        }

        int count = UDActMgr.Instance.m_openNoticeList.Count;
        for (int i = 0; i < count; i++) 
        {
            CreateNoticeItem(UDActMgr.Instance.m_openNoticeList[i]);
        }

        count = UDActMgr.Instance.m_waitNoticeList.Count;
        for (int i = 0; i < count; i++) 
        {
            // Waiting notices already in the open list are skipped so each notice appears once.
            if(!UDActMgr.Instance.m_openNoticeList.Contains(UDActMgr.Instance.m_waitNoticeList[i]))
                CreateNoticeItem(UDActMgr.Instance.m_waitNoticeList[i]);
        }

        Refresh();
    }

    private void OnDisable ()
    {
        if(m_curNotice != null)
        {
            m_curNotice.CancelSelect();
        }
    }

    private void CreateNoticeItem (UDAct data)
    {
        GameObject actGo = GameObject.Instantiate(m_NoticePrefab) as GameObject;
        actGo.transform.SetParent(m_grid);
        actGo.transform.localPosition = Vector3.zero;
        actGo.transform.localScale = Vector3.one;
        actGo.SetActive(true);

        UINoticeItem uiNotice = actGo.GetComponent<UINoticeItem>();
        uiNotice.Refresh(data);

        m_noticeItems.Add(uiNotice);

        Button button = actGo.AddComponent<Button>();
        // Every row shares this handler, which tells rows apart only through the EventSystem's
        // selected object.
        button.onClick.AddListener(OnClickGiftItem);
    }

    private void OnClickGiftItem ()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        m_curNotice.CancelSelect();
        m_curNotice = EventSystem.current.currentSelectedGameObject.GetComponent<UINoticeItem>();
        if(m_curNotice != null)
        {
            m_curNotice.Select();
        }

        RefreshDes(m_curNotice);
    }

    private void RefreshDes (UINoticeItem item)
    {
        m_desNameText.text = item.m_data.m_name;
        // Begin and end strings are parsed with Convert.ToDateTime under the current culture and
        // shown as a year-month-day range; an unparseable string throws FormatException.
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", System.Convert.ToDateTime(item.m_data.m_beginTime), System.Convert.ToDateTime(item.m_data.m_endTime));
        m_tipsText.text = item.m_data.m_tips;
        m_titleText.text = item.m_data.m_title;
        m_describeText.text = item.m_data.m_description;
    }
	
}
