/*
 * Handles end-of-battle and pause-menu buttons: restarting the level for its energy cost,
 * returning to the menu scene, and moving tutorial progress forward. The static isPass flag
 * records whether the level counts as passed. Each public handler sets isPass before GuideFinish
 * runs, directly or through ReturnAdventure, and GuideFinish uses it to pick the next guide id.
 * Awake looks up the optional Energy and OnceImage children and registers for NEXT_LEVEL. OnEnable
 * shows the energy cost only when both children exist.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RsetScene : MonoBehaviour
{
    /// <summary>
    /// Static, so the value is shared by every instance of this component.
    /// </summary>
    private static bool isPass = false;
    private Transform m_energyGo = null;
    private Transform m_onceImage = null;
    private Text m_needEnergyText = null;

    void Awake()
    {
        m_energyGo = transform.Find("Energy");
        m_onceImage = transform.Find("OnceImage");

        // The cost text is looked up only when an Energy child exists; OnEnable guards on the same
        // objects.
        if(m_energyGo != null)
        {
            m_needEnergyText = m_energyGo.Find("Text").GetComponent<Text>();
        }

        vp_GlobalEvent.Register(EventName.NEXT_LEVEL, this.nextLevel);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEXT_LEVEL, this.nextLevel);
    }

    public void nextLevel()
    {
        isPass = true;
        GuideFinish();
    }

    void OnEnable()
    {
        if(m_energyGo != null && m_onceImage != null)
        {
            ShowNeedEnergy();
        }
    }

    void ShowNeedEnergy()
    {
        int _needEnergy = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");

        // A level energy of -1 is treated as no cost: the energy panel is hidden and OnceImage is
        // moved to the centre.
        if (_needEnergy == -1)
        {
            m_onceImage.transform.localPosition = Vector3.zero;
            m_energyGo.gameObject.SetActive(false);

            return;
        }

        // For example, a cost of 5 shows as "-5".
        m_needEnergyText.text = String.Format("-{0}", _needEnergy);
    }

    public void ReSetScene()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the ad is shown unless "showads" was
        // stored as 1.
        if (PlayerPrefs.GetInt("showads") != 1)
        {
            UIData._Instance.ShowAd("noshow");
        }

        isPass = false;
        GameStatistics.ResetData();
        int _needEnergy = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");

        // A cost of -1 becomes 0, and infinite mode never costs energy.
        _needEnergy = _needEnergy == -1 ? 0 : _needEnergy;

        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            _needEnergy = 0;
        }

        // The scene reloads only when the energy was spent; otherwise the buy board opens and the
        // player stays.
        if (EnergyMgr.Instance.UseEnergy(_needEnergy))
        {
            Application.LoadLevel("loading");
            PauseGameManager.Instance().ResumeGame();
        }
        else
        {
            EnergyMgr.Instance.ShowBuyBoard("体力不足");
        }

        // Guide progress is updated whether or not the restart went through.
        GuideFinish();
    }

    public void ReturnChoose()
    {
        isPass = false;
        ReturnAdventure();
    }

    public void SucessReturnChoose()
    {
        if (PlayerPrefs.GetInt("showads") != 1)
        {
            UIData._Instance.ShowAd("noshow");
        }

        isPass = true;
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 56);
        ReturnAdventure();
    }

    public void PauseReturnChoose()
    {
        if (PlayerPrefs.GetInt("showads") != 1)
        {
            UIData._Instance.ShowAd("noshow");
        }

        isPass = false;
        AudioMusicManager.isPause = false;
        AudioMusicManager.RecoverAllEffect();
        ReturnAdventure();

        // Infinite mode additionally closes out its run after the return has been started.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            SucessBoardManager2.LevelEnd();
        }
    }

    public void DirectorReturn()
    {
        isPass = false;
        ReturnAdventure();
    }
    /// <summary>
    /// Every menu-return path funnels through here: reset stats, mark the exit from battle, load
    /// the loading scene, resume, clear pooled audio and end the battle.
    /// </summary>
    private void ReturnAdventure()
    {
        GameStatistics.ResetData();
        GlobalData.m_nextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.ClearPool();
        PlayerDataManager.GetInstance().BattleOver();

        GuideFinish();
    }
    /// <summary>
    /// Unlike ReturnAdventure, this does not set the exit flag, clear audio or update the guide.
    /// </summary>
    public void ReturnWeaponIntensify()
    {
        GameStatistics.ResetData();
        GlobalData.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
    }

    private void GuideFinish()
    {
        // Only normal mode on the level the guide is currently tied to advances the guide.
        if (GlobalData.CurModeType == EN_MODETYPE.E_NORMAL && GlobalData.levelNum == GuideManager.Instance().GetCurrentIDByLevel())
        {
            // Grouped guide steps jump to the next level's id regardless of isPass.
            if (GuideManager.Instance().isMoreTogether())
            {
                GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetNextLevelCurrentID());
                GuideManager.Instance().SaveGuide();
                return;
            }

            // A pass moves to the next step in order; any other exit repeats the current one.
            if (isPass)
            {
                GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetNextOrderCurrentID());
            }
            else
            {
                GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetCurrentOrderCurrentID());
            }

            GuideManager.Instance().SaveGuide();
        }
    }
}
