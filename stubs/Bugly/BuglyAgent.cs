// Stands in for Tencent Bugly's Unity agent (BuglyAgent, LogSeverity): every call, and each report once the exception handler is enabled, writes to the log instead of a crash-report service.
using UnityEngine;

public enum LogSeverity
{
	Log
}

public sealed class BuglyAgent
{
	public static void ConfigDebugMode(bool enable)
	{
		Debug.Log(string.Format("[Bugly] debug mode {0}", enable));
	}

	public static void ConfigDefault(string channel, string version, string user, long delay)
	{
		Debug.Log(string.Format("[Bugly] channel={0} version={1} user={2} delay={3}", channel, version, user, delay));
	}

	public static void InitWithAppId(string appId)
	{
		Debug.Log(string.Format("[Bugly] init app id {0}", appId));
	}

	// From here on each error and exception the game logs, and each the engine catches from a
	// script, is reported as one line.
	public static void EnableExceptionHandler()
	{
		Debug.Log("[Bugly] exception handler enabled");
		Debug.s_errorLogged = message => Debug.Log("[Bugly] report: " + message.Split('\n')[0]);
	}

	public static void PrintLog(LogSeverity level, string format, params object[] args)
	{
		string text = args == null || args.Length == 0 ? format : string.Format(format, args);
		Debug.Log(string.Format("[Bugly] [{0}] {1}", level, text));
	}
}
