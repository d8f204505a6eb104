/*
 * Holds one temporary cooking-instruction row for a sale line, with the same keys (sid, spid,
 * saleid), dish copy and instruction identifier as t_sale_cook_save but without the merge flag.
 * Properties are bare get/set wrappers, so limits and the index are declared only through
 * attributes.
 */
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_cook_tmp : SaleBaseModel
    {
        private int _spid;
        /// <summary>
        /// 商品明细ID*
        /// </summary>
        public int spid {get=> _spid; set=> _spid = value;}

        private int _sid;
        /// <summary>
        /// 分店ID*
        /// </summary>
        public int sid {get=> _sid; set=> _sid = value;}

        private string _saleid;
        /// <summary>
        /// 销售单据标识
        /// </summary>
        [MaxLength(20)]
        public string saleid {get=> _saleid; set=> _saleid = value;}

        private string _onlyid;
        /// <summary>
        /// 唯一标识(新增时生成GUID)
        /// </summary>
        [MaxLength(20)]
        public string onlyid {get=> _onlyid; set=> _onlyid = value;}

        private string _code;
        /// <summary>
        /// 商品编码
        /// </summary>
        [MaxLength(30)]
        public string code {get=> _code; set=> _code = value;}

        /// <summary>
        /// The 100-character limit here is wider than the 60 allowed for productname in
        /// t_sale_detail.
        /// </summary>
        private string _name;
        /// <summary>
        /// 商品名称
        /// </summary>
        [MaxLength(100)]
        public string name {get=> _name; set=> _name = value;}

        /// <summary>
        /// price and qty are decimals with no scale or sign checks here, so negative or fractional
        /// values are kept as set.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal price {get=> _price; set=> _price = value;}

        private decimal _qty;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty {get=> _qty; set=> _qty = value;}

        private int _ptype;
        /// <summary>
        /// 操作类型1、临时 2、保存
        /// </summary>
        public int ptype {get=> _ptype; set=> _ptype = value;}

        private string _cookonlyid;
        /// <summary>
        /// 料理单唯一标识
        /// </summary>
        [MaxLength(20)]
        public string cookonlyid {get=> _cookonlyid; set=> _cookonlyid = value;}

        /// <summary>
        /// Not mapped to a column; it only carries the composite index over spid, sid and saleid,
        /// matching the one declared on t_sale_cook_save.
        /// </summary>
        private string _index_sale_cook_tmp_saleid;
        /// <summary>
        /// 绑定索引saleid
        /// </summary>
        [Model.Attributes.NotMapped]
        [Index("spid", "sid", "saleid")]
        public string Index_sale_cook_tmp_saleid {get=> _index_sale_cook_tmp_saleid; set=> _index_sale_cook_tmp_saleid = value;}


    }
}
