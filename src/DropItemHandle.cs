/*
 * Drives one HUD drop counter for the EN_DropItemType set in the inspector. It listens for the
 * DROPITEM global event and classifies each item with GetT. When the class matches its own type,
 * it adds the count to DropItemDataManger, refreshes the text and plays the animation, and it also
 * records items other than diamonds by raw id. Awake resets the shared tallies, so each widget's
 * Awake empties every other widget's counts as well.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
 
public class DropItemHandle : MonoBehaviour
{
	public DropItemDataManger.EN_DropItemType type;
	Transform DropDiamondIcon;//钻石显示
	Text diamondText;
	Transform m_item_icon;//图标显示
	Image m_IconImage;
	Vector3 m_BeginPos;
	void Awake()
	{
		DropItemDataManger.Instance.ClearItemNum();
		DropDiamondIcon=transform.Find("dropDiamondIcon");
		diamondText= transform.Find("dropDiamondNum").gameObject.GetComponent<Text>();
	
		if (type!=DropItemDataManger.EN_DropItemType.e_luck)
		{
			m_item_icon=transform.Find("item_icon");
			m_IconImage=m_item_icon.GetComponent<Image>();
			m_BeginPos=m_item_icon.localPosition;
		}
		vp_GlobalEvent<DropItem>.Register( EventName.DROPITEM, RefreshItem );
	}
 
	void Start()
	{
		int num=DropItemDataManger.Instance.GetDropItemNumByType(type);
		diamondText.text=num.ToString();
	}
 
	void RefreshItem(DropItem item)
	{
		int s = GetT(item);
		// A matching item with a count of zero or less is ignored.
		if (item.itemCount > 0 && s == (int)type)
		{
			if (type!= DropItemDataManger.EN_DropItemType.e_luck)
			{
				m_item_icon.gameObject.SetActive(true);
			}
			
			
			DropItemDataManger.Instance.AddDropItemNumByType(type , item.itemCount);
			RefreshDiamond();
			if (item.itemId!=(int)(DropItemDataManger.EN_DropItemType.e_diamond))
			{
				DropItemDataManger.Instance.AddDropRealItemNumByType(item.itemId,item.itemCount);
			}
		}
	}
 
	/// <summary>
	/// Id 1234 returns at once. Ids 8888, 5001 and 5002 map to themselves unless the "items_type"
	/// lookup gives 2 or 4, and that lookup result maps any other item to 2 (e_equip) too.
	/// Everything else yields 0.
	/// </summary>
	int GetT(DropItem item)
	{
		//点与装备
		if (item.itemId == 1234) {
			return 1234;
		}
		int s = 0;
		if (item.itemId == 8888 || item.itemId == 5001 || item.itemId == 5002)
		{
			s = item.itemId;
		}
		int id = items.Instance().getIntById(item.itemId.ToString(), "items_type");
		if (id == 2 || id == 4)
		{
			s = 2;
		}
		return s;
	}
 
	void RefreshDiamond()
	{
		int num=DropItemDataManger.Instance.GetDropItemNumByType(type);
		diamondText.text=num.ToString();
		if (type!=DropItemDataManger.EN_DropItemType.e_luck)
		{
			PlayDiamondAction();
			return;
		}
		// The luck widget has no item icon, so it only pulses its counter icon up to scale 1 and
		// back to 0.6.
		DOTween.Sequence().Append(DropDiamondIcon.DOScale(1f, 0.2f)).Append(DropDiamondIcon.DOScale(0.6f, 0.2f));//动画
	}
 
	void PlayDiamondAction()
	{
		m_IconImage.DOFade(1,0.05f);
		m_item_icon.localPosition=m_BeginPos;
		// Restores the icon to full alpha at its start position. It then grows the icon, moves it
		// to the anchor origin, fades it out and bounces the counter icon.
		DOTween.Sequence().Append(m_item_icon.DOScale(0.8f, 0.5f)).Append(((RectTransform)m_item_icon).DOAnchorPos(Vector2.zero, 0.2f)).Append(m_IconImage.DOFade(0, 0.1f)).Append(DropDiamondIcon.DOScale(1.5f, 0.2f)).Append(DropDiamondIcon.DOScale(1f, 0.2f));
	}
 
	void OnDestroy()
	{
		vp_GlobalEvent<DropItem>.Unregister( EventName.DROPITEM, RefreshItem );
	}
}
