using System;

namespace Models.Common
{
    /// <summary>
    /// 公共参数类
    /// </summary>
    public static class CommonParameter
    {
        /// <summary>
        /// 单据查询模式 
        ///0-普通模式(默认)
        ///1-按制单时间
        ///2-按操作时间
        /// </summary>
        public static int queryflag { get; set; }
        /// <summary>
        /// 查询开始时间
        /// </summary>
        public static DateTime? querystarttime { get; set; }
        /// <summary>
        /// 查询截止时间
        /// </summary>
        public static DateTime? queryendtime { get; set; }

    }
}
