/*
 * Names one kitchen display lane mode for a store and the order types it serves, linking to detail
 * settings through detailsettingid.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
namespace Models.DBModels
{
    public class t_bi_kds_lanemode:BaseModel
    {
		/// <summary>
		/// 设置id
		/// </summary>
		public int sid { get; set; }
		/// <summary>
		/// 门店id
		/// </summary>
		public int spid { get; set; }
		/// <summary>
		/// 模式id
		/// </summary>
		[MaxLength(20)]
		public string lanemodeid { get; set; }
		/// <summary>
		/// 模式名称
		/// </summary>
		public string lanemodenaem { get; set; }
		/// <summary>
		/// 对应的订单类型，0堂食，1外带，2外卖
		/// </summary>
		public string ordertypes { get; set; }
		/// <summary>
		/// String id with the same name and type as t_bi_kds_detail_setting.detailsettingid.
		/// </summary>
		public string detailsettingid { get; set; }
	}
}
