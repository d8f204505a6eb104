/*
 * Links a store's dish category to a kitchen station as a pair of strings under a chain and store
 * id. Both properties are plain pass-through fields that start null and take any text, with no
 * check that the pair refers to existing records.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_kitchen_set_dishDto : BaseModel
    {
        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        private int _spid;

        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        private int _sid;

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 厨打菜品类别 NVarChar 200
        /// </summary>
        private string _dishid;

        /// <summary>
        /// 厨打菜品类别 NVarChar 200
        /// </summary>
        public string dishid
        {
            // Both values are kept exactly as given, with no trimming or case normalisation, so
            // lookups keyed on them match only identical text.
            get { return _dishid; }
            set { _dishid = value; }
        }

        /// <summary>
        /// 厨打档口 NVarChar 200
        /// </summary>
        private string _productid;

        /// <summary>
        /// 厨打档口 NVarChar 200
        /// </summary>
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
    }
}
