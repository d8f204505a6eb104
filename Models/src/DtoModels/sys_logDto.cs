/*
 * Carries one operation-log entry: which company and store it belongs to, who acted, on which
 * menu, what was done, an optional note and when. Unlike the other DTOs here, it has no base
 * class, so it raises no change notifications. It is marked [Serializable] so the runtime's
 * serializers can persist or transfer it. Every member is a plain get/set pair except the
 * timestamp, which gets a default value when the object is built.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 操作日志表
    /// </summary>
    [Serializable]
    public class sys_logDto
    {
        /// <summary>
        /// The empty constructor leaves every string null and both ids at 0; only the timestamp is
        /// filled.
        /// </summary>
        public sys_logDto()
        {
        }

        /// <summary>
        /// 公司id
        /// </summary>
        private int _spid;
        public int spid
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
            }
        }
        /// <summary>
        /// 门店id
        /// </summary>
        private int _sid;
        public int sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }
        /// <summary>
        /// 操作人ID
        /// </summary>
        private string _operid;
        /// <summary>
        /// operid, opercode and opername are independent strings, so a caller fills all three and
        /// nothing here checks that they match.
        /// </summary>
        public string operid
        {
            get
            {
                return this._operid;
            }
            set
            {
                this._operid = value;
            }
        }
        /// <summary>
        /// 操作人登录账号
        /// </summary>
        private string _opercode;
        public string opercode
        {
            get
            {
                return this._opercode;
            }
            set
            {
                this._opercode = value;
            }
        }
        /// <summary>
        /// 操作人名称
        /// </summary>
        private string _opername;
        public string opername
        {
            get
            {
                return this._opername;
            }
            set
            {
                this._opername = value;
            }
        }
        /// <summary>
        /// 主菜单编码
        /// </summary>
        private string _menutype;
        public string menutype
        {
            get
            {
                return this._menutype;
            }
            set
            {
                this._menutype = value;
            }
        }
        /// <summary>
        /// 菜单或操作名称
        /// </summary>
        private string _menuname;
        public string menuname
        {
            get
            {
                return this._menuname;
            }
            set
            {
                this._menuname = value;
            }
        }
        /// <summary>
        /// 操作内容
        /// </summary>
        private string _operate;
        public string operate
        {
            get
            {
                return this._operate;
            }
            set
            {
                this._operate = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _memo;
        public string memo
        {
            get
            {
                return this._memo;
            }
            set
            {
                this._memo = value;
            }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        private DateTime _createtime = DateTime.Parse(DateTime.Now.ToString());
        
        
        /// <summary>
        /// The default comes from DateTime.Now formatted with ToString and read back with Parse
        /// under the current culture. The default format has no fraction of a second, so the value
        /// is cut to whole seconds, for example 10:15:30.874 becomes 10:15:30. It is taken when the
        /// object is constructed, not when the entry is saved, unless a caller overwrites it.
        /// </summary>
        public DateTime createtime
        {
            get
            {
                return this._createtime;
            }
            set
            {
                this._createtime = value;
            }
        }
    }
}
