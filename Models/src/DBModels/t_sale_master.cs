/*
 * Holds one sale or order header as a plain property bag: nothing in the class computes, checks or
 * links its fields, so code elsewhere fills and reads them. The MaxLength attributes limit the
 * string columns, and the three NotMapped index properties at the end give the composite indexes
 * for the local table. Every amount is a decimal and every code or flag is an int. Apart from
 * billtype and opertype, which both start at 1, each property starts at its type's default when an
 * instance is created: zero, null or DateTime.MinValue.
 */
using System;
using Model.Attributes;
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// The class adds its own columns to those it inherits from BaseModel. Strings without
    /// MaxLength (mallbillid, machno, onlinecode) carry no length limit here. No amount field is
    /// worked out from the others in this class, so totals such as payment, amt and dscamt stay
    /// consistent only if the caller sets them that way.
    /// </summary>
    [LastUpdateDateTime("2024-08-21 10:00:00")]
    public class t_sale_master : BaseModel
    {
        /// <summary>
        /// 母餐厅/集团
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 销售单id
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        [MaxLength(30)]
        public string billno { get; set; }

        /// <summary>
        /// 点单日期
        /// </summary>
        public DateTime billdate { get; set; }

        /// <summary>
        /// 桌台ID
        /// </summary>
        [MaxLength(30)]
        public string tableid { get; set; }

        ///<summary>
        ///餐厅桌台编码 (SaleMasterBusiness.RepalceMaster stores it with the bill)
        ///</summary>
        [MaxLength(20)]
        public string tablecode { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        [MaxLength(100)]
        public string tableno { get; set; }

        /// <summary>
        /// 桌台名称
        /// </summary>
        [MaxLength(30)]
        public string tablename { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        [MaxLength(20)]
        public string vipid { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        [MaxLength(30)]
        public string vipno { get; set; }

        /// <summary>
        /// 会员姓名
        /// </summary>
        [MaxLength(50)]
        public string vipname { get; set; }

        /// <summary>
        /// 会员手机
        /// </summary>
        [MaxLength(20)]
        public string vipmobile { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public int personnum { get; set; }

        /// <summary>
        /// 单套餐厅消费总额
        /// </summary>
        public decimal retailamt { get; set; }

        /// <summary>
        /// 总优惠金额
        /// </summary>
        public decimal amt { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal dscamt { get; set; }

        /// <summary>
        /// 附加费
        /// </summary>
        public decimal addamt { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal payment { get; set; }

        /// <summary>
        /// 总找零金额
        /// </summary>
        public decimal changeamt { get; set; }


        /// <summary>
        /// The initializer sets this to 1 on every new instance, unlike most int fields here, which
        /// start at 0. A record built without setting billtype is therefore stored as type 1, not
        /// 0. opertype below starts at 1 in the same way.
        /// </summary>
        public int billtype { get; set; } = 1;//                                  -- 单据类型 1退货 2反销

        /// <summary>
        /// 小程序单号
        /// </summary>
        public string mallbillid { get; set; }

        /// <summary>
        /// 生产产生标志 1不产生 0产生
        /// </summary>
        public int makedataflag { get; set; }

        /// <summary>
        /// 上传标志 1不上传 0上传
        /// </summary>
        public int upflag { get; set; }

        /// <summary>
        /// 收银ID
        /// </summary>
        [MaxLength(30)]
        public string cashid { get; set; }

        /// <summary>
        /// 外卖平台流水号
        /// </summary>
        [MaxLength(30)]
        public string serverid { get; set; }

        /// <summary>
        /// 收银设备编码
        /// </summary>
        public string machno { get; set; }

        /// <summary>
        /// 外卖类型 
        /// </summary>
        public int takeouttype { get; set; }

        /// <summary>
        /// 本地单号-用于本地存储订单
        /// </summary>
        [MaxLength(30)]
        public string localbillno { get; set; }

        /// <summary>
        /// 退单号
        /// </summary>
        [MaxLength(30)]
        public string returnbillno { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(100)]
        public string remark { get; set; }

        /// <summary>
        /// 来源单号
        /// </summary>
        [MaxLength(30)]
        public string ordernumber { get; set; }

        /// <summary>
        /// 四舍五入后金额
        /// </summary>
        public decimal roundamt { get; set; }

        /// <summary>
        /// 收银员姓名
        /// </summary>
        [MaxLength(30)]
        public string cashname { get; set; }

        /// <summary>
        /// 低于一分钟金额
        /// </summary>
        public decimal lowamt { get; set; }

        /// <summary>
        /// No attribute and no initializer, so a new record starts at 0 and nothing in this class
        /// changes it. Any counting has to happen in the code that uploads or saves the record.
        /// </summary>
        public int UpLoadNums { get; set; }

        /// <summary>
        /// 操作类型 1退货  2订单
        /// </summary>
        public int opertype { get; set; } = 1;

        /// <summary>
        /// 服务金额
        /// </summary>
        public decimal serviceamt { get; set; }

        /// <summary>
        /// 外卖平台结算金额
        /// </summary>
        public decimal takeoutpayamt { get; set; }

        /// <summary>
        /// 配送费
        /// </summary>
        public decimal deliverfee { get; set; }

        /// <summary>
        /// 操作员备注
        /// </summary>
        [MaxLength(255)]
        public string operremark { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal operamt { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 服务员姓名
        /// </summary>
        [MaxLength(30)]
        public string servername { get; set; }

        /// <summary>
        /// 账单标志 0下单成功 1下单中 2预结中 3结算中 4账单明细删除中  9下单失败账单 10预结失败账单 11结算失败账单 12结算成功
        /// </summary>
        public int billflag { get; set; }

        /// <summary>
        /// 手动输入桌台号 1是 0否
        /// </summary>
        public int tablenobyinput { get; set; }

        /// <summary>
        /// 取餐号
        /// </summary>
        [MaxLength(10)]
        public string takecode { get; set; }

        /// <summary>
        /// 多次扫码登记-合台时用
        /// </summary>
        [MaxLength(200)]
        public string allunitablenames { get; set; }

        /// <summary>
        /// 外卖地址
        /// </summary>
        [MaxLength(200)]
        public string address { get; set; }

        /// <summary>
        /// 客户名称
        /// </summary>
        [MaxLength(30)]
        public string customername { get; set; }

        /// <summary>
        /// 客户电话
        /// </summary>
        [MaxLength(30)]
        public string tel { get; set; }

        /// <summary>
        /// 里脏预下单助记码
        /// </summary>
        public string onlinecode { get; set; }

        /// <summary>
        /// 订单完成标志 0未完成（SaleDetailBusiness.GetSaleDetailCount 读取；保存时不写，取默认值 0）
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int isfinish { get; set; }
        /// <summary>
        /// 上传失败次数（SaleMasterBusiness.UpdateSaleMasterUpLoadNums 加 1，自动上传只取不足 5 次的单）
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int uploadnum { get; set; }
        /// <summary>
        /// The Index attribute lists its columns in order, spid, sid and then saleid, so the index
        /// is keyed by group, then store, then sale id. The property exists only to carry the
        /// attribute. Its string value is never read or written in this class.
        /// </summary>
        [Index(new string[] { "spid", "sid", "saleid" })]
        [NotMapped]
        public string Index_sale_master_saleid { get; set; }

        /// <summary>
        /// The composite index is on spid, sid and status, in that order, so status is the third
        /// key after group and store. status is not one of the properties declared in this class.
        /// Like the other index holders, this property stores no data of its own.
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "status" })]
        public string Index_sale_master_status{ get; set; }

        /// <summary>
        /// Keys spid, sid and then billdate, so records for one group and store are ordered by
        /// their order date. Any date-range lookup that also fixes spid and sid can follow that
        /// order.
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "billdate" })]
        public string Index_sale_master_billdate { get; set; }

        
    }
}
