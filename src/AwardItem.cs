/*
 * Fills one reward slot. Awake finds the board image, icon image and count text among the
 * children. UpdateUI then sets both sprites through IconManager and writes the count.
 */
using UnityEngine;
using UnityEngine.UI;



public class AwardItem : MonoBehaviour
{
    /// <summary>
    /// 快捷方式动态挂的item脚本
    /// </summary>
    private Image m_iconImage;
    private Image m_boardImage;
    private Text m_numtext;
    private Transform m_trans;
    private Text m_name;

    void Awake()
    {
        m_trans = transform;
        m_boardImage = m_trans.Find("board").GetComponent<Image>();
        m_iconImage = m_trans.Find("iconImage").GetComponent<Image>();
        m_numtext = m_trans.Find("numText").GetComponent<Text>();
    }
    public void UpdateUI(GameDefine.ObjectInfo info)
    {
        // Board and count are shown again on every update, so a slot hidden earlier becomes
        // visible; a count of 3 reads "X3".
        m_boardImage.gameObject.SetActive(true);
        m_numtext.gameObject.SetActive(true);

        m_boardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(info.objectType, info.objectId);
        m_iconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(info.objectId);
        m_numtext.text = $"X{info.objectNum}";

    }
}
