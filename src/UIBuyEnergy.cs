/*
 * Shows the energy purchase confirmation dialog. Awake shows an ad unless the "showads"
 * PlayerPrefs flag is 1, and looks up the child texts and buttons by name. SetInfo fills the texts
 * and hooks up the buttons. Buy asks EnergyMgr to buy: on success it broadcasts PLAYERDATACHANGE,
 * and on failure it opens the diamond gift popup for the required amount. Both paths close the
 * dialog by destroying its parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuyEnergy : MonoBehaviour {
    private Text m_titleText;
    private Text m_littleTitleText;
    private Text m_needDiamondText;
    private Text m_buyCountText;
    private Text m_tipText;

	private Button m_buyButton;
    private Button m_cancelButton;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("showads", 0) != 1)
        {
            UIData._Instance.ShowAd("show");
        }
        // Each named child must exist, or Find returns null and GetComponent throws.
        m_titleText = transform.Find("TitleText").GetComponent<Text>();
        m_littleTitleText = transform.Find("LittleTitleText").GetComponent<Text>();
        m_needDiamondText = transform.Find("NeedDiamondText").GetComponent<Text>();
        m_buyCountText = transform.Find("BuyCountText").GetComponent<Text>();
        m_tipText = transform.Find("TipText").GetComponent<Text>();
        m_buyButton = transform.Find("BuyButton").GetComponent<Button>();
        m_cancelButton = transform.Find("CancelButton").GetComponent<Button>();
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="needDiamond">需要钻石</param>
    /// <param name="recoverTime">恢复时间</param>
    /// <param name="buyCount">购买次数</param>
    public void SetInfo(string title, int addEnergy, int needDiamond, int buyCount, int recoverTime)
    {
        m_titleText.text = title;
        m_littleTitleText.text = string.Format("是否确认购买 <color=#28ff00>{0}</color> 体力, 需要花费", addEnergy);
        // Buy parses this text back with int.Parse, so it must stay a plain integer.
        m_needDiamondText.text = needDiamond.ToString();
        m_buyCountText.text = string.Format("({0} 今天购买的次数)", buyCount);
        m_tipText.text = string.Format("提示：该操作将每{0}分钟恢复1点", recoverTime);
        // Listeners are attached here, not in Awake, so the buttons do nothing until SetInfo has
        // been called.
        m_buyButton.onClick.AddListener(Buy);
        m_cancelButton.onClick.AddListener(Cancel);
    }

    /// <summary>
    /// 购买
    /// </summary>
    private void Buy()
    {
        if (EnergyMgr.Instance.BuyEnergy())
        {
            //数据变化处理
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            Cancel();
        }
		else
		{
			// Destroy takes effect at the end of the frame, so m_needDiamondText can still be read
			// right after Cancel.
			Cancel();
			PopUiManager.GetInstance().ShowDiamondGift (       //弹出钻石礼包界面
				int.Parse(m_needDiamondText.text));  
		}
    }

    /// <summary>
    /// 取消
    /// </summary>
    private void Cancel()
    {
        UIData._Instance.hideAdBN();
        AudioMusicManager.PlayEffectByID("UI_button");
        // The dialog root is the parent, so destroying it removes this component as well.
        GameObject.Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// 销毁时
    /// </summary>
    void OnDestory()
    {
        m_buyButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();
    }
}
