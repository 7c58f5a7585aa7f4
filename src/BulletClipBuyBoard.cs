/*
 * Drives a pop-up that sells the special bullet item carried by the player's current weapon data.
 * Start binds its text and image widgets by scene-wide name and fetches player data through a
 * global event. It then fills the description, count, price and sprite from that item and restores
 * the check-box state from PlayerDataManager. A buy click compares gold with the item price. Short
 * of gold, it opens a gold pop-up; otherwise it sends BUYSPECIALBULLET and deducts the cached
 * price. Both paths close the pop-up through its parent object.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;

/// <summary>
/// 瀛ュ脊璐拱绐楀彛
/// </summary>
public class BulletClipBuyBoard : MonoBehaviour
{
    private Text m_tBulletInfo;
    private Text m_tBulletNum;
    private Text m_tBulletPrice;
    private Image m_iCheckImage;
    private Image m_bulletImage;
    bool m_IsCheckClick;
    private Color m_Show = new Color(1, 1, 1, 1);
    private Color m_Hide = new Color(1, 1, 1, 0);
    float m_price;
    PlayerData m_PlayerData;
    private void Awake()
    {

    }

    private void OnDestroy()
    {

    }

    void Start()
    {
        // GameObject.Find searches the whole scene by name. If another active object has the same
        // name, a different widget may be bound. If none exists, Find returns null and reading
        // .transform throws.
        Transform image = GameObject.Find("CheckImage").transform;
        m_iCheckImage = image.GetComponent<Image>();

        Transform tInfo = GameObject.Find("buySuccessText").transform;
        m_tBulletInfo = tInfo.GetComponent<Text>();

        Transform tNum = GameObject.Find("bulletNumText").transform;
        m_tBulletNum = tNum.GetComponent<Text>();

        Transform tPrice = GameObject.Find("priceText").transform;
        m_tBulletPrice = tPrice.GetComponent<Text>();

       Transform bullet = GameObject.Find("bulletImage").transform;
        m_bulletImage = bullet.GetComponent<Image>();

        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        BuySpecialBullet(m_PlayerData.WeaponData.BulletItem);

        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;
        UpDateUI();
    }

    void BuySpecialBullet(SpecialBulletItem _bulletItem)
    {

        m_tBulletInfo.text = _bulletItem.item_word.ToString();
        m_tBulletNum.text = _bulletItem.item_number.ToString();
        m_tBulletPrice.text = _bulletItem.item_price.ToString();
        m_bulletImage.sprite = IconManager.Instance.GetSpriteByImgName(_bulletItem.items_pic);
        // Cached so BuyBulletClipClick deducts the price that was displayed. The affordability
        // check there rereads the price from the player data instead.
        m_price = _bulletItem.item_price;
    }

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    /// <summary>
    /// 璐拱瀛ュ脊
    /// </summary>
    public void BuyBulletClipClick()
    {
        if (PlayerDataManager.GetInstance().GoldMoney < m_PlayerData.WeaponData.BulletItem.item_price)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
            RemoveSelf();
            return;
        }

        vp_GlobalEvent.Send(EventName.BUYSPECIALBULLET);
        // The price is truncated toward zero after negation, so a price of 12.7 charges 12 gold.
        PlayerDataManager.GetInstance().MoneyChange((int)-m_price);
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void OnClick()
    {
        BuyBulletClipClick();
    }

    public void OnCheckClick()
    {
        m_IsCheckClick = !m_IsCheckClick;
        // Written back at once so the next instance of this pop-up picks up the same state in
        // Start.
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;
        if (!m_iCheckImage)
        {
            return;
        }
        UpDateUI();
    }

    void UpDateUI()
    {
        // The flag and the check mark are inverse: true makes the image fully transparent, false
        // makes it opaque.
        if (m_IsCheckClick)
        {
            m_iCheckImage.color = m_Hide;
        }
        else
        {
            m_iCheckImage.color = m_Show;
        }
    }
}
