/*
 * Keeps per-round drop tallies in one static instance: a total per EN_DropItemType stored as an
 * ObscuredInt, and a DropItem record per raw item id. ClearItemNum empties both tables together
 * and runs when the instance is built and in each DropItemHandle Awake. The Get methods return 0
 * for anything never added.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
 
public class DropItemDataManger
{
	public static DropItemDataManger Instance
	{
		get
		{
			return m_instance;
		}
	}
 
	public enum EN_DropItemType
	{
		e_null,
		e_diamond=8888,//钻石
		e_equip=2,//装备
		e_kill=5001,//消灭人数
		e_head =5002,//爆头数
		e_luck=1234,//幸运币
	
	}
 
	public class DropItemStru
	{
		public EN_DropItemType type;
		public ObscuredInt num;
	}
 
	Dictionary<EN_DropItemType,DropItemStru> m_dropItemList=new Dictionary<EN_DropItemType, DropItemStru>();
	Dictionary<int,DropItem> m_dropRealItemDic=new Dictionary<int,DropItem>();
 
	static DropItemDataManger m_instance=new DropItemDataManger();
 
	private DropItemDataManger()
	{
		ClearItemNum();
	}
 
	public void ClearItemNum()
	{
		m_dropItemList.Clear();
		m_dropRealItemDic.Clear();
	}
 
	/// <summary>
	/// The first use of a type creates a zero entry, and num is then added to it, so adding 3 and
	/// then 4 for e_kill gives 7.
	/// </summary>
	public void AddDropItemNumByType(EN_DropItemType type,int num )
	{
		DropItemStru diaStru;
		m_dropItemList.TryGetValue(type,out diaStru);
		if (diaStru==null)
		{
			diaStru=new DropItemStru();
			diaStru.type=type;
			diaStru.num=0;
			m_dropItemList.Add(type,diaStru);
		}
		if (type==diaStru.type)
		{
			diaStru.num+=num;
		}
	}
 
	public int GetDropItemNumByType(EN_DropItemType type)
	{
		DropItemStru diaStru;
		m_dropItemList.TryGetValue(type,out diaStru);
		if (diaStru==null)
		{
			return 0;
		}
		return diaStru.num;
	}
 
 
 
	/// <summary>
	/// Works the same way but is keyed by item id, and it sums itemCount in place on the stored
	/// DropItem.
	/// </summary>
	public void AddDropRealItemNumByType(int type,int num )
	{
		DropItem diaStru;
		m_dropRealItemDic.TryGetValue(type,out diaStru);
		if (diaStru==null)
		{
			diaStru=new DropItem();
			diaStru.itemId=type;
			diaStru.itemCount=0;
			m_dropRealItemDic.Add(type,diaStru);
		}
 
		diaStru.itemCount=num+diaStru.itemCount;
 
	}
 
	public int GetDropRealItemNumByType(int type)
	{
		DropItem diaStru;
		m_dropRealItemDic.TryGetValue(type,out diaStru);
		if (diaStru==null)
		{
			return 0;
		}
		return diaStru.itemCount;
	}
 
 
 
	/// <summary>
	/// Returns the live dictionary itself, so a caller sees later additions and the effect of the
	/// next ClearItemNum.
	/// </summary>
	public Dictionary<int,DropItem> GetItems()
	{
		return m_dropRealItemDic;
	}
}
