/*
 * Writes info and error messages, the latter optionally with an exception, to one log4net logger
 * named "poscashier". Where they end up depends on the log4net configuration that has been loaded.
 */
using System;
using log4net;

namespace poscashier
{
    /// <summary>
    /// 日志帮助类（log4net，配置见 Configs\log4net.config）
    /// </summary>
    public static class LoggerHelper
    {
        private static readonly ILog log = LogManager.GetLogger("poscashier");

        public static void Info(string msg)
        {
            log.Info(msg);
        }

        public static void Error(string msg)
        {
            log.Error(msg);
        }

        public static void Error(string msg, Exception ex)
        {
            log.Error(msg, ex);
        }
    }
}
