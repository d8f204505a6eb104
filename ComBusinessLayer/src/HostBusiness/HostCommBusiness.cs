/*
 * Holds process-wide state for deciding whether this terminal is the main machine and for tracking
 * the last database sync time. The main-machine check reads a flag from CommBusiness on every
 * call, so a change to that flag takes effect at once. InitHost just stamps the sync time with the
 * current moment.
 */
using ComBusinessLayer.BaseBusiness;
using System;

namespace ComBusinessLayer.HostBusiness
{
    public static class HostCommBusiness
    {
        /// <summary>
        /// 本地电脑的服务URL
        /// </summary>
        public static string LocalHostServerURL = "";
        /// <summary>
        /// 初始化主机
        /// </summary>
        public static void InitHost()
        {
            UpdateSyncTime();
        }

        /// <summary>
        /// 是否主机
        /// </summary>
        /// <returns></returns>
        public static bool MainMachFlag()
        {
            // Only the exact string "1" makes this the main machine; null, empty or any other
            // value means client.
            if (CommBusiness.GetMachGetMallOrderFlag() != "1")
                return false;
            else
                return true;
        }

        /// <summary>
        /// Holds DateTime.MinValue until InitHost or UpdateSyncTime has run.
        /// </summary>
        static DateTime lastSyncTime = new DateTime();
        /// <summary>
        /// 更新数据库同步时间
        /// </summary>
        public static void UpdateSyncTime()
        {
            // Uses local time, not UTC.
            lastSyncTime = DateTime.Now;
        }

        /// <summary>
        /// 获取数据库同步时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetSyncTime()
        {
            return lastSyncTime;
        }
    }
}
