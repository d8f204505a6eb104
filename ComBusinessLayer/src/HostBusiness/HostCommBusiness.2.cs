/*
 * Holds process-wide host state: it decides whether this machine acts as host from the mall-order
 * flag, and keeps one shared sync timestamp. InitHost sets the timestamp at startup, and callers
 * read it back through GetSyncTime.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.Net.Sockets;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// 主机公共方法
    /// </summary>
    public static class HostCommBusiness
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so GetSyncTime returns that until InitHost or
        /// UpdateSyncTime runs.
        /// </summary>
        static DateTime _MachSynTime = new DateTime();
        public static string LocalHostServerURL = "";

        public static void InitHost()
        {
            //初始化同步时间
            UpdateSyncTime();
        }

        /// <summary>
        /// 判断主机标判断
        /// </summary>
        /// <returns></returns>
        public static bool MainMachFlag()
        {
            if (CommBusiness.GetMachGetMallOrderFlag() == MiriRexMachGetMallOrderFlag.Host)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 更新主机同步时间
        /// </summary>
        public static void UpdateSyncTime()
        {
            _MachSynTime = DateTime.Now;
        }
        public static DateTime GetSyncTime()
        {
            return _MachSynTime;
        }
    }
}
