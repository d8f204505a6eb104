/*
 * Holds one saved cooking-instruction row attached to a sale line, keyed by store (sid), line
 * (spid) and sale document (saleid), with the dish's code, name, price and quantity copied
 * alongside the instruction's own identifier. Every property is a plain get/set over a private
 * field, so nothing is validated or computed here; length limits and the index come only from
 * attributes. The fields match t_sale_cook_tmp except for unionflag.
 */
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_cook_save : SaleBaseModel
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

        private string _name;
        /// <summary>
        /// 商品名称
        /// </summary>
        [MaxLength(100)]
        public string name {get=> _name; set=> _name = value;}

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

        /// <summary>
        /// Nothing here restricts ptype to 1 or 2; any int is stored as given.
        /// </summary>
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
        /// Like ptype, unionflag is an unchecked int, so values other than 0 and 1 pass through
        /// unchanged.
        /// </summary>
        private int _unionflag;
        /// <summary>
        /// 合并标识 0为料理单未合并  1为料理单合并 
        /// </summary>
        public int unionflag {get=> _unionflag; set=> _unionflag = value;}

        /// <summary>
        /// This property is excluded from mapping and exists to carry the Index attribute, which
        /// names spid, sid and saleid in that order as one composite index; its string value is not
        /// read by anything shown.
        /// </summary>
        private string _index_sale_cook_save_saleid;
        /// <summary>
        /// 绑定索引saleid
        /// </summary>
        [Model.Attributes.NotMapped]
        [Index("spid", "sid", "saleid")]
        public string Index_sale_cook_save_saleid {get=> _index_sale_cook_save_saleid; set=> _index_sale_cook_save_saleid = value;}


    }
}
