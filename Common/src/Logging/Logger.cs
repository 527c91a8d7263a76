/*
 * Static log4net facade for the logger named "DEFAULT", which IPCMessage uses for parse errors.
 * Each line is prefixed with the calling thread's managed id. The static constructor loads log4net
 * configuration before the first call. Overloads with params arguments format the text with
 * string.Format and then delegate to the plain-message overloads.
 */
using System;
using System.Threading;
using log4net;
using log4net.Config;

namespace com.bravarex.piwis.Common.Logging
{
    public static class Logger
    {
        static Logger()
        {
            XmlConfigurator.Configure();
            if (LoggerInstance == null)
            {
                LoggerInstance = LogManager.GetLogger("DEFAULT");
            }
        }

        static readonly ILog LoggerInstance;

        public static void LogDebug(string message, params object[] arg)
        {
            // Null or empty templates are dropped here. The other format overloads call
            // string.Format directly, which throws on a null template or on a placeholder index
            // beyond the arguments.
            if (!string.IsNullOrEmpty(message))
            {
                LogDebug(string.Format(message, arg));
            }
        }

        public static void LogDebug(string message)
        {
            // The :00 format pads single-digit ids, so thread 7 logs "[07] message", while larger
            // ids print in full.
            LoggerInstance.Debug($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}");
        }

        public static void LogInfo(string message)
        {
            LoggerInstance.Info($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}");
        }

        public static void LogInfo(string message, params object[] arg)
        {
            LogInfo(string.Format(message, arg));
        }

        /// <summary>
        /// Example: LogWarning("Failed {0}", ex, "x") writes "Failed x" with ex attached as the
        /// exception.
        /// </summary>
        public static void LogWarning(string message, Exception ex, params object[] arg)
        {
            LogWarning(string.Format(message, arg), ex);
        }

        public static void LogWarning(string message, Exception ex)
        {
            LoggerInstance.Warn($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}", ex);
        }

        public static void LogWarning(string message, params object[] arg)
        {
            LogWarning(string.Format(message, arg));
        }

        public static void LogWarning(string message)
        {
            LoggerInstance.Warn($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}");
        }

        public static void LogError(string message, Exception ex)
        {
            LoggerInstance.Error($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}", ex);
        }

        public static void LogError(string message, Exception ex, params object[] arg)
        {
            LogError(string.Format(message, arg), ex);
        }

        public static void LogError(string message)
        {
            LoggerInstance.Error($"[{Thread.CurrentThread.ManagedThreadId:00}] {message}");
        }
    }
}
