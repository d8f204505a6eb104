/*
 * Records the extra items added to a sale, of the kinds listed on ptype, each with a code, name,
 * unit price and quantity. A record is tied to its sale by saleid. The non-mapped property
 * declares an index over spid, sid and saleid for that lookup. Because those column names are
 * strings, renaming the properties means updating the attribute as well.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_cook : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _onlyid;
        private string _code;
        private string _name;
        /// <summary>
        /// price and qty are stored separately, and no total is computed here; both default to 0.
        /// </summary>
        private decimal _price;
        private decimal _qty;
        /// <summary>
        /// ptype defaults to 0, which is none of the listed kinds, so a new record must have it set
        /// explicitly.
        /// </summary>
        private int _ptype;

        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        /// <summary>
        /// onlyid allows 20 characters here but 30 in t_product_warn, so a value copied from there
        /// may exceed this limit.
        /// </summary>
        [MaxLength(20)]
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        [MaxLength(30)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        [MaxLength(100)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        /// <summary>
        /// 1菜品加料
        /// 2套系
        /// 3值台洗杯
        /// 4清洁费
        /// </summary>
        public int ptype
        {
            get { return _ptype; }
            set { _ptype = value; }
        }

        /// <summary>
        /// 单据索引 saleid
        /// </summary>
        [Models.Attributes.Index(new string[] { "spid", "sid", "saleid" })]
        [NotMapped]
        public string Index_sale_cook_saleid { get; set; }
    }
}
