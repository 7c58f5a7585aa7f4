using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜单行: place, name and week score of one entry, and a button that opens the award of
/// that place (claimable only on the player's own row).
/// </summary>
public class RankItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_rankText;
    private Text m_nameText;
    private Text m_scoreText;
    private Button m_awardButton;
    private GameObject m_selfGo;

    private RankData m_data;
    private int m_rank;
    private string m_rankStr;

    public RankUI m_parentUI;

    void Awake()
    {
        m_trans = transform;
        m_rankText = m_trans.Find("rankText").GetComponent<Text>();
        m_nameText = m_trans.Find("nameText").GetComponent<Text>();
        m_scoreText = m_trans.Find("scoreText").GetComponent<Text>();
        m_awardButton = m_trans.Find("awardButton").GetComponent<Button>();
        m_selfGo = m_trans.Find("self").gameObject;
    }

    void OnEnable()
    {
        m_awardButton.onClick.AddListener(OnShowAward);
    }

    void OnDisable()
    {
        m_awardButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// rank is the row's place on the board (1 = top). A player below every rival shows as
    /// unranked.
    /// </summary>
    public void UpdateUI(RankData data, int rank)
    {
        m_data = data;
        m_rank = rank;
        RankManager manager = RankManager.Instance;
        bool isPlayer = data == manager.PlayerRankData;
        m_rankStr = isPlayer && data.m_rank > manager.EnemyRankDatas.Length ? "未上榜" : rank.ToString();
        m_rankText.text = m_rankStr;
        m_nameText.text = data.m_nikeName;
        m_scoreText.text = data.m_weekScore.ToString();
        m_selfGo.SetActive(isPlayer);

        // The player's own award stays reachable until it is taken; a rival row only previews.
        int csvID = manager.GetAwardCsvID(data, rank);
        bool show = csvID > 0 && manager.RankAwards[csvID - 1].m_rewardID >= 0;
        if (show && isPlayer)
            show = manager.RankAwards[csvID - 1].m_state != (int)EN_AWARDSTATE.e_GetAward;
        m_awardButton.gameObject.SetActive(show);
    }

    void OnShowAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        RankManager manager = RankManager.Instance;
        int csvID = manager.GetAwardCsvID(m_data, m_rank);
        if (csvID < 0)
            return;
        ST_RANKAWARD award = manager.RankAwards[csvID - 1];
        EN_AWARDSTATE state = EN_AWARDSTATE.e_UnComplete;
        if (m_data == manager.PlayerRankData)
            state = (EN_AWARDSTATE)award.m_state;
        m_parentUI.ShowPopAward(award.m_rewardID, state, m_data, m_rank, m_rankStr);
    }
}
