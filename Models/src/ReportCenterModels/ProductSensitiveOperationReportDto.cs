/*
 * Holds one row of the sensitive product operation report. Each row carries the product, store,
 * operator and bill fields of one operation, together with its quantity and amounts. The only
 * computed member is opertypeName, which turns the raw operation code into a display label.
 */
namespace Models.ReportCenterModels
{
   public class ProductSensitiveOperationReportDto :BaseModel
    {
        public int PAGE_ROW_NUMBER { get; set; }
        public string createtime { get; set; }
        public string productcode { get; set; }
        public string saleid { get; set; }
        public string productid { get; set; }
        public string salesname { get; set; }
        /// <summary>
        /// opertime is a DateTime, while createtime above is kept as a string, so the two need
        /// different formatting and sorting.
        /// </summary>
        public System.DateTime opertime { get; set; }
        public string storename { get; set; }
        public string remark { get; set; }
        public string operid { get; set; }
        public int spid { get; set; }
        public decimal operamt { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string spec { get; set; }
        public int sid { get; set; }
        public string unit { get; set; }

        public string salesid { get; set; }
        /// <summary>
        /// sellprice is a double, unlike the decimal amounts operamt, qty and amt. Mixing it with
        /// them in arithmetic needs an explicit conversion.
        /// </summary>
        public double sellprice { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 商品名
        /// </summary>
        public string productname { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public string opertype { get; set; }

        /// <summary>
        /// 操作类型编码
        /// </summary>
        public string typeid { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string billno { get; set; }

        /// <summary>
        /// 操作类型名称
        /// </summary>
        public string typename { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string productno { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal amt { get; set; }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string opername { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string specname { get; set; }

        /// <summary>
        /// 操作备注
        /// </summary>
        public string operremark { get; set; }

        /// <summary>
        /// Computed from opertype on every read, with no backing field and no setter. The
        /// comparisons are exact and case-sensitive: "onsale", "offsale" and "price" each map to
        /// their label. Any other value, including null or "OnSale", yields an empty string rather
        /// than an error.
        /// </summary>
        public string opertypeName
        {
            get {
                if(opertype == "onsale")
                {
                    return "上架";
                }

                if(opertype == "offsale")
                {
                    return "下架";
                }

                if(opertype == "price")
                {
                    return "调价";
                }

                return "";
            }
        }
    }
}
