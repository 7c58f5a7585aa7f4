/*
 * Central purchase logic for shop goods identified by EN_KindType. GetKindsById rebuilds a
 * KindsInfo from the goods table on every call, using the enum's integer value as the row key. The
 * ownership, cap, balance and grant methods all read goods through it. GoodBuy picks a path by
 * currency: diamond and gold goods pass MoneyCheck, then ShopBuy grants the contents through
 * AddObject before SubMoney charges. RMB goods go to SdkManager. AddObject also settles the
 * purchases queued by ReturnSuccessBuy, through BuyReturn, and consumes and resets the OnceUpgrade
 * flag.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using System;
using com.tinylabproductions.TLPLib.Android;
using static GameDefine;
using UnityEngine;

public class BuyManager
{
    /// <summary>
    /// Read by AddObject for e_OnceMaxLevel: 1 upgrades the current weapon part to max, 2 upgrades
    /// equipment. AddObject sets it back to 0 after each grant that gets past the e_Null check.
    /// </summary>
    public static int OnceUpgrade = 0;  //涓€閿崌绾ц溅椤惰澶囨椂锛岀埗绫讳笂PopUiManager涓覆璧嬪€肩殑鏍囧織锛?琛ㄧず鏃犳床缍扮墿鍝侊紝1琛ㄧず姝﹀櫒锛?琛ㄧず瑁呭
    private static BuyManager m_buyManager = null;

    /// <summary>
    /// Lazily created singleton with no locking; the first call builds the instance.
    /// </summary>
    public static BuyManager GetInstance()
    {
        if (m_buyManager == null)
        {
            m_buyManager = new BuyManager();
        }
        return m_buyManager;
    }
    //瀹氫箟璐墿鍟嗗搧绫诲瀷
    public enum EN_KindType
    {
        e_Null = 0,  //绌虹ぜ鍖?        
        e_SmallGold = 1, //灏忛噾甯?
        e_BigGOld = 2, //澶ч噾甯?
        e_VeryBigGold = 3, //瓒呭ぇ閲戝竵
        e_SmallDiamond = 4,//灏忛挭鐭?
        e_BigDiamond = 5,//澶ч挭鐭?
        e_VeryBigDiamond = 6,//瓒呭ぇ閽荤煶

        e_AWP = 7,  //寮硅嵂鍖?
        e_M4A1 = 8,  //鎵€鏈夊城涓ㄧ殑瀹氫箟娓呮  鐙欏嚮姝?
        e_YellowAK46 = 9, //builder
        e_FRF2 =10,//绐佸嚮姝?
        e_YellowM82A1 = 11,//鐙欏嚮姝?

        e_NewBiePre = 12, //鏂版墜绀煎寘
        e_BestPre = 13, //鏈€寮虹ぜ鍖?
        e_VIPPre = 14, //jvip绀煎寘
        e_ItemPre = 15, //閬撳叿绀煎寘
        e_JJPre = 16,   //杩涢樁绀煎寘
        e_TJPre = 17, //杩涢樁绀煎寘
        e_ReBornPre = 18,  //澶嶆椿绀煎寘
        e_AntitankPre = 19,//鍙嶅潧鍏嬬ぜ鍖?
        e_rocketPre = 20, //鐏澃绀煎寘

        e_MG4 = 21,  // 甯勬灐MG4
        e_MG3 = 22,  //  甯勬灐MG3
        e_XingHang95 = 23,  //鍖楀ぉXingHang95
        e_BigBigGold = 24,     //瓒呰秴閲戝竵
        e_BigBigDiamond = 25,  //瓒呰秴閽荤煶
        e_AntitankeProfesser = 26, //鍙嶅潧鍏?
        e_RocketProfesser = 27, //绮剧伀绠?

        e_XunZhang = 28, //閲戠墝鍕嬬珷
        e_ZhiZunXunZhang = 29, //鑷皧鍕嬬珷

        e_OnceMaxLevel = 30, //涓€閿гく眉鍨㈠崌绾э紙婊¢噾甯侊級

        e_KAC = 31,

        e_CheapGift = 32,//鐜╁后绀煎寘锛坮ambo锛?
        e_CheapReborn = 33,//寤変环澶嶆椿绀煎寘(ramb)

        e_CureBag=34,//绀煎寘(ramb)

        e_SCAR =35,//SCAR鍗曠兢绐佸嚮姝?
        e_DRAGON= 36,//濂楃兢鑵惧畱姝?
        e_SVD= 37,//鍗曠兢鐙欏嚮姝?
        e_QBU = 38,//鍗曠兢鐙欏嚮姝?
        e_JTL = 39,//鍗曠兢杞ｅ矖姝?

        e_RPK=40,

        e_SmallXunZhang=41,  //灏忛噾鍕嬬珷

        e_FAL = 42,//绐佸嚮姝?

        /// <summary>
        /// These members have no explicit values, so e_ELITE is 43, e_WEAPONALLMAX 44 and
        /// e_EQUIPALLMAX 45, which fits e_Max = 46. Inserting a member above them would shift these
        /// values and the goods-table rows they key.
        /// </summary>
        e_ELITE,     //绮鹃攼椤堕厤

        e_WEAPONALLMAX,    //姝﹀櫒鍏ㄦ弧绾?       
        e_EQUIPALLMAX,     //瑁呭鍏ㄦ弧绾?

        e_Max = 46,   //__鏈€澶?

        e_szBUFF = 60, //4瀹氭椂BUFF
        e_szCure = 61, //3鍔ㄦ€佺洰鏍囨仮澶嶉亾鍏?
        e_szRPG = 62, //鍙嶅潧鍏?10鍙戝揩閫熷崌绾?
        e_szGrenda = 63, //榛戠焊寮?10鍙戝揩閫熷崌绾?
        e_EQUIPPART=64,//瑁呭鍞竴鎴愰暱閾剧墖
        e_WEAPONPARTUP=65,//姝﹀櫒椋炶溅鍙戝姩闊抽浜戠墖
        e_Skill1=66,// 浜戠墖閽荤煶璐拱 ID0
    }

    /// <summary>
    /// Snapshot of one goods row. goodPrice uses an anti-cheat obscured float, which converts
    /// implicitly to float where it is read.
    /// </summary>
    public struct KindsInfo
    {
        public EN_KindType kindId;  //鍟嗗搧ID
        public int showType;        //鍥惧尰涓婇潰鏄剧ず绫诲瀷-闇€瑕佺用寰?
        public bool reBuy;          //鍙槸鍚﹀彲浠ュ弽澶嶈喘涔?
        public string preName;        //鍗曟潯璐墿鐨勭ぜ鍖呭悕瀛楋紝涓崌绾ф湇鍔★紙鍖呭惈璧勬簮portfa涓殑璺敱锛?
        public string decribe;        //杩欐潯璐墿鐨勭ぜ鍖呭唴瀹规弿杩?

        public string goodDes;     //鍟嗗搧涓枃鏄剧ず鍚嶇О

        public GameDefine.EN_UnitType goodUnit;  //璐拱閲戦璐у竵绫诲瀷
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat goodPrice;     //璐拱閲戦璐у竵鏁伴噺

        public List<GameDefine.ObjectInfo> objList;
    }
    /// <summary>
    /// Purchases queued by ReturnSuccessBuy and settled in BuyReturn. ClearReturnBuy empties the
    /// list together with the callback.
    /// </summary>
    List<KindsInfo> m_goodList = new List<KindsInfo>();
    int m_from = -1;

    Action m_successBack = null;
    /// <summary>
    /// ShopBuy sets this before the cap check, so it records the attempt even when IsOutUpLine
    /// blocks it.
    /// </summary>
    public EN_KindType CurBuyKindType = EN_KindType.e_Null;

    /// <summary>
    /// Kind鏄惁涓烘嫢鏈夌姸鎬佹柟娉?
    /// </summary>
    /// <param name="kindId"></param>
    /// <returns></returns>
    public bool IsHavedByKindId(EN_KindType kindId)
    {
        // Rebuyable goods report not owned before any other check. A gun counts as owned when the
        // gun in its first content entry is unlocked. Bundles such as e_BestPre, e_TJPre, e_JJPre
        // and e_ELITE count as owned once any weapon entry is owned. The newbie and VIP packs read
        // saved flags, and e_CheapGift counts as owned after one recorded purchase. Kinds not
        // listed stay false.
        bool isHaved = false;
        if (this.GetKindsById(kindId).reBuy)
        {
            return false;
        }
        switch (kindId)
        {
            case EN_KindType.e_AWP:
            case EN_KindType.e_M4A1:
            case EN_KindType.e_YellowAK46:
            case EN_KindType.e_FRF2:
            case EN_KindType.e_YellowM82A1:
            case EN_KindType.e_MG4:
            case EN_KindType.e_MG3:
            case EN_KindType.e_XingHang95:
            case EN_KindType.e_KAC:
            case EN_KindType.e_SCAR:
            case EN_KindType.e_DRAGON:
            case EN_KindType.e_SVD:
            case EN_KindType.e_QBU:
            case EN_KindType.e_JTL:
            case EN_KindType.e_RPK:
            case EN_KindType.e_FAL:
                // Requires the goods row to list at least one content with a positive count, since
                // objList[0] is read directly.
                int tempId = this.GetKindsById(kindId).objList[0].objectId;
                isHaved = !WeaponDataManager.instance.IsNoHaveGunById(tempId);
                break;
            case EN_KindType.e_NewBiePre:
                isHaved = SaveManager.loadNewBiePresent();
                break;

            case EN_KindType.e_BestPre:
                List<GameDefine.ObjectInfo> objList = this.GetKindsById(kindId).objList;
                for (int i = 0; i < objList.Count; i++)
                {
                    if (objList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                    {
                        // The loop stops at the first owned weapon. Non-weapon entries are
                        // ignored, so a bundle with no weapons stays false.
                        isHaved = !WeaponDataManager.instance.IsNoHaveGunById(objList[i].objectId);
                        if (isHaved)
                            break;
                    }
                }
                break;
            case EN_KindType.e_VIPPre:

                isHaved = SaveManager.loadVIPPresent();
                break;
            case EN_KindType.e_TJPre:
                objList = this.GetKindsById(kindId).objList;
                for (int i = 0; i < objList.Count; i++)
                {
                    if (objList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                    {
                        isHaved = !WeaponDataManager.instance.IsNoHaveGunById(objList[i].objectId);
                        if (isHaved)
                            break;
                    }
                }
                break;
            case EN_KindType.e_JJPre:
                objList = this.GetKindsById(kindId).objList;
                for (int i = 0; i < objList.Count; i++)
                {
                    if (objList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                    {
                        isHaved = !WeaponDataManager.instance.IsNoHaveGunById(objList[i].objectId);
                        if (isHaved)
                            break;
                    }
                }
                break;

            case EN_KindType.e_CheapGift:
                int buyCount = SaveManager.Instance.LoadSGoodById((int)kindId).m_count;
                isHaved = buyCount > 0;
                break;
            case EN_KindType.e_ELITE:
                objList = this.GetKindsById(kindId).objList;
                for (int i = 0; i < objList.Count; i++)
                {
                    if (objList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                    {
                        isHaved = !WeaponDataManager.instance.IsNoHaveGunById(objList[i].objectId);
                        if (isHaved)
                            break;
                    }
                }
                break;
        }

        return isHaved;
    }

    public KindsInfo GetKindsById(EN_KindType kindId)
    {
        KindsInfo kindInfoS;
        
        // The enum's integer value, as a string, is the table key: e_SmallDiamond (4) reads row
        // "4". kindId is taken from the goods_ID column rather than copied from the argument.
        kindInfoS.kindId = (EN_KindType) goods.Instance().getIntById(((int)kindId).ToString(), "goods_ID");
        kindInfoS.showType = goods.Instance().getIntById(((int)kindId).ToString(), "show_type");
        kindInfoS.reBuy = goods.Instance().getIntById(((int)kindId).ToString(), "rebuy") > 0;
        // Joins the pre_name column onto the presentUI path prefix.
        kindInfoS.preName = "presentUI/" + goods.Instance().getById(((int)kindId).ToString(), "pre_name");
        kindInfoS.decribe = goods.Instance().getById(((int)kindId).ToString(), "describe");
        kindInfoS.goodDes = goods.Instance().getById(((int)kindId).ToString(), "word_describe");
        kindInfoS.goodUnit = (GameDefine.EN_UnitType) goods.Instance().getIntById(((int)kindId).ToString(), "unit");
        kindInfoS.goodPrice = goods.Instance().getFloatById(((int)kindId).ToString(), "price");
        kindInfoS.objList = new List<GameDefine.ObjectInfo>();
        // Five fixed content slots are read, and a slot is kept only when its count is above 0.
        // With counts 3, 0, 1, 0, 0, objList holds slots 1 and 3, in that order.
        for (int i = 1; i <= 5; i++)
        {
            GameDefine.ObjectInfo objInfo;
            objInfo.objectType = (GameDefine.EN_ObjectType) goods.Instance().getIntById(((int)kindId).ToString(), "object_type_" + i);
            objInfo.objectId = goods.Instance().getIntById(((int)kindId).ToString(), "object_ID_" + i);
            objInfo.objectNum = goods.Instance().getIntById(((int)kindId).ToString(), "object_nub_" + i);            
            if (objInfo.objectNum>0)
            kindInfoS.objList.Add(objInfo);
        }

        return kindInfoS;
    }
    /// <summary>
    /// 瀹夊崜
    /// </summary>
    /// <param name="buyId"></param>
    /// <returns></returns>
    public EN_KindType GetKindIdByBuyId(string buyId)
    {
        // int.Parse throws on non-numeric text. A number with no matching enum member still casts
        // without error.
        return (EN_KindType)int.Parse(buyId);
    }
    public string GetBuyIdBuKindId(EN_KindType kindId)
    {
        // Inverse of GetKindIdByBuyId: e_AWP gives "7".
        return ((int)kindId).ToString();
    }

    /// <summary>
    /// 棣栨璐拱榛勯挶濂栧姳
    /// </summary>
    /// <param name="kindInfo"></param>
    public void IsFirstBuyDiamond(KindsInfo kindInfo)
    {
        // Applies to the four diamond packs listed, and only while CheckFirstBuyDiamond returns
        // true. reward_nub sets how many numbered reward columns to grant: with 2, entries 1 and 2
        // are granted. A reward_ID of "-1" skips the grant, but FirstBoughtDiamond is still
        // recorded.
        if ((kindInfo.kindId == EN_KindType.e_BigBigDiamond|| kindInfo.kindId == EN_KindType.e_BigDiamond || kindInfo.kindId == EN_KindType.e_SmallDiamond || kindInfo.kindId == EN_KindType.e_VeryBigDiamond) && SaveManager.Instance.CheckFirstBuyDiamond())
        {

            string RewardID = goods.Instance().getById(((int)kindInfo.kindId).ToString(), "reward_ID");

            if (!RewardID.Equals("-1"))
            {
                int rewardNum = reward.Instance().getIntById(RewardID, "reward_nub");
                GameDefine.ObjectInfo objInfo;
                for (int i = 1; i <= rewardNum; i++)
                {
                    objInfo.objectType = (GameDefine.EN_ObjectType)reward.Instance().getIntById(RewardID, @"reward_type" + i);
                    objInfo.objectId = reward.Instance().getIntById(RewardID, @"reward_ID" + i);
                    objInfo.objectNum = reward.Instance().getIntById(RewardID, @"reward_number" + i);
                    AddObjectManager.Instance.AddObjectByObjectInfo(objInfo);
                }
            }

          
            SaveManager.Instance.FirstBoughtDiamond();

        }

    }

    void AddItem(KindsInfo kindInfo)
    {
        // Grants each content entry as listed, with no cap check; ShopBuy runs IsOutUpLine for
        // that.
        foreach (GameDefine.ObjectInfo objInfo in kindInfo.objList)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(objInfo);
        }
    }

    /// <summary>
    /// 澧炲姞鐗╁搧
    /// </summary>
    /// <param name="kindId"></param>
    public void AddObject(EN_KindType kindId)
    {
        // e_Null grants nothing and returns before the data-change event and the OnceUpgrade
        // reset.
        if (kindId == EN_KindType.e_Null)
        {
            return;
        }
        // This same SGood is passed to RecodeBuyCount, and its m_count is later written to
        // GameFirstReBorn.
        SGood sGood = SaveManager.Instance.LoadSGoodById((int)kindId);
        KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindId);

        // Order of steps: first-diamond bonus, then contents, then purchase count, then any queued
        // ReturnSuccessBuy purchases through BuyReturn. The one-time flags and upgrades follow.
        IsFirstBuyDiamond(kindInfo);
        this.AddItem(kindInfo);
        SaveManager.Instance.RecodeBuyCount(sGood, 1);
        BuyReturn();

        if (kindId == EN_KindType.e_NewBiePre)
        {
            SaveManager.saveNewBiePresent();
        }
        if (kindId == EN_KindType.e_VIPPre)
        {
            SaveManager.saveVIPPresent();
        }

        if (kindId == EN_KindType.e_ReBornPre || kindId == EN_KindType.e_CheapReborn)
        {
            PlayerPrefs.SetInt("GameFirstReBorn",sGood.m_count);
            PopUiManager.GetInstance().m_isReborn = true;
        }

        // Which upgrade runs depends on the caller setting OnceUpgrade before this purchase; with
        // 0, nothing is upgraded.
        if (kindId == EN_KindType.e_OnceMaxLevel)
        {
            if (OnceUpgrade == 1)
            {
                WeaponDataManager.instance.OnceUpgradeMax((int)WeaponDataManager.instance.CurPartIndex);
            }
            else if (OnceUpgrade==2)
            {
                EquipManager.Instance.OnceUpgradeMax();            
            }
        }

        // Each grant past the e_Null check ends with the data-change event, the success pop-up and
        // the OnceUpgrade reset.
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SuccessBuyBoard, false);
        OnceUpgrade = 0;
    }

    /// <summary>
    /// Diamond, gold and item rewards go through AddObjectManager with the given id and count.
    /// Energy adds num. Weapons unlock by id, and ID 1201 also sets the guide mode to 3. VIP saves
    /// the VIP flag only when num is positive. Other types add nothing but still send
    /// PLAYERDATACHANGE.
    /// </summary>
    public void AddObjByCdkey(GameDefine.EN_ObjectType type, int id,int num)
    {
        //澧炲姞閽荤煶
        GameDefine.ObjectInfo cdkObj = new GameDefine.ObjectInfo();
        switch (type)
        {
            case EN_ObjectType.ObjectDiamond: //濂栧姳
                cdkObj.objectType = type;
                cdkObj.objectNum = num;
                cdkObj.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(cdkObj);
                break;
            case EN_ObjectType.ObjectGold: //閲戦挶
                cdkObj.objectType = type;
                cdkObj.objectNum = num;
                cdkObj.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(cdkObj);
                break;
            case EN_ObjectType.ObjectItem: //閬撳叿
                cdkObj.objectType = type;
                cdkObj.objectNum = num;
                cdkObj.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(cdkObj);
                break;
            case EN_ObjectType.ObjectEnergy:     //浣撳姏
                EnergyMgr.Instance.AddEnergy(num);
                break;
            case EN_ObjectType.ObjectWeapen:  //姝﹀櫒
                if (id == 1201)
                {
                    GuideManager.Instance().SetGuideModeStatus(3);
                }
                WeaponDataManager.instance.weaponUnLock(id);
                break;
            case EN_ObjectType.ObjectVip:  //vip
                if (num>0)
                {
                    SaveManager.saveVIPPresent();
                }
                break;
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
   
    /// <summary>
    /// 澧炲姞鐗╁搧
    /// </summary>
    /// <param name="buyId"></param>
    public void AddObject(string buyId)
    {
        // Goes through GetKindIdByBuyId, so the same parsing rules apply.
        this.AddObject(this.GetKindIdByBuyId(buyId));
    }

    /// <summary>
    /// 瀹夊崜璐拱
    /// </summary>
    /// <param name="kindId"></param>
    public void SubMoney(EN_KindType kindId,GameDefine.EN_UnitType type, float price)
    {
        // A zero or negative price charges nothing.
        if (price <= 0)
        {
            return;
        }

        int returnMoneyNum = 0;

        switch (type)
        {
            case EN_UnitType.UnitDiamond:  //閽荤煶
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    // The VIP discount is applied and then truncated. With a discount of 0.8, a
                    // price of 100 charges 80 and a price of 99 charges (int)79.2 = 79.
                    price = (int)(price * VipManage.GetInstance().GetDiamondDiscount());
                }
                returnMoneyNum = (int)price;
                PlayerDataManager.GetInstance().DiamondsChange(-1 * returnMoneyNum);
                break;
            case EN_UnitType.UnitGold: //瀹濆厓閲?
                returnMoneyNum = (int)price;
                PlayerDataManager.GetInstance().MoneyChange(-1 * returnMoneyNum);
                break;
            // RMB prices are not deducted here.
            case EN_UnitType.UnitRMB: //RMB閽?
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 璐拱
    /// </summary>
    /// <param name="kindId"></param>
    public void ShopBuy(EN_KindType kindId, GameDefine.EN_UnitType type, float price)
    {
        // Contents are granted before the charge. AddObject, including BuyReturn's own diamond
        // deductions, therefore runs against the balance before this purchase is paid. GoodBuy
        // checks funds first through MoneyCheck.
        AddObject(kindId);
        SubMoney(kindId, type, price);
    }
    /// <summary>
    /// 閫氳繃鍟嗗簵璐拱
    /// </summary>
    /// <param name="kindId"></param>
    public void ShopBuy(EN_KindType kindId)
    {
        CurBuyKindType = kindId;
        // A purchase that would push diamonds or gold past the cap stops here.
        if (IsOutUpLine(kindId)) return;

        // In the free SDK mode, the purchase callback is invoked directly with fixed arguments.
        // Otherwise SdkManager.Buy starts the purchase with the numeric ID string.
        if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_free)
        {
            SdkManager.GetInstance().BuyCallBack(BuyManager.GetInstance().GetBuyIdBuKindId(kindId),"1", "0", "free", "");
        }
        else
        {
            SdkManager.GetInstance().Buy(BuyManager.GetInstance().GetBuyIdBuKindId(kindId), true);
        }        
    }

    public bool IsOutUpLine(EN_KindType kindId)
    {
        bool isOut = false;

        // Each diamond or gold entry is checked against 9999999. With 9999000 diamonds, a
        // 1000-diamond entry makes 10000000, which blocks the purchase with a dialog. Other object
        // types are not capped, and no further entries are checked after the first block.
        List<GameDefine.ObjectInfo> objList = GetKindsById(kindId).objList;
        foreach (GameDefine.ObjectInfo tmp in objList)
        {
            if (isOut) break;

            switch(tmp.objectType)
            {
                case EN_ObjectType.ObjectDiamond:
                    if (PlayerDataManager.GetInstance().Diamonds + tmp.objectNum > 9999999)
                    {
                        isOut = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Diamond has reached the limit and cannot continue to buy");
                    }
                    break;
                case EN_ObjectType.ObjectGold:
                    if (PlayerDataManager.GetInstance().GoldMoney + tmp.objectNum > 9999999)
                    {
                        isOut = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Gold coins have reached the limit and cannot be purchased");
                    }
                    break;
            }       
        }

        return isOut;
    }
    /// <summary>
    /// 閫氳繃鍟嗕笟璐拱
    /// </summary>
    /// <param name="kindId"></param>
    public void GoodBuy(EN_KindType kindId)
    {
        // The currency comes from the goods table. UnitNull and any unlisted unit do nothing.
        KindsInfo kindinfo = BuyManager.GetInstance().GetKindsById(kindId);
        switch (kindinfo.goodUnit)
        {
            case GameDefine.EN_UnitType.UnitDiamond:  //閽荤煶
                {
                    if (this.MoneyCheck(kindinfo))
                    {
                        ShopBuy(kindinfo.kindId, GameDefine.EN_UnitType.UnitDiamond, kindinfo.goodPrice);
                    }
                    break;
                }
            case GameDefine.EN_UnitType.UnitGold: //瀹濆厓閲?
                {
                    if (this.MoneyCheck(kindinfo))
                    {
                        ShopBuy(kindinfo.kindId, GameDefine.EN_UnitType.UnitGold, kindinfo.goodPrice);
                    }
                    break;
                }
            case GameDefine.EN_UnitType.UnitRMB: //RMB閽?
                {
                    ShopBuy(kindinfo.kindId);
                    break;
                }
            case GameDefine.EN_UnitType.UnitNull:
                {
                    break;
                }
        }
    }

    //閬锋縺妫€娴嬮挶鏄惁瓒冲
    public bool MoneyCheck(BuyManager.KindsInfo info)
    {
        switch (info.goodUnit)
        {
            case GameDefine.EN_UnitType.UnitDiamond:
                // Uses the same discount and truncation as SubMoney, so the check and the charge
                // agree. With a discount of 0.9, a price of 150 is checked as 135.
                float tmpPrice = info.goodPrice;
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    tmpPrice = (int)(tmpPrice * VipManage.GetInstance().GetDiamondDiscount());
                }	
                if (PlayerDataManager.GetInstance().Diamonds >= tmpPrice)
                {
                    return true;
                }
                else
                {
                    // On a shortfall, the diamond gift offer opens with the needed amount and the
                    // method returns false.
                    PopUiManager.GetInstance().ShowDiamondGift(tmpPrice);                    
                    break;
                }
            case GameDefine.EN_UnitType.UnitGold:
                if (PlayerDataManager.GetInstance().GoldMoney >= info.goodPrice)
                {
                    return true;
                }
                else
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
                    break;
                }
            // RMB goods always report false here; GoodBuy sends them to the SDK without calling
            // this method.
            case GameDefine.EN_UnitType.UnitRMB:
                break;
        }
        return false;
    }

    //閬锋縺娴嬭姹?
    public void ReturnSuccessBuy(ref KindsInfo info, Action action)
    {
        // Each call replaces the stored callback but appends to the list. If two purchases are
        // queued, BuyReturn settles both but runs only the last callback.
        m_successBack = action;
        m_goodList.Add(info);
    }
    void BuyReturn()
    {
        // Only diamond-priced entries are settled. The discounted price is deducted, and when
        // DiamondsChange returns true the contents are granted and the purchase counted. Entries
        // in other units are skipped, but they are still cleared afterwards.
        for (int i = 0; i < m_goodList.Count; i++)
        {
            switch (m_goodList[i].goodUnit)
            {
                case GameDefine.EN_UnitType.UnitDiamond:
                    {
                        int needDiamond = (int)m_goodList[i].goodPrice;
                        if (VipManage.GetInstance().GetIsBuyVip())
                        {
                            needDiamond = (int)(m_goodList[i].goodPrice * VipManage.GetInstance().GetDiamondDiscount());
                        }
                        if (PlayerDataManager.GetInstance().DiamondsChange(-needDiamond))
                        {
                            AddItem(m_goodList[i]);
                            SGood sGood = SaveManager.Instance.LoadSGoodById((int)m_goodList[i].kindId);
                            SaveManager.Instance.RecodeBuyCount(sGood, 1);
                        }
                        break;
                    }
            }
        }

        // The callback runs even when no queued entry could be paid for, and then everything
        // queued is cleared.
        if (m_successBack != null)
        {
            m_successBack();
        }
        ClearReturnBuy();
    }

    public void ClearReturnBuy()
    {
        m_successBack = null;
        m_from = -1;
        m_goodList.Clear();
    }
}
