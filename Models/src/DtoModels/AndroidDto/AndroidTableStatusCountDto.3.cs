/*
 * Serializable data holder for a table-status count together with its area and two id fields.
 * Every property is a plain get/set over its backing field and raises no change notification.
 * Unlike the MealOrder types, it has no base class.
 */
using System;

namespace Models.DtoModels.AndroidDto
{
    /// <summary>
    /// 餐桌状态统计返回类。
    /// </summary>
    [Serializable]
   public class AndroidTableStatusCountDto
    {
        #region model
        /// <summary>
        /// The numeric fields start at 0, so an instance that never receives them reports zero. The
        /// areaid field starts as null.
        /// </summary>
        private int _tablestatus = 0;
        private int _tablestatustotal = 0;
        private string _areaid;
        private int _sid = 0;
        private int _spid = 0;
        /// <summary>
        /// 桌位状态
        /// </summary>
        public int tablestatus
        {
            set { _tablestatus = value; }
            get { return _tablestatus; }
        }
        /// <summary>
        /// 行状态总数
        /// </summary>
        public int tablestatustotal
        {
            set { _tablestatustotal = value; }
            get { return _tablestatustotal; }
        }
        public string areaid
        {
            set { _areaid = value; }
            get { return _areaid; }
        }
        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        #endregion
    }
}
