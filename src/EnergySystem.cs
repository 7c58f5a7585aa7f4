/*
 * A persistent MonoBehaviour that drives the energy manager and online-time tracking each frame.
 * On Awake it checks whether the stored calendar day has changed and resets daily counters if so.
 * When focus is lost it saves online and energy data, and when focus returns it requests the
 * network time.
 */
using UnityEngine;
using System;
public class EnergySystem:MonoBehaviour
{
    private bool LocalCheckNewDay(){
        DateTime lastPlayed;
        lastPlayed = new DateTime();
        // The stored stamp holds only the date ("yyyy-MM-dd"); an empty value means the first run
        // and counts as a new day.
        string dateStamp = PlayerPrefs.GetString("OnlineDay");
        if (string.IsNullOrEmpty(dateStamp))
        {
            PlayerPrefs.SetString("OnlineDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
            return true;
        }
        else
        {
            lastPlayed = Convert.ToDateTime(dateStamp);
            if (System.DateTime.Now.Date != lastPlayed.Date)
            {
                PlayerPrefs.SetString("OnlineDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
                return true;
            }
        }
        return false;
    }
    private void Awake()
    {
        // Kept across scene loads so Update keeps calling Breath.
        DontDestroyOnLoad(this.gameObject);
        if (LocalCheckNewDay())
        {
            SaveManager.Instance.ResetTodayFialeNum();//每日重置handler失败间隔次数
            SaveManager.Instance.ResetGiftPopCount(ErrorCode.ERR_STRENGTH_FAIL_GIFT);//重置强化界面购买材料次数
            SaveManager.Instance.ResetOnlineData();
        }
            
    }
    // Use this for initialization
    void Start ()
    {
        EnergyMgr.Instance.OnStart();
    }
	
    // Update is called once per frame
    void Update ()
    {
        EnergyMgr.Instance.Breath();
        // The value is truncated to whole seconds, so CheckState runs on every frame within each
        // second whose value is a multiple of 60.
        if ((int)SaveManager.Instance.OnlineTime % 60 == 0)
        {
            SaveManager.Instance.CheckState();
        }

        // if state is not offline,need to add the online time
        if((int)SaveManager.Instance.OnlineStates[SaveManager.Instance.OnlineStates.Length-1]!=3)
        {
            SaveManager.Instance.OnlineTime += Time.deltaTime;
        }
    }


    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus == true)
        {
            // Asks for the network time, which later leads to offline energy being credited.
            vp_GlobalEvent<bool>.Send(EventName.ENERGYNETTIME, true);
        }
        else
        {
            SaveManager.Instance.SaveOnlineData();
            EnergyMgr.Instance.Save();
        }
    }

    private void OnApplicationQuit()
    {
        SaveManager.Instance.SaveOnlineData();
    }
}
