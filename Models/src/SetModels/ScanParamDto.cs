namespace Models.SetModels
{
    /// <summary>
    /// 扫码配置详情
    /// </summary>
    public class ScanParamDto
    {
        /// <summary>
        /// 每次扫描结算订单自动确认
        /// </summary>
        public string OrderScanFlag { get; set; }
        /// <summary>
        /// 自动锁定功能中的忘记次数
        /// </summary>
        public int keyinsert { get; set; }
        /// <summary>
        /// 录入订单自动锁定桌台
        /// </summary>
        public string PreOrderFlag { get; set; }
        /// <summary>
        /// 是否加载自取订单
        /// </summary>
        public string OrderPackFlag { get; set; }


        /// <summary>
        /// 是否显示外卖订单
        /// </summary>
        public string TakeOutFlag { get; set; }

        /// <summary>
        ///扫码枪快捷输入才保存桌台
        /// </summary>
        public string ScanSaveTableFlag { get; set; }


    }
}
