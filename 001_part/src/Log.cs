/*
 * Routes level-filtered log calls through a static facade to one pluggable ILog sink. A caller
 * assigns Logger and Level once; each d, i, w or e call checks its own level bit with ShouldLog
 * and, if enabled, builds the text and forwards it to the matching ILog method. Level starts as
 * None, so nothing reaches the sink until Level is set.
 */
using System;

namespace Obravel.Logger
{
    //Ao Log everything: LogLevel.WarnError | LogLevel.InfoWarnError | LogLevel.Debug 
    [Flags]
    public enum LogLevel{
        None = 0,
        Debug = 1, 
        Info = 2,
        Warn = 4,
        Error = 8,
        WarnError = Warn | Error,
        InfoWarnError = Info | WarnError,
        /// <summary>
        /// All is 15, every single level bit set.
        /// </summary>
        All = Debug | Info | Warn | Error
    }

    public class Log
    {
        private static ILog _logger;

        //Set Level to which logs should be logged to the implemented logger
        //For example, to log warning and error messages, then log.Level = LogLevel.WarnError        
        public static LogLevel Level { get; set; }

        public static bool ShouldLog(LogLevel logLevel){
            // Passes only when every bit of logLevel is also in Level; e.g. Level WarnError (12)
            // with Warn (4) gives 12 & 4 = 4, true, while Debug (1) gives 0, false.
            return ( Level & logLevel ) == logLevel;
        }

        public static ILog Logger{
            get{
                if(_logger != null){
                    return _logger;
                }
                // Reached when a call at an enabled level happens before any sink has been
                // assigned.
                throw new Exception("Log: Logger not set");
            }
            set{
                _logger = value;
            }
        }

        //format=message, list=formatting args
        public static void d(string format, params object[] list){
            if(!ShouldLog(LogLevel.Debug)){ return; }
            // Format runs only when arguments are given, so a lone message containing braces is
            // passed through unchanged.
            Logger.LogDebug((list.Length > 0) ? String.Format(format, list) : format);
        }

        public static void d(object list){
            if(!ShouldLog(LogLevel.Debug)){ return; }
            // Writes the object's ToString text as is.
            Logger.LogDebug(list.ToString());
        }

        public static void i(string format, params object[] list){
            if(!ShouldLog(LogLevel.Info)){ return; }
            Logger.Log((list.Length > 0) ? String.Format(format, list) : format);
        }

        public static void i(object list){
            if(!ShouldLog(LogLevel.Info)){ return; }
            Logger.Log(list.ToString());
        }

        public static void w(string format, params object[] list){
            if(!ShouldLog(LogLevel.Warn)){ return; }
            Logger.LogWarning((list.Length > 0) ? String.Format(format, list) : format);
        }

        public static void w(object list){
            if(!ShouldLog(LogLevel.Warn)){ return; }
            Logger.LogWarning(list.ToString());
        }

        public static void e(string format, params object[] list){
            if(!ShouldLog(LogLevel.Error)){ return; }
            Logger.LogError((list.Length > 0) ? String.Format(format, list) : format);
        }

        public static void e(object list){
            if(!ShouldLog(LogLevel.Error)){ return; }
            Logger.LogError(list.ToString());
        }
    }
    
    public interface ILog
    {
        void LogDebug(string text);
        void Log(string text);
        void LogWarning(string text);
        void LogError(string text);
    }
}
