/*
 * Describes one published client version for the automatic updater. It holds identifiers, a
 * version code and name, download and update locations, a force-update flag, a release time and
 * update notes. Every setter stores the value and then raises a change notification under the
 * property's own name, so each field can be bound and refreshed on its own.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// Marked Serializable so that formatter-based serializers such as BinaryFormatter accept
    /// instances of this class.
    /// </summary>
    [Serializable()]
    public class sys_version_Model : NotificationObject
    {
        private int _id;

        public int id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("id"); }
        }

        private int _appid;

        public int appid
        {
            get { return _appid; }
            set { _appid = value; RaisePropertyChanged("appid"); }
        }

        private int _clienttype;

        public int clienttype
        {
            get { return _clienttype; }
            set { _clienttype = value; RaisePropertyChanged("clienttype"); }
        }

        /// <summary>
        /// The version code is kept as a string, so any ordering between versions depends on how
        /// callers compare or parse it, not on this class.
        /// </summary>
        private string _vcode;

        public string vcode
        {
            get { return _vcode; }
            set { _vcode = value; RaisePropertyChanged("vcode"); }
        }

        private string _cname;

        public string cname
        {
            get { return _cname; }
            set { _cname = value; RaisePropertyChanged("cname"); }
        }

        private string _downaddress;

        public string downaddress
        {
            get { return _downaddress; }
            set { _downaddress = value; RaisePropertyChanged("downaddress"); }
        }

        private string _updateaddress;

        public string updateaddress
        {
            get { return _updateaddress; }
            set { _updateaddress = value; RaisePropertyChanged("updateaddress"); }
        }


        /// <summary>
        /// Kept as an int rather than a bool. Nothing here gives meaning to particular values, so
        /// callers decide how a nonzero value is read.
        /// </summary>
        private int _forceupdate;

        public int forceupdate
        {
            get { return _forceupdate; }
            set { _forceupdate = value; RaisePropertyChanged("forceupdate"); }
        }

        /// <summary>
        /// An unassigned record holds DateTime.MinValue here, since DateTime is a value type and
        /// cannot be null.
        /// </summary>
        private DateTime _updatetime;

        public DateTime updatetime
        {
            get { return _updatetime; }
            set { _updatetime = value; RaisePropertyChanged("updatetime"); }
        }

        private string _updateinfo;

        public string updateinfo
        {
            get { return _updateinfo; }
            set { _updateinfo = value; RaisePropertyChanged("updateinfo"); }
        }

        /// <summary>
        /// Like forceupdate and isrelease, this is an int flag that stays 0 when never assigned.
        /// </summary>
        private int _isdebug;
        /// <summary>
        /// 是否调试配置读取程序最初所在路径
        /// </summary>
        public int isdebug
        {
            get { return _isdebug; }
            set { _isdebug = value; RaisePropertyChanged("isdebug"); }
        }

        private string _memo;

        public string memo
        {
            get { return _memo; }
            set { _memo = value; RaisePropertyChanged("memo"); }
        }

        private string _vurl;

        public string vurl
        {
            get { return _vurl; }
            set { _vurl = value; RaisePropertyChanged("vurl"); }
        }

        private int _isrelease;
        /// <summary>
        /// 是否是正式版
        /// </summary>
        public int isrelease
        {
            get { return _isrelease; }
            set { _isrelease = value; RaisePropertyChanged("isrelease"); }
        }

        private string _allupdateinfo;
        /// <summary>
        /// 汉字描述，自动更新专用栏
        /// </summary>
        public string allupdateinfo
        {
            get { return _allupdateinfo; }
            set { _allupdateinfo = value; RaisePropertyChanged("allupdateinfo"); }
        }


        private string _jdupdateinfo;
        /// <summary>
        /// 汉字描述，机顶盒自动更新专用栏
        /// </summary>
        public string jdupdateinfo
        {
            get { return _jdupdateinfo; }
            set { _jdupdateinfo = value; RaisePropertyChanged("jdupdateinfo"); }
        }



    }
}
