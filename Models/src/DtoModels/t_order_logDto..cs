/*
 * Holds one entry of an order operation log: the store and sale it belongs to, the bill number, a
 * memo, who performed it and when, plus the client and machno values. Every property is a plain
 * wrapper over a private field with no validation and no change notification, and unlike its
 * neighbours the class does not derive from BaseModel. Null strings and zero ints pass through
 * unchanged, and only opertime starts with a non-default value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Serializable lets runtime serializers write the record out field by field, including every
    /// private backing field below.
    /// </summary>
    [Serializable]
    public class t_order_logDto
    {
        #region Model
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _billno;
        private string _memo;
        private string _operid;
        private string _opername;
        /// <summary>
        /// Defaults to the construction time; formatting and re-parsing with the current culture
        /// keeps only whole seconds, so the fractional part is dropped.
        /// </summary>
        private DateTime _opertime = DateTime.Parse(DateTime.Now.ToString());
        private string _client;
        private string _machno;
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        /// <summary>
        /// 门店号
        /// </summary>
        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        /// <summary>
        /// 识别号
        /// </summary>
        public string saleid
        {
            set { _saleid = value; }
            get { return _saleid; }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string billno
        {
            set { _billno = value; }
            get { return _billno; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo
        {
            set { _memo = value; }
            get { return _memo; }
        }
        /// <summary>
        /// 操作人id
        /// </summary>
        public string operid
        {
            set { _operid = value; }
            get { return _operid; }
        }
        /// <summary>
        /// 操作人姓名
        /// </summary>
        public string opername
        {
            set { _opername = value; }
            get { return _opername; }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime opertime
        {
            set { _opertime = value; }
            get { return _opertime; }
        }
        public string client
        {
            set { _client = value; }
            get { return _client; }
        }
        public string machno
        {
            set { _machno = value; }
            get { return _machno; }
        }
        #endregion Model
    }
}
