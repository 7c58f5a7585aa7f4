/*
 * Start button of a level. Each time it is enabled it shows the energy cost from the level table.
 * When pressed, it spends that energy and loads the "loading" scene in Adventure mode, or opens
 * the energy purchase board if UseEnergy refuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartBattle : MonoBehaviour
{
    private GameObject m_energyGo;
    private GameObject m_needEnergyObject;
    private Text m_needEnergyText;

    void Awake()
    {
        m_energyGo = transform.Find("Energy").gameObject;
        m_needEnergyObject = transform.Find("Energy/Text").gameObject;
        if (m_needEnergyObject)
        {
            m_needEnergyText = m_needEnergyObject.GetComponent<Text>();
        }
    }

    void OnEnable()
    {
        ShowNeedEnergy();
    }

    void ShowNeedEnergy()
    {
        int energyNeed = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");
        // A cost of -1 means none: the label is hidden here, and StartLoading treats it as 0.
        if (energyNeed == -1)
        {
            m_energyGo.SetActive(false);
        }
        else
        {
            m_energyGo.SetActive(true);
            if (m_needEnergyText)
            {
                m_needEnergyText.text = string.Format("-{0}", energyNeed);
            }
        }
    }

    public void StartLoading()
    {
        //emit ad event
        if (PlayerPrefs.GetInt("showads", 0) != 1)
            UIData._Instance.ShowAd("noshow");

        // Status array is indexed by levelNum - 1, so level 1 is element 0; status 2 sets the
        // finished-level flag.
        if (SaveManager.Instance.loadLevelStatus()[GlobalData.levelNum - 1] == 2)
            GlobalData.m_isfinishLevel = true;

        int energyNeed = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");
        if(energyNeed == -1)
        {
            energyNeed = 0;
        }
        // The mode is set and the scene loaded only when UseEnergy returns true.
        if (EnergyMgr.Instance.UseEnergy(energyNeed))
        {
            GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
            Application.LoadLevel("loading");
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 5);
        }
        else
        {
            EnergyMgr.Instance.ShowBuyBoard("体力不足");
        }
    }
}
