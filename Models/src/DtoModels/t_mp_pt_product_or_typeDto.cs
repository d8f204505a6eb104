/*
 * Describes one product, product type or combo spec attached to a promotion template, either as a
 * qualifying item held in promotionInfo.promProductOrTypes or as a gift choice in
 * promotionInfo.PresentList. IsSelected and giveqty call RaisePropertyChanged on every set, so a
 * bound gift picker follows the customer's choice and quantity. The other members are plain
 * wrappers, and unlike the template header none of them carries [Required].
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     商品/类型 基础信息表
    /// </summary>
    [Serializable]
    public class t_mp_pt_product_or_typeDto : NotificationObject
    {
        //是选择赠送的商品（UI用）
        bool isSel;
        /// <summary>
        /// The setter notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsSelected { get { return isSel; } set { isSel = value; RaisePropertyChanged("IsSelected"); } }


        int id_; 	/// <summary>
        /// 自增
        /// </summary>
        public int id { get => id_; set => id_ = value; }

        int spid_; 	/// <summary>
        /// 集团
        /// </summary>
        public int spid { get => spid_; set => spid_ = value; }

        int sid_; 	/// <summary>
        /// 门店
        /// </summary>
        public int sid { get => sid_; set => sid_ = value; }

        string billid_; 	/// <summary>
        /// 促销模板id
        /// </summary>
        public string billid { get => billid_; set => billid_ = value; }

        /// <summary>
        /// ruleid starts as an empty string rather than null, so reading it before anything is
        /// assigned never returns null.
        /// </summary>
        string ruleid_ = ""; 	/// <summary>
        /// 规则id（并非每条计算规则都需赋值）
        /// </summary>
        public string ruleid { get { return ruleid_; } set => ruleid_ = value; }

        /// <summary>
        /// Only one of productid, typeid and specid should hold a value, and nothing in this class
        /// enforces that.
        /// </summary>
        string productid_; 	/// <summary>
        /// 商品id , 商品，类型，组合商品中的一种只可填一种，其它id可以为空
        /// </summary>
        public string productid { get => productid_; set => productid_ = value; }

        string productname_; 	/// <summary>
        /// 商品名称
        /// </summary>
        public string productname { get => productname_; set => productname_ = value; }

        string typeid_; 	/// <summary>
        /// 类型id
        /// </summary>
        public string typeid { get => typeid_; set => typeid_ = value; }

        int saletype_; 	/// <summary>
        /// 是否指定销售类别0 全部类别 1 指定销售类型
        /// </summary>
        public int saletype { get => saletype_; set => saletype_ = value; }

        /// <summary>
        /// discount is a fraction of the price, so 0.95 on a price of 20 gives 19.
        /// </summary>
        decimal discount_; 	/// <summary>
        /// 折扣  0.95
        /// </summary>
        public decimal discount { get => discount_; set => discount_ = value; }

        decimal price_; 	/// <summary>
        /// 换购商品价格
        /// </summary>
        public decimal price { get => price_; set => price_ = value; }

        string specid_; 	/// <summary>
        /// 规格组id，用于标识是哪个组合商品里的   （-1代表是指定可选组合商品的选择规格，用于兑换时的UI选择，不是本地促销模板自带的配置项）
        /// </summary>
        public string specid { get => specid_; set => specid_ = value; }
        /// <summary>
        /// giveqty is a decimal, so a fractional gift quantity is stored unchanged; the notice uses
        /// the lowercase name giveqty, matching the property.
        /// </summary>
        decimal giveqty_;
        /// <summary>
        ///  赠送订单数量
        /// </summary>
        public decimal giveqty { get => giveqty_; set { giveqty_ = value; RaisePropertyChanged("giveqty"); } }
    }
}
