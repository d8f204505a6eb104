using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-09-15 10:10:00")]
    /// <summary>
    /// 子商品设置
    /// </summary>
    public class t_bi_comb_set : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        /// <summary>
        /// 组合商品ID
        /// </summary>
        [MaxLength(20)]
        public string combid { get; set; }
        /// <summary>
        /// 选择数量
        /// </summary>
        public decimal selectqty { get; set; }
        /// <summary>
        /// 是否重复选择
        /// </summary>
        public int repeatflag { get; set; }
        /// <summary>
        /// 子商品ID
        /// </summary>
        [MaxLength(20)]
        public string productid { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        [MaxLength(20)]
        public string barcode { get; set; }
        /// <summary>
        /// 子商品名称
        /// </summary>
        [MaxLength(60)]
        public string productname { get; set; }
        [MaxLength(20)]
        public string unit { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        [MaxLength(60)]
        public string size { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 加价
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 是否默认
        /// </summary>
        public int defflag { get; set; }
        /// <summary>
        /// 分组ID
        /// </summary>
        [MaxLength(20)]
        public string groupid { get; set; }
        /// <summary>
        /// 分组名称
        /// </summary>
        [MaxLength(30)]
        public string groupname { get; set; }
        /// <summary>
        /// 规格编码
        /// </summary>
        [MaxLength(10)]
        public string suitcode { get; set; }
    }
}
