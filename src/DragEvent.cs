/*
 * Runs the paging of a four-tab shop view, sliding each tab's content strip sideways one page at a
 * time and keeping the left and right arrow buttons in step with the page shown. Awake counts the
 * shop entries of each type into page totals at four entries per page, finds the four content
 * strips and both arrows, and registers SetCurrentContentID for the CURRENTSHOPCONTENT event.
 * Every page move decrements or increments the tab's page counter at once, disables both arrows,
 * and starts a DOTween slide whose completion callback re-enables them through updateButtonStatus.
 * All per-tab arrays are indexed by the tab's enum value minus one, so only enum values 1 to 4 are
 * in range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class DragEvent : MonoBehaviour
{
    /// <summary>
    /// Content strips in tab order; index 0 holds "scoll1", which belongs to enum value 1.
    /// </summary>
    List<Transform> m_contents = new List<Transform>();

    /// <summary>
    /// Used as the DOTween duration of a page slide, so it is a time, not a speed.
    /// </summary>
    float m_moveSpeed = 0.5f;

    GameDefine.EN_GoodType m_currentContentID = GameDefine.EN_GoodType.GoodWeapen;

    /// <summary>
    /// Current page of each tab, counted from 1.
    /// </summary>
    int[] m_currentPage = { 1, 1, 1, 1 };

    /// <summary>
    /// Starts as per-type entry counts and becomes page counts in Awake.
    /// </summary>
    int[] m_maxPage = { 0, 0, 0, 0};

    Image m_leftButtonimage;
    Image m_rightButtonimage;
    Button m_leftButton;
    Button m_rightButton;
    void Awake()
    {
        GameObject leftButton, rightButton;
        for (int i = 0; i < shop.Instance().num(); i++)
        {
            // The shop table's "type" column must be 1 to 4, or the index falls outside the four
            // slots.
            m_maxPage[shop.Instance().getInt(i, "type") - 1] ++;
        }

        for (int i = 0; i < m_maxPage.Length; i++)
        { 
            // Four entries fit on a page, so 9 entries become ceil(2.25) = 3 pages. A type with no
            // entries stays at 0 pages.
            m_maxPage[i] = Mathf.CeilToInt(m_maxPage[i] / 4.0f);
        }

        // Unregistered in OnDestroy with the same transform, event name and handler.
        vp_TargetEvent<GameDefine.EN_GoodType>.Register(transform,EventName.CURRENTSHOPCONTENT, SetCurrentContentID);

        for (int i = 1; i < 5; i++)
        {
            // Builds "allScoll/scoll1/content" through "allScoll/scoll4/content", searched under
            // this object's parent.
            Transform temp = transform.parent.Find(string.Format("{0}{1}{2}", "allScoll/scoll", i, "/content") );
            m_contents.Add(temp);
        }
        leftButton = transform.Find("shopLeftButton").gameObject;
        rightButton = transform.Find("shopRightButton").gameObject;

        m_leftButtonimage = leftButton.GetComponent<Image>();
        m_leftButton = leftButton.GetComponent<Button>();
        m_rightButtonimage = rightButton.GetComponent<Image>();
        m_rightButton = rightButton.GetComponent<Button>();

        // Sets the arrows for the default weapon tab on page 1.
        updateButtonStatus();
    }

	// Use this for initialization
	void Start ()
    {
       
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void  leftButtonClick()
    {

        // The arrow acts only when its image alpha is exactly 1. The page counter changes right
        // away, before the slide finishes, so updateButtonStatus sees the new page when the tween
        // completes.
        if (m_leftButtonimage.color.a == 1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            GetCurrentContent().DOLocalMoveX(GetCurrentContent().localPosition.x + 1280, m_moveSpeed).OnComplete(updateButtonStatus);
            setButtonStatusFalse();
            m_currentPage[(int)m_currentContentID - 1] --;
        }
    }

    public void rightButtonClick()
    {
        if (m_rightButtonimage.color.a == 1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            GetCurrentContent().DOLocalMoveX(GetCurrentContent().localPosition.x - 1280, m_moveSpeed).OnComplete(updateButtonStatus);
            setButtonStatusFalse();
            m_currentPage[(int)m_currentContentID - 1]++;
        }
    }

    public void  resetCurrentContent()
    {
        // Snaps the strip back to the page-1 position with no tween. It does not refresh the
        // arrows.
        GetCurrentContent().localPosition = new Vector3(-640, 20, 0);
        m_currentPage[(int)m_currentContentID - 1 ] = 1;
    }

    /// <summary>
    /// Slides one page width of 1280 left of the caller's originalPos rather than the strip's
    /// current x, so a strip already partly moved still lands on a page boundary.
    /// </summary>
    public void rightMove(Vector3 originalPos)
    {
        if (m_rightButtonimage.color.a == 1)
        {
            GetCurrentContent().DOLocalMoveX(originalPos.x - 1280, m_moveSpeed).OnComplete(updateButtonStatus);
            setButtonStatusFalse();
            m_currentPage[(int)m_currentContentID - 1]++;
        }
    }

    public void leftMove(Vector3 originalPos)
    {
        if (m_leftButtonimage.color.a == 1)
        {
            GetCurrentContent().DOLocalMoveX(originalPos.x + 1280, m_moveSpeed).OnComplete(updateButtonStatus);
            setButtonStatusFalse();
            m_currentPage[(int)m_currentContentID - 1]--;
        }
    }

    public void resumeOriginalPos(Vector3 originalPos)
    {
        // Slides back to originalPos over a fixed 0.2 seconds without changing the page counter.
        GetCurrentContent().DOLocalMoveX(originalPos.x , 0.2f).OnComplete(updateButtonStatus);
        setButtonStatusFalse();
    }
    public void setButtonStatusFalse()
    {
        m_leftButton.interactable =  false;
        m_rightButton.interactable = false;
    }
    /// <summary>
    /// The checks run in order, and later ones override earlier ones. Page 1 of 3 enables only the
    /// right arrow, 3 of 3 only the left, and 2 of 3 both. On page 1 of 1 both arrows are hidden. A
    /// tab with 0 pages matches only the first check.
    /// </summary>
    void updateButtonStatus()
    {

        m_leftButtonimage.gameObject.SetActive(true);
        m_rightButton.gameObject.SetActive(true);
        if (GetCurrentContentPage() == 1)
        {
            m_leftButton.interactable = false;
            m_rightButton.interactable = true;
        }
        if (GetCurrentContentPage() == GetCurrentContentMaxPage())
        {
            m_rightButton.interactable = false;
            m_leftButton.interactable = true;
        }
        if (GetCurrentContentPage() == GetCurrentContentMaxPage() && GetCurrentContentPage() == 1)
        {
            m_leftButtonimage.gameObject.SetActive(false);
            m_rightButton.gameObject.SetActive(false);
        }

        if (GetCurrentContentPage() > 1 && GetCurrentContentPage() < GetCurrentContentMaxPage())
        {
            m_rightButton.interactable = true;
            m_leftButton.interactable = true;
        }
    }
    public Transform GetCurrentContent()
    {
        return m_contents[(int)m_currentContentID - 1];
    }

    public int GetCurrentContentPage()
    {
        return m_currentPage[(int)m_currentContentID - 1];
    }

    public int GetCurrentContentMaxPage()
    {
        return m_maxPage[(int)m_currentContentID - 1];
    }
    /// <summary>
    /// Resets the strip to page 1 before refreshing, so the arrows reflect the new tab's first
    /// page.
    /// </summary>
    public void SetCurrentContentID(GameDefine.EN_GoodType currentContent)
    {
        m_currentContentID = currentContent;
        resetCurrentContent();
        updateButtonStatus();
    }

    /// <summary>
    /// Changes only the current tab's total and does not call updateButtonStatus, so the arrows
    /// keep their old state until the next refresh.
    /// </summary>
    public void SetCurrentContentMaxPage(int maxPage)
    {
        m_maxPage[(int)m_currentContentID - 1] = maxPage;
    }


    private void OnDestroy()
    {
        vp_TargetEvent<GameDefine.EN_GoodType>.Unregister(transform, EventName.CURRENTSHOPCONTENT, SetCurrentContentID);
    }
}
