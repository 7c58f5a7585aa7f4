/*
 * Shows one step of the tutorial overlay, with every setting read from the guide table row of the
 * step id taken from GuideManager in Awake. showGuide runs the sequence. It can freeze the
 * joystick, show the grey shade, find the target button and lift it above the shade, place a hand
 * pointer and a text board, and start a camera close-up. If the target cannot be found,
 * GuideManager hides the overlay and the rest is skipped. A click on the overlay sends
 * GUIDE_FINISH with 1, but only after resumeTouch has run. HighlightButtonBack and backGuidePause
 * undo the button move and the pause; GuideManager calls them before it destroys the overlay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LogSystem;


/// <summary>
/// Implementing IPointerClickHandler lets a click on the overlay's raycast-receiving UI reach
/// OnPointerClick.
/// </summary>
public class GuideEffectManager : MonoBehaviour,IPointerClickHandler {
	
	/// <summary>
	/// The step id is read once in Awake and used as the row key for every table lookup here. An
	/// overlay made for one step keeps showing that step even after GuideManager moves on.
	/// </summary>
	private int m_currentID;
	/// <summary>
	/// Set only when the button was moved under the overlay, so HighlightButtonBack restores the
	/// button only in that case.
	/// </summary>
	private bool m_isHighlightChange = false;
	private Transform m_Highlightbutton = null;
	/// <summary>
	/// Parent, sibling index, scale and local position are saved before the move so the button can
	/// go back to the same place in its old hierarchy.
	/// </summary>
	private Transform m_orginParent = null;
	/// <summary>
	/// Stays null when no object named joyStickControl is active at Awake, and every use checks it
	/// first.
	/// </summary>
	private Joystick m_joyStick = null;
    private int m_orginIndex=0;
    private Vector3 m_orginLocalScale = Vector3.one;
    private Vector3 m_orginLocalPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Gates OnPointerClick, and stays false until resumeTouch runs.
    /// </summary>
    private bool m_isTouch = false;


    // Use this for initialization
	void Awake () {
        // GuideManager.CreateGuide instantiates the prefab and then calls showGuide, so this id is
        // already set when showGuide reads the table.
        m_currentID = GuideManager.Instance().GetCurrentID();
        GameObject tempJoyStickObj = GameObject.Find("joyStickControl");
        if (tempJoyStickObj)
        {
            m_joyStick = tempJoyStickObj.GetComponent<Joystick>();
        }
        m_isTouch = false;
       
    }

    void Start () {
        
    }

	public int GetCurrentID()
	{
		return m_currentID;
	}

    /// <summary>
    /// Runs half a second after showGuide when the finish condition is 1. Until then the game is
    /// not paused and clicks on the overlay are ignored.
    /// </summary>
    private void resumeTouch()
    {
        m_isTouch = true;
        showGuidePause();
    }
	/// <summary>
	/// The joystick is frozen first, so input stops even when the highlight fails.
	/// showHighlightButton must run before showHand, because the hand position is taken from
	/// m_Highlightbutton.
	/// </summary>
	public void showGuide()
	{
        showJoystickPause();
        showMasking();
        // On false, GuideManager.HideGuide has already destroyed this overlay, so the remaining
        // steps are skipped.
        if (!showHighlightButton())
        {
            return;
        }
        showHand();
        showTipsBoard();
        showCloseUp();
        // Finish condition 1 is the value OnPointerClick sends, so only those steps turn on
        // clicking. Any other finish value pauses at once and leaves clicks ignored.
        if (guide.Instance().getIntById(m_currentID.ToString(), "conditions_finish") == 1)
        {
            TimerUtil.In(0.5f, resumeTouch);
        }
        else
        {

            showGuidePause();
        }
	}

    private void showMasking()
    {
        // The same masking flag decides in showHighlightButton whether the button is lifted above
        // this shade.
        if (guide.Instance().getIntById(m_currentID.ToString(), "masking") == 1)
        {
            transform.Find("greyShade").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A button id of -1 means no highlight. Any id that is not in ReturnHighLightButton gives
    /// null, which logs and hides the whole guide and returns false.
    /// </summary>
    private bool showHighlightButton()
    {
        if (guide.Instance().getIntById(m_currentID.ToString(), "button") != -1)
        {
            m_Highlightbutton = ReturnHighLightButton();
            if (m_Highlightbutton == null)
            {
                LogSystem.Logger.LogError("Get m_Highlightbutton Fialed!!!!");
                GuideManager.Instance().HideGuide();
                return false;
            }
        }
        // SetParent makes the button the last child of the overlay, so it draws after the grey
        // shade and stays visible and clickable.
        if (m_Highlightbutton&&guide.Instance().getIntById(m_currentID.ToString(), "masking") == 1)//高亮
        {
            m_isHighlightChange = true;
            m_orginParent = m_Highlightbutton.parent;
            m_orginIndex = m_Highlightbutton.GetSiblingIndex();
            m_orginLocalScale = m_Highlightbutton.localScale;
            m_orginLocalPos = m_Highlightbutton.localPosition;
            int tempButtonIndex = guide.Instance().getIntById(m_currentID.ToString(), "button");
            //高亮按钮特殊处理
            if (tempButtonIndex == 27||tempButtonIndex == 25|| tempButtonIndex == 26)
            {
                // For ids 25, 26 and 27, worldPositionStays is false, so the button keeps its old
                // local position and scale values relative to the overlay. Other ids keep their
                // world position on screen.
                m_Highlightbutton.SetParent(transform,false);
            }
            else
            {
                m_Highlightbutton.SetParent(transform);
               //保持坐标大小
            }
        }
        return true;
    }

    /// <summary>
    /// The original sibling index, scale and position are applied after SetParent, because
    /// SetParent alone keeps the world position and changes the local values.
    /// </summary>
    public void HighlightButtonBack()
    {
        if (m_isHighlightChange)
        {
            m_Highlightbutton.SetParent(m_orginParent);
            m_Highlightbutton.SetSiblingIndex(m_orginIndex);
            m_Highlightbutton.localScale = m_orginLocalScale;
            m_Highlightbutton.localPosition = m_orginLocalPos;
        }
    }

    private void showHand()
    {
	
		// The hand offset is added to the button's local position, so this needs a highlighted
		// button. With finger set to 1 and no button, the hand stays hidden.
		if (m_Highlightbutton && guide.Instance().getIntById(m_currentID.ToString(), "finger") == 1)
        {
            Transform handobj = transform.Find("hand");
			handobj.gameObject.SetActive(true);
			int fingerX = guide.Instance().getIntById (m_currentID.ToString (), "finger_X");
			int fingerY = guide.Instance().getIntById (m_currentID.ToString (), "finger_Y");
            handobj.localPosition = new Vector3(m_Highlightbutton.localPosition.x + fingerX, m_Highlightbutton.localPosition.y + fingerY, m_Highlightbutton.localPosition.z);
            // The index one past the button puts the hand directly after it in draw order, so the
            // hand appears on top of the button.
            handobj.SetSiblingIndex(m_Highlightbutton.GetSiblingIndex()+1);
            // finger_ctrl 1 sets isSlider false, 2 sets it true, and 3 sets isSliderLeft true. Any
            // other value leaves the animator as it is.
            if (guide.Instance().getIntById(m_currentID.ToString(), "finger_ctrl") == 1)
            {
                handobj.Find("handImage").GetComponent<Animator>().SetBool("isSlider", false);

            }
            if (guide.Instance().getIntById(m_currentID.ToString(), "finger_ctrl") == 2)
            {

                handobj.Find("handImage").GetComponent<Animator>().SetBool("isSlider", true);
            }

            if(guide.Instance().getIntById(m_currentID.ToString(),"finger_ctrl")==3)
            {
                
                handobj.Find("handImage").GetComponent<Animator>().SetBool("isSliderLeft", true);
            }


        }
	}

    /// <summary>
    /// The dialog column picks one board. 2 and 3 show the system or chat board at its prefab
    /// position. 4 to 8 show normalSmallBoard and its _1 to _4 variants, moved to (dialog_X,
    /// dialog_Y, 0). For example, dialog 6 with X -200 and Y 150 puts normalSmallBoard_2 at (-200,
    /// 150, 0). Other values show no board, and every shown board gets guide_word as its text.
    /// </summary>
    private void showTipsBoard()
    {
        if (guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 2)
        {
            Transform guideTipsobj = transform.Find("guideTips/systemBoard"); 
            guideTipsobj.gameObject.SetActive(true);
            guideTipsobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
        }
        if (guide.Instance ().getIntById (m_currentID.ToString(), "dialog") == 3)
		{
            Transform guideTips1obj = transform.Find("guideTips/chatBoard");
            guideTips1obj.gameObject.SetActive(true);
            guideTips1obj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");

        }

        if (guide.Instance().getIntById (m_currentID.ToString(), "dialog") == 4)
		{
            int tempX = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
            int tempY = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");

            Transform normalSmallBoardobj = transform.Find("normalSmallBoard");
            normalSmallBoardobj.gameObject.SetActive(true);
            normalSmallBoardobj.localPosition = new Vector3(tempX, tempY, 0);
            normalSmallBoardobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
        }

        if (guide.Instance().getIntById (m_currentID.ToString(), "dialog") == 5) 
		{
            int tempX = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
            int tempY = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");

            Transform normalSmallBoardobj = transform.Find("normalSmallBoard_1");
            normalSmallBoardobj.gameObject.SetActive(true);
            normalSmallBoardobj.localPosition = new Vector3(tempX, tempY, 0);
            normalSmallBoardobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
        }

        if (guide.Instance().getIntById (m_currentID.ToString(), "dialog") == 6) 
		{
            int tempX = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
            int tempY = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");

            Transform normalSmallBoardobj = transform.Find("normalSmallBoard_2");
            normalSmallBoardobj.gameObject.SetActive(true);
            normalSmallBoardobj.localPosition = new Vector3(tempX, tempY, 0);
            normalSmallBoardobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");

        }

        if (guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 7) 
		{
            int tempX = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
            int tempY = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");

            Transform normalSmallBoardobj = transform.Find("normalSmallBoard_3");
            normalSmallBoardobj.gameObject.SetActive(true);
            normalSmallBoardobj.localPosition = new Vector3(tempX, tempY, 0);
            normalSmallBoardobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
        }
        if (guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 8)
        {
            int tempX = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
            int tempY = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");

            Transform normalSmallBoardobj = transform.Find("normalSmallBoard_4");
            normalSmallBoardobj.gameObject.SetActive(true);
            normalSmallBoardobj.localPosition = new Vector3(tempX, tempY, 0);
            normalSmallBoardobj.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
        }
    }

    /// <summary>
    /// closeUp is found two levels up, beside guideCanvas under the prefab root. With a target, the
    /// player state switches to E_God and the close-up starts on that target.
    /// </summary>
    private void showCloseUp()
    {
        if (guide.Instance().getIntById(m_currentID.ToString(), "camera") == 1)
        {

            Transform closeUpobj= transform.parent.parent.Find("closeUp");
            if (getCloseUpObj())
            {
                PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;

                closeUpobj.gameObject.SetActive(true);
                closeUpobj.GetComponent<CloseUpManager>().StartCloseUp(getCloseUpObj());
            }
            else
            {
                // With no target, clearing is_guideing lets a later GUIDE_START begin another
                // guide while this overlay is still shown.
                GuideManager.is_guideing = false;
            }
           
        }
    }

    /// <summary>
    /// This only stops joystick movement; the game pause itself comes later from showGuidePause or
    /// resumeTouch.
    /// </summary>
    private void showJoystickPause()
    {
        if (guide.Instance().getIntById(m_currentID.ToString(), "pause") == 1)
        {
            if (m_joyStick)
            {
                m_joyStick.setJoystickCanMove(false);
            }
            
        }
    }

   

    private void showGuidePause()
    {
        if (guide.Instance().getIntById(m_currentID.ToString(), "pause") == 1)
        {
            PauseGameManager.Instance().PauseGame();
        }
    }

    /// <summary>
    /// Resumes the game and re-enables the joystick without checking the pause column, and
    /// GuideManager calls it on every teardown.
    /// </summary>
    public void backGuidePause()
    {
        PauseGameManager.Instance().ResumeGame();
        if (m_joyStick)
        {
            m_joyStick.setJoystickCanMove(true);
        }
    }

    

    /// <summary>
    /// GuideManager.GuideFinish accepts the 1 only while its current step's conditions_finish is 1.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_isTouch)
		{
			vp_GlobalEvent<int>.Send ("GUIDE_FINISH",1);
		}
    }

   

    /// <summary>
    /// Maps the table's button id to a scene object by name, or by tag for 31. Find works only on
    /// active objects, so a hidden target gives null. Id 50 falls to default and also gives
    /// null.
    /// </summary>
    private Transform ReturnHighLightButton()
    {
       
        int tempButtonIndex = guide.Instance().getIntById(m_currentID.ToString(), "button");
        // Some ids lead to the same object: 29, 32 and 35 all find BackBtn, and 12 and 39 both
        // find itemChooseBoard_2/buy. Names with a slash are matched as a parent/child path.
        switch (tempButtonIndex)
        {
            case 1:
                return transformOf(GameObject.Find("SceneButton"));
            case 2:
                return transformOf(GameObject.Find("level_1"));
            case 3:
                return transformOf(GameObject.Find("battleStart"));

            case 4:
                return transformOf(GameObject.Find("itemBattleButton"));
            case 5:

                return transformOf(GameObject.Find("joystickImage"));

            case 6:

                return transformOf(GameObject.Find("fireButton"));
            case 7:

                return transformOf(GameObject.Find("crouchButton"));
            case 8:
                return transformOf(GameObject.Find("addBulletButton"));
          case 9:
                return transformOf(GameObject.Find("itemChooseBoard_4/buy"));
            case 10:
                return transformOf(GameObject.Find("rightDirection"));
            case 11:
                return transformOf(GameObject.Find("leftDirection"));
            case 12:
                return transformOf(GameObject.Find("itemChooseBoard_2/buy"));
            case 13:
                return transformOf(GameObject.Find("item_2"));
            case 14:
                return transformOf(GameObject.Find("CrouchCrosshair"));

            case 15:
                return transformOf(GameObject.Find("level_2"));
            case 16:
                return transformOf(GameObject.Find("level_3"));
            case 17:
                return transformOf(GameObject.Find("level_4"));
            case 18:
                return transformOf(GameObject.Find("level_5"));
            case 19:
                return transformOf(GameObject.Find("rightButton"));
            case 20:
                return transformOf(GameObject.Find("level_6"));
            case 21:
                return transformOf(GameObject.Find("level_7"));
            case 22:
                return transformOf(GameObject.Find("item_3"));
            case 23:
                return transformOf(GameObject.Find("item_1"));
            case 24:
                return transformOf(GameObject.Find("wp_change_button_1"));
            case 25:
                return transformOf(GameObject.Find("Imagefuc1"));
            case 26:
                return transformOf(GameObject.Find("Imagefuc5"));
            case 27:
                return transformOf(GameObject.Find("Imagefuc2"));
            case 28:
                return transformOf(GameObject.Find("weaponInfoPanel/upgrade"));
            case 29:
                return transformOf(GameObject.Find("BackBtn"));
            case 30:
                return transformOf(GameObject.Find("Icon3"));
            case 31:
                return transformOf(GameObject.FindGameObjectWithTag("AWP_Buy_Icon"));
            case 32:
                return transformOf(GameObject.Find("BackBtn"));
            case 33:
                return transformOf(GameObject.Find("equip_0"));
            case 34:
                return transformOf(GameObject.Find("upgradeButton"));
            case 35:
                return transformOf(GameObject.Find("BackBtn"));
            case 36:
                return transformOf(GameObject.Find("resultSucessImage/ok"));
            case 37:
                return transformOf(GameObject.Find("resultFailImage/exit"));
            case 38:
                return transformOf(GameObject.Find("shopSure"));
            case 39:
                return transformOf(GameObject.Find("itemChooseBoard_2/buy"));
            case 40:
                return transformOf(GameObject.Find("itemChooseBoard_3/buy"));
            case 41:
                return transformOf(GameObject.Find("itemChooseBoard_1/buy"));
            case 42:
                return transformOf(GameObject.Find("pauseButton"));
            case 43:
                return transformOf(GameObject.Find("resumeGame"));
            case 44:
                return transformOf(GameObject.Find("difficult"));
            case 45:
                return transformOf(GameObject.Find("partInfo/buttonGrid/upgradeButton"));
            case 46:
                return transformOf(GameObject.Find("aimSwitch"));
            case 47:
                return transformOf(GameObject.Find("BigSkill"));
            case 48:
                return transformOf(GameObject.Find("ReloadSpecialBullet"));
            case 49:
                return transformOf(GameObject.Find("Imagefuc4"));
            case 51:
                return transformOf(GameObject.Find("exitButtonFirst"));

            default:
                return null;
        }
    }

    /// <summary>
    /// Uses Unity's object truth test, so a missing or destroyed object gives null instead of
    /// throwing.
    /// </summary>
    private static Transform transformOf(GameObject obj)
    {
        return obj ? obj.transform : null;
    }

    /// <summary>
    /// camera_object 1 to 5 picks a named target. Case 2 also needs the crate's SimpleDamage to
    /// report it is not dead, so a broken crate gives null. Any other value gives null, which
    /// showCloseUp treats as having no close-up.
    /// </summary>
    public Transform getCloseUpObj()
 {
		int closeUpObjID=guide.Instance().getIntById(m_currentID.ToString(), "camera_object");
		switch (closeUpObjID) 
		{
		case 1:
                if (GameObject.Find("grenderGuid"))
                {
				    return GameObject.Find("grenderGuid").transform;
                }
			break;
		case 2:
                GameObject tempCrateObj = GameObject.Find("Pf_Crate01_Guide");
                if (tempCrateObj && !tempCrateObj.GetComponent<SimpleDamage>().isDie())
                    return GameObject.Find("Pf_Crate01_Guide").transform;
                break;
		case 3:
                if (GameObject.Find("sniperGuid"))
                {
                    return GameObject.Find("sniperGuid").transform;
                }
			break;
		case 4:
                if (GameObject.Find("curerGuid"))
                {
                    return GameObject.Find("curerGuid").transform;
                }
			break;
		case 5:
                if (GameObject.Find("rockerGuid"))
                {
                    return GameObject.Find("rockerGuid").transform;
                }
			break;
		default:
			break;
		}
			return null;
	}
}
