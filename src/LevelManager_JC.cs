/*
 * Shows the level-select pages: the saved status and star arrays hold a simple half and a hard
 * half, and m_difficultyNum (0 or half the level count) offsets every index so the same level_N
 * buttons, 8 chapters of 5, show either half. SetDifficulty, OnEnable and RefreshStatus redraw
 * button sprites, stars and chapter locks, then select a level on the current page. ChooseLevel,
 * RefreshLevelStatus and gotoLevel store the chosen overall level in GlobalData.levelNum and pass
 * it to InfoBoardManager. DirectionButtonEvent supplies the current page, and LevelCanvasManager
 * is reached four parents up.
 */
using UnityEngine;//包含unity的基本类，继承MonoBeHaviour的脚本必须要包含这个命名空间
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The values 0, 1 and 2 are the integers stored in the saved status array and matched by the
/// switch in RefreshStatus.
/// </summary>
[SerializeField]
public class LevelData
{
    public enum LevelStatus
    {
        UnfinishLevel = 0,
        CurrentLevel = 1,
        FinishLevel = 2
    }

    public static LevelStatus levelStatus = LevelStatus.UnfinishLevel;
}

//继承自MonoBehaviour,于是自动就绑定到了GameObject
public class LevelManager : MonoBehaviour {

    //设置关卡按钮和状态显示信息
    public Sprite m_nornalImage;
    public Sprite m_pressImage;
    public Sprite m_disableImage;
    /// <summary>
    /// Each button state has a simple-set and a hard-set sprite, chosen by whether m_difficultyNum
    /// equals m_maxSimpleNum.
    /// </summary>
    public Sprite m_nornalImageDifficlty;
    public Sprite m_pressImageDifficlty;
    public Sprite m_disableImageDifficlty;
    private Transform m_pressAnimation;
    private InfoBoardManager m_infoBoardManager;
    private DirectionButtonEvent m_directButton;
    private GameObject m_lockInfo;
    private GameObject m_unLockInfo;
    private GameObject m_lockButton;
    private Text m_infoText;
    private GameObject m_infoLockTips;
    private Image m_infoImage;
    /// <summary>
    /// Offset of the shown difficulty, m_maxSimpleNum (0) or m_maxDifficultyNum (half of
    /// m_maxlevelCount); saved arrays are read at offset plus local index.
    /// </summary>
    private int m_difficultyNum;
    /// <summary>
    /// False until the first OnEnable, so the enable right after Awake skips RefreshStatus.
    /// </summary>
    private bool m_isFirstEnable = false;

    /// <summary>
    /// Per-level status and star counts, indexed from 0 across both halves.
    /// </summary>
    private int[] m_levelstatus;
    private int[] m_levelStar;
    private int m_maxlevelCount;

    [SerializeField]
    private Sprite[] m_sprite;

    private int m_maxSimpleNum;
    private int m_maxDifficultyNum;

    void Awake()
    {
        m_maxlevelCount = (int)SaveManager.Instance.m_maxLevelCount;
        m_maxSimpleNum = 0;
        m_maxDifficultyNum = m_maxlevelCount / 2;        
        m_difficultyNum = m_maxSimpleNum;
        m_infoBoardManager = GameObject.Find("infoBoard").GetComponent<InfoBoardManager>();

        m_levelstatus = SaveManager.Instance.loadLevelStatus();
        m_levelStar = SaveManager.Instance.loadLevelStar();

        // When initial_info row 1 gives level_no above 1, that many levels are marked finished in
        // memory and in the save; e.g. level_no 6 marks indices 0 to 5, saved as levels 1 to 6.
        if (initial_info.Instance().getIntById("1", "level_no") > 1)
        {
            for (int i = 0; i < initial_info.Instance().getIntById("1", "level_no"); i++)
            {
                m_levelstatus[i] = (int)LevelData.LevelStatus.FinishLevel;
                SaveManager.Instance.saveLevelStatus((ObscuredInt)(i + 1), (ObscuredInt)((int)LevelData.LevelStatus.FinishLevel));
            }
        }
        m_unLockInfo = m_infoBoardManager.transform.Find("unlockInfo").gameObject;
        m_lockInfo = m_infoBoardManager.transform.Find("lockInfo").gameObject;
        m_lockButton = m_infoBoardManager.transform.Find("ImageLock").gameObject;
        m_infoText = m_infoBoardManager.transform.Find("Image/info_text").gameObject.GetComponent<Text>();
        m_infoLockTips = m_infoBoardManager.transform.Find("lockInfo/lock_tips").gameObject;
        m_infoImage = m_infoBoardManager.transform.Find("info/info_image").gameObject.GetComponent<Image>();
        m_directButton = GameObject.Find("directionButton").GetComponent<DirectionButtonEvent>();
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        if (m_isFirstEnable)
        {
            RefreshStatus();
            vp_GlobalEvent<int>.Send("GUIDE_START", 17);
            // Cleared after RefreshStatus has used it to select the level just played.
            GlobalData.m_isfinishLevel = false;
        }
        m_isFirstEnable = true;
        RefreshInfoImage(m_directButton.getCurrentPage());
    }

    public void SetDifficulty(bool isSimple)
    {
        // The ad call is skipped only when the showads preference is 1.
        if(PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd("noshow");
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        GlobalData.m_isSimple = isSimple;
        if (isSimple)
        {
            m_difficultyNum = m_maxSimpleNum;
        }
        else
        {
            m_difficultyNum = m_maxDifficultyNum;
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
        }
        // After the redraw, the direction buttons update their page and ChoosPageLevel runs again
        // for the page they then report.
        RefreshStatus();
        m_directButton.updateDefaultPageStatus();
        ChoosPageLevel(m_directButton.getCurrentPage());
    }

    private void RefreshStatus()
    {
        // Walks one half of the saved arrays and maps each index to a button; e.g. with
        // m_maxlevelCount 80 and the hard offset 40, i = 47 gives level_(47 % 40 + 1) = level_8.
        for (int i = m_difficultyNum; i < (m_maxlevelCount / 2 + m_difficultyNum); i++)
        {
            int levelStatus = m_levelstatus[i];
            int levelStar = m_levelStar[i];
            Transform levelObject = transform.Find("level_" + (i % (m_maxlevelCount / 2) + 1));
            Image levelImage = levelObject.GetComponent<Image>();
            Button levelButton = levelObject.GetComponent<Button>();
            // 0 greys and disables the button and hides its star boards, 1 uses the press sprite
            // without stars, 2 shows the star boards with the normal sprite; other values leave
            // the button as it was.
            switch (levelStatus)
            {
                case 0:
                    {
                        if(m_difficultyNum == m_maxSimpleNum)
                        {
                            levelImage.sprite = m_disableImage;
                        }
                        else
                        {
                            levelImage.sprite = m_disableImageDifficlty;
                        }
                        levelButton.interactable = false;
                        AllStarControl(levelObject, false);
                    }
                    break;
                case 1:
                    if (m_difficultyNum == m_maxSimpleNum)
                    {
                        levelImage.sprite = m_pressImage;
                    }
                    else
                    {
                        levelImage.sprite = m_pressImageDifficlty;
                    }
                    levelButton.interactable = true;
                    AllStarControl(levelObject, false);
                    break;
                case 2:
                    AllStarControl(levelObject, true);
                    if (m_difficultyNum == m_maxSimpleNum)
                    {
                        levelImage.sprite = m_nornalImage;
                    }
                    else
                    {
                        levelImage.sprite = m_nornalImageDifficlty;
                    }
                    levelButton.interactable = true;
                    break;
                default:
                    break;
            }

            showAllStarCount(levelObject, levelStar);
        }

        RefreshChapterStatus();

        // After a battle the page selects the level just played instead of the latest one reached.
        if (GlobalData.m_isfinishLevel == true)
        {
            ChoosFinishPageLevel(m_directButton.getCurrentPage());
        }
        else
        {
            ChoosPageLevel(m_directButton.getCurrentPage());
        }
    }

    private void RefreshChapterStatus()
    {
        // A chapter shows unlocked when its first level, index i * 5 + offset, is not unfinished;
        // e.g. chapter 3 on the simple side checks index 10.
        for (int i = 0; i < 8; i++)
        {
            if (m_levelstatus[i * 5 + m_difficultyNum] != (int)LevelData.LevelStatus.UnfinishLevel)
            {
                SetlockChapter(i + 1, false);
            }
            else
            {
                SetlockChapter(i + 1, true);
            }
        }
    }

    private void SetlockChapter(int chapterIndex, bool isLock)
    {
        transform.parent.Find("lock/lockImage" + chapterIndex).gameObject.SetActive(isLock);
    }

    //是否展示所有星星的状态
    private void AllStarControl(Transform levelObject, bool isShow)
    {
        for (int i = 1; i <= 3; i++)
        {
            levelObject.Find("starUnderboard_" + i).gameObject.SetActive(isShow);
        }
    }

    //根据获得的星星数展示出相应星级数的星星
    private void showAllStarCount(Transform levelObject, int starCount)
    {
        for (int i = 1; i <= 3; i++)
        {
            // All three stars are hidden first so a lower count than before leaves no stale star
            // lit.
            levelObject.Find("starUnderboard_" + i + "/star_" + i).gameObject.SetActive(false);
        }

        for (int i = 1; i <= starCount; i++)
        {
            levelObject.Find("starUnderboard_" + i + "/star_" + i).gameObject.SetActive(true);
        }
    }

    //打完关设置关卡图片
    private void ChoosFinishPageLevel(int pageNum)
    {
        // Same chapter check as ChoosPageLevel, but it selects GlobalData.levelNum rather than the
        // page's latest reached level.
        for (int i = 0; i < 8; i++)
        {
            if (pageNum == i)
            {
                bool isLockChapter = true;
                for (int j = 4 + i * 5 + m_difficultyNum; j >= i * 5 + m_difficultyNum; j--)
                {
                    if (m_levelstatus[j] != (int)LevelData.LevelStatus.UnfinishLevel)
                    {
                        RefreshLevelStatus((int)GlobalData.levelNum);
                        isLockChapter = false;
                        break;
                    }
                }
                isLockChapterEffect(pageNum + 1, isLockChapter);
                break;
            }
        }
    }
    
    //根据所选关卡显示
    public void ChoosPageLevel(int pageNum)
    {
        RefreshInfoImage(pageNum);
        m_infoBoardManager.HideConditionLock();
        for (int i = 0; i < 8; i++)
        {
            if (pageNum == i)
            {
                bool isLockChapter = true;
                // Scans the page's five levels from last to first and selects the first that is
                // not unfinished; if all five are unfinished the chapter shows locked. E.g. simple
                // page 1 checks indices 9 down to 5, and if index 7 is the first hit, level 8 is
                // selected.
                for (int j = 4 + i * 5 + m_difficultyNum; j >= i * 5 + m_difficultyNum; j--)
                {
                    if (m_levelstatus[j] != (int)LevelData.LevelStatus.UnfinishLevel)
                    {
                        RefreshLevelStatus(j + 1);
                        isLockChapter = false;
                        break;
                    }
                }
                isLockChapterEffect(pageNum + 1, isLockChapter);
                break;
            }
        }
    }

 

    private void isLockChapterEffect(int chapterIndex, bool isLock)
    {
        // Lock and unlock panels are shown one at a time; the selection marker follows this only
        // when chapterIndex is the page currently shown.
        m_lockInfo.SetActive(isLock);
        m_lockButton.SetActive(isLock);
        m_unLockInfo.SetActive(!isLock);

        if (chapterIndex == m_directButton.getCurrentPage() + 1)
        {
            transform.Find("ef_amin_node").gameObject.SetActive(!isLock);
        }

        if (isLock)
        {
            // Locked chapters show title and unlock text from level_title, with the hard set using
            // ids 9 to 16 for chapters 1 to 8; the d% marker becomes a line break.
            if (m_difficultyNum == 0)
            {
                vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex);
                m_infoText.text = level_title.Instance().getById(chapterIndex + "", "level_name");
                m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById(chapterIndex + "", "level_unlock").Replace("d%", "\n");
            }
            else
            {
                vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex + 8);
                m_infoText.text = level_title.Instance().getById((chapterIndex + 8) + "", "level_name");
                m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById((chapterIndex + 8) + "", "level_unlock").Replace("d%", "\n");
            }
        }
    }

    //返回当前最新的关卡数，并通过PageView生成相应的章节页数
    public int ReturnCurrentLevelPage()
    {
        // Picks the page to open: after a battle, the page of GlobalData.levelNum; otherwise the
        // page of the latest level not unfinished, searched backward.
        int levelCount;
        if (GlobalData.m_isSimple)
        {
            levelCount = m_maxlevelCount / 2 - 1;
        }
        else
        {
            levelCount = m_maxlevelCount - 1;
        }

        if (GlobalData.m_isfinishLevel == true)
        {
            // A level past the simple half switches to the hard set and its indicator images, and
            // the page drops by 8 chapters; e.g. level 46 gives (46 - 1) / 5 - 8 = 1.
            if (((int)GlobalData.levelNum - 1) > (m_maxlevelCount / 2 - 1))
            {
                m_difficultyNum = m_maxlevelCount / 2;
                transform.parent.parent.parent.Find("difficultyManager/ImageSimple").gameObject.SetActive(false);
                transform.parent.parent.parent.Find("difficultyManager/ImageDifficult").gameObject.SetActive(true);
                return ((int)GlobalData.levelNum - 1) / 5 - 8;
            }
            else
            {
                return ((int)GlobalData.levelNum - 1) / 5;
            }
        }
        else
        {
            // On the simple side the search stops at the simple half; on the hard side it covers
            // both halves, e.g. index 52 gives 52 / 5 - 8 = 2.
            for (int i = levelCount; i >= 0; i--)
            {
                if (m_levelstatus[i] != (int)LevelData.LevelStatus.UnfinishLevel)
                {
                    if (i > (m_maxlevelCount / 2 - 1))
                    {
                        m_difficultyNum = m_maxlevelCount / 2;
                        transform.parent.parent.parent.Find("difficultyManager/ImageSimple").gameObject.SetActive(false);
                        transform.parent.parent.parent.Find("difficultyManager/ImageDifficult").gameObject.SetActive(true);
                        return i / 5 - 8;
                    }
                    else
                    {
                        return i / 5;
                    }
                }
            }
            // With no level reached, the first page opens.
            return 0;
        }
    }

    //选择对应关卡后让箭头停留在此关并将关卡状态，关卡等级等数据返回给另一脚本
    public void ChooseLevel(int levelNum)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        // Button numbers 1 to 7 complete guide steps whichever difficulty is shown.
        if(levelNum == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 3);
        }

        if(levelNum == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 15);
        }

        if (levelNum == 3)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 16);
        }

        if (levelNum == 4)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 17);
        }

        if (levelNum == 5)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 18);
        }

        if (levelNum == 6)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 19);
        }

        if (levelNum == 7)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 20);
        }

        m_pressAnimation = transform.Find("ef_amin_node").transform;
        // GameObject.Find locates the button only while it is active.
        Vector3 spriteTranstion = GameObject.Find("level_" + levelNum).transform.localPosition;
        m_pressAnimation.localPosition = spriteTranstion;

        // levelNum is a button number, so the offset is added, e.g. button 3 on the hard side with
        // offset 40 stores 43.
        GlobalData.levelNum = (ObscuredInt)(levelNum + m_difficultyNum);
        RefreshMissionInfo(levelNum + m_difficultyNum);
    }

    //刷新当前关卡状态
    public void RefreshLevelStatus(int levelNum)
    {
        transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        m_pressAnimation = transform.Find("ef_amin_node").transform;
        // levelNum is an overall level; subtracting the offset gives the button name, and the
        // marker moves only if that button is found.
        GameObject tempLevelObject = GameObject.Find("level_" + (levelNum - m_difficultyNum));
        if (tempLevelObject)
        {
            Vector3 spriteTranstion = tempLevelObject.transform.localPosition;
            m_pressAnimation.localPosition = spriteTranstion;
        }
        GlobalData.levelNum = (ObscuredInt)levelNum;
        RefreshMissionInfo(levelNum);
    }

    private void RefreshInfoImage(int pageNum)
    {
        // The chapter picture comes from the level row of the page's first level, e.g. page 2
        // reads level 11.
        int imageNum = level.Instance().getIntById((pageNum*5+1).ToString(), "image");
        m_infoImage.sprite = IconManager.Instance.GetSpriteByImgName("chapter/chapter_" + imageNum);
    }

    //通过选择出来的关卡数以及所在哪一页刷新任务信息界面
    private void RefreshMissionInfo(int levelNum)
    {
        m_infoBoardManager.RefreshInfo(levelNum);
    }


    //出战跳转
    public void gotoLevel(int level)
    {
        // level is an overall number: difficulty and page are set from it, then a hard level
        // becomes its button number before ChooseLevel adds the offset back.
        SetDifficulty(GlobalData.isLevelSimple(level));
        m_directButton.setPageStatus(GlobalData.getLevelPage(level),level);
        if (!GlobalData.isLevelSimple(level))
        {
            level -= (int)SaveManager.Instance.m_maxLevelCount / 2;
        }
        ChooseLevel(level);
    }

}
