namespace Models.Common
{
    /// <summary>
    /// 设备常量
    /// </summary>
    public static class DeviceConsts
    {
        /// <summary>
        /// 超级管理员编码
        /// </summary>
        public const string SuperSA = "superadmin";

        /// <summary>
        /// 默认机号
        /// </summary>
        public const string DefaultMachNo = "01";

        /// <summary>
        /// 随机字符串取值字符
        /// </summary>
        public const string DefaultRandomString = "ABCDEFGHIGKLMNOPQRSTUVWXYZ1234567890abcdefghigklmnopqrstuvwxyz";
    }
}
