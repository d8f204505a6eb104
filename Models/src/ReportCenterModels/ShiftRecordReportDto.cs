/*
 * Holds one row of the shift record report: when an operator logged in and out at a machine and
 * store, and the sales, receivable, received and top-up totals for that shift. It only carries
 * values and computes nothing.
 */
namespace Models.ReportCenterModels
{
	public class ShiftRecordReportDto : BaseModel
	{
		/// <summary>
		/// 登录时间
		/// </summary>
		public System.DateTime logintime { get; set; }

		/// <summary>
		/// 退出时间
		/// </summary>
		public System.DateTime logouttime { get; set; }

		/// <summary>
		/// 充值金额
		/// </summary>
		public decimal rechargeamt { get; set; }  
	
		/// <summary>
		/// 充值缴款
		/// </summary>
		public decimal rechargesubmitamt { get; set; }

		/// <summary>
		/// 门店名称
		/// </summary>
		public string storename { get; set; }
 
		/// <summary>
		/// 实收金额
		/// </summary>
		public decimal payamt { get; set; }
 
		/// <summary>
		/// 应收金额
		/// </summary>
		public decimal payableamt { get; set; }
 
		/// <summary>
		/// 销售金额
		/// </summary>
		public decimal saleamt { get; set; }
 
		/// <summary>
		/// 操作员名称
		/// </summary>
		public string opername { get; set; }
 
		/// <summary>
		/// 班结编号
		/// </summary>
		public string flowno { get; set; }
 
		/// <summary>
		/// 班结单号
		/// </summary>
		public string flowid { get; set; }
 
		/// <summary>
		/// 机器号
		/// </summary>
		public string machno { get; set; }

	}
}
