using Model.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
  [LastUpdateDateTime("2023-10-19 11:18:00")]
  public class t_sale_master_tmp : SaleBaseModel
  {
    /// <summary>
    /// 保留ID，没有特殊意义用以保留
    /// </summary>
    public int spid { get; set; }
    /// <summary>
    /// 店铺ID
    /// </summary>
    public int sid { get; set; }
    /// <summary>
    /// 单据ID
    /// </summary>
    [MaxLength(20)]
    public string saleid { get; set; }
    /// <summary>
    /// 单据编号
    /// </summary>
    [MaxLength(30)]
    public string billno { get; set; }
    /// <summary>
    /// 单据日期
    /// </summary>
    public DateTime billdate { get; set; }
    /// <summary>
    /// 桌台ID
    /// </summary>
    [MaxLength(20)]
    public string tableid { get; set; }
    /// <summary>
    /// 桌台编号
    /// </summary>
    [MaxLength(20)]
    public string tablecode { get; set; }
    /// <summary>
    /// 桌台名字
    /// </summary>
    [MaxLength(30)]
    public string tablename { get; set; }
    /// <summary>
    /// 桌台状态(0空台1占用2预定3清理)
    /// </summary>
    public int tablestatus { get; set; }
    /// <summary>
    /// 会员ID
    /// </summary>
    [MaxLength(20)]
    public string vipid { get; set; }
    /// <summary>
    /// 会员编号
    /// </summary>
    [MaxLength(30)]
    public string vipno { get; set; }
    /// <summary>
    /// 会员姓名
    /// </summary>
    [MaxLength(50)]
    public string vipname { get; set; }
    /// <summary>
    /// 会员手机号
    /// </summary>
    [MaxLength(20)]
    public string vipmobile { get; set; }
    /// <summary>
    /// 牌价金额
    /// </summary>
    public decimal retailamt { get; set; }
    /// <summary>
    /// 实收金额
    /// </summary>
    public decimal amt { get; set; }
    /// <summary>
    /// 折扣金额
    /// </summary>
    public decimal dscamt { get; set; }
    /// <summary>
    /// 服务费率
    /// </summary>
    public decimal addamt { get; set; }
    /// <summary>
    /// 应收金额
    /// </summary>
    public decimal payment { get; set; }
    /// <summary>
    /// 找零金额
    /// </summary>
    public decimal changeamt { get; set; }
    /// <summary>
    /// 单据类型(1堂食2外带)
    /// </summary>
    public int billtype { get; set; }
    /// <summary>
    /// 第三方订单ID
    /// </summary>
    public string mallbillid { get; set; }
    /// <summary>
    /// 做数标志0未做数1已做数
    /// </summary>
    public int makedataflag { get; set; }
    /// <summary>
    /// 上传标志0未上传1已上传
    /// </summary>
    public int upflag { get; set; }
    /// <summary>
    /// 收银员ID
    /// </summary>
    [MaxLength(30)]
    public string cashid { get; set; }
    /// <summary>
    /// 服务员ID
    /// </summary>
    [MaxLength(30)]
    public string serverid { get; set; }
    /// <summary>
    /// 消费机号
    /// </summary>
    public string machno { get; set; }
    /// <summary>
    /// 外卖类型(1.FLY哥外卖2味团外卖3快点外卖4饿了么外卖)
    /// </summary>
    public int takeouttype { get; set; }
    /// <summary>
    /// 本地单号
    /// </summary>
    [MaxLength(30)]
    public string localbillno { get; set; }
    /// <summary>
    /// 退菜单号
    /// </summary>
    [MaxLength(30)]
    public string returnbillno { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    [MaxLength(100)]
    public string remark { get; set; }
    /// <summary>
    /// 就餐人数
    /// </summary>
    public int personnum { get; set; }
    /// <summary>
    /// 数据标志0未传数1已传数
    /// </summary>
    public int dataiflag { get; set; }
    /// <summary>
    /// 并桌桌台ID
    /// </summary>
    [MaxLength(30)]
    public string unitableid { get; set; }
    /// <summary>
    /// 并桌桌台编号
    /// </summary>
    [MaxLength(20)]
    public string unitableno { get; set; }
    /// <summary>
    /// 划菜桌台ID
    /// </summary>
    [MaxLength(30)]
    public string dataitableid { get; set; }
    /// <summary>
    /// 锁定状态(1已锁定)
    /// </summary>
    public int lockflag { get; set; }
    /// <summary>
    /// 收银员名字
    /// </summary>
    [MaxLength(30)]
    public string cashname { get; set; }
    /// <summary>
    /// 服务员名字
    /// </summary>
    [MaxLength(30)]
    public string servername { get; set; }
    /// <summary>
    /// 抹零金额
    /// </summary>
    public decimal roundamt { get; set; }
    /// <summary>
    /// 低消金额
    /// </summary>
    public decimal lowamt { get; set; }
    /// <summary>
    /// 单据操作类型(1开单2反审单3销售4退货)
    /// </summary>
    public int opertype { get; set; } = 1;
    /// <summary>
    /// 服务费
    /// </summary>
    public decimal serviceamt { get; set; }
    /// <summary>
    /// 外卖支付金额
    /// </summary>
    public decimal takeoutpayamt { get; set; }
    /// <summary>
    /// 配送费
    /// </summary>
    public decimal deliverfee { get; set; }
    /// <summary>
    /// 操作员理由
    /// </summary>
    [MaxLength(255)]
    public string operremark { get; set; }
    /// <summary>
    /// 作业额
    /// </summary>
    public decimal operamt { get; set; }
    /// <summary>
    /// 合计数量
    /// </summary>
    public decimal qty { get; set; }
    /// <summary>
    /// 并桌桌台名字
    /// </summary>
    [MaxLength(30)]
    public string unitablename { get; set; }
    /// <summary>
    /// 单据标志(0正常)
    /// </summary>
    public int billflag { get; set; }
    /// <summary>
    /// 无桌号订单服务器生成桌台编号
    /// </summary>
    public int tablenobyinput { get; set; }
    /// <summary>
    /// 反结状态(0正常反结1整单反结)
    /// </summary>
    public int resevrestatus { get; set; }
    /// <summary>
    /// 小程序支付完成时间
    /// </summary>
    public DateTime paytime { get; set; }
    /// <summary>
    /// 挂账标志(1堂食挂账)
    /// </summary>
    public int hangflag { get; set; }
  }
}
