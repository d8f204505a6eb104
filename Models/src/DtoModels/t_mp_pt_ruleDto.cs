/*
 * Holds one rule row of a promotion template, linked by billid and told apart by ruleid. Its
 * numbers feed promotionInfo.remark, where amt is the threshold, reduceamt the amount taken off,
 * qty and giveqty the counts, and discount the rate printed in the summary.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     促销模板
    /// </summary>
    [Serializable]
    public class t_mp_pt_ruleDto : NotificationObject
    {
        bool _isSelected;
        /// <summary>
        /// 是否单选此规则（UI左边库商品显示柜台手动指定的组合商品款时需要判断）
        /// </summary>
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; RaisePropertyChanged("IsSelected"); } }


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

        string ruleid_; 	/// <summary>
        /// 规则id
        /// </summary>
        public string ruleid { get => ruleid_; set => ruleid_ = value; }


        /// <summary>
        /// amt is printed as an order amount for billtypes 6 and 8 and as an item count for
        /// billtype 7.
        /// </summary>
        public decimal amt { get; set; }

        /// <summary>
        /// discount is printed as stored, so 8.5 appears as 8.5折 and 50 as 50%, unlike the
        /// 0.95-style fraction on product rows.
        /// </summary>
        public decimal discount { get; set; }
        public decimal qty { get; set; }
        public decimal giveqty { get; set; }
        public decimal reduceamt { get; set; }
    }
}
