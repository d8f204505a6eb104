/*
 * Carries one staff account as plain properties over private fields: identity numbers, login
 * credentials and history, contact and personal details, and a few settings. Setters only assign;
 * they do no validation and raise no notification themselves. The only computed member,
 * displaysex, turns the numeric sex code into a label for display. Dates are nullable, so an
 * unknown login, entry or birth date is held as null rather than as a sentinel date.
 */
using System;

namespace Models.DtoModels
{
    public class sys_userDto : BaseModel
    {
        /// <summary>
        /// SID
        /// </summary>
        public int sid
        {
            // sid and spid are plain ints that default to 0, so an unset instance cannot be told
            // apart from one explicitly set to 0.
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        /// <summary>
        /// SPID
        /// </summary>
        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }

        /// <summary>
        /// 用户账号
        /// </summary>
        public string userid
        {
            // userid and code are separate strings; nothing here ties them together or enforces
            // uniqueness.
            get
            {
                return _userid;
            }
            set
            {
                _userid = value;
            }
        }
        

        /// <summary>
        /// 编码（工号）
        /// </summary>
        public string code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// 角色ID
        /// </summary>
        public string roleid
        {
            get
            {
                return _roleid;
            }
            set
            {
                _roleid = value;
            }
        }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                _mobile = value;
            }
        }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string pwd
        {
            get
            {
                return _pwd;
            }
            set
            {
                _pwd = value;
            }
        }

        /// <summary>
        /// 停用
        /// </summary>
        public int stopflag
        {
            get
            {
                return _stopflag;
            }
            set
            {
                _stopflag = value;
            }
        }

       /// <summary>
       /// 卡号
       /// </summary>
       public string rfid
       {
       // The card number is stored as text, so leading zeros are kept exactly as given.
       get
       {
       return _rfid;
       }
       set
       {
       _rfid = value;
       }
       }

       /// <summary>
       /// 最后登录
       /// </summary>
       public Nullable<DateTime> lastlogin
       {
       // Returns null when no login has been recorded, so readers must check HasValue before using
       // the date.
       get
       {
       return _lastlogin;
       }
       set
       {
       _lastlogin = value;
       }
       }

       /// <summary>
       /// 最后登录IP
       /// </summary>
       public string lastip
       {
       get
       {
       return _lastip;
       }
       set
       {
       _lastip = value;
       }
       }

       /// <summary>
       /// 登录次数
       /// </summary>
       public int logincount
       {
       // A plain int with no increment logic here; whoever records a login must read it, add one
       // and set it back.
       get
       {
       return _logincount;
       }
       set
       {
       _logincount = value;
       }
       }

       /// <summary>
       /// 头像URL
       /// </summary>
       public string imgurl
       {
       get
       {
       return _imgurl;
       }
       set
       {
       _imgurl = value;
       }
       }

       /// <summary>
       /// 岗位ID
       /// </summary>
       public string jobid
       {
       get
       {
       return _jobid;
       }
       set
       {
       _jobid = value;
       }
       }

       /// <summary>
       /// 性别：0=男，1=女，2=保密
       /// </summary>
       public int sex
       {
       get
       {
       return _sex;
       }
       // Setting sex does not announce a change to displaysex, so a view showing displaysex
       // updates only when it rereads the object.
       set
       {
       _sex = value;
       }
       }

       /// <summary>
       /// 身份证号
       /// </summary>
       public string icard
       {
       get
       {
       return _icard;
       }
       set
       {
       _icard = value;
       }
       }

       /// <summary>
       /// 入职时间
       /// </summary>
       public Nullable<DateTime> entrytime
       {
       get
       {
       return _entrytime;
       }
       set
       {
       _entrytime = value;
       }
       }

       /// <summary>
       /// 出生日期
       /// </summary>
       public Nullable<DateTime> birthtime
       {
       get
       {
       return _birthtime;
       }
       set
       {
       _birthtime = value;
       }
       }

       /// <summary>
       /// 显示反序列化
       /// </summary>
       public decimal viewrepamtrate
       {
       // Any decimal is accepted; no range is enforced here.
       get
       {
       return _viewrepamtrate;
       }
       set
       {
       _viewrepamtrate = value;
       }
       }

       /// <summary>
       /// 考勤组ID
       /// </summary>
       public string attendancegroupid
       {
       get
       {
       return _attendancegroupid;
       }
       set
       {
       _attendancegroupid = value;
       }
       }

       /// <summary>
       /// Read-only and computed from sex on every read, with no backing field, so it always
       /// follows the current sex value. Examples: sex 0 gives 男, sex 1 gives 女, and any other
       /// value, including the documented 2, gives 未知. A freshly constructed object has sex 0 and
       /// so shows 男 until sex is set.
       /// </summary>
       public string displaysex
       {
           get
           {
               if (this.sex == 0)
               {
                   return "男";
               }
               else if (this.sex == 1)
               {
                   return "女";
               }
               else
               {
                   return "未知";
               }
           }
       }

       /// <summary>
       /// 电子邮箱
       /// </summary>
       public string emall
       {
       get
       {
       return _emall;
       }
       set
       {
       _emall = value;
       }
       }

        #region Model
        /// <summary>
        /// Backing fields start at their type defaults: 0 for ints, 0m for viewrepamtrate, and null
        /// for strings and nullable dates.
        /// </summary>
        private int _sid;
        private int _spid;
        private string _userid;
        private string _code;
        private string _name;
        private string _roleid;
        private string _mobile;
        private string _pwd;
        private int _stopflag;
        private string _rfid;
        private Nullable<DateTime> _lastlogin;
        private string _lastip;
        private int _logincount;
        private string _imgurl;
        private string _jobid;
        private int _sex;
        private string _icard;
        private Nullable<DateTime> _entrytime;
        private Nullable<DateTime> _birthtime;
        private decimal _viewrepamtrate;
        private string _attendancegroupid;
        private string _emall;
        #endregion Model
    }
}
