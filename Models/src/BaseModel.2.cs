using System;
using Model.Attributes;

namespace Models
{
    [Serializable]
    public class BaseModel : NotificationObject
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Identity]
        public int id { get; set; }

        /// <summary>
        /// 数据状态(-1已删除,0锁定，1正常，2停用)
        /// </summary>

        private int _status = 1;
        public int status
        {
            get
            { return _status; }
            set
            { _status = value; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _createtime = DateTime.Parse(System.DateTime.Now.ToString());
        public DateTime createtime { get { return _createtime; } set { _createtime = value; } }

        /// <summary>
        /// 修改时间
        /// </summary>
        private DateTime _updatetime = DateTime.Parse(System.DateTime.Now.ToString());
        public DateTime updatetime { get { return _updatetime; } set { _updatetime = value; } }

        /// <summary>
        /// 操作时间
        /// </summary>
        private DateTime _opertime = DateTime.Parse(System.DateTime.Now.ToString());
        public DateTime opertime { get { return _updatetime; } set { _updatetime = value; } }

        /// <summary>
        /// 创建人
        /// </summary>
        public string createid { get; set; }

        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string createname { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string operid { get; set; }

        /// <summary>
        /// 修改人姓名
        /// </summary>
        public string opername { get; set; }

    }
}
