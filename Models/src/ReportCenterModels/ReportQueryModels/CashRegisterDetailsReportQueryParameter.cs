/*
 * Query parameters for the receipt search. They add date-type, member, payment, machine, trade and
 * order filters on top of the paging and date range inherited from BaseReportQueryParameter. Each
 * setter stores the value and raises a change notification under the property's own name.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
	/// <summary>
	/// 描述：小票查询查询参数，根据这个参数查询数据库
	/// </summary> 
	public class CashRegisterDetailsReportQueryParameter : BaseReportQueryParameter
	{
		string _datetype = "";
		/// <summary>
		/// 记录日期  1 创建日期 2 操作日期
		/// </summary>
		public string datetype
		{
			get { return _datetype; }
			set {
				_datetype = value;
				RaisePropertyChanged("datetype");
			}
		}

		/// <summary>
		/// vipcond, machno, wxtrade and ordernumber start as null, while datetype and payid start
		/// empty, so both null and empty values can reach whatever builds the query from these
		/// filters.
		/// </summary>
		string _vipcond;
		/// <summary>
		/// 会员信息
		/// </summary>
		public string vipcond
		{
			get { return _vipcond; }
			set {
				_vipcond = value;
				RaisePropertyChanged("vipcond");
			}
		}


		string _payid = "";
		public string payid
		{
			get { return _payid; }
			set {
				_payid = value;
				RaisePropertyChanged("payid");
			}
		}

		string _machno;
		/// <summary>
		/// 机器号
		/// </summary>
		public string machno
		{
			get { return _machno; }
			set {
				_machno = value;
				RaisePropertyChanged("machno");
			}
		}

		string _wxtrade;
		/// <summary>
		/// 交易id(支付宝平台的交易单号)
		/// </summary>
		public string wxtrade
		{
			get { return _wxtrade; }
			set {
				_wxtrade = value;
				RaisePropertyChanged("wxtrade");
			}
		}

		string _ordernumber;
		/// <summary>
		/// 订单号
		/// </summary>
		public string ordernumber
		{
			get { return _ordernumber; }
			set {
				_ordernumber = value;
				RaisePropertyChanged("ordernumber");
			}
		}

	}
}
