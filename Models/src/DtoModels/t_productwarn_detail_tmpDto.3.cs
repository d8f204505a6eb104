/*
 * Holds one product warning row for a store and POS terminal: plain keys with product and spec
 * IDs, plus a warning quantity and an accumulated sale quantity whose difference is exposed as
 * leftqty. Only the two quantity setters notify listeners, so bindings to leftqty refresh when
 * either input changes.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 商品预警销售临时表》传输模型类
    /// </summary>
    [Serializable]
    public class t_productwarn_detail_tmpDto : BaseModel
    {
        private int _spid;

        /// <summary>
        /// 连锁店ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// POS机终端号,序号平台自动产生，从1开始
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _onlyid;

        /// <summary>
        /// 时间戳 兼容平台细表onlyid结构 注意链接spid、sid 拼成唯一码 
        /// </summary>
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }

        private string _productid;

        /// <summary>
        /// 商品ID(链接t_product.productid)
        /// </summary>
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }

        private string _specid;

        /// <summary>
        /// 商品规格ID(链接t_product_spec.specid)
        /// </summary>
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }

        private decimal _warnqty;

        /// <summary>
        /// 预警数量
        /// </summary>
        public decimal warnqty
        {
            get { return _warnqty; }
            set
            {
                // The field and the computed leftqty are both announced, because leftqty has no
                // setter of its own. For example, warnqty 100 with saleqty 30 gives leftqty 70,
                // and lowering warnqty to 20 reports -10, since nothing clamps the result.
                _warnqty = value;
                RaisePropertyChanged("warnqty");
                RaisePropertyChanged("leftqty");
            }
        }

        private decimal _saleqty;

        /// <summary>
        /// 累计销售数量(等于流水单sale_detail细表里指定商品的流水、数量之和)
        /// </summary>
        public decimal saleqty
        {
            get { return _saleqty; }
            set
            {
                // The assigned value replaces the stored total rather than adding to it, so
                // callers pass the full accumulated sum. Raising it from 30 to 45 shrinks leftqty
                // by the same 15.
                _saleqty = value;
                RaisePropertyChanged("saleqty");
                RaisePropertyChanged("leftqty");
            }
        }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal leftqty => warnqty - saleqty;
    }
}
