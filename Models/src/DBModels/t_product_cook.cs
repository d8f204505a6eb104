/*
 * Stores an add-on allowed for a product, with its group, unit price, a minimum and a maximum
 * quantity each paired with an int flag, and a defrecommend value. A non-mapped property carries
 * an Index attribute over spid, sid and productid. Because those column names are plain strings,
 * renaming the properties means updating the attribute too. Values are only stored; nothing ties
 * the quantities to their flags or to each other.
 */
using Model.Attributes;
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_product_cook : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _productid;
        private string _cookcode;
        private string _groupid;
        private decimal _price;
        /// <summary>
        /// Each flag is an int kept beside its decimal limit. Setting mandatoryqty or maximum does
        /// not set the flag, so, for example, mandatoryflag 0 with mandatoryqty 2 is a storable
        /// state.
        /// </summary>
        private int _mandatoryflag;
        private decimal _mandatoryqty;
        private int _maximumflag;
        private decimal _maximum;
        private int _defrecommend;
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
        [MaxLength(30)]
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        /// <summary>
        /// cookcode allows up to 100 characters, more than the 30 declared for productid and
        /// groupid.
        /// </summary>
        [MaxLength(100)]
        public string cookcode
        {
            get { return _cookcode; }
            set { _cookcode = value; }
        }
        /// <summary>
        /// 加料分类
        /// </summary>
        [MaxLength(30)]
        public string groupid
        {
            get { return _groupid; }
            set { _groupid = value; }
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
        /// 启用备料最少
        /// </summary>
        public int mandatoryflag
        {
            get { return _mandatoryflag; }
            set { _mandatoryflag = value; }
        }
        /// <summary>
        /// 备料最少
        /// </summary>
        public decimal mandatoryqty
        {
            get { return _mandatoryqty; }
            set { _mandatoryqty = value; }
        }
        /// <summary>
        /// 启用加料上限
        /// </summary>
        public int maximumflag
        {
            get { return _maximumflag; }
            set { _maximumflag = value; }
        }
        /// <summary>
        /// 加料上限
        /// </summary>
        public decimal maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }
        /// <summary>
        /// defrecommend is a plain int that defaults to 0; the class attaches no meaning to
        /// particular values.
        /// </summary>
        public int defrecommend
        {
            get { return _defrecommend; }
            set { _defrecommend = value; }
        }
        /// <summary>
        /// 单据索引 productid
        /// </summary>
        [Models.Attributes.Index(new string[] { "spid", "sid", "productid" })]
        [NotMapped]
        public string Index_product_cook_productid { get; set; }
    }
}
