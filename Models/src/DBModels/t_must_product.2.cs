/*
 * Plain entity for one product and specification row tied to a bill through billid. It carries the
 * same spid and sid store fields as the other DBModels classes. Every property only reads and
 * writes its private backing field, with no checks or defaults, so unset ints read 0 and unset
 * strings read null.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_must_product : BaseModel
    {
        private string _specId;
        /// <summary>
        /// 规格编号
        /// </summary>
        public string specid { get => _specId; set => _specId = value; }

        private string _productId;
        /// <summary>
        /// 商品编号
        /// </summary>
        public string productid { get => _productId; set => _productId = value; }

        private string _billId;

        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get => _billId; set => _billId = value; }
        private string _specName;
        /// <summary>
        /// 规格名称
        /// </summary>
        public string specname { get => _specName; set => _specName = value; }
        /// <summary>
        /// Only productname declares a maximum length here (100); specname, specid and productid
        /// declare none.
        /// </summary>
        private string _productName;
        /// <summary>
        /// 商品名称
        /// </summary>
        [MaxLength(100)]
        public string productname { get => _productName; set => _productName = value; }

        /// <summary>
        /// A plain int alongside the string billid; nothing in this class keeps the two in step.
        /// </summary>
        private int _id;
        /// <summary>
        /// 单据主ID
        /// </summary>
        public int id { get => _id; set => _id = value; }

        private int _spid;
        /// <summary>
        /// 法人
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }

        private int _sid;
        /// <summary>
        /// 门店号
        /// </summary>
        public int sid { get => _sid; set => _sid = value; }
    }
}
