/*
 * Fills one day cell of the monthly sign-in grid with the configured item's board, icon and count,
 * and keeps its done overlay only for days already signed this month.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using static GameDefine;

public class AttendanceItem : MonoBehaviour
{
    private int m_itemNo;

    public void CreateItemStatus(int itemID, int itemType, int itemCount, int isVipLevel)
    {
        GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((EN_ObjectType)itemType, itemID);
        transform.Find("itemImage").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfItemByItemId(itemID);
        //字符截取
        string _letter = transform.name.Substring(transform.name.LastIndexOf("_") + 1);
        m_itemNo = int.Parse(_letter);
        transform.Find("underBoard/Text").GetComponent<Text>().text = itemCount.ToString();

        if (isVipLevel == -1)
        {
            transform.Find("vipDouble").gameObject.SetActive(false);
        }

        // The day number comes from the name suffix, so attItem_5 gives 5. With 3 days signed,
        // cells 1 to 3 keep the overlay and later cells hide it.
        int isGeted = PlayerPrefs.GetInt("attendanceMonthDays");
        if (m_itemNo > isGeted)
        {
            transform.Find("finishPanel").gameObject.SetActive(false);
        }
    }

    public void finishStatus()
    {
        transform.Find("finishPanel").gameObject.SetActive(true);
    }
}
