/*
 * Pairs a kitchen category id (dishid) with a product id (productid) within an organization and
 * store, one pair per instance. Both ids are strings while spid and sid are ints, and no setter
 * raises a change notification or checks its value.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// 后厨设置与商品关系表<br />
    /// </summary>
    [Serializable]
    public class t_kitchen_set_dishDto : BaseModel
    {
        private int _spid;
        private int _sid;
        /// <summary>
        /// Null until assigned, as is productid.
        /// </summary>
        private string _dishid;
        private string _productid;

        /// <summary>
        /// (spid) 机构ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// (sid) 门店ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// (dishid) 后厨分类ID
        /// </summary>
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; }
        }

        /// <summary>
        /// (productid) 商品ID
        /// </summary>
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
    }

}
