/*
 * The program's log, written through log4net. The configuration is the one Program.Main loads
 * with XmlConfigurator.Configure() from the program's config file; it names three loggers:
 * "loginfo" for the program's notes (NotesToFile, SaveDebug at DEBUG level), "logdevice" for the
 * device communication notes (NotesToFile2, and NotesToFile3 when the device's log switch is
 * "1") and "logerror" for unhandled exceptions, which are logged and, on the UI thread, marked
 * handled so the program keeps running.
 */
using log4net;
using System;
using System.Windows.Threading;

namespace SeviceLayer
{
    public static class Log4NetService
    {
        private static readonly ILog loginfo = LogManager.GetLogger("loginfo");
        private static readonly ILog logdevice = LogManager.GetLogger("logdevice");
        private static readonly ILog logerror = LogManager.GetLogger("logerror");

        public static void NotesToFile(string msg)
        {
            loginfo.Info(msg);
        }

        public static void NotesToFile2(string msg)
        {
            logdevice.Info(msg);
        }

        /// <summary>
        /// flag is the device's communication-log switch (e.g. ElecComLog): "1" logs, anything
        /// else does not.
        /// </summary>
        public static void NotesToFile3(string msg, string flag)
        {
            if (flag == "1")
            {
                logdevice.Info(msg);
            }
        }

        public static void SaveDebug(string msg)
        {
            loginfo.Debug(msg);
        }

        public static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            logerror.Error("界面线程未处理异常：" + e.Exception.Message, e.Exception);
            e.Handled = true;
        }

        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            logerror.Error("非界面线程未处理异常：" + ex?.Message, ex);
        }
    }
}
