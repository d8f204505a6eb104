/*
 * Holds the settings of one electronic scale as bindable properties. Each setter stores the value
 * and then calls RaisePropertyChanged from the NotificationObject base with the property's own
 * name, so anything bound to the item sees every change. The parameterless constructor only builds
 * a dated log file path. The string constructor resets every field, records the given scale type
 * in subelecformat and picks a port from that type. No setter checks or links values, so callers
 * may set properties in any order.
 */
using System.ComponentModel.DataAnnotations;
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// 电子秤设备对象
    /// </summary>
    [Serializable()]
    public class ElecDevItem:NotificationObject
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// 行号
        /// </summary>
        private int _rowno = 1;        

        /// <summary>
        ///  电子秤编号
        /// </summary>
        private string _weigher_no = "";

        /// <summary>
        /// 电子秤名称
        /// </summary>
        private string _weigher_name = "";

        /// <summary>
        /// 电子秤IP
        /// </summary>
        private string _ipaddress = "";

        /// <summary>
        /// 端口号
        /// </summary>
        private string _port = "";

        /// <summary>
        /// 描述
        /// </summary>
        private string _des = "";

        /// <summary>
        /// 型号
        /// </summary>
        private string _model = "";

        /// <summary>
        /// 电子秤类型-编号
        /// </summary>
        private string _subelecformat = "";

        /// <summary>
        /// 商品显示内容
        /// </summary>
        private string _showtype = "";

        /// <summary>
        /// 电子秤显示部位
        /// </summary>
        private string _part = "";

        /// <summary>
        /// 电子秤组号
        /// </summary>
        private string _groupno = "";

        /// <summary>
        /// 日志文件目录
        /// </summary>
        private string _logpath = "";
        /// <summary>
        /// 日志文件目录（拼音）
        /// </summary>
        private string _logpathPinYin = "";

        /// <summary>
        /// 转移别名备注文本
        /// </summary>
        private string _transremark = "";




        /// <summary>
        /// Only logpath is computed here, through the property, so a change event fires during
        /// construction. Every other field keeps its initializer: rowno starts at 1 and the string
        /// fields start as empty strings.
        /// </summary>
        public ElecDevItem()
        {
            // The path is the application base directory, then "Log\Elec\Log", then the short date
            // and ".txt". Slashes in the date become dashes so the date can sit in a file name.
            // Other separators, which depend on the current culture, are left as they are.
            logpath = AppDomain.CurrentDomain.BaseDirectory + "Log\\Elec\\" + "Log"+ DateTime.Now.ToShortDateString().Replace('/', '-') + ".txt";//日志文件目录
        }

        /// <summary>
        /// Fields are written straight to their backing members here, so none of these assignments
        /// raises a change event. Fields with no assignment here keep their initializers: Id, spid,
        /// sid and subtype stay 0, downhotkey stays false and shopname stays null.
        /// </summary>
        public ElecDevItem(string sElecName)
        {
            this._rowno = 1;
            this._weigher_no = "";
            this._weigher_name = "";
            this._ipaddress = "";
            this._port = "";
            this._des = "";
            this._model = "";
            this._subelecformat = "profit_m";
            this._showtype = "";
            this._part = "";
            this._groupno = "";
            // Uses the same dated log path as the parameterless constructor, so both constructors
            // produce the same logpath for the same day.
            this._logpath = AppDomain.CurrentDomain.BaseDirectory + "Log\\Elec\\" + "Log"+ DateTime.Now.ToShortDateString().Replace('/', '-') + ".txt";
            this._logpathPinYin = "";
            this._transremark = "";


            // Overwrites the "profit_m" default set a few lines above with the caller's type name,
            // and this assignment raises a change event. A null argument is stored as null.
            this.subelecformat = sElecName;

            // Only two types get a non-empty port: "huapu-conge" gets "0" and "qimozi-anlesi" gets
            // "9001". Every other listed name, any unknown name and a null argument fall through
            // to "". For example, new ElecDevItem("standard") leaves port as "".
            switch (sElecName)
            {
                case "huapu-shanxing":
                    this.port = "";//华普M系列电子秤不需要配置端口号;
                    break;
                case "huapu-xiezhongM208"://华普M系列电子秤不需要配置端口号
                    this.port = "";
                    break;
                case "huazhong-V2"://华普V系列电子秤不需要配置端口号
                    this.port = "";
                    break;
                case "huapu-donheng"://华普东恒电子秤不需要配置端口号
                    this.port = "";
                    break;
                case "huapu-zhaoxin"://华普兆信电子秤不需要配置端口号
                    this.port = "";
                    break;
                case "huapu-conge"://华普冲哥电子秤端口号0
                    this.port = "0";
                    break;
                case "size-bizhong"://比重秤
                    this.port = "";
                    break;
                case "qimozi-anlesi"://七陌子电子秤
                    this.port = "9001";
                    break;
                case "standard"://标准秤
                    this.port = "";
                    break;
                case "heding-huazhong"://合鼎
                    this.port = "";
                    break;
                case "HuaTeng-YHS20"://华腾多功能款
                    this.port = "";
                    break;
                case "dahua-wenshen"://文深大华电子秤
                    this.port = "";
                    break;
                case "profit_m":
                    this.port = "";
                    break;
                case "direct":
                    this.port = "";
                    break;
                case "JieShunFa":
                    this.port = "";
                    break;

                default:
                    this.port = "";
                    break;
            }

        }

        #region 真假选择属性
        /// <summary>
        /// Selection state is kept apart from the configurable settings below, but it raises change
        /// events in the same way.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        #endregion


        #region 可配属性

        //    rowno	Int					电秤序号
        public virtual int rowno
        {
            // Defaults to 1 in both constructors. The setter accepts any int, including zero or
            // negative values.
            get { return _rowno; }
            set { _rowno = value; RaisePropertyChanged("rowno"); }
        }
        /// <summary>
        /// 电子秤ID
        /// </summary>
        private int _Id;
        public virtual int Id
        {
            get { return _Id; }
            set { _Id = value; RaisePropertyChanged("Id"); }
        }

        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; RaisePropertyChanged("spid"); }
        }
        private int _sid;
        /// <summary>
        /// 电子秤显示屏ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; RaisePropertyChanged("sid"); }
        }
        //    weigher_no	String	1	2	6		电秤编号
        public virtual string weigher_no
        {
            get { return _weigher_no; }
            set { _weigher_no = value; RaisePropertyChanged("weigher_no"); }
        }
        //    weigher_name	String	1	2	16		电秤名称
        public virtual string weigher_name
        {
            get { return _weigher_name; }
            set { _weigher_name = value; RaisePropertyChanged("weigher_name"); }
        }
        //    ipaddress	String	1					电秤 IP
        public virtual string ipaddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; RaisePropertyChanged("ipaddress"); }
        }
        //    port	String		1				电秤端口号
        public virtual string port
        {
            // The port is kept as text, so "" (no port configured) and "0" (the value for the
            // conge type) are different values. The setter does no numeric check.
            get { return _port; }
            set { _port = value; RaisePropertyChanged("port"); }
        }
        //    des	String	1	2	16		描述
        public virtual string des
        {
            get { return _des; }
            set { _des = value; RaisePropertyChanged("des"); }
        }
        //    model	String	1	2	16		型号
        public virtual string model
        {
            get { return _model; }
            set { _model = value; RaisePropertyChanged("model"); }
        }
        /// <summary>
        /// 商品显示方式 0:不显示 1:商品名称+金额 2:商品名称+数量 3:商品简称+金额 4:商品简称+数量
        /// </summary>
        private int _subtype;
        /// <summary>
        /// The setter accepts any int without checking it against the listed display modes. This is
        /// a separate value from the string showtype property.
        /// </summary>
        public int subtype
        {
            get { return _subtype; }
            set { _subtype = value; RaisePropertyChanged("subtype"); }
        }
        /// <summary>
        /// 电子秤类型-编号
        /// </summary>
        public virtual string subelecformat
        {
            // Both constructors fill this field: the parameterless one leaves it "", and the
            // string one sets it to the caller's type name.
            get { return _subelecformat; }
            set { _subelecformat = value; RaisePropertyChanged("subelecformat"); }
        }
        /// <summary>
        /// 商品显示方式（1名称2编码3简称4简码5助记符6英文名称）
        /// </summary>
        public virtual string showtype
        {
            get { return _showtype; }
            set { _showtype = value; RaisePropertyChanged("showtype"); }
        }
        //    part	String	1	2	2		部位
        public virtual string part
        {
            get { return _part; }
            set { _part = value; RaisePropertyChanged("part"); }
        }
        //    groupno	String	1	2	6		组号
        public virtual string groupno
        {
            get { return _groupno; }
            set { _groupno = value; RaisePropertyChanged("groupno"); }
        }
        /// <summary>
        /// 日志文件路径
        /// </summary>
        public virtual string logpath
        {
            // Only the constructors build the dated path. The setter stores any string as given
            // and does not create or check the file.
            get { return _logpath; }
            set { _logpath = value; RaisePropertyChanged("logpath"); }
        }

        /// <summary>
        /// 日志文件路径转拼音
        /// </summary>
        public virtual string logpathPinYin
        {
            // Starts as "" in both constructors. Nothing in this class derives it from logpath, so
            // it stays "" until a caller sets it.
            get { return _logpathPinYin; }
            set { _logpathPinYin = value; RaisePropertyChanged("logpathPinYin"); }
        }
        /// <summary>
        /// 转移备注信息
        /// </summary>
        public virtual string transremark
        {
            get { return _transremark; }
            set { _transremark = value; RaisePropertyChanged("transremark"); }
        }

        /// <summary>
        /// 下载热键是否选中
        /// </summary>
        private bool _downhotkey;
        /// <summary>
        /// Defaults to false, because neither constructor sets this field.
        /// </summary>
        public virtual bool downhotkey
        {
            get { return _downhotkey; }
            set { _downhotkey = value; RaisePropertyChanged("downhotkey"); }
        }


        /// <summary>
        /// 当前电子秤绑定的门店名称
        /// </summary>
        private string _shopname;
        /// <summary>
        /// This is the only string field with no initializer, so it stays null, not "", until
        /// something sets it.
        /// </summary>
        public string shopname
        {
            get { return _shopname; }
            set { _shopname = value; RaisePropertyChanged("shopname"); }
        }

        #endregion
    }
}
