namespace LogSystem
{
    /// <summary>
    /// The game's log switch. Every call goes on to UnityEngine.Debug while EnableLog is true;
    /// TitleMain turns it off outside debug builds.
    /// </summary>
    public static class Logger
    {
        public static bool EnableLog = true;

        public static void Log(object message)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.Log(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.LogWarning(message);
            }
        }

        public static void LogError(object message)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
    }
}
