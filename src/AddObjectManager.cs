/*
 * Applies rewards described by ObjectInfo to the player, routing each entry by its type to the
 * diamond, gold, item, energy or weapon manager. The single static instance registers, in its
 * constructor, a handler for the CAN_GET_ENERGY global event. That handler grants energy only when
 * the reported time falls inside one of four daily windows. It then saves energy and broadcasts a
 * player-data change.
 */
using System.Collections.Generic;
using System;
using static GameDefine;


public class AddObjectManager
{
    /// <summary>
    /// Built by a static initializer, so the constructor's event registration runs when the class
    /// is first used; each further instance would register its own handler.
    /// </summary>
    private static AddObjectManager m_instance = new AddObjectManager();
    public static AddObjectManager Instance
    {
        get { return AddObjectManager.m_instance; }
    }
    
    
    
    public AddObjectManager()
    {
        vp_GlobalEvent<bool, DateTime, object>.Register(EventName.CAN_GET_ENERGY, OnCheckTime);
    }

    /// <summary>
    /// arg1 gates everything and arg3 must be an ObjectInfo whose objectNum is the energy amount.
    /// DateTime.Parse with only a time gives that time on today's date, so a timestamp at 12:30
    /// today lands in the second window, while one from another day matches none.
    /// </summary>
    private void OnCheckTime(bool arg1, DateTime arg2, object arg3)
    {        
        if (arg1)
        {
            ObjectInfo info = (ObjectInfo)arg3;
            if (arg2 >= DateTime.Parse("07:55") && arg2 <= DateTime.Parse("10:55"))
            {
                EnergyMgr.Instance.AddEnergy((Int32)info.objectNum);
            }
            else if (arg2 >= DateTime.Parse("11:55") && arg2 <= DateTime.Parse("14:55"))
            {
                EnergyMgr.Instance.AddEnergy((Int32)info.objectNum);
            }
            else if (arg2 >= DateTime.Parse("17:55") && arg2 <= DateTime.Parse("19:55"))
            {
                EnergyMgr.Instance.AddEnergy((Int32)info.objectNum);
            }
            else if (arg2 >= DateTime.Parse("20:55") && arg2 <= DateTime.Parse("22:55"))
            {
                EnergyMgr.Instance.AddEnergy((Int32)info.objectNum);
            }

            // Runs whenever arg1 is true, even when no window matched and no energy was added.
            EnergyMgr.Instance.SaveEnergyTask();
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }        

    public void AddObjectByObjectInfo(ObjectInfo info)
    {
        // Object types not covered by the switch are ignored.
        switch (info.objectType)
        {
            case EN_ObjectType.ObjectDiamond:
                PlayerDataManager.GetInstance().DiamondsChange(info.objectNum);
                break;
            case EN_ObjectType.ObjectGold:
                PlayerDataManager.GetInstance().MoneyChange(info.objectNum);
                break;
            case EN_ObjectType.ObjectItem:
                ItemManager.instance.AddItem(info.objectId, (Int32)info.objectNum);
                break;
            case EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy((Int32)info.objectNum);
                // Energy is the only reward type saved right here.
                EnergyMgr.Instance.SaveEnergyTask();
                break;
            case EN_ObjectType.ObjectWeapen:
                if (info.objectId == 1201)
                {
                    GuideManager.Instance().SetGuideModeStatus((int)GameDefine.EN_GuideType.Guide_pre_enterBattle);
                }
                WeaponDataManager.instance.weaponUnLock(info.objectId);
                break;
        }
    }

    public void AddObjectByObjectInfoList(List<ObjectInfo> infoArr)
    {
        // Grants entries in list order; a null list throws when enumerated.
        foreach (ObjectInfo info in infoArr)
        {
            AddObjectByObjectInfo(info);
        }
    }

}
