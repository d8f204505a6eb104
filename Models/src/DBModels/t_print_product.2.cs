using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 打印机对应的产品
    /// </summary>
    public class t_print_product : BaseModel
    {
        /// <summary>
        /// 分店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 出单机ID
        /// </summary>
        public int printerid { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        public int itype { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        [MaxLength(30)]
        public string productid { get; set; }

        /// <summary>
        /// 口味编码
        /// </summary>
        [MaxLength(30)]
        public string productdetailid { get; set; }
    }
}
