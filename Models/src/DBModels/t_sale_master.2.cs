/*
 * Holds one sale bill header as a plain property bag. It covers the bill's identifiers and date,
 * table and member details, money totals, upload and operation flags, and cashier and server data.
 * The class inherits from BaseModel and has no logic of its own. DataAnnotations MaxLength
 * attributes cap the length of most string fields for any validation that reads them.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// Tags the class with a last-update timestamp, passed to the attribute as a string.
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-09-28 09:10:00")]
    public class t_sale_master : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        /// <summary>
        /// MaxLength(20) lets saleid hold at most 20 characters under DataAnnotations validation;
        /// the other MaxLength attributes follow the same rule.
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }
        [MaxLength(30)]
        public string billno { get; set; }
        public DateTime billdate { get; set; }
        [MaxLength(30)]
        public string tableid { get; set; }
        [MaxLength(100)]
        public string tableno { get; set; }
        [MaxLength(30)]
        public string tablename { get; set; }
        [MaxLength(20)]
        public string vipid { get; set; }
        [MaxLength(30)]
        public string vipno { get; set; }
        [MaxLength(50)]
        public string vipname { get; set; }
        [MaxLength(20)]
        public string vipmobile { get; set; }
        public int personnum { get; set; }
        public decimal retailamt { get; set; }
        public decimal amt { get; set; }
        public decimal dscamt { get; set; }
        public decimal addamt { get; set; }
        public decimal payment { get; set; }
        public decimal changeamt { get; set; }
        /// <summary>
        /// 销售 1 退货 -1
        /// </summary>
        public int billtype { get; set; } = 1;
        /// <summary>
        /// Unlike most string fields here, mallbillid and machno have no MaxLength cap.
        /// </summary>
        public string mallbillid { get; set; }
        public int makedataflag { get; set; }
        public int upflag { get; set; }
        [MaxLength(30)]
        public string cashid { get; set; }
        [MaxLength(30)]
        public string serverid { get; set; }
        public string machno { get; set; }
        public int takeouttype { get; set; }
        [MaxLength(30)]
        public string localbillno { get; set; }
        [MaxLength(30)]
        public string returnbillno { get; set; }
        [MaxLength(100)]
        public string remark { get; set; }
        [MaxLength(30)]
        public string ordernumber { get; set; }
        public decimal roundamt { get; set; }
        [MaxLength(30)]
        public string cashname { get; set; }
        public decimal lowamt { get; set; }
        public int UpLoadNums { get; set; }
        /// <summary>
        /// Like billtype, opertype starts at 1 on a new instance, while the other int fields start
        /// at 0.
        /// </summary>
        public int opertype { get; set; } = 1;
        public decimal serviceamt { get; set; }
        public decimal takeoutpayamt { get; set; }
        public decimal deliverfee { get; set; }
        [MaxLength(255)]
        public string operremark { get; set; }
        public decimal operamt { get; set; }
        public decimal qty { get; set; }
        [MaxLength(30)]
        public string servername { get; set; }
        public int billflag { get; set; }
        public int tablenobyinput { get; set; }
        /// <summary>
        /// takecode holds at most 10 characters, the tightest string limit in the class.
        /// </summary>
        [MaxLength(10)]
        public string takecode { get; set; }
        
    }
}
