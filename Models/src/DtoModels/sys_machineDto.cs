/*
 * Holds one machine record for display and selection in the client. Plain auto-properties carry
 * the stored machine fields. IsSelected and the three HostMachineStatus properties call the
 * inherited RaisePropertyChanged, so a bound view updates when selection or run status changes.
 * The read-only display properties rebuild their strings from code, localhost, masterflag and
 * clienttype on every read, so they always match the current field values and cache nothing.
 * addmoneyflag keeps a value but sends no notification.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto查询实体类
    /// </summary>
    public class sys_machineDto:BaseModel
    {
        /// <summary>
        /// The setter notifies even when the new value equals the old one, so every assignment
        /// makes bound controls re-read the property.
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
        /// <summary>
        /// Defaults to false, so a newly created record starts unselected.
        /// </summary>
        private bool _IsSelected;

        #region Model
        /// <summary>
        /// 0:自动售货机,1:人脸识别机,2:自助售卖机"
        /// </summary>
        public int clienttype{set;get;}

        /// <summary>
        /// "1:图片服务器机,当本字段=1的
        ///		stopflag为开放条件,且updbflag是空时
        ///		才从图片服务器同步图片"
        /// </summary>
        public string gettakeoutorder{set;get;}

        /// <summary>
        /// 机器编码
        /// </summary>
        public string code{set;get;}

        /// <summary>
        /// Vip充值比率
        /// </summary>
        public string vipmoney{set;get;}

        /// <summary>
        /// getmallorder
        /// </summary>
        public string getmallorder{set;get;}

        /// <summary>
        /// spid
        /// </summary>
        public int spid{set;get;}

        /// <summary>
        /// 是否推送通知
        /// </summary>
        public string notify{set;get;}

        /// <summary>
        /// 识别验证码后缀
        /// </summary>
        public string vcode{set;get;}

        /// <summary>
        /// sid
        /// </summary>
        public int sid{set;get;}

        /// <summary>
        /// 机器出厂序列号
        /// </summary>
        public string serialno{set;get;}

        /// <summary>
        /// 停止开放标记0开放商品,1停止开放
        /// </summary>
        public int stopflag{set;get;}

        /// <summary>
        /// 机器主控板类型
        /// </summary>
        public string updbflag{set;get;}

        /// <summary>
        /// 公司编号
        /// </summary>
        public int id{set;get;}

        /// <summary>
        /// 乐刷设备号
        /// </summary>
        public string terminalsn_leshua{set;get;}

        /// <summary>
        /// 机器新序列号
        /// </summary>
        public string serialnonew{set;get;}

        /// <summary>
        /// localhost
        /// </summary>
        public string localhost{set;get;}

        /// <summary>
        /// 创建时间
        /// </summary>
        public string createtime{set;get;}

        /// <summary>
        /// 最后登录IP地址
        /// </summary>
        public string lastip{set;get;}

        /// <summary>
        /// VIP充值金额
        /// </summary>
        public string vipcharge{set;get;}

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string operid{set;get;}

        /// <summary>
        /// 版本号
        /// </summary>
        public string version{set;get;}

        /// <summary>
        /// token
        /// </summary>
        public string token{set;get;}

        /// <summary>
        /// 最后通信时间
        /// </summary>
        public string lasttime{set;get;}

        /// <summary>
        /// lastuserid
        /// </summary>
        public string lastuserid{set;get;}

        /// <summary>
        /// lastuser
        /// </summary>
        public string lastuser{set;get;}

        /// <summary>
        /// 主从标志
        /// </summary>
        public int masterflag{set;get;}

        /// <summary>
        /// 操作人
        /// </summary>
        public string opername{set;get;}

        /// <summary>
        /// 机器名
        /// </summary>
        public string name{set;get;}

        /// <summary>
        /// 修改时间
        /// </summary>
        public string updatetime{set;get;}

        /// <summary>
        /// 最后登录程序版本
        /// </summary>
        public string lastver{set;get;}

        /// <summary>
        /// 显示机器
        /// </summary>
        public string displaymachine {
            get{
                return code+"("+localhost+")";
            }
            
        }

        /// <summary>
        /// displaysetmachine
        /// </summary>
        public string displaysetmachine {
            get{
                // A null, empty or whitespace-only localhost shows only the code with empty
                // parentheses, such as "A1()". Whitespace is dropped, not shown.
                if(string.IsNullOrWhiteSpace( localhost)){
                    return code+"()";
                }else{
                    var qhhttplocalhost0= localhost.Replace("http://","");
                    return code+"("+qhhttplocalhost0+")";
                }
                
            }
            
        }

        /// <summary>
        /// qhhttplocalhost
        /// </summary>
        public string qhhttplocalhost {
            get{
                // A blank or null localhost is returned unchanged: null stays null and "  " stays
                // "  ". displaysetmachine instead falls back to empty parentheses.
                if(string.IsNullOrWhiteSpace( localhost)){
                    return localhost;
                }else{
                    return localhost.Replace("http://","");
                }
                
            }
            
        }

        /// <summary>
        /// displayMachine
        /// </summary>
        public string displayMachine {
            get{
                // A masterflag of 0 gives the prefix "1、", and any other value, including
                // negatives, gives "2、". For example, code "A1" with masterflag 1 reads "2、A1".
                if(masterflag==0){
                    return "1、"+code;
                }else{
                    return "2、"+code;
                }
            }
            
        }

        /// <summary>
        /// 机器运行状态颜色
        /// </summary>
        private string _HostMachineStatusColor = "White";

        /// <summary>
        /// 机器运行状态颜色
        /// </summary>
        public string HostMachineStatusColor { get
           {
            return _HostMachineStatusColor;
            }
           set
            {
             // The color is stored as a color-name string that starts as "White". The setter
             // notifies on every assignment and does not check the name.
             _HostMachineStatusColor = value;
             RaisePropertyChanged("HostMachineStatusColor");
            }
         }
        /// <summary>
        /// 机器运行状态
        /// </summary>
        private string _HostMachineStatusMsg = "离线";

        /// <summary>
        /// 机器运行状态
        /// </summary>
        public string HostMachineStatusMsg { get
           {
            return _HostMachineStatusMsg;
            }
           set
            {
             // The message starts as "离线" and is independent of HostMachineStatus and the color.
             // Setting one never changes the others.
             _HostMachineStatusMsg = value;
             RaisePropertyChanged("HostMachineStatusMsg");
            }
         }
        /// <summary>
        /// 机器状态
        /// </summary>
        private bool _HostMachineStatus = true;

        /// <summary>
        /// 机器状态
        /// </summary>
        public bool HostMachineStatus { get
           {
            return _HostMachineStatus;
            }
           set
            {
             // Starts true. Callers must set the color, the message and this flag each on their
             // own, because no setter updates the other two.
             _HostMachineStatus = value;
             RaisePropertyChanged("HostMachineStatus");
            }
         }

        /// <summary>
        /// 0不能,1充值
        /// </summary>
        private int _addmoneyflag = 1;

        /// <summary>
        /// 0不能,1充值
        /// </summary>
        public int addmoneyflag { get
           {
            return _addmoneyflag;
            }
           set
            {
             // No notification is raised here, so a view bound before a change will not refresh by
             // itself. The value starts at 1.
             _addmoneyflag = value;
            }
         }

        /// <summary>
        /// clienttypeText
        /// </summary>
        public string clienttypeText {
            get{
                // Only 1 and 2 map to fixed labels. A clienttype of 0, which is also the unset
                // default, and any other value return an empty string.
                switch(clienttype){
                    case 1:
                        return "人脸识别机";
                    case 2:
                        return "自助售卖机";
                    default:
                        return "";
                }
            }
            
        }

        #endregion


    }
}
