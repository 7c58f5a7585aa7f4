/*
 * Shows one power-stage reward row: a target-score line, one AwardItem clone per reward, and a
 * claim button or status text. UpdateUI reads the stage at its index from RankManager, builds the
 * clones and sets the state view. The claim button opens the parent RankUI's award display and
 * reports that stage's point to RankManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 完成big奖励动态item
/// </summary>
public class PowerStageItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_describeText;
    private HorizontalLayoutGroup m_grid;
    private AwardItem m_item;
    private Button m_getAwardButton;
    private GameObject m_uncompleteText;
    private GameObject m_completeText;

    private int m_index;

    private GameDefine.ObjectInfo[] m_awards;

    public RankUI m_parentUI;
    // Use this for initialization
    void Awake()
    {
        m_trans = transform;
        m_describeText = m_trans.Find("Describe").GetComponent<Text>();
        m_grid = m_trans.Find("grid").GetComponent<HorizontalLayoutGroup>();
        m_item = m_trans.Find("grid/awardItem").GetComponent<AwardItem>();
        // The child awardItem is only a template. It stays hidden, and UpdateUI shows clones of
        // it.
        m_item.gameObject.SetActive(false);
        m_getAwardButton = m_trans.Find("getAwardButton").GetComponent<Button>();
        m_uncompleteText = m_trans.Find("uncompleteText").gameObject;
        m_completeText = m_trans.Find("completeText").gameObject;

    }

    void OnEnable()
    {
        // OnDisable removes every listener, so each enable adds exactly one click handler.
        m_getAwardButton.onClick.AddListener(OnGetAward);
    }

    void OnGetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_parentUI.ShowPowerAward(m_awards);
        // The stage is identified to RankManager by its point value, read through the index set in
        // UpdateUI.
        RankManager.Instance.GetPowerStage(RankManager.Instance.PowerStages[m_index].m_point);
    }

    void OnDisable()
    {
        m_getAwardButton.onClick.RemoveAllListeners();
    }


    public void UpdateUI(GameDefine.ObjectInfo[] awards, int index)
    {

        m_index = index;
        m_awards = awards;
        m_describeText.text = $"挑战得分到 {RankManager.Instance.PowerStages[m_index].m_point}";
        for (int i = 0; i < awards.Length; i++)
        {
            GameObject tempgo = GameObject.Instantiate(m_item.gameObject);
            // The clone starts inactive like the template. Activating it runs AwardItem.Awake,
            // which caches its children before UpdateUI uses them. Local position, rotation and
            // scale are reset after SetParent because the parent's transform would otherwise
            // change them.
            tempgo.SetActive(true);
            tempgo.transform.SetParent(m_grid.transform);
            tempgo.transform.localPosition = Vector3.zero;
            tempgo.transform.localEulerAngles = Vector3.zero;
            tempgo.transform.localScale = Vector3.one;


            tempgo.GetComponent<AwardItem>().UpdateUI(awards[i]);
        }

        UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[m_index].m_state);

    }

    public void UpdateState(EN_AWARDSTATE state)
    {
        // Each of the three states shows one element: button for completed, uncomplete text, or
        // complete text after the award is taken. Any other value hides all three.
        m_getAwardButton.gameObject.SetActive(state == EN_AWARDSTATE.e_Complete);
        m_uncompleteText.SetActive(state == EN_AWARDSTATE.e_UnComplete);
        m_completeText.SetActive(state == EN_AWARDSTATE.e_GetAward);
    }
}
