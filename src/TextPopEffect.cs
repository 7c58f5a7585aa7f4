/*
 * Types a message out one character at a time, lets a click reveal it at once, and then, after
 * fixed delays, writes first-level progress to the save and calls DirectorReturn on RsetScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextPopEffect : MonoBehaviour, IPointerClickHandler
{
    private Text m_text;
    private string m_showContent;
    private int m_showContentLength;
    bool m_firstClick = true;
    bool m_enterFirst=false;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_firstClick)
        {
            m_firstClick = false;
            ShowAllContent();
        }
    }
    void Awake()
    {
        m_text = transform.Find("Text").GetComponent<Text>();
    }
    public void ShowTextContent(string showContent)
    {
        m_showContent = showContent;
        m_showContentLength = 1;
        // Starts at one character and, after 0.2 s, adds one every 0.1 s; for "abc" the ticks show
        // a, ab, abc, then the next tick stops the repeat.
        InvokeRepeating("RefreshTextContent", 0.2f, 0.1f);
    }
    private void RefreshTextContent()
    {
        if (m_text.text != m_showContent)
        {
            m_text.text = m_showContent.Substring(0, m_showContentLength);
            m_showContentLength++;
        }
        else
        {
            CancelInvoke("RefreshTextContent");
            Invoke("DestorySelf", 1.5f);
        }
    }
    public void ShowAllContent()
    {
        // If typing already finished, DestorySelf is already scheduled, so nothing is done.
        if (m_text.text != m_showContent)
        {
            CancelInvoke("RefreshTextContent");
            m_text.text = m_showContent;
            Invoke("DestorySelf", 1.5f);
        }
    }
    private void DestorySelf()
    {
        // m_enterFirst makes this run once even if both typing and the click scheduled it.
        if (m_enterFirst) return;
        m_enterFirst = true;
        int currID = GuideManager.Instance().getLastItemID();
        if (currID!=-1)
            PushManager.Instance.ShowPoint((BuyManager.EN_KindType)currID, true);
        TimerUtil.In(1.5f, DestorySelf2);
    }
    private void DestorySelf2()
    {
        // Marks the first level of mode group 0 with state 2 and 3 stars and sets the second
        // level's state to 1 before saving.
        SaveManager.Instance.ModeGroup[0].LevelStates[0] = 2;
        SaveManager.Instance.ModeGroup[0].LevelStars[0] = 3;
        SaveManager.Instance.ModeGroup[0].LevelStates[1] = 1;
        SaveManager.Instance.SaveModeData();
        this.transform.GetComponent<RsetScene>().DirectorReturn();
    }
}
