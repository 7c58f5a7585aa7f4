using System;
using System.Globalization;
using BestHTTP;

/// <summary>
/// Requests to the activity server (FunctionSwitch.URL_Http). Callers pick the method, callback and
/// form fields and send; claims read the server's current time from the reply.
/// </summary>
public class HttpUtility
{
    private static HttpUtility m_instance;
    public static HttpUtility Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new HttpUtility();
            return m_instance;
        }
    }

    private static readonly string[] s_timeFormats =
    {
        "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd H:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy/M/d H:mm:ss",
        "yyyy-MM-ddTHH:mm:ss", "yyyyMMddHHmmss", "yyyy-MM-dd", "yyyy/MM/dd",
    };

    private HttpUtility()
    {
    }

    /// <summary>
    /// A new request to the activity server; nothing is sent yet.
    /// </summary>
    public HTTPRequest GetHttp()
    {
        return new HTTPRequest(new Uri(FunctionSwitch.URL_Http));
    }

    /// <summary>
    /// Server time text as local time: Unix seconds (or milliseconds) or a date text such as
    /// "2017-06-01 12:30:00". Anything else gives DateTime.MinValue, before every activity.
    /// </summary>
    public static DateTime StrToDateTime(string text)
    {
        if (string.IsNullOrEmpty(text))
            return DateTime.MinValue;
        text = text.Trim().Trim('"').Trim();
        DateTime result;
        if (DateTime.TryParseExact(text, s_timeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            return result;
        long stamp;
        if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out stamp) && stamp >= 0 && stamp < 253402300799999L)
        {
            DateTimeOffset time = stamp > 99999999999L ? DateTimeOffset.FromUnixTimeMilliseconds(stamp) : DateTimeOffset.FromUnixTimeSeconds(stamp);
            return time.LocalDateTime;
        }
        // The activity times themselves go through Convert.ToDateTime, i.e. the current culture.
        if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            return result;
        return DateTime.MinValue;
    }
}
