/*
 * Holds gift pop-up rules loaded from JSON and decides when to show one. GetConfig builds one
 * PushMode per top-level key, each mapping mission IDs to a PushData with a show chance and an
 * ordered list of purchase kinds. PushPoint looks up the mode and the level's entry, or else the
 * "all" entry, and PushPointByData offers the first kind the player does not own. ShowPoint then
 * instantiates the PresentModel prefab for that kind. GetConfig must run before PushPoint, or
 * every mode lookup fails.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 弹窗数据
/// </summary>
public class PushData
{
    public string missionID;
    /// <summary>
    /// Chance from 0 to 1 that the pop-up appears. It is compared with Random.Range(0f, 1f), whose
    /// float form includes both ends.
    /// </summary>
    public float Rate;
    /// <summary>
    /// Purchase kind IDs, tried in list order.
    /// </summary>
    public List<int> PayPoint = new List<int>();

}


/// <summary>
/// 弹窗模板数据
/// </summary>
public class PushMode
{
    public string ModeID = string.Empty;

    /// <summary>
    /// Keyed by missionID, with "all" as the fallback key.
    /// </summary>
    public Dictionary<string, PushData> DataDict = new Dictionary<string, PushData>();

}



/// <summary>
/// 弹窗管理器
/// </summary>
public class PushManager
{    
    static PushManager instance;
    /// <summary>
    /// Created lazily on first access and shared for the rest of the run.
    /// </summary>
    public static PushManager Instance
    {
        get
        {
            if (instance == null)
                instance = new PushManager();
            return instance;
        }
    }

  
    /// <summary>
    /// 弹窗模板
    /// </summary>
    List<PushMode> modeList = new List<PushMode>();


    /// <summary>
    /// 关卡弹窗
    /// </summary>
    public void PushPoint(string ModeID, string levelID)
    {
        PushMode pMode = GetPushMode(ModeID);
        if (pMode == null)
        {
            UnityEngine.Debug.LogError("找不到对应的弹窗模板，" + ModeID + "," + levelID);
            return;
        }

        PushData data = null;
      
        // Only a level-specific entry triggers the ad call, which is skipped when the "showads"
        // preference is 1. The "all" fallback shows no ad.
        if (pMode.DataDict.TryGetValue(levelID, out data) == true)
        {
            UnityEngine.Debug.Log("随机支付礼包显示");
            //在关卡内必然出现广告
            if (UnityEngine.PlayerPrefs.GetInt("showads", 0) != 1)
            {
                UIData._Instance.ShowAd("noshow");
            }
            PushPointByData(pMode, data);
            return;
        }
        else
        {
            if(pMode.DataDict.TryGetValue("all", out data) == true)
            {
                PushPointByData(pMode, data);
                return;
            }
        }

        UnityEngine.Debug.LogError("找不到对应的关卡弹窗数据和all的弹窗数据，" + ModeID + "," + levelID);
    }



    /// <summary>
    /// 关卡弹窗
    /// </summary>
    public void PushPoint(string ModeID, string levelID, bool isPause)
    {
        // Same lookup as the two-argument overload, but without the ad call. It logs through
        // LogSystem and passes isPause on to ShowPoint.
        PushMode pMode = GetPushMode(ModeID);
        if (pMode == null)
        {
            LogSystem.Logger.Log("找不到对应的弹窗模板");
            return;
        }

        PushData data = null;

        if (pMode.DataDict.TryGetValue(levelID, out data) == true)
        {
            PushPointByData(pMode, data ,isPause);
        }
        else
        {
            if (pMode.DataDict.TryGetValue("all", out data) == true)
            {
                PushPointByData(pMode, data ,isPause);
            }
            else
            {
                LogSystem.Logger.Log("找不到对应的关卡弹窗数据和all的弹窗数据");
            }
        }     
         
    }


    /// <summary>
    /// 解析数据
    /// </summary>       
    /// <param name="Node"></param>
    public void GetConfig(JSONNode Node)
    {
        // Reloading replaces all modes.
        modeList.Clear();

        foreach (KeyValuePair<string, JSONNode> Mode in Node.ChildrenDict)
        {
            PushMode mode = new PushMode();
            mode.ModeID = Mode.Key;

            JSONNode temp = Mode.Value;
            for (int i = 0; i < temp.Count; i++)
            {
                PushData data = new PushData();
                data.missionID = temp[i]["missionid"];
                data.Rate = temp[i]["rate"].AsFloat;

                data.PayPoint.Clear();
                for (int j = 0; j < temp[i]["payPoint"].Count; j++)
                {
                    data.PayPoint.Add(temp[i]["payPoint"][j].AsInt);
                }

                // Dictionary.Add throws on a repeated missionid within one mode.
                mode.DataDict.Add(data.missionID, data);
            }

            modeList.Add(mode);
        }
    }



    /// <summary>
    /// 显示礼包
    /// </summary>
    public UnityEngine.GameObject ShowPoint(BuyManager.EN_KindType type ,bool isPause = false)
    {
        if (isPause == true)
            PauseGameManager.Instance().PauseGame();

        BuyManager.KindsInfo kindsinfo = BuyManager.GetInstance().GetKindsById(type);

        UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("common/PresentModel")) as UnityEngine.GameObject;
        // showType 1 builds a single model and 2 a gift display. Any other value returns the
        // prefab instance without setup.
        switch (kindsinfo.showType)
        {
            case 1:
                {
                    obj.GetComponent<PresentModel>().CreateSingleModel(kindsinfo);
                }
                break;
            case 2:
                {
                    obj.GetComponent<PresentModel>().ShowGift(kindsinfo);
                }
                break;
            default:
                break;
        }





        return obj;
    }


    /// <summary>
    /// 获取弹窗模板
    /// </summary>
    /// <param name="ModeID"></param>
    /// <returns></returns>
    PushMode GetPushMode(string ModeID)
    {          
        PushMode pMode = null;

        // Linear search that returns the first mode with a matching ID, or null.
        for (int i = 0; i < modeList.Count; i++)
        {
            if (modeList[i].ModeID.Equals(ModeID) == true)
            {
                pMode = modeList[i];
                break;
            }
        }

        return pMode;
    }



    void PushPointByData(PushMode mode, PushData data, bool isPause = false)
    {
        int length = data.PayPoint.Count;

        // Stops at the first kind not yet bought, whether or not the roll succeeds. Example:
        // PayPoint holds kinds A and B, A is owned, and Rate is 0.3. A roll of 0.2 shows B; a roll
        // of 0.5 shows nothing. If every kind is owned, nothing appears.
        for (int i = 0; i < length; i++)
        {
            //未购买则弹出礼包
            if (BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)data.PayPoint[i]) == false)
            {
                if (UnityEngine.Random.Range(0f, 1f) <= data.Rate)
                {
                    this.ShowPoint((BuyManager.EN_KindType)data.PayPoint[i],isPause);
                }
                break;
            }
        }
    }





}
