/*
 * Holds per-product warning and timeout thresholds for a store's kitchen display, as plain ints.
 */
using Model.Attributes;
namespace Models.DBModels
{
    public class t_bi_kds_detail_timeoutsetting:BaseModel
    {
		public int sid { get; set; }
		public int spid { get; set; }
		public string productid { get; set; }
		/// <summary>
		/// 预警时间
		/// </summary>
		public int forewarningtime { get; set; }
		/// <summary>
		/// 超时时间
		/// </summary>
		public int overtime { get; set; }
	}
}
