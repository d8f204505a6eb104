/*
 * Declares two BaseModel records for payment methods. t_bi_payway_store repeats most columns of
 * t_bi_payway but has no changeflag, depositflag or rechargeflag.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
	[LastUpdateDateTime("2023-08-24 19:33:00")]
	public class t_bi_payway : BaseModel
	{
		public int spid { get; set; }
		public int sid { get; set; }
		/// <summary>
		/// MaxLength only informs validators and Entity Framework; assigning a longer string here
		/// does not throw.
		/// </summary>
		[MaxLength(20)]
		public string payid { get; set; }

		[MaxLength(10)]
		public string code { get; set; }

		public string name { get; set; }
		/// <summary>
		/// Decimal keeps a rate exact, without binary floating-point rounding.
		/// </summary>
		public decimal rate { get; set; }
		public int handoverflag { get; set; }
		public int pointflag { get; set; }
		public int stopflag { get; set; }
		public int paytype { get; set; }
		public int opencashflag { get; set; }
		public int isort { get; set; }
		[MaxLength(100)]
		public string remark { get; set; }
		public int fuseflag { get; set; }
		public int scanflag { get; set; }
		public int operflag { get; set; }
		public int padflag { get; set; }
		public int changeflag { get; set; }
		public int depositflag { get; set; }
		public int rechargeflag { get; set; }
	}

	public class t_bi_payway_store : BaseModel
	{
		public int spid { get; set; }
		public int sid { get; set; }
		[MaxLength(20)]
		public string payid { get; set; }

		[MaxLength(10)]
		public string code { get; set; }

		public string name { get; set; }
		public decimal rate { get; set; }
		public int handoverflag { get; set; }
		public int pointflag { get; set; }
		public int stopflag { get; set; }
		public int paytype { get; set; }
		public int opencashflag { get; set; }
		public int isort { get; set; }
		/// <summary>
		/// Unlike t_bi_payway, remark is an int here, so copying remark between the two types needs
		/// a conversion.
		/// </summary>
		public int remark { get; set; }
		public int fuseflag { get; set; }
		public int scanflag { get; set; }
		public int operflag { get; set; }
		public int padflag { get; set; }
	}

}
