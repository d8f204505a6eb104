namespace DataContracts
{
    /// <summary>
    /// 代码类型：YSB——挂账单位 YJB—协议单位 XFF——券类型 ZK——折扣类型 DFSF——抵方省付 XID——消费ID TP——团餐
    /// </summary>
    public static class ReasonType
    {
        public const string YSB = "YSB";
        public const string YJB = "YJB";
        public const string XFF = "XFF";
        public const string ZKLX = "ZK";
        public const string DFSF = "DFSF";
        public const string XID = "XID";
        public const string TP = "TP";
    }
}
