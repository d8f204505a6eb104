/*
 * Holds one row's data as public auto-properties on top of what SaleBaseModel already carries:
 * capped strings, decimals and int flags. No member has logic, so values are only stored and read.
 * Length limits are declared through DataAnnotations attributes and take effect only where
 * something reads those attributes.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.InterfaceModels;

namespace Models.DBModels
{
	[LastUpdateDateTime("2023-11-27 11:57:00")]
    public class t_sale_detail_tmp : SaleBaseModel
    {

		public int spid { get; set; }

		public int sid { get; set; }

		/// <summary>
		/// MaxLength tells DataAnnotations validation the largest string length it accepts.
		/// Assigning a longer value to the property directly neither trims it nor throws.
		/// </summary>
		[MaxLength(20)]
        public string saleid { get; set; }

		[MaxLength(20)]
        public string onlyid { get; set; }

		[MaxLength(20)]
        public string productid { get; set; }

		[MaxLength(30)]
        public string productcode { get; set; }

		[MaxLength(30)]
        public string productno { get; set; }

		[MaxLength(60)]
        public string productname { get; set; }

		[MaxLength(20)]
        public string typeid { get; set; }

		[MaxLength(30)]
        public string typename { get; set; }

		[MaxLength(20)]
        public string unit { get; set; }

		[MaxLength(60)]
        public string spec { get; set; }

		/// <summary>
		/// Decimal properties start at 0m on a new instance, and string properties start as null
		/// until set.
		/// </summary>
		public decimal qty { get; set; }

		public decimal subqty { get; set; }

		public decimal sellprice { get; set; }

		public decimal discount { get; set; }

		public decimal rrprice { get; set; }

		public decimal rramt { get; set; }

		public int presentflag { get; set; }

		public int propresentflag { get; set; }

		[MaxLength(20)]
        public string salesid { get; set; }

		[MaxLength(30)]
        public string salesname { get; set; }

		/// <summary>
		/// remark carries no MaxLength, so this class puts no cap on its length.
		/// </summary>
		public string remark { get; set; }

		public int combflag { get; set; }

		[MaxLength(20)]
        public string combid { get; set; }

		[MaxLength(20)]
        public string combproductid { get; set; }

		[MaxLength(20)]
        public string combgroupid { get; set; }

		/// <summary>
		/// billno has no MaxLength either, unlike the neighbouring string ids.
		/// </summary>
		public string billno { get; set; }

		public decimal presentprice { get; set; }

		public int hangflag { get; set; }

		public int callflag { get; set; }

		public int urgeflag { get; set; }

		[MaxLength(100)]
        public string cooktext { get; set; }

		public decimal cookaddamt { get; set; }

		[MaxLength(20)]
        public string specid { get; set; }

		[MaxLength(30)]
        public string specname { get; set; }

		public decimal addpoint { get; set; }

		public decimal roundamt { get; set; }

		public int specpriceflag { get; set; }

		public int bxxpxxflag { get; set; }

		[MaxLength(20)]
        public string cxmbillid { get; set; }

		public int seq { get; set; }

		[MaxLength(20)]
        public string fornowid { get; set; }

		/// <summary>
		/// opertype starts at 1 when constructed, while every other int here starts at 0. An object
		/// initializer or later assignment can still replace it.
		/// </summary>
		public int opertype { get; set; } = 1;

		[MaxLength(255)]
        public string operremark { get; set; }

		public decimal operamt { get; set; }

		public decimal costprice { get; set; }

		/// <summary>
		/// These four ints have no initializer, so a new object holds 0 in each until it is set.
		/// </summary>
		public int lastpresentflag { get; set; }

		public int lasthangflag { get; set; }

		public int lastcallflag { get; set; }

		public int lasturgeflag { get; set; }

    }
}
