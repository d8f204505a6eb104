namespace Models
{
    /// <summary>
    /// 枚举
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 是否
        /// </summary>
        public enum YesOrNo
        {
            No = 0,
            Yes = 1,
        }

        /// <summary>
        /// 打印
        /// </summary>
        public static class KTVPrintEnum
        {
            /// <summary>
            /// 产品改变标志(prodchgflag)
            /// </summary>
            public enum MealChangeEnum
            {
                /// <summary>
                /// 转台
                /// </summary>
                TransTable = 6,
            }
        }
    }
}
