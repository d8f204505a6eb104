/*
 * Flat record for one entry of the cashier flow report. It holds ids, bill number and type, table,
 * member number and mobile, payment method, money amounts, operator ids and names, bill date,
 * status, remark and creation time. Every property is a plain get/set over its own backing field,
 * with no validation, conversion or change notification beyond what BaseModel provides.
 */
using System;
namespace Models.ReportCenterModels
{
	/// <summary>
	/// 数据流水表
	/// </summary>
	public class CashRegisterDetailsReportDto : BaseModel
	{
		private string _sid; public string sid{get{return _sid;}set{_sid=value;}}
		private string _spid; public string spid{get{return _spid;}set{_spid=value;}}
		private string _saleid; public string saleid{get{return _saleid;}set{_saleid=value;}}
		private string _billno; public string billno{get{return _billno;}set{_billno=value;}}
		private string _billtype; public string billtype{get{return _billtype;}set{_billtype=value;}}
		private string _tableid; public string tableid{get{return _tableid;}set{_tableid=value;}}
		private string _tablename; public string tablename{get{return _tablename;}set{_tablename=value;}}
		private string _vipno; public string vipno{get{return _vipno;}set{_vipno=value;}}
		private string _vipmobile; public string vipmobile{get{return _vipmobile;}set{_vipmobile=value;}}
		private string _payid; public string payid{get{return _payid;}set{_payid=value;}}
		private string _payname; public string payname{get{return _payname;}set{_payname=value;}}
		/// <summary>
		/// amt, dscamt, payment and payamt are independent decimals that default to 0. Nothing here
		/// enforces that payment equals amt minus dscamt.
		/// </summary>
		private decimal _amt; public decimal amt{get{return _amt;}set{_amt=value;}}
		private decimal _dscamt; public decimal dscamt{get{return _dscamt;}set{_dscamt=value;}}
		private decimal _payment; public decimal payment{get{return _payment;}set{_payment=value;}}
		private string _cashid; public string cashid{get{return _cashid;}set{_cashid=value;}}
		private string _serverid; public string serverid{get{return _serverid;}set{_serverid=value;}}
		private string _servername; public string servername{get{return _servername;}set{_servername=value;}}
		private string _cashname; public string cashname{get{return _cashname;}set{_cashname=value;}}
		/// <summary>
		/// billdate and createtime are DateTime values, so they default to DateTime.MinValue when
		/// the source sets nothing, unlike the string dates in the member report rows.
		/// </summary>
		private DateTime _billdate; public DateTime billdate{get{return _billdate;}set{_billdate=value;}}
		/// <summary>
		/// status is a string here but an int in QueryCriteriaModel, so filtering by it needs a
		/// conversion on one side.
		/// </summary>
		private string _status; public string status{get{return _status;}set{_status=value;}}
		private string _remark; public string remark{get{return _remark;}set{_remark=value;}}
		private DateTime _createtime; public DateTime createtime{get{return _createtime;}set{_createtime=value;}}
		private decimal _payamt; public decimal payamt{get{return _payamt;}set{_payamt=value;}}
	}
}
