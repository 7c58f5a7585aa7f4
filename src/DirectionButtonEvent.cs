/*
 * Pages a level map sideways, one page per step, using DOTween moves of allMap by m_itemWidth.
 * Moves come from the two arrow buttons, or from the rightMove, leftMove and resumeOriginalPos
 * calls, which take a starting position. Each move disables both buttons until its tween ends. The
 * updateButtonStatus callback then re-enables the buttons that fit the new page, updates the page
 * pointer and tells LevelManager which page is shown. m_currentLevel is the zero-based page index
 * shared by all of these.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/*===============================================
* 功能：关卡界面翻页按钮的逻辑
===============================================*/
public class DirectionButtonEvent : MonoBehaviour
{



    /// <summary>
    /// Index of the last page, so pages run from 0 to 7.
    /// </summary>
    private int m_maxLevel = 7;
    private int m_currentLevel;
    private float m_moveSpeed = 0.5f;
    /// <summary>
    /// Horizontal distance allMap moves for one page.
    /// </summary>
    private float m_itemWidth = 875;
    private RectTransform m_allMap;
    private Image m_leftButtonimage;
    private Image m_rightButtonimage;
    private Button m_leftButton;
    private Button m_rightButton;
    private LevelPointManager m_levelPointManager;
    private LevelManager m_levelManager;
    /// <summary>
    /// Scene lookups run only on the first enable; later enables keep the cached references and
    /// page.
    /// </summary>
    private bool m_isFirstEnable = true;
    void OnEnable()
    {
        if (m_isFirstEnable)
        {
            m_allMap = GameObject.Find("allMap").GetComponent<RectTransform>();
            GameObject leftButton = gameObject.transform.Find("leftButton").gameObject;
            GameObject rightButton = gameObject.transform.Find("rightButton").gameObject;
            m_leftButtonimage = leftButton.GetComponent<Image>();
            m_leftButton = leftButton.GetComponent<Button>();
            m_rightButtonimage = rightButton.GetComponent<Image>();
            m_rightButton = rightButton.GetComponent<Button>();
            //关卡图标下面的场景指针
            m_levelPointManager = GameObject.Find("chapterPoint").GetComponent<LevelPointManager>();
           m_levelManager = transform.parent.Find("scollNode/allMap/level").GetComponent<LevelManager>();
            updateDefaultPageStatus();
        }
        m_isFirstEnable = false;
    }
	//左移
    public void leftButtonClick()
    {
        // A move is gated on the button image being fully opaque, not on Button.interactable.
        if (m_leftButtonimage.color.a == 1)
        {
            // A positive x shift reveals the previous page; m_currentLevel changes at once, before
            // the tween finishes.
            m_allMap.DOLocalMoveX(m_allMap.localPosition.x + m_itemWidth, m_moveSpeed).OnComplete(updateButtonStatus);
            m_currentLevel--;
            // Blocks further clicks while the tween runs; updateButtonStatus restores the buttons
            // when it completes.
            setButtonStatusFalse();
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }
	//右移
    public void rightButtonClick()
    {
        if (m_rightButtonimage.color.a == 1)
        {
            // Only rightward moves call ItemChooseReturn on the grandparent LevelCanvasManager
            // first.
            transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
            m_allMap.DOLocalMoveX(m_allMap.localPosition.x - m_itemWidth, m_moveSpeed).OnComplete(updateButtonStatus);
            m_currentLevel++;
            setButtonStatusFalse();
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }

    /// <summary>
    /// The target comes from originalPos rather than the current position, so a partly dragged map
    /// still lands exactly one page from where it started. This path also sends guide step 21 and
    /// plays this object's AudioSource.
    /// </summary>
    public void rightMove(Vector3 originalPos)
    {
        if (m_rightButtonimage.color.a == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 21);
            transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
            m_allMap.DOLocalMoveX(originalPos.x - m_itemWidth, m_moveSpeed).OnComplete(updateButtonStatus);
            m_currentLevel++;
            setButtonStatusFalse();
            GetComponent<AudioSource>().Play();
        }
    }

    public void leftMove(Vector3 originalPos)
    {
        if (m_leftButtonimage.color.a == 1)
        {
            m_allMap.DOLocalMoveX(originalPos.x + m_itemWidth, m_moveSpeed).OnComplete(updateButtonStatus);
            m_currentLevel--;
            setButtonStatusFalse();
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Snaps back over 0.2 s without changing the page index.
    /// </summary>
    public void resumeOriginalPos(Vector3 originalPos)
    {
        m_allMap.DOLocalMoveX(originalPos.x, 0.2f).OnComplete(updateButtonStatus);
        setButtonStatusFalse();
    }

    public void setButtonStatusFalse()
    {
        m_leftButton.interactable = false;
        m_rightButton.interactable = false;
    }

    public int getCurrentPage()
    {
        return m_currentLevel;
    }
	//更新默认页数状态
    public void updateDefaultPageStatus()
    {
        m_currentLevel = m_levelManager.ReturnCurrentLevelPage();
        // The page is placed directly without a tween: page 0 gives x = -438, and page 2 gives
        // -438 - 2 * 875 = -2188.
        m_allMap.localPosition = new Vector3(-438 - m_itemWidth * m_currentLevel, m_allMap.localPosition.y, m_allMap.localPosition.z);
        // Passing true skips ChoosPageLevel on this initial placement.
        updateButtonStatus(true);
    }

	//更新指针状态
    public void setPageStatus(int page, int level)
    {
          // The caller's page is one-based; for example, page 3 becomes index 2.
          page =page-1;
        m_currentLevel = page;
        m_allMap.localPosition = new Vector3(-438 - m_itemWidth * page, m_allMap.localPosition.y, m_allMap.localPosition.z);
        updateButtonStatus(true);
    }
    //刷新按钮的激活状态
    private void updateButtonStatus()
    {
        // OnComplete needs a parameterless callback, so this overload forwards with isFirst false.
        updateButtonStatus(false);
    }

    /// <summary>
    /// Updates the button status.
    /// </summary>
    /// <param name="isFirst">If set to <c>true</c> is first.</param>
    private void updateButtonStatus(bool isFirst)
    {
        // Page 0 disables left and page m_maxLevel disables right. Every page in between enables
        // both.
        if (m_currentLevel == 0)
        {
            m_leftButton.interactable = false;
            m_rightButton.interactable = true;
        }
        else if (m_currentLevel == m_maxLevel)
        {
            m_rightButton.interactable = false;
            m_leftButton.interactable = true;
        }
        else
        {
            m_rightButton.interactable = true;
            m_leftButton.interactable = true;
        }
        //刷新关卡页数指示
        m_levelPointManager.PointChange(m_currentLevel);   
        //刷新  idle show
        if (!isFirst)
        {
            m_levelManager.ChoosPageLevel(m_currentLevel);
        }
    }
}
