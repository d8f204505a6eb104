/*
 * Holds one table reservation for the reservation screens, plus a small table id and name pair.
 * Several setters fill in display values. Setting the arrival time moves the reminder to one hour
 * earlier. Assigning the chosen tables fills the joined table names, the selection label and the
 * table quantity. Assigning the reserved dishes fills the dish total and its label. The status
 * label is worked out each time it is read, and reading it also sets the status colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
namespace Models.DtoModels
{
    /// <summary>
    /// Only setters that call RaisePropertyChanged notify bindings. Fields such as name, mobile,
    /// status, yqmin, tableqty and productdetailcount change silently, so a bound view is not told
    /// when they change.
    /// </summary>
    public class ResevreModelDto:BaseModel
    {
        private string _rtype;

        public string rtype
        {
            get { return _rtype; }
            set { _rtype = value; }
        }

        private string _rtypeval;

        public string rtypeval
        {
            get { return _rtypeval; }
            set { _rtypeval = value;RaisePropertyChanged("rtypeval"); }
        }

        private DateTime _arrivaltime;

        public DateTime arrivaltime
        {
            get { return _arrivaltime; }
            // Every assignment overwrites remindtime with the time one hour before arrival, so
            // 18:30 gives 17:30. A custom reminder must therefore be set after arrivaltime, or it
            // is lost. The remindtime setter already notifies, so that change is announced twice.
            set { _arrivaltime = value; remindtime = value.AddHours(-1); RaisePropertyChanged("arrivaltime");RaisePropertyChanged("remindtime"); }
        }

        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _sex;

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        private string _mobile;

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        /// <summary>
        /// Starts as the string "0" rather than null, so an untouched reservation carries a zero
        /// deposit text.
        /// </summary>
        private string _downpayment="0";

        public string downpayment
        {
            get { return _downpayment; }
            set { _downpayment = value;RaisePropertyChanged("downpayment"); }
        }

        private string _mealamt;

        public string mealamt
        {
            get { return _mealamt; }
            set { _mealamt = value; }
        }

        private DateTime _remindtime;

        public DateTime remindtime
        {
            get { return _remindtime; }
            set { _remindtime = value;RaisePropertyChanged("remindtime"); }
        }

        private string _arrivalmin;

        public string arrivalmin
        {
            get { return _arrivalmin; }
            set { _arrivalmin = value; }
        }

        private string _arrivaltype;

        public string arrivaltype
        {
            get { return _arrivaltype; }
            set { _arrivaltype = value; }
        }

        private string _saleid;

        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        private string _salename;

        public string salename
        {
            get { return _salename; }
            set { _salename = value; }
        }

        private string _remark;

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }


        private int _tableqty;
        /// <summary>
        /// 预约的桌数
        /// </summary>
        public int tableqty
        {
            get { return _tableqty; }
            set { _tableqty = value; }
        }

        private int _productdetailcount;

        /// <summary>
        /// 预约时，商品总数
        /// </summary>
        public int productdetailcount
        {
            get { return _productdetailcount; }
            set { _productdetailcount = value; }
        }


        private string _person;
        /// <summary>
        /// 人数
        /// </summary>
        public string person
        {
            get { return _person; }
            set { _person = value; }
        }

        
        private string _payid;
        /// <summary>
        /// 支付方式ID
        /// </summary>
        public string payid
        {
            get { return _payid; }
            set { _payid = value; }
        }

        private string _auth_code;

        /// <summary>
        /// 扫码授权码
        /// </summary>
        public string auth_code
        {
            get { return _auth_code; }
            set { _auth_code = value; }
        }

        private List<t_sale_detail_tmpDto> _productlist;
        /// <summary>
        /// 历史预约菜品明细
        /// </summary>
        public List<t_sale_detail_tmpDto> productlist
        {
            get { return _productlist; }
            set { _productlist = value; }
        }

        private ObservableCollection<t_sale_detail_tmpDto> _reserveproduct;
        /// <summary>
        /// 当前预约菜品
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> reserveproduct
        {
            get { return _reserveproduct; }
            // Counts are taken only here, at assignment. Adding or removing items in the same
            // ObservableCollection later leaves productdetailcount and productcount out of date. A
            // null value is stored, but the previous counts are kept. {0:N1} prints the integer
            // count with one decimal place, so 3 dishes show as [3.0], with the decimal separator
            // following the current culture.
            set
            {
                _reserveproduct = value;
                if (value != null)
                {
                    productdetailcount = value.Count;
                    productcount= string.Format("当前预约菜品[{0:N1}]", value.Count);
                }

            }
        }

        private List<tableMasterTmpDto> _reservetable;
        /// <summary>
        /// 用餐详细
        /// </summary>
        public List<tableMasterTmpDto> reservetable
        {
            get { return _reservetable; }
            set { _reservetable = value; }
        }

        private List<tableMasterTmpDto> _tablelist;
        /// <summary>
        /// 预约桌台
        /// </summary>
        public List<tableMasterTmpDto> tablelist
        {
            get { return _tablelist; }
            // Assigning a list recomputes three derived values. For tables named A1 and A2,
            // displaytable becomes "A1、A2", count ends in "(2)" and tableqty becomes 2. An empty
            // list gives an empty join and a quantity of 0. Null keeps the old derived values, and
            // changing the list in place recomputes nothing.
            set
            {
                _tablelist = value;
                if (value != null)
                {
                    displaytable =  string.Join("、", value.Select(i => i.name));
                    count = "已选择桌台(" + value.Count+")";
                    tableqty = value.Count;
                }
            }
        }
        private string _displaytable;

        public string displaytable
        {
            get { return _displaytable; }
            set { _displaytable = value;RaisePropertyChanged("displaytable"); }
        }

        private string _count;

        public string count
        {
            get { return _count; }
            set { _count = value;RaisePropertyChanged("count"); }
        }

        private string _productcount="0";

        public string productcount
        {
            get { return _productcount; }
            set { _productcount = value;RaisePropertyChanged("productcount"); }
        }

        private int _yqmin;
        /// <summary>
        /// 逾期分钟
        /// </summary>
        public int yqmin
        {
            get { return _yqmin; }
            set { _yqmin = value; }
        }

        private string _rtypename;

        public string rtypename
        {
            get { return _rtypename; }
            set { _rtypename = value; }
        }

        /// <summary>
        /// Worked out on every read from status and yqmin. Each read also assigns StatusColor, so
        /// the colour is current only after the label has been read. Any status other than 0, 1 or
        /// 2 returns an empty string and leaves StatusColor unchanged.
        /// </summary>
        public string displaystatus
        {
            get
            {
                string yqStr = "";
                // The overdue suffix is built only for status 0 with yqmin above 0. So status 0
                // with yqmin 15 gives "(15分钟)", while statuses 1 and 2 always append an empty
                // suffix.
                if (yqmin > 0 && status==0)
                {
                    yqStr = "(" + yqmin + "分钟)";
                }
                if (status == 0)
                {
                    StatusColor = "#A87723";
                    return "预约中" + yqStr;
                }
                else if (status == 1)
                {
                    StatusColor = "#66A87723";
                    return "超时禁用" + yqStr;
                }
                else if (status == 2)
                {
                    StatusColor = "#C9CACE";
                    return "已完成 " + yqStr;
                }

                return "";
            }
            // The assigned value is ignored. Assigning anything only raises the change
            // notification, so bindings read the getter again. Because neither the status setter
            // nor the yqmin setter notifies, this is the step that shows their changes.
            set
            {
                RaisePropertyChanged("displaystatus");
            }
        }

        private string _StatusColor;

        public string StatusColor
        {
            get { return _StatusColor; }
            set { _StatusColor = value;RaisePropertyChanged("StatusColor"); }
        }

        private string _billid;

        public string billid
        {
            get { return _billid; }
            set { _billid = value; }
        }

        private string _billno;

        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        private string _tablenames;

        public string tablenames
        {
            get { return _tablenames; }
            set { _tablenames = value; }
        }

        private int _status;

        public int status
        {
            get { return _status; }
            set { _status = value; }
        }


        private int _ResevrePrintFlag;
        /// <summary>
        /// 预约打印标识
        /// </summary>
        public int ResevrePrintFlag
        {
            get { return _ResevrePrintFlag; }
            set { _ResevrePrintFlag = value; }
        }

        private string _third_order_no;
        
        public string third_order_no
        {
            get { return _third_order_no; }
            set { _third_order_no = value; }
        }

        private string _trade_no;

        public string trade_no
        {
            get { return _trade_no; }
            set { _trade_no = value; }
        }

    }
    /// <summary>
    /// A plain table id and name pair, with no base class and no change notifications.
    /// </summary>
    public class RTableDto
    {
        private string _tableid;

        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        private string _tablename;

        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }

    }
}
