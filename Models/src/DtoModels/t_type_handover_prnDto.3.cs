using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 交机款上传记录》数据传输模型类 
    /// </summary>
    [Serializable]
    public class t_type_handover_prnDto
    {
        /// <summary>
        /// 连锁店ID
        /// </summary>
        private int _spid;

        /// <summary>
        /// 连锁店ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// POS机终端号,序号平台自动产生，从1开始
        /// </summary>
        private int _sid;

        /// <summary>
        /// POS机终端号,序号平台自动产生，从1开始
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        #region private fields

        /// <summary>
        /// 交接班id
        /// </summary>
        private string _typeid;

        /// <summary>
        /// 交接班id
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }

        /// <summary>
        /// POS机机号
        /// </summary>
        private string _machno;

        /// <summary>
        /// POS机机号
        /// </summary>
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }

        /// <summary>
        /// 交接班类型 1-交班 2-接班 现在只用到交班。
        /// </summary>
        private int _typeflag;

        /// <summary>
        /// 交接班类型 1-交班 2-接班 现在只用到交班。
        /// </summary>
        public int typeflag
        {
            get { return _typeflag; }
            set { _typeflag = value; }
        }

        /// <summary>
        /// 状态=1完成交接班打印  2点击取消
        /// </summary>
        private int _status = 1;

        /// <summary>
        /// 状态=1完成交接班打印  2点击取消
        /// </summary>
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// 交班开始时间
        /// </summary>
        private DateTime _createtime;

        /// <summary>
        /// 交班开始时间
        /// </summary>
        public DateTime createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// 交班时间
        /// </summary>
        private DateTime _updatetime;

        /// <summary>
        /// 交班时间
        /// </summary>
        public DateTime updatetime
        {
            get { return _updatetime; }
            set { _updatetime = value; }
        }

        /// <summary>
        /// 操作员编号
        /// </summary>
        private string _operid;

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string operid
        {
            get { return _operid; }
            set { _operid = value; }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        private string _opername;

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string opername
        {
            get { return _opername; }
            set { _opername = value; }
        }
        #endregion private fields
    }
}
