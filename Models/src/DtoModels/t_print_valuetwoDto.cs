using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 后加打印模板
    /// </summary>
    [Serializable]
    public class t_print_valuetwoDto:BaseModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 小菜烹饪方式
        /// </summary>
        public string cooktext { get; set; }
        /// <summary>
        /// 进货数量
        /// </summary>
        public string inqty { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productname { get; set; }
        /// <summary>
        /// 商品名称——数量——金额
        /// </summary>
        public string productname_qty_amt { get; set; }
        /// <summary>
        /// 商品名称——数量——赠送金额
        /// </summary>
        public string productname_qty_rramt { get; set; }
        /// <summary>
        /// 商品名称————售价————数量————赠送金额
        /// </summary>
        public string productname_rrprice_qty_rramt { get; set; }
        /// <summary>
        /// 商品名称——进货数量——数量
        /// </summary>
        public string productname_inqty_qty { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public string rrprice { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public string sellprice { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public string index { get; set; }
        /// <summary>
        /// 商品类别名称
        /// </summary>
        public string protypename { get; set; }
        public string dishtypeid { get; set; }
        public int protypesort { get; set; }
        public string comboflag { get; set; }
        public string combid { get; set; }
    }
}
