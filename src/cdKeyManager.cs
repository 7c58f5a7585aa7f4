/*
 * Redeems a code typed into a popup panel against a remote service. UseCdKey validates the input,
 * builds a JSON payload and starts the IGetData coroutine, which shows a loading board, sends the
 * payload as the key query parameter and hands the response to ReadResponseData. On success the
 * items are granted through BuyManager, a report request is sent and the code is saved locally so
 * it is refused next time; failures show an error message that hides itself after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class cdKeyManager : MonoBehaviour
{
    string m_awardUrl = "http://203.0.113.10:8080/cdkey_2/get_cdkey_award.php";
    string m_reportUrl = "http://203.0.113.10:8080/cdkey_2/report_cdkey_award.php";

    private Text inputText;
    private Text errorText;
    private Text successText;
    private GameObject loading;
    private string m_cdKey = "";

    void Awake()
    {
        // These child paths must exist under this object; Find returns null otherwise and
        // GetComponent throws.
        inputText = transform.Find("PanelBg/shopSuccess/InputField/Text").GetComponent<Text>();
        errorText = transform.Find("PanelBg/shopSuccess/errorText").GetComponent<Text>();
        successText = transform.Find("PanelBg/shopSuccess/successText").GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        HideErrorAndSuccess();
    }
    #region 网络请求
    public void UseCdKey()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_cdKey = inputText.text;
        // The local record check runs before the empty check, so codes saved by SaveCdKeyInDB are
        // refused without any network request.
        if (SaveManager.Instance.IsHaveCdKeyInDB(m_cdKey))
        {
            ShowError("该兑换码已被兑换");
            return;
        }
        if (m_cdKey.CompareTo("") == 0)
        {
            ShowError("请输入兑换码");
            return;
        }
        GetAwardByCdKey(m_awardUrl, CreateCdKey());
    }

    private string CreateCdKey()
    {
        string imei = SystemInfo.deviceUniqueIdentifier;
        string gameid = FunctionSwitch.GAMEID;
        string channel = FunctionSwitch.CHANNEL;
        string version = FunctionSwitch.VERSION;
        string platform = "android";
        StringBuilder sb = new StringBuilder();
        // Produces one JSON object with six string fields, for example
        // {"cdkey":"AB12",...,"platform":"android"}, each value passed through JsonEscape.
        sb.AppendFormat("{{\"cdkey\":\"{0}\",\"imei\":\"{1}\",\"gameid\":\"{2}\",\"channel\":\"{3}\",\"version\":\"{4}\",\"platform\":\"{5}\"}}", JsonEscape(m_cdKey), JsonEscape(imei), JsonEscape(gameid), JsonEscape(channel), JsonEscape(version), JsonEscape(platform));
        return sb.ToString();
    }

    private static string JsonEscape(string value)
    {
        if (value == null) return "";
        StringBuilder sb = new StringBuilder();
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                default:
                    if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                    else sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    //返回只是兑换是否成功 奖励从本地获取
    private void GetAwardByCdKey(string url, string sendData)
    {
        StartCoroutine(IGetData(url, sendData));
    }

    IEnumerator IGetData(string url, string sendData)
    {
        ShowLoading();
        string senddData = "";
        // With no payload the bare URL is requested; otherwise the JSON is URL-escaped into the
        // key parameter.
        if (sendData.CompareTo("") == 0)
        {
            senddData = url;
        }
        else
        {
            senddData = url + "?key=" + WWW.EscapeURL(sendData);
        }
        WWW www = new WWW(senddData);
        yield return www;
        string resultData = "";
        if (!string.IsNullOrEmpty(www.error))
        {
            ShowError("网络连接错误");
        }
        else
        {
            resultData = www.text;
            if (resultData.CompareTo("") == 0)
                ShowError("未知错误");
            else
                ReadResponseData(resultData);
        }
        // Runs after both the error and success branches, so the loading board is removed whatever
        // the response.
        RemoveLoading();
    }

    private void ReadResponseData(string content)
    {
        JSONNode jsonData = null;
        try
        {
            jsonData = SimpleJSON.JSON.Parse(content);
        }
        catch (System.Exception)
        {
            jsonData = null;
        }
        // Parse failures, an empty result or a missing first element all end here with the generic
        // error.
        if (jsonData == null || jsonData[0] == null)
        {
            ShowError("未知错误");
            return;
        }
        //0为兑换成功 反之为兑换失败
        if (jsonData[0].AsInt != 0)
        {
            string error = jsonData[1].Value;
            ShowError(error);
            return;
        }
        else
        {
            CdKeyReward(jsonData[1]);
            ShowSuccess();
            SendCdKeyCallBack();
            // Saving the code comes last, after the items are granted; this record is what the
            // check in UseCdKey consults.
            SaveManager.Instance.SaveCdKeyInDB(m_cdKey);
        }




    }
    #endregion

    //显示加载中的动画
    private void ShowLoading()
    {
        loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
    }
    //隐藏加载中的动画
    private void RemoveLoading()
    {
        DestroyImmediate(loading);
    }
    private void ShowError(string error)
    {
        HideErrorAndSuccess();
        errorText.text = error;
        errorText.gameObject.SetActive(true);
        // Pending hides are not cancelled, so a message shown shortly after another can disappear
        // before its own four seconds pass.
        Invoke("HideErrorAndSuccess", 4f);
    }

    private void ShowSuccess()
    {
        HideErrorAndSuccess();
        successText.text = "Exchange Success";
        successText.gameObject.SetActive(true);
        Invoke("HideErrorAndSuccess", 4f);
    }

    private void HideErrorAndSuccess()
    {
        errorText.gameObject.SetActive(false);
        successText.gameObject.SetActive(false);
    }

    private void CdKeyReward(JSONNode award)
    {
        foreach (JSONNode node in award.Childs)
        {
            // Each award entry is a triple of type, id and count, so [1,1001,5] grants five of
            // object 1001 of type 1; entries with a zero type or id are skipped.
            JSONNode type = node[0];
            JSONNode id = node[1];
            JSONNode num = node[2];
            if (type != null)
            {
                ObscuredInt objType = type.AsInt;
                ObscuredInt objId = id.AsInt;
                ObscuredInt objNum = num.AsInt;
                if (objType != 0 && objId != 0)
                {
                    BuyManager.GetInstance().AddObjByCdkey((GameDefine.EN_ObjectType)(int)objType, objId, objNum);
                }

            }
        }
    }

    /// <summary>
    /// 发送兑换码被使用的请求
    /// </summary>
    private void SendCdKeyCallBack()
    {
        // Sends the same payload to the report endpoint; nothing waits on or reads this request's
        // result.
        WWW www = new WWW(m_reportUrl + "?key=" + WWW.EscapeURL(CreateCdKey()));
    }

    public void RemoveSelf()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }

}
