/*
 * Holds a set of version-related values, and each property stores its value and raises a change
 * notification under its own name. Because it is marked Serializable, field-based serialization
 * copies the m_ fields directly, so the setters and their notifications do not run. That kind of
 * serialization also requires NotificationObject to be serializable.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 版本升级
    /// </summary>
    [Serializable]
    public class sys_version_Model : NotificationObject
    {
        /// <summary>
        /// Integer fields default to 0 and strings to null until set; updatetime defaults to
        /// DateTime.MinValue.
        /// </summary>
        private int m_id;
        public int id { get { return this.m_id; } set { this.m_id = value; this.RaisePropertyChanged("id"); } }

        private int m_appid;
        public int appid { get { return this.m_appid; } set { this.m_appid = value; this.RaisePropertyChanged("appid"); } }

        private int m_clienttype;
        public int clienttype { get { return this.m_clienttype; } set { this.m_clienttype = value; this.RaisePropertyChanged("clienttype"); } }

        private string m_vcode;
        public string vcode { get { return this.m_vcode; } set { this.m_vcode = value; this.RaisePropertyChanged("vcode"); } }

        private string m_cname;
        public string cname { get { return this.m_cname; } set { this.m_cname = value; this.RaisePropertyChanged("cname"); } }

        private string m_downaddress;
        public string downaddress { get { return this.m_downaddress; } set { this.m_downaddress = value; this.RaisePropertyChanged("downaddress"); } }

        private string m_updateaddress;
        public string updateaddress { get { return this.m_updateaddress; } set { this.m_updateaddress = value; this.RaisePropertyChanged("updateaddress"); } }

        /// <summary>
        /// forceupdate, isdebug and isrelease are plain ints; nothing here limits them to 0 or 1 or
        /// checks the values assigned.
        /// </summary>
        private int m_forceupdate;
        public int forceupdate { get { return this.m_forceupdate; } set { this.m_forceupdate = value; this.RaisePropertyChanged("forceupdate"); } }

        private DateTime m_updatetime;
        public DateTime updatetime { get { return this.m_updatetime; } set { this.m_updatetime = value; this.RaisePropertyChanged("updatetime"); } }

        private string m_updateinfo;
        public string updateinfo { get { return this.m_updateinfo; } set { this.m_updateinfo = value; this.RaisePropertyChanged("updateinfo"); } }

        private int m_isdebug;
        public int isdebug { get { return this.m_isdebug; } set { this.m_isdebug = value; this.RaisePropertyChanged("isdebug"); } }

        private string m_memo;
        public string memo { get { return this.m_memo; } set { this.m_memo = value; this.RaisePropertyChanged("memo"); } }

        private string m_vurl;
        public string vurl { get { return this.m_vurl; } set { this.m_vurl = value; this.RaisePropertyChanged("vurl"); } }

        private int m_isrelease;
        public int isrelease { get { return this.m_isrelease; } set { this.m_isrelease = value; this.RaisePropertyChanged("isrelease"); } }

        private string m_allupdateinfo;
        //升级日志
        public string allupdateinfo { get { return this.m_allupdateinfo; } set { this.m_allupdateinfo = value; this.RaisePropertyChanged("allupdateinfo"); } }

        /// <summary>
        /// allupdateinfo, updateinfo and jdupdateinfo are independent strings; setting one never
        /// changes the others.
        /// </summary>
        private string m_jdupdateinfo;
        public string jdupdateinfo { get { return this.m_jdupdateinfo; } set { this.m_jdupdateinfo = value; this.RaisePropertyChanged("jdupdateinfo"); } }
    }
}
