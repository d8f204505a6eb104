/*
 * Holds one handover slip record as a plain serializable set of values: store, slip number,
 * machine number, slip state, lifecycle status, creation and update times, and the operator's id
 * and name. Every property reads and writes its private field directly, with no checks and no
 * change notification, so a bound view does not refresh by itself when a value changes.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Lets the standard .NET serializers handle instances; every field is an int, a string or a
    /// DateTime.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 交班单记录表
    /// </summary>
    public class t_type_handover_prnDto
    {
        private int _spid;
        //主键
        public int spid
        {
            get { return this._spid; }
            set { this._spid = value; }
        }
        private int _sid;
        //门店，门店编号
        public int sid
        {
            get { return this._sid; }
            set { this._sid = value; }
        }
        private string _typeid;
        //交班单编號
        public string typeid
        {
            get { return this._typeid; }
            set { this._typeid = value; }
        }
        private string _machno;
        //机台号
        public string machno
        {
            get { return this._machno; }
            set { this._machno = value; }
        }
        private int _typeflag;
        //交班单状态
        public int typeflag
        {
            get { return this._typeflag; }
            set { this._typeflag = value; }
        }
        /// <summary>
        /// Starts at 1, which the comment below calls enabled, so a new record counts as enabled
        /// until status is set to something else.
        /// </summary>
        private int _status = 1;
        //状态:(-1:已删除，0:未启用，1:启用)
        public int status
        {
            get { return this._status; }
            set { this._status = value; }
        }
        /// <summary>
        /// Neither time is filled in here, so createtime and updatetime stay DateTime.MinValue
        /// until a caller sets them.
        /// </summary>
        private DateTime _createtime;
        //创建时间
        public DateTime createtime
        {
            get { return this._createtime; }
            set { this._createtime = value; }
        }
        private DateTime _updatetime;
        //更新时间
        public DateTime updatetime
        {
            get { return this._updatetime; }
            set { this._updatetime = value; }
        }
        private string _operid;
        //操作人id
        public string operid
        {
            get { return this._operid; }
            set { this._operid = value; }
        }
        private string _opername;
        //操作人
        public string opername
        {
            get { return this._opername; }
            set { this._opername = value; }
        }
    }
}
