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
    /// The server's time text, "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static DateTime StrToDateTime(string text)
    {
        return DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
