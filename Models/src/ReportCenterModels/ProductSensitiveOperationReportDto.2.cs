/*
 * Holds one row of the sensitive-operation report as plain auto-properties on BaseModel, plus one
 * computed property, opertypeName, that turns the opertype code into a display name. No property
 * here raises a change notification or checks its input, so every value is stored exactly as
 * assigned. opertypeName has no backing field and is worked out from opertype on every read, so it
 * always follows the current code. Unset numbers read as 0, unset strings as null, and opertime as
 * DateTime.MinValue.
 */
using System;
namespace Models.ReportCenterModels
{
    /// <summary>
    /// 敏感操作记录查询对象
    /// </summary>
    public class ProductSensitiveOperationReportDto:BaseModel
    {
        /// <summary>
        /// Plain int with no notification; it reads 0 when never assigned.
        /// </summary>
        public int PAGE_ROW_NUMBER { get; set; }
        /// <summary>
        /// createtime is a string while opertime below is a DateTime; nothing in this class
        /// converts between them or keeps them in step.
        /// </summary>
        public string createtime { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string productcode { get; set; }
        /// <summary>
        /// saleid and productid are separate strings from salesid, productcode and productno;
        /// setting one never changes another.
        /// </summary>
        public string saleid { get; set; }
        public string productid { get; set; }
        /// <summary>
        /// 销售员姓名
        /// </summary>
        public string salesname { get; set; }
        /// <summary>
        /// create_time
        /// </summary>
        public DateTime opertime { get; set; }
        /// <summary>
        /// 店铺名称
        /// </summary>
        public string storename { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// operid is kept as a string, while spid and sid are ints that read 0 when unset.
        /// </summary>
        public string operid { get; set; }
        /// <summary>
        /// 规格ID
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// operamt, qty and amt are decimal but sellprice is double, so C# needs an explicit cast
        /// in any arithmetic that mixes them, for example qty times sellprice.
        /// </summary>
        public decimal operamt { get; set; }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string spec { get; set; }
        /// <summary>
        /// 店铺ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        public string salesid { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public double sellprice { get; set; }
        /// <summary>
        /// 操作数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productname { get; set; }
        /// <summary>
        /// 操作类型（01会员储值消费退款,02商品退货,03商品折扣,04赠送,05现金存入,06现金提取,07储值退款,08存酒,09取酒）
        /// </summary>
        public string opertype { get; set; }
        /// <summary>
        /// 开卡类型
        /// </summary>
        public string typeid { get; set; }
        /// <summary>
        /// 原始单据编号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 开卡类型名称
        /// </summary>
        public string typename { get; set; }
        /// <summary>
        /// productno sits beside productcode and productid; this class does not tie the three
        /// together.
        /// </summary>
        public string productno { get; set; }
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
        /// 操作类型名称
        /// </summary>
        public string opertypeName
        {
            // Each branch compares opertype with ordinal, case-sensitive string equality against
            // the string k6kuwEerD94 returns for a key, and returns the label for that branch.
            // Branches are tried in order and the first match wins.
            get
            {
                if (opertype == CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(646166640 ^ 646167456))
                {
                    return CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(651541104 ^ -2100266431);
                }
                else if (opertype == CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(484577245 ^ 484575933))
                {
                    return CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-650706248 >> 2 ^ -1652861560);
                }
                else if (opertype == CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(440774143 ^ 440776502))
                {
                    return CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1300427162 >> 11 ^ 557759681);
                }
                else
                {
                    // Any opertype that matches none of the three branches reads as an empty
                    // string rather than null.
                    return "";
                }
            }
        }
    }
}
