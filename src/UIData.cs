/*
 * Persistent Android bridge for ads, payments and quitting. The first UIData is kept across
 * scenes, and all instances share one static handle to the current Unity Android activity, on
 * which static Java methods are called by name. Incoming string messages update the pay switch,
 * route purchase results to SdkManager.BuyCallBack by product code, and route rewarded-video
 * completion to a UI handler chosen by viewstate. PlayerPrefs keep the ad-removal flag, read by
 * showAdicon, and the list of days seen by isNewDay.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIData : MonoBehaviour
{
    /// <summary>
    /// The first instance to Awake; later copies destroy their own GameObject.
    /// </summary>
    public static UIData _Instance;
    public int Switch;
    /// <summary>
    /// Static, so it is fetched once and reused across instances and scenes; it stays null if the
    /// activity lookup fails.
    /// </summary>
    public static AndroidJavaObject s_jo;
    /// <summary>
    /// Selects what viewsuccess does: 1 for equipment level-up, 2 for weapon upgrade, 3 for the
    /// mission reward; other values do nothing.
    /// </summary>
    public int viewstate = 0;
    /// <summary>
    /// Must hold an object with a MissionModel before viewsuccess runs with viewstate 3.
    /// </summary>
    public GameObject singlenode;

    void Awake()
    {
        if (_Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _Instance = this;
        }
        else
        {
            if (_Instance != this)
            {
                Destroy(gameObject);
            }
        }
        // Runs for duplicates too. Destroy takes effect at the end of the frame, and because the
        // handle is static, no second lookup happens.
        AndroidSingle();
        print("awake");
    }
    public void AndroidSingle()
    {
        if (s_jo == null)
        {
            // Reads the static currentActivity field from Unity's Android player class.
            var cls_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = cls_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
                return;
            }
            Debug.Log("jni init finish");
        }
    }
    public void ShowAd(string a)
    {
        Debug.Log("调用安坐原生==========" + a);
        s_jo.CallStatic("showAdInGame", a);
    }
    public void ShowAdXX()                                     //显示视频广告
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("showVideoInGame");
        Debug.Log("显示广告1");
    }
    public void ShowAdZS()                                     //显示遮罩广告
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("exitGame", "2");
        Debug.Log("显示广告2");
    }
    public void ShowAdBN()                                     //显示banner广告
    {
        Debug.Log("开始调用安卓");
        // The banner calls, like showAdicon and hideAdicon, skip the Java call when no activity
        // handle exists; the other ad, pay and quit methods call it directly.
        if (s_jo != null)
        {
            s_jo.CallStatic("showBannerInGame");
        }
        Debug.Log("显示广告3");
    }

    public void hideAdBN()                                     //隐藏banner广告
    {
        Debug.Log("开始调用安卓");
        if (s_jo != null)
        {
            s_jo.CallStatic("hideBannerInGame");
        }
        Debug.Log("显示广告4");
    }

    /// <summary>
    /// 显示原生icon
    /// </summary>
     public void showAdicon()
     {
        Debug.Log("显示原生icon");
        // Once the ad-removal purchase has stored showads as 1, the icon is no longer requested.
        if (s_jo != null && PlayerPrefs.GetInt("showads", 0) != 1)
        {
            s_jo.CallStatic("showAdiconInGame");
        }
     }

     /// <summary>
     /// 隐藏原生icon
     /// </summary>
    public  void hideAdicon()
     {
        Debug.Log("隐藏原生icon");
        if (s_jo != null)
        {
            s_jo.CallStatic("hideAdiconInGame");
        }
     }

    public void SwitchPay(string b)
    {
        // int.Parse throws FormatException for text that is not an integer, leaving Switch as it
        // was.
        Switch = int.Parse(b);
        Debug.Log("==========java调用Unity+++++++++==call set ad switchUnity" + b);
    }
    public void UnityStar()
    {
        s_jo.CallStatic("JavaStar");
        Debug.Log("==========调用java+++++++++==JavaStar");
    }
    /// <summary>
    /// 广告支付
    /// </summary>
    /// <param name="pid"></param>
    public void buyshow(string pid)
    {
        Debug.Log("调用支付=======" + pid);
        s_jo.CallStatic("startbuy", pid);

    }
    public static bool isNewDay()
    {
        // Stores every day seen as one slash-joined string of long date strings, e.g.
        // "/<day1>/<day2>". The first call on a new day appends today and returns true; later
        // calls that day return false. The date text follows the current culture.
        if (!PlayerPrefs.GetString("AllDay").Contains(System.DateTime.Now.ToLongDateString().ToString()))
        {
            string temp = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", temp + '/' + System.DateTime.Now.ToLongDateString().ToString());
            return true;
        }
        else return false;
    }

    public void QuitGame()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("QuitGame");
        Debug.Log("退出游戏");
    }
    // Update is called once per frame
    void Update()
    {

    }
    public bool Probability(int id)
    {
        // Range with int bounds excludes the upper bound, so the roll is 1 to 100. It returns true
        // for rolls below id: id 30 gives 29 in 100, id 1 or less never succeeds, and id 101 or
        // more always does.
        if (UnityEngine.Random.Range(1, 101) < id)
        {
            return true;
        }
        return false;
    }
    //购买成功后参数传反射
    public void buysuccess(string pid)
    {
        print("支付成功");
        GameObject menu = GameObject.Find("Menu");
        // Each known product code passes its own numeric id as the first BuyCallBack argument,
        // with the other four arguments fixed; an unknown code does nothing.
        if (pid == "jblb1")
        {
            SdkManager.GetInstance().BuyCallBack("1", "1", "0", "0", "0");

        }
        else if (pid == "jblb2")
        {
            SdkManager.GetInstance().BuyCallBack("2", "1", "0", "0", "0");
        }
        else if (pid == "jblb3")
        {
            SdkManager.GetInstance().BuyCallBack("3", "1", "0", "0", "0");
        }
        else if (pid == "zslb1")
        {
            SdkManager.GetInstance().BuyCallBack("4", "1", "0", "0", "0");
        }
        else if (pid == "zslb2")
        {
            SdkManager.GetInstance().BuyCallBack("5", "1", "0", "0", "0");
        }
        else if (pid == "zslb3")
        {
            SdkManager.GetInstance().BuyCallBack("6", "1", "0", "0", "0");
        }
        else if (pid == "xslb")
        {
            SdkManager.GetInstance().BuyCallBack("12", "1", "0", "0", "0");
        }
        else if (pid == "zjsqtc")
        {
            SdkManager.GetInstance().BuyCallBack("13", "1", "0", "0", "0");
        }
        else if (pid == "viptc")
        {
            SdkManager.GetInstance().BuyCallBack("14", "1", "0", "0", "0");
        }
        else if (pid == "wpgyb")
        {
            SdkManager.GetInstance().BuyCallBack("15", "1", "0", "0", "0");
        }
        else if (pid == "lb1")
        {
            SdkManager.GetInstance().BuyCallBack("16", "1", "0", "0", "0");
        }
        else if (pid == "lb2")
        {
            SdkManager.GetInstance().BuyCallBack("17", "1", "0", "0", "0");
        }
        else if (pid == "lb3")
        {
            SdkManager.GetInstance().BuyCallBack("18", "1", "0", "0", "0");
        }
        else if (pid == "lb4")
        {
            SdkManager.GetInstance().BuyCallBack("19", "1", "0", "0", "0");
        }
        else if (pid == "lb5")
        {
            SdkManager.GetInstance().BuyCallBack("20", "1", "0", "0", "0");
        }
        else if (pid == "jblb4")
        {
            SdkManager.GetInstance().BuyCallBack("24", "1", "0", "0", "0");
        }
        else if (pid == "zslb4")
        {
            SdkManager.GetInstance().BuyCallBack("25", "1", "0", "0", "0");
        }
        else if (pid == "sld1")
        {
            SdkManager.GetInstance().BuyCallBack("26", "1", "0", "0", "0");
        }
        else if (pid == "htgy")
        {
            SdkManager.GetInstance().BuyCallBack("27", "1", "0", "0", "0");
        }
        else if (pid == "qdj")
        {
            SdkManager.GetInstance().BuyCallBack("30", "1", "0", "0", "0");
        }
        else if (pid == "cztc")
        {
            SdkManager.GetInstance().BuyCallBack("32", "1", "0", "0", "0");
        }
        else if (pid == "fhb")
        {
            SdkManager.GetInstance().BuyCallBack("33", "1", "0", "0", "0");
        }
        else if (pid == "ylbzbj")
        {
            SdkManager.GetInstance().BuyCallBack("34", "1", "0", "0", "0");
        }
        else if (pid == "jpb")
        {
            SdkManager.GetInstance().BuyCallBack("41", "1", "0", "0", "0");
        }
        else if (pid == "jyqlh")
        {
            SdkManager.GetInstance().BuyCallBack("43", "1", "0", "0", "0");
        }
        else if (pid == "qqlb")
        {
            SdkManager.GetInstance().BuyCallBack("44", "1", "0", "0", "0");
        }
        else if (pid == "sbqq")
        {
            SdkManager.GetInstance().BuyCallBack("45", "1", "0", "0", "0");
        }
        else if (pid == "quguanggao")
        {
            // This flag is persisted and read by showAdicon. The two panels under MainCanvas are
            // hidden at once, which needs them to be active so that GameObject.Find can locate
            // them.
            PlayerPrefs.SetInt("showads", 1);
            GameObject adsPanel = GameObject.Find("MainCanvas/adsPanel");
            adsPanel.SetActive(false);
            GameObject removeads = GameObject.Find("MainCanvas/PanelPresent/removeads");
            removeads.SetActive(false);
        }
    }
    /// <summary>
    /// 观看视频成功的事件
    /// </summary>
    public void viewsuccess()
    {
        // Each branch finds its target at call time, by scene path or through the stored
        // singlenode, and calls that target's success handler.
        if (viewstate == 1)
        {
            //强化
            EquipManager em = GameObject.Find("EquipCanvas/Panel").GetComponent<EquipManager>();//找到挂在面板上的EquipManager
            em.viewLevelUpsuccess();
        }
        else if (viewstate == 2)
        {
            //强化
            WeaponPartUI simpleWeaponPartUI = GameObject.Find("weaponCanvas(Clone)/weaponUpgradePanel").GetComponent<WeaponPartUI>();//找到挂在面板上的 WeaponPartUI
            simpleWeaponPartUI.viewUpgrafesuccess();
        }
        else if (viewstate == 3)
        {
            //领取奖励
            singlenode.GetComponent<MissionModel>().clickgetsuccess();
        }
    }

}
