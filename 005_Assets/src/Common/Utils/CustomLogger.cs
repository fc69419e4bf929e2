using Obravel.Logger;
using UnityEngine;

namespace Common.Utils
{
    // The game's logger: Obravel.Logger.Log writes through it to Unity's console
    public class CustomLogger : ILog
    {
        public CustomLogger()
        {
            if (Obravel.Logger.Log.Level == LogLevel.None)
                Obravel.Logger.Log.Level = LogLevel.InfoWarnError;
        }

        public void LogDebug(string text) { Debug.Log(text); }
        public void Log(string text) { Debug.Log(text); }
        public void LogWarning(string text) { Debug.LogWarning(text); }
        public void LogError(string text) { Debug.LogError(text); }
    }
}
