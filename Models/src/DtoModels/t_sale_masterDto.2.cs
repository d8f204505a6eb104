/*
 * Holds one sales bill as a serializable record. It carries header fields for table, member,
 * totals, payment, cashier and take-out data, plus the bill's line items and payment rows. Those
 * two observable collections have no initializer, so they stay null until a caller assigns them.
 * The only logic is a read-only label derived from billtype. Because billtype defaults to 1, a
 * newly built bill reads as a sale (opertype also defaults to 1). The label has no setter or
 * backing field, so every read recomputes it from the current billtype, and serializers that copy
 * fields store only the code, never the text.
 */
using System;
using System.Collections.ObjectModel;


/// <summary>
/// 销售主表实体类。
/// </summary>
namespace Models.DtoModels
{
    /// <summary>
    /// (属性)
    /// </summary>
    [Serializable]
    public class t_sale_masterDto : BaseModel
    {
        /// <summary>
        ///(属性)
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string saleid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public DateTime billdate { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string tableid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string tableno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string tablename { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string vipid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string vipno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string vipname { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string vipmobile { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int personnum { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal retailamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal amt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal dscamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal addamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal payment { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal changeamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int billtype { get; set; }=1;
        /// <summary>
        ///(属性)
        /// </summary>
        public string mallbillid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int makedataflag { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int upflag { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string cashid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string serverid { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string machno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int takeouttype { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string localbillno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string returnbillno { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string ordernumber { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal roundamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string cashname { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string displaybilltype
        {
            // Maps the numeric bill type to a fixed Chinese label through a chain of equality
            // tests. The codes are distinct, so the order of the tests changes nothing. For
            // example, billtype = 4 fails the tests for 1, 2 and 3 and returns the credit-bill
            // collection label. Reading the property never changes state.
            get
            {
                // Code 1 is also the initializer value, so a bill whose type was never set lands
                // here.
                if (billtype == 1)
                {
                    // Label for an ordinary sale.
                    return "销售";
                }
                else if (billtype == 2)
                {
                    // Label for a return. For example, billtype = 2 fails the first test and
                    // matches here.
                    return "退货";
                }
                else if (billtype == 3)
                {
                    // Label for a credit sale, where goods leave before payment is collected.
                    return "赊销";
                }
                else if (billtype == 4)
                {
                    // Label for collecting payment against an earlier credit bill.
                    return "赊单收款";
                }
                else if (billtype == 5)
                {
                    // Label for cancelling a credit sale.
                    return "取消赊销";
                }
                else if (billtype == 6)
                {
                    // Label for a member balance top-up.
                    return "会员充值";
                }
                else if (billtype == 7)
                {
                    // Label for topping up a count of uses rather than a cash balance.
                    return "充次";
                }
                else if (billtype == 8)
                {
                    // Label for reversing a checkout, which reopens an already settled bill.
                    return "反结账";
                }
                else
                {
                    // Any other code, such as 0, a negative number or 9 and above, gives an empty
                    // string rather than null or an exception. Callers therefore always get a
                    // string, but an unknown type shows up as blank text. A new bill type needs
                    // its own branch above to get a label.
                    return "";
                }
            }
        }
        /// <summary>
        ///(属性)
        /// </summary>
        public ObservableCollection<t_sale_detailDto> details { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public ObservableCollection<t_sale_paywayDto> pays { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal lowamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string payname { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int opertype { get; set; } = 1;
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal takeoutpayamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal deliverfee { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string operremark { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal operamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal serviceamt { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string servername { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int billflag { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public int tablenobyinput { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string takecode { get; set; }
        /// <summary>
        ///(属性)
        /// </summary>
        public string allunitablenames { get; set; }
    }
}
