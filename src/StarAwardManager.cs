/*
 * Shows a chapter's star count and its diamond reward box. When CURCHAPTER fires, SetChapter reads
 * the stars earned in that chapter for the current mode and the saved reward flag, then picks the
 * box sprite and effect. Clicking the box opens the StarAwardPg page and gives it the chapter and
 * a callback that switches the box to its claimed look.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarAwardManager : MonoBehaviour
{
    private Image m_awardImg;
    private Text m_starCount;
    private Transform m_starAwardPg;
    private StarAwardPg m_starpg;
    private Transform m_awardTrans;
    private Transform m_boxEffect;

    public Sprite[] m_sprites;

    int StarCount { get; set; }

    int ChaPter { get; set; }

    void Awake()
    {
        m_awardImg = this.transform.Find("AwardImage").GetComponent<Image>();
        m_starCount = this.transform.Find("StarCount").GetComponent<Text>();
        m_boxEffect = transform.Find("Box/ef_baoxiang_texiao");
        vp_GlobalEvent<int>.Register(EventName.CURCHAPTER, SetChapter);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.CURCHAPTER, SetChapter);
    }

    public void SetChapter(int chapter)
    {
        ChaPter = chapter;
        int modle = (int)GlobalData.CurModeType;
        ModeData m_dataMode = SaveManager.Instance.ModeGroup[modle];
        StarCount = m_dataMode.GetPassLevelStart(ChaPter);

        // Saved flag values used here: 0 to be checked, 1 claimable, 2 claimed.
        int falg = SaveManager.Instance.GetChapterDimandFlag(ChaPter);

        if (!m_awardImg.gameObject.activeSelf)
            m_awardImg.gameObject.SetActive(true);
        if (!m_boxEffect.gameObject.activeSelf)
            m_boxEffect.gameObject.SetActive(true);

        // For flag 0 the flag is recomputed from stars: 15 stores 1 and shows sprite 0; e.g. 12
        // hides the image and stores 0 again.
        if (falg == 0)
        {
            int flag;
            if (StarCount == 15)
            {
                m_awardImg.sprite = m_sprites[0];
                flag = 1;
            }
            else
            {
                m_awardImg.gameObject.SetActive(false);
                flag = 0;
            }
            SaveManager.Instance.SetChapterDimandFlag(ChaPter, flag);
        }
        else if (falg == 1)
        {
            m_awardImg.sprite = m_sprites[0];
            m_awardImg.SetNativeSize();
        }
        else if (falg == 2)
        {
            m_awardImg.sprite = m_sprites[1];
            m_awardImg.SetNativeSize();
            m_boxEffect.gameObject.SetActive(false);
        }
        // Denominator is fixed at 15, matching the full-star check above.
        m_starCount.text = string.Format("{0}/{1}", StarCount, 15);
    }

    public void BoxBtnClick()
    {
        // The page is looked up by name on each click under this object's parent.
        m_starAwardPg = transform.parent.Find("StarAwardPg");
        m_starpg = m_starAwardPg.Find("StarAwardPg").GetComponent<StarAwardPg>();
        m_starAwardPg.gameObject.SetActive(true);
        m_starpg.CurChapter = ChaPter;
        // Assignment replaces any earlier callback, so the page notifies only the latest opener.
        m_starpg.OnGetDiamondCall = OnUpdateUI;
    }

    void OnUpdateUI()
    {
        m_awardImg.sprite = m_sprites[1];
        m_awardImg.SetNativeSize();
        m_boxEffect.gameObject.SetActive(false);
    }
}
