/*
 * Carries one bill-type setting for a store: the chain and store ids, the bill id, an integer
 * setting flag, a text bill flag and the main dish type. All are plain pass-through properties
 * that start at zero or null.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// It is [Serializable] and derives from BaseModel like the station record, but its setters
    /// call nothing, so changes made on screen go unreported by this class.
    /// </summary>
    [Serializable]
    public class t_mp_store_typeDto : BaseModel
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
        /// 单据ID NVarChar 180
        /// </summary>
        private string _sbillid;

        /// <summary>
        /// 单据ID NVarChar 180
        /// </summary>
        public string sbillid
        {
            get { return _sbillid; }
            set { _sbillid = value; }
        }

        /// <summary>
        /// 单据设置标志 Int 4
        /// </summary>
        private int _setflag;

        /// <summary>
        /// 单据设置标志 Int 4
        /// </summary>
        public int setflag
        {
            // setflag is an int while billflag is free text; the two are stored separately, and
            // nothing here keeps one in step with the other.
            get { return _setflag; }
            set { _setflag = value; }
        }

        /// <summary>
        /// 单据标志 NVarChar 65535
        /// </summary>
        private string _billflag;

        /// <summary>
        /// 单据标志 NVarChar 65535
        /// </summary>
        public string billflag
        {
            get { return _billflag; }
            set { _billflag = value; }
        }

        /// <summary>
        /// 主菜类型 NVarChar 1024
        /// </summary>
        private string _typeid;

        /// <summary>
        /// 主菜类型 NVarChar 1024
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
    }
}
