using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 产品库存的警戒数量
    /// </summary>
    public class t_product_warn : BaseModel
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 公司ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 栏位ID
        /// </summary>
        [MaxLength(30)]
        public string onlyid { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        [MaxLength(30)]
        public string productid { get; set; }

        /// <summary>
        /// 规格ID
        /// </summary>
        [MaxLength(30)]
        public string specid { get; set; }

        /// <summary>
        /// 警戒数量
        /// </summary>
        public decimal warnqty { get; set; }

        /// <summary>
        /// 已卖数量
        /// </summary>
        public decimal saleqty { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal leftqty { get; set; }
    }
}
