/*
 * Receives result strings from the platform side and turns them into game actions. Payment results
 * arrive as "status|paycode", are rewritten to "paycode|1" or "paycode|2", and are passed to
 * SdkManager.BuyCallBack. The music callback sets the static isMusic flag and broadcasts audio
 * on/off. Network results are parsed as JSON and handed to PushManager, and on Android the Escape
 * key asks SdkManager to exit.
 */
using System;
using UnityEngine;


public class BuyCallBackManager : MonoBehaviour {

    public static bool isMusic;
	void Start () {
        
    }
	
	void Update () {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            SdkManager.GetInstance().Exit();
        }
	}

    void BuyCallBack(string result)
    {
        LogSystem.Logger.Log("result = " + result);
        // Expects "paycode|code"; the code is "1" from PayResultSucceed and "2" from
        // PayResultFail, and the last three arguments are fixed at "0".
        string[] res = result.Split('|');
        SdkManager.GetInstance().BuyCallBack(res[0], res[1], "0", "0", "0");
    }

    public void PayResultSucceed(string paycode)
    {
        LogSystem.Logger.Log("PayResult Succeed");
        BuyCallBack(paycode + "|1");
    }

    public void PayResultFail(string paycode)
    {
        LogSystem.Logger.Log("PayResult Fail");
        BuyCallBack(paycode + "|2");
    }

    public void SdkPayResult(string result)
    {
        LogSystem.Logger.Log("zennebex sdk result = "+result);
        string[] res = result.Split('|');
        // "fail" and "cancel" are both treated as failure; any other status is ignored.
        if (res[0].Equals("fail") || res[0].Equals("cancel"))
        {
            PayResultFail(res[1]);
        }
        else if (res[0].Equals("succeed"))
        {
            PayResultSucceed(res[1]);
        }
        
    }


    public void	MusicCallBack(string result)
    {
        LogSystem.Logger.Log("MusicCallBack result = "+result);
        // "1" sets isMusic true and turns music and effects off; any other value turns them back
        // on.
        if ("1" == result)
        {
            isMusic = true;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, false);
            vp_GlobalEvent<bool>.Send(EventName.EFFECT, false);
        }
        else
        {
            isMusic = false;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, true);
            vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
        }
    }

    public void OnResumeCallBack()
    {
      
    }

    public void OnPauseCallBack()
    {
      
    }

    public void NetWorkCallBack(string result)
    {
        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(result);
        PushManager.Instance.GetConfig(node);
    }
}
