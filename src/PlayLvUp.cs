/*
 * Fills a level-up popup with the hero's stats before and after levelling and plays a particle
 * effect. Awake finds the text fields by child path and instantiates the serialized effect prefab
 * under this object. Start reads the previous level kept by PopUiManager, stores the current level
 * back there, and looks up HeroData for both levels. RemoveSelf starts guide 53 and asks
 * PopUiManager to remove the popup's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLvUp : MonoBehaviour {

    private Text m_bmAftLv;
    private Text m_bmBefLv;

    private Text m_hpBef;
    private Text m_hpAft;
    private Text m_defenseBef;
    private Text m_defenseAft;
    private Text m_moveBef;
    private Text m_moveAft;
    private Text m_EnergyBef;
    private Text m_EnergyAft;
    
    private GameObject m_lvupEffect;

    [SerializeField]
    private GameObject m_effect;



	void Awake ()
    {
         m_bmAftLv = transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>();
         m_bmBefLv = transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>();

         m_hpBef = transform.Find("lvUpBg/lvUpInfoBg/hpbeforfText").GetComponent<Text>();
         m_hpAft = transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>();
         m_defenseBef = transform.Find("lvUpBg/lvUpInfoBg/defensebeforfText").GetComponent<Text>();
         m_defenseAft = transform.Find("lvUpBg/lvUpInfoBg/defenseafterText").GetComponent<Text>();
         m_moveBef = transform.Find("lvUpBg/lvUpInfoBg/movebeforfText").GetComponent<Text>();
         m_moveAft = transform.Find("lvUpBg/lvUpInfoBg/moveafterText").GetComponent<Text>();
         m_EnergyBef = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energybeforfText").GetComponent<Text>();
         m_EnergyAft = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energyafterText").GetComponent<Text>();

        
        // m_effect must be assigned in the inspector. SetParent with worldPositionStays false
        // keeps (17, -323, 0) as the local offset from this transform.
        m_lvupEffect = Instantiate(m_effect);
        m_lvupEffect.transform.position = new Vector3(17.0f, -323, 0);
        m_lvupEffect.transform.SetParent(transform, false);
    }
	

    void Start()
    {
        AudioMusicManager.PlayEffectByID("UI_levelup_hero");
        
        int m_playerLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        int exeLv = PopUiManager.GetInstance().m_exeLv;
        // Stores the current level for the next popup's "before" value; e.g. stored 4, now 5,
        // shows 4 and 5 and stores 5.
        PopUiManager.GetInstance().m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;

        m_bmBefLv.text = exeLv.ToString();
        m_bmAftLv.text = m_playerLv.ToString();

        HeroData nextHeroData = PlayerDataManager.GetInstance().GetHeroDataByLevel(m_playerLv);
        m_hpAft.text = ((int)nextHeroData.hero_total_HP).ToString();
        m_defenseAft.text = ((int)nextHeroData.hero_total_def).ToString();
        m_moveAft.text = ((float)nextHeroData.hero_total_speed).ToString();
        // Energy is the level's max energy plus EnergyMgr's base recover limit, e.g. 20 + 100
        // shows 120. The new level's max is then passed to UpdateEnergyLimitUp.
        m_EnergyAft.text = ((float)nextHeroData.hero_Energy_max +(int)EnergyMgr.Instance.m_myData.m_recoverLimitBase).ToString();
        EnergyMgr.Instance.UpdateEnergyLimitUp((int)nextHeroData.hero_Energy_max);

        HeroData curHeroData = PlayerDataManager.GetInstance().GetHeroDataByLevel(exeLv);
        m_hpBef.text = ((int)curHeroData.hero_total_HP).ToString();
        m_defenseBef.text = ((int)curHeroData.hero_total_def).ToString();
        m_moveBef.text = ((float)curHeroData.hero_total_speed).ToString();
        m_EnergyBef.text = ((float)curHeroData.hero_Energy_max + (int)EnergyMgr.Instance.m_myData.m_recoverLimitBase).ToString();


        m_lvupEffect.GetComponent<ParticleSystem>().Play();

    }

	void Update ()
    {
	}

    public void RemoveSelf()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START", 53);
        // Removes the parent object, so this component must sit directly under the popup root.
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }
}
