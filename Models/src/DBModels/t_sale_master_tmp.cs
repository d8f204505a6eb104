/*
 * Holds one row of a temporary sale master record as a plain property bag with no methods, so all
 * of its rules live in initializers and attributes. String lengths are capped with DataAnnotations
 * MaxLength, status codes are plain ints whose meanings are given in the member comments, and
 * money fields are decimals. A new instance reads as a freshly opened, unpaid, unlocked order;
 * other ints and decimals start at 0, strings at null, and billdate and paytime at
 * DateTime.MinValue until assigned. The last two properties hold no order data and only carry
 * composite index declarations.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// The full column set also includes whatever SaleBaseModel declares. The LastUpdateDateTime
    /// attribute tags the class with a fixed timestamp string, not a value computed at run time.
    /// Four defaults are set explicitly: billtype and lastbilltype start at 1 (unpaid), opertype at
    /// 1 (newly opened) and lockflag at 0 (not locked). Code that builds a record by setting only a
    /// few fields therefore still gets those states, while every other status int, such as
    /// tablestatus, makedataflag or upflag, starts at 0. Unlike the other strings, mallbillid and
    /// machno carry no MaxLength. returnbillno stores a saleid but allows 30 characters where
    /// saleid allows 20.
    /// </summary>
    [LastUpdateDateTime("2024-07-16 11:08:00")]
    public class t_sale_master_tmp:SaleBaseModel
    {
        ///<summary>
        ///店铺ID
        ///</summary>
        public int spid { get; set; }

        ///<summary>
        ///门店ID
        ///</summary>
        public int sid { get; set; }

        ///<summary>
        ///销售ID
        ///</summary>
        [MaxLength(20)]
        public string saleid { get; set; }

        ///<summary>
        ///单据编码：本机自动生成
        ///</summary>
        [MaxLength(30)]
        public string billno { get; set; }

        ///<summary>
        ///单据日期
        ///</summary>
        public DateTime billdate { get; set; }

        ///<summary>
        ///餐厅餐桌ID
        ///</summary>
        [MaxLength(20)]
        public string tableid { get; set; }

        ///<summary>
        ///餐厅桌台编码
        ///</summary>
        [MaxLength(20)]
        public string tablecode { get; set; }

        ///<summary>
        ///餐厅桌台名称
        ///</summary>
        [MaxLength(30)]
        public string tablename { get; set; }

        ///<summary>
        ///餐桌状态:0.空台 1.点餐 2.已结帐 3.锁台下单 4.锁台结帐 5.点餐中 8.清台中 9.已预定
        ///</summary>
        public int tablestatus { get; set; }

        ///<summary>
        ///会员ID
        ///</summary>
        [MaxLength(20)]
        public string vipid { get; set; }

        ///<summary>
        ///会员卡号
        ///</summary>
        [MaxLength(30)]
        public string vipno { get; set; }

        ///<summary>
        ///会员名称
        ///</summary>
        [MaxLength(50)]
        public string vipname { get; set; }

        ///<summary>
        ///会员手机号
        ///</summary>
        [MaxLength(20)]
        public string vipmobile { get; set; }

        ///<summary>
        ///零售金额
        ///</summary>
        public decimal retailamt { get; set; }

        ///<summary>
        ///销售金额
        ///</summary>
        public decimal amt { get; set; }

        ///<summary>
        ///折扣金额
        ///</summary>
        public decimal dscamt { get; set; }

        ///<summary>
        ///附加金额(服务费等)
        ///</summary>
        public decimal addamt { get; set; }

        ///<summary>
        ///实付金额
        ///</summary>
        public decimal payment { get; set; }

        ///<summary>
        ///找零金额
        ///</summary>
        public decimal changeamt { get; set; }

        ///<summary>
        ///支付状态 1.未支付 2.已支付 3.部分退款 4.全额退款
        ///</summary>
        public int billtype { get; set; } = 1;

        ///<summary>
        ///最后一次退款状态  1.未支付 2.已支付 3.部分退款 4.全额退款
        ///</summary>
        public int lastbilltype { get; set; } = 1;

        ///<summary>
        ///平台单据编号，如美团、饿了么的订单ID
        ///</summary>
        public string mallbillid { get; set; }

        ///<summary>
        ///制单标志:0.不制单 1.制单 2.打印单
        ///</summary>
        public int makedataflag { get; set; }

        ///<summary>
        ///上传标志
        ///</summary>
        public int upflag { get; set; }

        ///<summary>
        ///管班ID
        ///</summary>
        [MaxLength(30)]
        public string cashid { get; set; }

        ///<summary>
        ///下单服务员ID
        ///</summary>
        [MaxLength(30)]
        public string serverid { get; set; }

        ///<summary>
        ///机号
        ///</summary>
        public string machno { get; set; }

        ///<summary>
        ///外卖类型
        ///</summary>
        public int takeouttype { get; set; }

        ///<summary>
        ///本地交易流水号
        ///</summary>
        [MaxLength(30)]
        public string localbillno { get; set; }

        ///<summary>
        ///退款时标记是哪一账单退款 存对应账单的saleid
        ///</summary>
        [MaxLength(30)]
        public string returnbillno { get; set; }

        ///<summary>
        ///备注
        ///</summary>
        [MaxLength(100)]
        public string remark { get; set; }

        ///<summary>
        ///用餐人数
        ///</summary>
        public int personnum { set; get; }

        /// <summary>
        /// 是否需要联动order表创建数据 0.不要  1.需要
        /// </summary>
        public int dataiflag { get; set; }

        /// <summary>
        /// 所选择的联台餐桌id
        /// </summary>     
        [MaxLength(30)]
        public string unitableid { get; set; }

        /// <summary>
        /// 所选择的联台台号
        /// </summary>        
        [MaxLength(20)]
        public string unitableno { get; set; }

        /// <summary>
        /// 所选择的联台名称
        /// </summary>      
        [MaxLength(30)]
        public string dataitableid { get; set; }

        /// <summary>
        /// 是否锁台 0.否 1.是
        /// </summary>       
        public int lockflag { get; set; } = 0;

        /// <summary>
        /// 管班名称
        /// </summary>
        [MaxLength(30)]
        public string cashname { get; set; }

        /// <summary>
        /// 服务员名称
        /// </summary>
        [MaxLength(30)]
        public string servername { get; set; }

        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal roundamt { get; set; }

        /// <summary>
        ///  低价明细合计金额
        /// </summary>
        public decimal lowamt { get; set; }

        /// <summary>
        /// 操作类型： 1=新开;2=加菜;3=退菜;4=赠菜;5=修改数量;6=修改价格;7=折扣;8=总折扣;9=换台;10=转台;11=并台;12=开2次;13=开1次;14=改台号;15=备注;16=交班记录;17=挂账;18=退货;19=换菜
        /// </summary>
        public int opertype { get; set; } = 1;

        /// <summary>
        /// 服务费  明细重复计算服务费，订单只计算一次服务费
        /// </summary>
        public decimal serviceamt { get; set; }

        /// <summary>
        ///外卖实付金额(含配送费)
        /// </summary>
        public decimal takeoutpayamt { get; set; }

        /// <summary>
        /// 外卖的配送费
        /// </summary>
        public decimal deliverfee { get; set; }

        /// <summary>
        /// 操作备注
        /// </summary>
        [MaxLength(255)]
        public string operremark { get; set; }

        /// <summary>
        /// 操作的金额
        /// </summary>
        public decimal operamt { get; set; }

        /// <summary>
        /// 反结账时恢复需要使用的数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 所选择的联台名称
        /// </summary>      
        [MaxLength(30)]
        public string unitablename { get; set; }
        
        /// <summary>
        /// 是否已经打印了预打印账单 0:未打印 1:已打印
        /// </summary>      
        public int billflag { get; set; }
        
        /// <summary>
        ///是否手动输入餐位号  0:否  1：是
        /// </summary>      
        public int tablenobyinput { get; set; }
        
        /// <summary>
        /// 订位状态  0.未订位 1.已订位 2.已预定完成 2.订位取消
        /// </summary>      
        public int resevrestatus { get; set; }
        
        /// <summary>
        /// 结账时间
        /// </summary>      
        public DateTime paytime { get; set; }
        
        /// <summary>
        /// 是否挂单标记
        /// </summary>      
        public int hangflag { get; set; }
        
        /// <summary>
        /// 是否有预打印账单单据
        /// </summary>      
        public int prnpreflag { get; set; }
        
        /// <summary>
        /// 联台桌位名称
        /// </summary>      
        [MaxLength(200)]
        public string allunitablenames { get; set; }
        
        /// <summary>
        /// 线上渠道编码
        /// </summary>
        [MaxLength(20)]
        public string onlinecode { get; set; }
        
        /// <summary>
        /// Declares a composite index over spid, sid and saleid, in that order, with the two store
        /// keys leading. A lookup of one sale inside one store, for example spid 3, sid 12 and a
        /// given saleid, is matched on all three columns. The property itself is marked NotMapped
        /// and is never read or set by this class, so only its attribute carries meaning and it
        /// never holds an order value.
        /// </summary>
        [Index(new string[] { "spid", "sid", "saleid" })]
        [NotMapped]
        public string Index_sale_master_tmp_saleid { get; set; }
        
        /// <summary>
        /// Follows the same pattern with tableid in place of saleid: store keys first, then the
        /// table. A search for the record sitting on one table of one store, for example spid 3,
        /// sid 12 and a given tableid, is matched on these columns. Only tableid is covered, so
        /// lookups by tablecode, unitableid or tablename are outside this index. Like the property
        /// above, it is NotMapped and holds no order value.
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "tableid" })]
        public string Index_sale_master_tmp_tableid { get; set; }
    }
}
