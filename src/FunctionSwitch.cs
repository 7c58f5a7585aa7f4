/*
 * Global settings for the game. Some are constants, and some are read from the BUILD_CONFIG and
 * GAME_CONFIG CSV tables when the class is first used. PLATFORM reports the running platform as a
 * string.
 */
using UnityEngine;

public static class FunctionSwitch
{

    public static string PLATFORM
    {
        get
        {
            // The Windows editor reports Android, so editor runs take the Android path.
            if(Application.platform==RuntimePlatform.WindowsEditor)
            {
                return RuntimePlatform.Android.ToString();
            }
            return Application.platform.ToString();
        }
    }

    public static string BUGLYID = "YOUR_BUGLY_APP_ID";

    public static string AUDIOMGR = "AudioMgr";



    public static string DATAEYEID = "";

    public static string TALKINGGAMEID = "";




    /// <summary>
    /// Static initialisers run in textual order, so these readers must stay above VERSION,
    /// m_isGuide and SDK, which read row 0 from them.
    /// </summary>
    private static CSVReader BUILD_CONFIG = new CSVReader("BUILD_CONFIG");
    public static CSVReader GAME_CONFIG = new CSVReader("GAME_CONFIG");
    public static string VERSION = GAME_CONFIG.get(0, "gameversion");

    public static bool DATAREPORTCLOSE = false;

    public static bool XLCWDATA = false;

    public static bool FALLBULLETSHELL = false;

    /// <summary>
    /// 是否加载指引
    /// </summary>
    public static bool m_isGuide = BUILD_CONFIG.getInt(0, "isGuide") > 0 ? true : false;

   
    public static int SDK= BUILD_CONFIG.getInt(0, "sdk");
    
    
    /// <summary>
    /// Read once at type initialisation, not per call.
    /// </summary>
    public static bool m_isDebug = Debug.isDebugBuild;

    /// <summary>
    /// 渠道编号(APP版本名)
    /// </summary>
    public static string CHANNEL="999";

    public static string GAMEID = "1003";


    public static bool PHONE_EVENT = false;

    // 测试服务器
    public static string URL_Http = "http://203.0.113.10:9300/gameserver";
    
}
