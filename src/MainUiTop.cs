/*
 * Shows the player's resources in the top bar (energy, gold, diamonds, level and experience bar),
 * refreshed at Start and on each PLAYERDATACHANGE. Update ticks the energy-recovery countdown and
 * slider only while recovery is running. BuyBut routes the top-bar buy buttons to purchase popups.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainUiTop : MonoBehaviour
{
    void OnDestroy()
    {
        // Pairs with the registration at the end of Start.
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UpdateUi);
    }

    Text m_textVit;

    Text m_textGold;

    Text m_textDiamond;

    Text m_textLvl;
    Image m_barExp;
    Text m_energyTimeText = null;
    Image m_energyTimeSlider = null;
    protected AudioSource m_Audio;

    void Start()
    {
        m_textVit = transform.Find("PanelTop/Energy/TextVit").GetComponent<Text>();

        m_textGold = GameObject.Find("TextGold").GetComponent<Text>();

        m_textDiamond = GameObject.Find("TextDiamond").GetComponent<Text>();

        m_textLvl = GameObject.Find("TextLvl").GetComponent<Text>();

        m_barExp = GameObject.Find("ImagePlayerExp").GetComponent<Image>();
        m_energyTimeText = transform.Find("PanelTop/Energy/timeText").GetComponent<Text>();
        m_energyTimeSlider = transform.Find("PanelTop/Energy/timeSlider/Foreground").GetComponent<Image>();
        m_Audio = transform.gameObject.GetComponent<AudioSource>();

        UpdateUi();
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UpdateUi);
    }

    void UpdateUi()
    {
        // The countdown text is visible only while energy is still recovering, and its active
        // state also gates the per-frame update.
        m_energyTimeText.gameObject.SetActive(!EnergyMgr.Instance.IsRecoverOver());
        if (EnergyMgr.Instance.IsRecoverOver())
        {
            m_energyTimeSlider.fillAmount = 1f;
        }
        m_textVit.text = string.Format("{0} / {1}", EnergyMgr.Instance.m_myData.m_curEnergy, EnergyMgr.Instance.m_myData.m_recoverLimit);

        m_textGold.text = PlayerDataManager.GetInstance().GoldMoney.ToString();

        m_textDiamond.text = PlayerDataManager.GetInstance().Diamonds.ToString();

        m_textLvl.text = PlayerDataManager.GetInstance().GetPlayerLevel().ToString();

        // The current experience is cast to int, then divided by the maximum as a float, for
        // example 30 / 120 → 0.25.
        m_barExp.fillAmount = (int)PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP / (float)PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP;
    }

    /// <summary>
    /// A buyId of 0 opens the diamond popup, plus the first-buy popup when CheckFirstBuyDiamond is
    /// true. A buyId of 1 opens the gold popup and 2 the energy buy board; any other id only plays
    /// the sound.
    /// </summary>
    public void BuyBut(int buyId)
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0, false);
        switch (buyId)
        {
            case 0:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
                if(SaveManager.Instance.CheckFirstBuyDiamond())
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
                }
                break;
            case 1:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
                break;
            case 2:
                EnergyMgr.Instance.ShowBuyBoard("体力");
                break;
        }
    }

    void Update()
    {
        if (m_energyTimeText.gameObject.activeSelf)
        {
            // Seconds are padded to two digits; minutes are shown as returned.
            m_energyTimeText.text = string.Format("{0}:{1}", EnergyMgr.Instance.GetMinute(), EnergyMgr.Instance.GetSecond().ToString("00"));
            m_energyTimeSlider.fillAmount = EnergyMgr.Instance.GetPercent();
        }
    }
}
