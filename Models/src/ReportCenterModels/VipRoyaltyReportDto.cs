/*
 * Holds one row of the member commission report and derives a display label for the commission
 * type from its numeric code.
 */
namespace Models.ReportCenterModels
{
	/// <summary>
	/// 描述：会员提成报表实体类
	/// </summary>
	public class VipRoyaltyReportDto : BaseModel
	{
		/// <summary>
		/// 提成时间
		/// </summary>
		public System.DateTime createtime { get; set; }

		/// <summary>
		/// 销售人员
		/// </summary>
		public string salename { get; set; }

		/// <summary>
		/// 销售人员编码
		/// </summary>
		public string saleid { get; set; }

		/// <summary>
		/// 金额
		/// </summary>
		public decimal salemoney { get; set; }
		/// <summary>
		/// 门店
		/// </summary>
		public string storename { get; set; } 
		/// <summary>
		/// 提成类型
		/// </summary>
		public int opertype { get; set; }

		/// <summary>
		/// 操作提成金额
		/// </summary>
		public string saleductamt { get; set; }
		/// <summary>
		/// //提成金额
		/// </summary>
		public string ductnorm { get; set; }
 
		/// <summary>
		/// 充值类型
		/// </summary>
		public int chargetype { get; set; }

		public string typename { get; set; }

		/// <summary>
		/// Read-only label computed on each read. opertype 1 gives the purchase label, 2 gives the
		/// renewal label, and every other value, including the default 0, gives an empty string.
		/// typename above is a separate plain property and is never filled from this.
		/// </summary>
		public string opertypeString
        {
			get {
				if(opertype == 1)
                {
					return "购买";
                }
                else if(opertype == 2)
                {
					return "续费";
                }
                else
                {
					return "";
                }
 
			}
        }
	}
}
