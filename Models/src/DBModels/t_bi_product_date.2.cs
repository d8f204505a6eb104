/*
 * Describes when a product may be sold for a given tenant and store. It holds a date type, a begin
 * and end date, a cycle type with week and month selections, and time-of-day settings. The class
 * only stores these values; applying the rules happens elsewhere. The MaxLength attributes have no
 * effect in the setters. They matter only to code that reads data annotations, such as validation
 * or schema generation.
 */
using System;
using Newtonsoft.Json.Linq;
using Model.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// 商品日期 [t_bi_product_date]
    /// </summary>
    [LastUpdateDateTime("2024-01-03 18:10:00")]
	public class t_bi_product_date : BaseModel
	{
		private int _spid;
		private int _sid;
		/// <summary>
		/// Values longer than 20 characters are stored unchanged by the setter. Only
		/// annotation-aware code would reject them.
		/// </summary>
		private string _productid;
		private int _datetype;
		/// <summary>
		/// These dates are non-nullable. An unset record holds DateTime.MinValue in both, and no
		/// begin-before-end order is enforced.
		/// </summary>
		private DateTime _begindate;
		private DateTime _enddate;
		/// <summary>
		/// The type fields are ints without range checks. Any value a caller or loader supplies is
		/// kept as given.
		/// </summary>
		private int _cycletype;
		/// <summary>
		/// The week, month and time selections are free-form strings capped by annotation at 50,
		/// 100 and 255 characters. Their format is not parsed here.
		/// </summary>
		private string _saleweek;
		private string _salemonth;
		private string _saletime;
		private int _timetype;
		/// <summary>
		/// 租户
		/// </summary>
		public int spid
		{
			get { return _spid; }
			set { this._spid = value; }
		}
		
		/// <summary>
		/// 门店
		/// </summary>
		public int sid
		{
			get { return _sid; }
			set { this._sid = value; }
		}
		
		/// <summary>
		/// 商品编码
		/// </summary>
		[System.ComponentModel.DataAnnotations.MaxLength(20)]
		public string productid
		{
			get { return _productid; }
			set { this._productid = value; }
		}
		
		/// <summary>
		/// 日期类型
		/// </summary>
		public int datetype
		{
			get { return _datetype; }
			set { this._datetype = value; }
		}
		
		/// <summary>
		/// 起始日期
		/// </summary>
		public DateTime begindate
		{
			get { return _begindate; }
			set { this._begindate = value; }
		}
		
		/// <summary>
		/// 截止日期
		/// </summary>
		public DateTime enddate
		{
			get { return _enddate; }
			set { this._enddate = value; }
		}
		
		/// <summary>
		/// 周期类型
		/// </summary>
		public int cycletype
		{
			get { return _cycletype; }
			set { this._cycletype = value; }
		}
		
		/// <summary>
		/// 周类型
		/// </summary>
		[System.ComponentModel.DataAnnotations.MaxLength(50)]
		public string saleweek
		{
			get { return _saleweek; }
			set { this._saleweek = value; }
		}
		
		/// <summary>
		/// 月类型
		/// </summary>
		[System.ComponentModel.DataAnnotations.MaxLength(100)]
		public string salemonth
		{
			get { return _salemonth; }
			set { this._salemonth = value; }
		}
		
		/// <summary>
		/// 时间类型
		/// </summary>
		[System.ComponentModel.DataAnnotations.MaxLength(255)]
		public string saletime
		{
			get { return _saletime; }
			set { this._saletime = value; }
		}
		
		/// <summary>
		/// 时间类型
		/// </summary>
		public int timetype
		{
			get { return _timetype; }
			set { this._timetype = value; }
		}

	}
}
