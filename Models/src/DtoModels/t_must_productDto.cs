/*
 * Extends the inherited product record with counter, store and quantity fields for one product
 * row, and adds inputqty, whose setter raises a change notification so a bound view can follow the
 * quantity picked before an operation; qty is a decimal while inputqty holds whole numbers only.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// 污点新品表
    /// </summary>
    public class t_must_productDto : t_bi_productDto
    {
        /// <summary>
        /// 专柜号
        /// </summary>
        public string specid { get; set; }
        /// <summary>
        /// 通用id
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 专柜名称
        /// </summary>
        public string specname { get; set; }
        /// <summary>
        /// 污点名称
        /// </summary>
        [MaxLength(100)]
        public string productname { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }
        private int _inputqty;
        /// <summary>
        /// 操作前选择数量
        /// </summary>
        public int inputqty
        {
            set
            {
                _inputqty = value;
                // Fires on every assignment, even an unchanged value; the string must match the
                // property name, or listeners keyed on inputqty are never told.
                RaisePropertyChanged("inputqty");
            }
            get { return _inputqty; }
        }
        /// <summary>
        /// Quantity ordered of the product, summed against the rule's num.
        /// </summary>
        public decimal orderqty { get; set; }
    }
}
