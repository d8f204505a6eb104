/*
 * Holds one store's kitchen display detail scheme: its type, what it associates with, the product,
 * category and area ids it covers, the merge switches, and the order and product page layout. The
 * three id lists are single strings marked as text columns, so callers pack and parse any list
 * format. Layout ints carry default values as attribute strings, such as one row by four columns
 * for orders and for products. Lane modes carry a detailsettingid string of the same name and
 * type.
 */
using Model.Attributes;
using System.ComponentModel;
namespace Models.DBModels
{
    /// <summary>
    /// DefaultValue attributes are metadata only and do not set the properties, so a newly
    /// constructed instance has 0 for orderrow, ordercolumn and every font size until a loader or
    /// caller applies the listed defaults. The type and associationtype codes are plain ints with
    /// no range check.
    /// </summary>
    [LastUpdateDateTime("2024-08-07 09:20:00")]
    public class t_bi_kds_detail_setting : BaseModel
    {
		/// <summary>
		/// 设置id
		/// </summary>
		public string detailsettingid { get; set; }
		/// <summary>
		/// 方案id
		/// </summary>
		public int sid { get; set; }
		/// <summary>
		/// 门店id
		/// </summary>
		public int spid { get; set; }
		/// <summary>
		/// 设置类型，9重量，1菜品，2套餐，3收银秤，4屏幕
		/// </summary>
		public int type { get; set; }
		/// <summary>
		/// 关联类型：1菜品，2分类，3区域
		/// </summary>
		public int associationtype { get; set; }
		/// <summary>
		/// 关联菜品
		/// </summary>
		[Models.Attributes.Text]
		public string productids { get; set; }
		/// <summary>
		/// 关联菜品分类
		/// </summary>
		[Models.Attributes.Text]
		public string producttypeids { get; set; }
		/// <summary>
		/// 关联区域
		/// </summary>
		[Models.Attributes.Text]
		public string areaids { get; set; }
		/// <summary>
		/// 菜品合并标识：0分开显示，1去重,2：显示画面数量
		/// </summary>
		public bool productmergeflag { get; set; }
		/// <summary>
		/// 订单菜品合并标识；false：菜品时间不一样不合并，true时间一样也合并，之前的逻辑等于false
		/// </summary>
		public bool orderprodcutmergeflag { get; set; }
		/// <summary>
		/// 套餐菜品合并标识；false：菜品时间不一样不合并，true时间一样也合并，之前的逻辑等于false
		/// </summary>
		public bool comboproductmergeflag { get; set; }
		/// <summary>
		/// 做法合并标识
		/// </summary>
		public bool practicemergeflag { get; set; }
		/// <summary>
		/// 超时合并标识
		/// </summary>
		public bool overtimemergeflag { get; set; }
		/// <summary>
		/// 备注合并标识
		/// </summary>
		public bool remarkmergeflag { get; set; }
		/// <summary>
		/// 订单显示页面行
		/// </summary>
		[DefaultValue("1")]
		[Default]
		public int orderrow { get; set; }
		/// <summary>
		/// 订单显示页面列
		/// </summary>
		[DefaultValue("4")]
		[Default]
		public int ordercolumn { get; set; }
		/// <summary>
		/// 桌号标题文字大小
		/// </summary>
		[DefaultValue("20")]
		[Default]
		public int titlefontsize { get; set; }
		/// <summary>
		/// 传菜数量文字大小
		/// </summary>
		[DefaultValue("17")]
		[Default]
		public int transmitqtyfontsiz { get; set; }
		/// <summary>
		/// 订单备注标记显示标识
		/// </summary>
		[DefaultValue("1")]
		[Default]
		public int orderremarkflag { get; set; }
		/// <summary>
		/// 订单备注标记显示文字大小
		/// </summary>
		[DefaultValue("17")]
		[Default]
		public int orderremarkfontsize { get; set; }
		/// <summary>
		/// 订单菜品名称大小
		/// </summary>
		[DefaultValue("18")]
		[Default]
		public int orderproductfontsize { get; set; }		
		/// <summary>
		/// 订单菜品数量大小
		/// </summary>
		[DefaultValue("17")]
		[Default]
		public int orderproductqtyfontsize { get; set; }
		/// <summary>
		/// 订单标签显示标识
		/// </summary>
		[DefaultValue("1")]
		[Default]
		public int ordertagflag { get; set; }
		/// <summary>
		/// 菜品显示模式0:分行划格，1：均分显示
		/// </summary>
		public int productdisplaymode { get; set; }
		/// <summary>
		/// 菜品显示页面行
		/// </summary>
		[DefaultValue("1")]
		[Default]
		public int productrow { get; set; }
		/// <summary>
		/// 菜品显示页面列
		/// </summary>
		[DefaultValue("4")]
		[Default]
		public int productcolumn { get; set; }
	}
}
