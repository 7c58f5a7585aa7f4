/*
 * Reward page for a chapter's star diamonds. Setting CurChapter reads the diamond count from the
 * level_title table and shows one of three button states from the saved flag. GetDiamond grants
 * the diamonds, saves the claimed flag, shows an effect and calls back to StarAwardManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarAwardPg : MonoBehaviour
{
    public delegate void OnGetDiamond();
    public OnGetDiamond OnGetDiamondCall;

    private int m_curChapter;
    /// <summary>
    /// The setter refreshes count and buttons at once, so Awake must run first; StarAwardManager
    /// activates the page before setting it.
    /// </summary>
    public int CurChapter
    {
        get { return m_curChapter; }
        set
        {
            m_curChapter = value;
            ShowDiamondCount();
        }
    }

    public int CurDiamand { get; set; }
    private Text m_diamand;
    /// <summary>
    /// Indexed by saved flag: 0 not achieved, 1 claimable, 2 already received.
    /// </summary>
    private Transform[] m_starBtns = new Transform[3];
    private int m_flag;

    private void Awake()
    {
        m_starBtns[0] = transform.Find("BtnStatus/NotAchieveBtn");
        m_starBtns[1] = transform.Find("BtnStatus/BeReceive");
        m_starBtns[2] = transform.Find("BtnStatus/AlReadyReceive");
        m_diamand = transform.Find("Diamond/count").GetComponent<Text>();
    }

    void ShowDiamondCount()
    {
        //get count diamond from cfg
        CurDiamand = level_title.Instance().getIntById(CurChapter.ToString(), "reward_number1");
        m_diamand.text = string.Format("{0}{1}", "X", CurDiamand);
        ShowBtns();
    }

    private void ShowBtns()
    {
        int flag = SaveManager.Instance.GetChapterDimandFlag(CurChapter);
        // Flag 1 arms m_flag to 2, the value GetDiamond saves when claiming.
        if (flag == 1)
            m_flag = 2;
        for (int i = 0; i < 3; i++)
        {
            if (i == flag)
                m_starBtns[i].gameObject.SetActive(true);
            else
                m_starBtns[i].gameObject.SetActive(false);
        }
    }

    public void GetDiamond()
    {
        // Claiming only proceeds after ShowBtns has seen flag 1.
        if (m_flag == 2)
        {
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo
            {
                objectType = GameDefine.EN_ObjectType.ObjectDiamond,
                objectId = CurChapter,
                objectNum = CurDiamand
            };

            AddObjectManager.Instance.AddObjectByObjectInfo(info);

            SaveManager.Instance.SetChapterDimandFlag(CurChapter, m_flag);

            GameObject eff = GameObject.Instantiate(Resources.Load<GameObject>("effect/uief_goumaichenggong")) as GameObject;
            eff.name = "eff";
            eff.transform.SetParent(this.transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localRotation = Quaternion.identity;
            eff.transform.localScale = Vector3.one;
            ShowRewardBtn(2);
            // Must be set before claiming; StarAwardManager assigns it when opening the page.
            OnGetDiamondCall();
            // Hands eff to DestroyEff through the timer, so the effect is removed later.
            TimerUtil.In(1, DestroyEff, eff);
        }
    }

    private void ShowRewardBtn(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == index)
                m_starBtns[i].gameObject.SetActive(true);
            else
                m_starBtns[i].gameObject.SetActive(false);
        }
    }

    public void ClosePage()
    {
        transform.parent.gameObject.SetActive(false);
    }

    void DestroyEff(object obj)
    {
        Object.Destroy((GameObject)obj);
    }
}
