/*
 * Holds one eagerly created instance that starts Bugly crash reporting and can build a dictionary
 * of device and runtime details to attach to reports. BuglyInit sets debug mode and default
 * values, initialises with the app ID from FunctionSwitch.BUGLYID, and then enables the exception
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bug report manager.
/// </summary>
public class BugReportManager
{
    /// <summary>
    /// 单例
    /// </summary>
    public static readonly BugReportManager instance = new BugReportManager();
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID";

    private BugReportManager()
    {

    }


    /// <summary>
    /// 初始化Bugly
    /// </summary>
    public void BuglyInit()
    {
        // Configuration is applied before InitWithAppId, and exception handling is enabled only
        // after initialisation.
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.ConfigDefault("Bugly", FunctionSwitch.VERSION, "zennebex", 0);
        BuglyAgent.InitWithAppId(FunctionSwitch.BUGLYID);
        BuglyAgent.EnableExceptionHandler();
    }

    #region MyLogCallbackExtrasHandler
    /// <summary>
    /// exteras handle
    /// </summary>
    /// <returns></returns>
    Dictionary<string, string> MyLogCallbackExtrasHandler()
    {
        BuglyAgent.PrintLog(LogSeverity.Log, "extra handler");
        // A new dictionary is built on every call. Each key is added once, so Add never meets a
        // duplicate. Numeric values such as graphicsMemorySize, in megabytes, are turned into
        // strings with string.Format.
        Dictionary<string, string> extraInfo = new Dictionary<string, string>();
        extraInfo.Add("ScreenSolution", string.Format("{0}x{1}", Screen.width, Screen.height));
        extraInfo.Add("deviceModel", SystemInfo.deviceModel);
        extraInfo.Add("deviceName", SystemInfo.deviceName);
        extraInfo.Add("deviceType", SystemInfo.deviceType.ToString());
        extraInfo.Add("deviceUId", SystemInfo.deviceUniqueIdentifier);
        extraInfo.Add("gDId", string.Format("{0}", SystemInfo.graphicsDeviceID));
        extraInfo.Add("gDName", SystemInfo.graphicsDeviceName);
        extraInfo.Add("gDVdr", SystemInfo.graphicsDeviceVendor);
        extraInfo.Add("gDVer", SystemInfo.graphicsDeviceVersion);
        extraInfo.Add("gDVdrID", string.Format("{0}", SystemInfo.graphicsDeviceVendorID));
        extraInfo.Add("graphicsMemorySize", string.Format("{0}", SystemInfo.graphicsMemorySize));
        extraInfo.Add("systemMemorySize", string.Format("{0}", SystemInfo.systemMemorySize));
        extraInfo.Add("UnityVersion", Application.unityVersion);
        return extraInfo;

    }
    #endregion MyLogCallbackExtrasHandler


}
