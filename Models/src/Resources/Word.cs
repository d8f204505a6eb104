namespace Models.Resources
{
    /// <summary>
    /// 参数默认值（SystemParam 各参数的初始值；"1"为是/启用，"0"为否/不启用）
    /// </summary>
    public static class Word
    {
        public static string ParamRetLessHundred_No { get { return "0"; } }

        /// <summary>
        /// 等待返回最大时间(秒)
        /// </summary>
        public static string ParamWechatPayTimeOutBYPay_BaiFu { get { return "30"; } }

        public static string ParamuploadWXGoodsFlag_No { get { return "0"; } }

        public static string ParamuploadZFBGoodsFlag_No { get { return "0"; } }

        public static string ParamuploadYLGoodsFlag_No { get { return "0"; } }

        public static string ParamWechatPayAutoRegisterBill_No { get { return "0"; } }

        public static string ParamWechatTicketFlag_NotPrint { get { return "0"; } }

        /// <summary>
        /// 会员价按商品（"1"为按折扣）
        /// </summary>
        public static string AppParamConfig_MemberDisByDiscount_ByProd { get { return "0"; } }

        public static string ParamvipdaytypeNo { get { return "0"; } }

        /// <summary>
        /// 一周7天，每天一位，"1"为会员日
        /// </summary>
        public static string Param_vipdayset7 { get { return "0000000"; } }
    }
}
