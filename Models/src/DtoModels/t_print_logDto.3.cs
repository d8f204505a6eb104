using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto模型类，用于接口传输对象
    /// </summary>
    [Serializable]
    public class t_print_logDto : BaseModel
    {
        /// <summary>
        /// 店铺id
        /// </summary>      
        public int spid { get; set; }
		/// <summary>
        /// 门店id
        /// </summary>      
        public int sid { get; set; }
		/// <summary>
        /// 销售单号
        /// </summary>      
        public string billno { get; set; }
		/// <summary>
        /// 销售单id
        /// </summary>      
        public string saleid { get; set; }
		/// <summary>
        /// 唯一值
        /// </summary>      
        public string onlyid { get; set; }
		/// <summary>
        /// 机器号
        /// </summary>      
        public string machno { get; set; }
		/// <summary>
        /// 商品id
        /// </summary>      
        public string dishid { get; set; }
		/// <summary>
        /// 打印机id
        /// </summary>      
        public int printerid { get; set; }
		/// <summary>
        /// 数量
        /// </summary>      
        public decimal qty { get; set; }
		/// <summary>
        /// 打印时间
        /// </summary>      
        public DateTime printtime { get; set; }
		/// <summary>
        /// 商品名称
        /// </summary>      
        public string productname { get; set; }
        public string tablecode { get; set; }
		/// <summary>
        /// 变化
        /// </summary>      
        public int prodchgflag { get; set; }
		/// <summary>
        /// 本地销售单号
        /// </summary>      
        public string localbillno { get; set; }
		/// <summary>
        /// 本地真实单号
        /// </summary>      
        public string realbillno { get; set; }
		/// <summary>
        /// 逻辑订单号
        /// </summary>      
        public string ordernumber { get; set; }
		/// <summary>
        /// 外卖
        /// </summary>      
        public int takeout { get; set; }
		/// <summary>
        /// 外卖完成顺序
        /// </summary>      
        public int takeoutsort { get; set; }
		/// <summary>
        /// 外卖信息
        /// </summary>      
        public string togoinfo { get; set; }
		/// <summary>
        /// 备注
        /// </summary>      
        public string remark { get; set; }
		/// <summary>
        /// 客户数
        /// </summary>      
        public int personnum { get; set; }
		/// <summary>
        /// 时间
        /// </summary>      
        public int timeout { get; set; }
		/// <summary>
        /// 服务人员
        /// </summary>      
        public string servername { get; set; }
		/// <summary>
        /// 打印机编码
        /// </summary>      
        public string printercode { get; set; }
		/// <summary>
        /// 打印机名字
        /// </summary>      
        public string printername { get; set; }
		/// <summary>
        /// 原价
        /// </summary>      
        public decimal rrprice { get; set; }
		/// <summary>
        /// 原金额
        /// </summary>      
        public decimal rramt { get; set; }
		/// <summary>
        /// 送餐地区
        /// </summary>      
        public string areaid { get; set; }
		/// <summary>
        /// 主扫ID
        /// </summary>      
        public string masteronlyid { get; set; }
		
		public t_print_logDto()
		{
		}
		
		public t_print_logDto(string tmpareaid, string tmpmachno, t_sale_master_tmpDto tmpmaster, t_sale_detail_tmpDto detail, t_printer_kitchen_setDto tmpprinter)
		{
			this.sid = detail.sid;
			this.spid = detail.spid;
			this.saleid = detail.saleid;
			this.onlyid = detail.onlyid;
			if (tmpprinter != null)
			{
				this.dishid = tmpprinter.dishid;
				this.printerid = tmpprinter.id;
				this.printercode = tmpprinter.code;
				this.printername = tmpprinter.printername;
			}
			if (tmpmaster != null)
			{
				this.billno = tmpmaster.billno;
				this.tablecode = tmpmaster.tablecode;
			}
			if (string.IsNullOrEmpty(tmpareaid))
			{
				tmpareaid = "0";
			}
			this.areaid = tmpareaid;
			this.qty = detail.qty;
			this.productname = detail.productname;
			this.machno = tmpmachno;
			this.createtime = DateTime.Now;
			this.printtime = DateTime.Now;
			this.rrprice = detail.rrprice;
			this.rramt = detail.rramt;
		}
    }
}
