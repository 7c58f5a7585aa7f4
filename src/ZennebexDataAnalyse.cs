using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static bridge to the Android analytics SDK; every call goes through one Java EventData instance
/// shared by all callers.
/// </summary>
public class ZennebexDataAnalyse
{
    // 静态字段
    static string JAVA_CLASS = "com.zennebex.sdk.dataAnalyse.EventData";
    /// <summary>
    /// Created in the static initializer on first use of the class, so touching any member off
    /// Android throws there rather than at the call.
    /// </summary>
    static AndroidJavaObject dcZennebexDataAnalyse = new AndroidJavaObject(JAVA_CLASS);

    /// <summary>
    /// 通用事件上报
    /// </summary>
    /// <param name="eventId">通用事件ID</param>
    /// <param name="dictionary">通用事件拓展附加参数-字符串的Key-Value格式（<String,String>），Key-拓展字段名，Value-拓展字段对应的值）</param>
    public static void custom(String eventId, Dictionary<String, String> dictionary)
    {
        // A null event id is dropped silently; a null dictionary still goes through and reaches
        // Java as a null map.
        if (eventId == null)
        {
            return;
        }
        AndroidJavaObject java_dictionary = dicToMap(dictionary);
        // The method name string must match the Java method exactly, since the call is resolved by
        // name at run time.
        ZennebexDataAnalyse.dcZennebexDataAnalyse.Call("custom", eventId, java_dictionary);
    }
    /// <summary>
    /// 登录事件上报
    /// </summary>
    public static void login()
    {
        ZennebexDataAnalyse.dcZennebexDataAnalyse.Call("login");
    }
    /// <summary>
    /// 支付事件信息
    /// </summary>
    /// <param name="pointid">支付点位ID，商户自定义</param>
    /// <param name="price">支付金额-元为单位</param>
    /// <param name="result">支付结果</param>
    /// <param name="returnCode">支付完成后服务器返回的信息</param>
    /// <param name="payMethod">支付方式</param>
    public static void pay(String pointid, String price, String result, String returnCode, String payMethod)
    {
        // All values, price included, go across as strings, so the caller formats the amount in
        // yuan before calling.
        ZennebexDataAnalyse.dcZennebexDataAnalyse.Call("pay", pointid, price, result, returnCode, payMethod);
    }
    /// <summary>
    /// Unity C# Dictionary<String,String> to Android Java Map<String,String>
    /// </summary>
    /// <param name="dictionary">Unity C# Dictinoary</param>
    /// <returns>Android Java Map</returns>
    public static AndroidJavaObject dicToMap(Dictionary<String, String> dictionary)
    {
        // Null in gives null out, which the Java side receives as a null Map rather than an empty
        // one.
        if (dictionary == null)
        {
            return null;
        }
        AndroidJavaObject java_map = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<String, String> item in dictionary)
        {
            // HashMap.put returns the previous value, hence the String return type; that result is
            // ignored.
            java_map.Call<String>("put", item.Key, item.Value);
        }
        return java_map;
    }
}
