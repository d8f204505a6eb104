/*
 * Holds one application version record: client type, version codes, download and update locations,
 * force-update and debug flags, release time and update notes. Each property setter stores its
 * value in the matching private field. It then calls the inherited RaisePropertyChanged with the
 * property's name, so a WPF view bound to the object refreshes after each assignment. Nothing is
 * validated or computed here. Callers read flags such as forceupdate and decide what to do with
 * them.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// version_model
    /// </summary>
    [Serializable]
    public class sys_version_Model : NotificationObject
    {

        /// <summary>
        /// 收费版
        /// </summary>
        public const string TYPE_PAY = "pay";
        /// <summary>
        /// 测试版
        /// </summary>
        public const string TYPE_PROBE = "probe";

        #region Model
        /// <summary>
        /// The private fields hold all the state. Because the class is marked [Serializable],
        /// binary serialization copies these fields rather than the properties, so renaming a field
        /// changes the serialized form.
        /// </summary>
        private int _id;
        private int _appid;
        private int _clienttype;
        private string _vcode;
        private string _cname;
        private string _downaddress;
        private string _updateaddress;
        private int _forceupdate;
        /// <summary>
        /// If it is never set, updatetime keeps default(DateTime), which is the minimum DateTime
        /// value. A caller cannot tell a missing time from a real one without checking for that
        /// value.
        /// </summary>
        private DateTime _updatetime;
        private string _updateinfo;
        private int _isdebug;
        private string _memo;
        private string _vurl;
        private int _isrelease;
        private string _allupdateinfo;
        private string _jdupdateinfo;
        /// <summary>
        /// 自动编号
        /// </summary>
        public int id
        {
            // The name passed to RaisePropertyChanged must equal the property name exactly, or
            // bindings on id stay stale. The event is raised even when the new value equals the
            // old one.
            set { _id = value; RaisePropertyChanged("id"); }
            get { return _id; }
        }
        /// <summary>
        /// 系统编号
        /// </summary>
        public int appid
        {
            set { _appid = value; RaisePropertyChanged("appid"); }
            get { return _appid; }
        }
        /// <summary>
        /// 客户端类型  1android    2windows    3IOS
        /// </summary>
        public int clienttype
        {
            // There is no range check. Any int is stored, so values outside the listed client
            // types pass through unchanged.
            set { _clienttype = value; RaisePropertyChanged("clienttype"); }
            get { return _clienttype; }
        }
        /// <summary>
        /// 版本号
        /// </summary>
        public string vcode
        {
            set { _vcode = value; RaisePropertyChanged("vcode"); }
            get { return _vcode; }
        }
        /// <summary>
        /// 中文版本号
        /// </summary>
        public string cname
        {
            set { _cname = value; RaisePropertyChanged("cname"); }
            get { return _cname; }
        }
        /// <summary>
        /// 下载地址
        /// </summary>
        public string downaddress
        {
            set { _downaddress = value; RaisePropertyChanged("downaddress"); }
            get { return _downaddress; }
        }
        /// <summary>
        /// 升级的地址
        /// </summary>
        public string updateaddress
        {
            set { _updateaddress = value; RaisePropertyChanged("updateaddress"); }
            get { return _updateaddress; }
        }
        /// <summary>
        /// 是否强制升级    0.不是强制      1强制升级
        /// </summary>
        public int forceupdate
        {
            // Stored as an int, not a bool. A record that was never set reads 0, which is the
            // non-forced case.
            set { _forceupdate = value; RaisePropertyChanged("forceupdate"); }
            get { return _forceupdate; }
        }
        /// <summary>
        /// 1、用于windows升级，发布站点时间更新到该字段
        /// 2、用于android升级，发布更新包时间
        /// </summary>
        public DateTime updatetime
        {
            set { _updatetime = value; RaisePropertyChanged("updatetime"); }
            get { return _updatetime; }
        }
        /// <summary>
        /// 升级内容
        /// </summary>
        public string updateinfo
        {
            set { _updateinfo = value; RaisePropertyChanged("updateinfo"); }
            get { return _updateinfo; }
        }
        /// <summary>
        /// 是否是调试版本   default 0     是/否：-1/0
        /// </summary>
        public int isdebug
        {
            // The int default of 0 matches the documented default. The setter accepts -1, 0 or any
            // other value without checking.
            set { _isdebug = value; RaisePropertyChanged("isdebug"); }
            get { return _isdebug; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo
        {
            set { _memo = value; RaisePropertyChanged("memo"); }
            get { return _memo; }
        }
        public string vurl
        {
            set { _vurl = value; RaisePropertyChanged("vurl"); }
            get { return _vurl; }
        }
        public int isrelease
        {
            set { _isrelease = value; RaisePropertyChanged("isrelease"); }
            get { return _isrelease; }
        }
        /// <summary>
        /// 所有版本升级更新信息
        /// </summary>
        public string allupdateinfo
        {
            set { _allupdateinfo = value; RaisePropertyChanged("allupdateinfo"); }
            get { return _allupdateinfo; }
        }
        /// <summary>
        /// 所有版本升级更新信息（jd）
        /// </summary>
        public string jdupdateinfo
        {
            set { _jdupdateinfo = value; RaisePropertyChanged("jdupdateinfo"); }
            get { return _jdupdateinfo; }
        }
        #endregion Model
    }

}
