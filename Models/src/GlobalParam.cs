namespace Models
{
    /// <summary>
    /// 全局参数
    /// </summary>
    public static class GlobalParam
    {
        /// <summary>
        /// 时间格式
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
