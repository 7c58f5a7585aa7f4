/*
 * Builds the activity list panel. Each time it is enabled it destroys the previous rows and clones
 * one row per activity from UDActMgr: open activities first, then waiting ones that are not
 * already open. It then selects the first row. Each cloned row gets a Button, and the shared click
 * handler finds the clicked row through the EventSystem, moves the highlight and redraws the
 * detail area. The detail area shows the activity name and one of seven mode panels, chosen by the
 * activity's m_mode. Every child lookup happens in Awake, so these hierarchy paths must exist
 * under this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIActView : MonoBehaviour
{
    /// <summary>
    /// Rows currently shown, in creation order; index 0 becomes the selection after every Refresh.
    /// </summary>
    private List<UIActItem> m_actList;
    /// <summary>
    /// Highlighted row whose data fills the detail area, and the row OnClickActItem unhighlights
    /// before switching.
    /// </summary>
    private UIActItem m_curAct;

    private Transform m_trans;
    private GameObject m_actPrefab;
    private Transform m_grid;
    private Text m_desNameText;

    private ActModeOne m_actModeOne;
    private ActModeTwo m_actModeTwo;
    private ActModeThree m_actModeThree;
    private ActModeFour m_actModeFour;
    private ActModeFive m_actModeFive;
    private ActModeSix m_actModeSix;
    private ActModeSeven m_actModeSeven;

    private void Awake()
    {
        m_trans = transform;
        // The template row sits inside the grid and is cloned per activity; it is never added to
        // m_actList, so Refresh never destroys it.
        m_actPrefab = m_trans.Find("ScrollRect/Grid/ActItem").gameObject;
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();

        m_actModeOne = m_trans.Find("Mode1").GetComponent<ActModeOne>();
        m_actModeTwo = m_trans.Find("Mode2").GetComponent<ActModeTwo>();
        m_actModeThree = m_trans.Find("Mode3").GetComponent<ActModeThree>();
        m_actModeFour = m_trans.Find("Mode4").GetComponent<ActModeFour>();
        m_actModeFive = m_trans.Find("Mode5").GetComponent<ActModeFive>();
        m_actModeSix = m_trans.Find("Mode6").GetComponent<ActModeSix>();
        m_actModeSeven = m_trans.Find("Mode7").GetComponent<ActModeSeven>();

        m_actList = new List<UIActItem>();
    }

    private void Refresh ()
    {
        // Removes from the front until the list is empty; Destroy takes effect later in the frame,
        // but each entry is dropped from the list at once so old rows are not mixed with new ones.
        while (m_actList.Count > 0)
        {
            Destroy(m_actList[0].gameObject);
            m_actList.RemoveAt(0);
        }

        for (int i = 0; i < UDActMgr.Instance.m_openActList.Count; i++) 
        {
            CreateActItem(UDActMgr.Instance.m_openActList[i]);
        }

        // Waiting activities already in the open list are skipped so each appears once; open {A,
        // B} and waiting {B, C} give rows A, B, C.
        for (int i = 0; i < UDActMgr.Instance.m_waitActList.Count; i++) 
        {
            if(!UDActMgr.Instance.m_openActList.Contains(UDActMgr.Instance.m_waitActList[i]))
                CreateActItem(UDActMgr.Instance.m_waitActList[i]);
        }

        // The previous selection is discarded and the first row is selected and shown on every
        // refresh.
        if(m_actList.Count > 0)
        {
            m_curAct = m_actList[0];
            RefreshDes(m_curAct);
            m_curAct.Select();
        }
        else if(m_curAct == null && m_actList.Count < 0)
        {
            m_curAct = null;
        }
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void OnDisable ()
    {
        if(m_curAct != null)
        {
            m_curAct.CancelSelect();
        }
    }

    private void CreateActItem (UDAct data)
    {
        GameObject actGo = GameObject.Instantiate(m_actPrefab) as GameObject;
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to sit the clone cleanly in the grid.
        actGo.transform.SetParent(m_grid);
        actGo.transform.localPosition = Vector3.zero;
        actGo.transform.localScale = Vector3.one;
        actGo.SetActive(true);

        UIActItem uiAct = actGo.GetComponent<UIActItem>();
        uiAct.Refresh(data);

        m_actList.Add(uiAct);

        // The click target is added at runtime, and every row shares one handler that tells rows
        // apart only through the EventSystem's selected object.
        Button button = actGo.AddComponent<Button>();
        button.onClick.AddListener(OnClickActItem);
    }

    private void OnClickActItem ()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        // The old row is unhighlighted first; the new one is taken from the object the pressed
        // Button made current in the EventSystem.
        m_curAct.CancelSelect();
        m_curAct = EventSystem.current.currentSelectedGameObject.GetComponent<UIActItem>();
        if(m_curAct != null)
        {
            m_curAct.Select();
        }

        RefreshDes(m_curAct);
    }

    private void RefreshDes (UIActItem act)
    {
        // A null row leaves the name and the mode panels as they were.
        if(act == null)
        {
            return;
        }
        m_desNameText.text = act.m_data.m_name;
        // All seven panels are hidden first so only the one for the current mode stays visible; a
        // mode outside 1–7 leaves every panel hidden while the name still updates.
        m_actModeOne.gameObject.SetActive(false);
        m_actModeTwo.gameObject.SetActive(false);
        m_actModeThree.gameObject.SetActive(false);
        m_actModeFour.gameObject.SetActive(false);
        m_actModeFive.gameObject.SetActive(false);
        m_actModeSix.gameObject.SetActive(false);
        m_actModeSeven.gameObject.SetActive(false);
        switch (act.m_data.m_mode)
        {
            case 1:
                m_actModeOne.gameObject.SetActive(true);
                m_actModeOne.Refresh(act.m_data);
                break;
            case 2:
                m_actModeTwo.gameObject.SetActive(true);
                m_actModeTwo.Refresh(act.m_data);
                break;
            case 3:
                m_actModeThree.gameObject.SetActive(true);
                m_actModeThree.Refresh(act.m_data);
                break;
            case 4:
                m_actModeFour.gameObject.SetActive(true);
                m_actModeFour.Refresh(act.m_data);
                break;
            case 5:
                m_actModeFive.gameObject.SetActive(true);
                m_actModeFive.Refresh(act.m_data);
                break;
            case 6:
                m_actModeSix.gameObject.SetActive(true);
                m_actModeSix.Refresh(act.m_data);
                break;
            case 7:
                m_actModeSeven.gameObject.SetActive(true);
                m_actModeSeven.Refresh(act.m_data);
                break;
        }
    }
	
}
