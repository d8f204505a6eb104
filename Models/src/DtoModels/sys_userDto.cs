/*
 * Holds one staff user record for display and selection. Plain auto-properties carry the stored
 * user fields. IsSelected raises a change notification through the inherited RaisePropertyChanged,
 * and displaysex builds a text label from sex on each read. No other property notifies, so a bound
 * view refreshes by itself only for selection changes.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto查询实体类
    /// </summary>
    public class sys_userDto:BaseModel
    {
        /// <summary>
        /// The setter notifies on every assignment, even with the same value. The backing field
        /// starts false, so new records are unselected.
        /// </summary>
        public virtual bool IsSelected
        {
            get{return _IsSelected;}
            set
            {
                _IsSelected=value;
                RaisePropertyChanged("IsSelected");
            }
        }
        private bool _IsSelected;

        #region Model
        /// <summary>
        /// sid
        /// </summary>
        public int sid{set;get;}

        /// <summary>
        /// spid
        /// </summary>
        public int spid{set;get;}

        /// <summary>
        /// userid
        /// </summary>
        public string userid{set;get;}

        /// <summary>
        /// 工号
        /// </summary>
        public string code{set;get;}

        /// <summary>
        /// 姓名
        /// </summary>
        public string name{set;get;}

        /// <summary>
        /// 职位號
        /// </summary>
        public string roleid{set;get;}

        /// <summary>
        /// 手機
        /// </summary>
        public string mobile{set;get;}

        /// <summary>
        /// 密碼
        /// </summary>
        public string pwd{set;get;}

        /// <summary>
        /// 停用标志:0:启动 1:停用
        /// </summary>
        public int stopflag{set;get;}

        /// <summary>
        /// rfid
        /// </summary>
        public string rfid{set;get;}

        /// <summary>
        /// lastlogin
        /// </summary>
        public System.DateTime? lastlogin{set;get;}

        /// <summary>
        /// lastip
        /// </summary>
        public string lastip{set;get;}

        /// <summary>
        /// logincount
        /// </summary>
        public int logincount{set;get;}

        /// <summary>
        /// 头像图片
        /// </summary>
        public string imgurl{set;get;}

        /// <summary>
        /// 岗位
        /// </summary>
        public string jobid{set;get;}

        /// <summary>
        /// 性别
        /// </summary>
        public int sex{set;get;}

        /// <summary>
        /// 身份证
        /// </summary>
        public string icard{set;get;}

        /// <summary>
        /// 入职时间
        /// </summary>
        public System.DateTime? entrytime{set;get;}

        /// <summary>
        /// 出生日期
        /// </summary>
        public System.DateTime? birthtime{set;get;}

        /// <summary>
        /// 回购金额超出多少提示班长
        /// </summary>
        public decimal viewrepamtrate{set;get;}

        /// <summary>
        /// 班次编号
        /// </summary>
        public string attendancegroupid{set;get;}

        /// <summary>
        /// 显示性别
        /// </summary>
        public string displaysex {
            get{
                // sex 0 and 1 map to fixed labels. Because an unset int reads 0, a record whose
                // sex was never assigned shows the first label.
                if(sex==0){
                    return "男";
                }else if(sex==1){
                    return "女";
                }else{
                    // Any other value, such as 2 or -1, returns an empty string rather than
                    // throwing.
                    return "";
                }
            }
            
        }

        /// <summary>
        /// emall
        /// </summary>
        public string emall{set;get;}

        /// <summary>
        /// 限制允许进入时间标志
        /// </summary>
        public int queryflag{set;get;}

        /// <summary>
        /// querystarttime
        /// </summary>
        public System.DateTime? querystarttime{set;get;}

        /// <summary>
        /// queryendtime
        /// </summary>
        public System.DateTime? queryendtime{set;get;}

        #endregion

    }
}
