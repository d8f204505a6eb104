/*
 * Carries one reservation for display and editing: room or hall type, arrival and reminder times,
 * guest details, deposit text, reserved tables and dishes, and its status. Several setters keep
 * derived values in step. Setting arrivaltime also sets remindtime. Assigning reserveproduct or
 * tablelist recomputes the counts and the display text. Reading displaystatus builds the status
 * text and sets StatusColor as a side effect. The auto-properties raise no change notification, so
 * a view bound to them does not refresh when they are reassigned.
 */
using Models.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Models.DtoModels
{
    public class ResevreModelDto : BaseModel
    {
        /// <summary>
        /// 类型(包间，大厅)
        /// </summary>
        public string rtype { get; set; }
        /// <summary>
        /// 类型值
        /// </summary>
        private string _rtypeval;
        /// <summary>
        /// 类型值
        /// </summary>
        public string rtypeval
        {
            get { return _rtypeval; }
            set
            {
                _rtypeval = value;
                RaisePropertyChanged("rtypeval");
            }
        }
        /// <summary>
        /// 到达时间
        /// </summary>
        private DateTime _arrivaltime;
        /// <summary>
        /// 到达时间
        /// </summary>
        public DateTime arrivaltime
        {
            get { return _arrivaltime; }
            set
            {
                _arrivaltime = value;
                // The reminder is always placed one hour before arrival, so an arrival at 18:30
                // gives a reminder at 17:30. Setting remindtime afterwards overrides it only until
                // arrivaltime is set again.
                remindtime = value.AddHours(-1);
                this.RaisePropertyChanged("arrivaltime");
                RaisePropertyChanged("remindtime");
            }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// The deposit is kept as text; the booking dialog's OK parses it as a decimal, so a new
        /// booking starts at "0".
        /// </summary>
        private string _downpayment = "0";
        /// <summary>
        /// 定金
        /// </summary>
        public string downpayment
        {
            get { return _downpayment; }
            set
            {
                _downpayment = value;
                RaisePropertyChanged("downpayment");
            }
        }
        /// <summary>
        /// 人数
        /// </summary>
        public string mealamt { get; set; }
        private DateTime _remindtime;
        /// <summary>
        /// 提醒时间
        /// </summary>
        public DateTime remindtime
        {
            get { return _remindtime; }
            set
            {
                _remindtime = value;
                RaisePropertyChanged("remindtime");
            }
        }
        /// <summary>
        /// 自动取消(分钟)
        /// </summary>
        public string arrivalmin { get; set; }
        /// <summary>
        /// 到达方式
        /// </summary>
        public string arrivaltype { get; set; }
        /// <summary>
        /// 预订人(cashid)
        /// </summary>
        public string saleid { get; set; }
        /// <summary>
        /// 预订人姓名
        /// </summary>
        public string salename { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 台位数量
        /// </summary>
        public int tableqty { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int productdetailcount { get; set; }
        /// <summary>
        /// 服务员
        /// </summary>
        public string person { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payid { get; set; }
        /// <summary>
        /// 扫描支付授权码或动态二维码得到的授权码
        /// </summary>
        public string auth_code { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<t_sale_detail_tmpDto> productlist { get; set; }
        private ObservableCollection<t_sale_detail_tmpDto> _reserveproduct;
        /// <summary>
        /// 预定商品
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> reserveproduct
        {
            get { return _reserveproduct; }
            set
            {
                _reserveproduct = value;
                // The counts are taken only when a collection is assigned. Adding or removing
                // items later leaves productdetailcount and productcount stale, and assigning null
                // keeps the previous counts.
                if (value != null)
                {
                    this.productdetailcount = value.Count;
                    // With 3 dishes this gives productdetailcount 3 and productcount "3款".
                    this.productcount = string.Format("{0}款", value.Count);
                }
            }
        }
        /// <summary>
        /// 预定台位
        /// </summary>
        public List<tableMasterTmpDto> reservetable { get; set; }
        private List<tableMasterTmpDto> _tablelist;
        /// <summary>
        /// 台位列表
        /// </summary>
        public List<tableMasterTmpDto> tablelist
        {
            get { return _tablelist; }
            set
            {
                _tablelist = value;
                // Assigning null keeps the previous displaytable, count and tableqty; the derived
                // values follow only a new list, not later edits to it.
                if (value != null)
                {
                    // Joins each table's name with a full-width comma and counts the entries. Two
                    // tables named A and B give displaytable "A，B", count "共有2个餐位" and tableqty 2.
                    this.displaytable = string.Join("，", value.Select(i => i.name));
                    this.count = "共有"+value.Count.ToString()+"个餐位";
                    this.tableqty = value.Count;
                }
            }
        }
        private string _displaytable;
        /// <summary>
        /// 显示台位
        /// </summary>
        public string displaytable
        {
            get { return _displaytable; }
            set {
                _displaytable = value;
                RaisePropertyChanged("displaytable");
            }
        }
        private string _count;
        /// <summary>
        /// 预约信息显示
        /// </summary>
        public string count
        {
            get { return _count; }
            set {
                _count = value;
                RaisePropertyChanged("count");
            }
        }
        private string _productcount = "共0款";
        /// <summary>
        /// 商品数量显示
        /// </summary>
        public string productcount
        {
            get { return _productcount; }
            set {
                _productcount = value;
                RaisePropertyChanged("productcount");
            }
        }
        private int _yqmin;
        /// <summary>
        /// 有效时间(到达时间减去当前时间大于0分钟显示)
        /// </summary>
        public int yqmin
        {
            // Raises no notification; displaystatus reads it only when displaystatus is read
            // again.
            get { return _yqmin; }
            set { _yqmin = value; }
        }
        private string _rtypename;
        /// <summary>
        /// 类型名称显示
        /// </summary>
        public string rtypename
        {
            get { return _rtypename; }
            set { _rtypename = value; }
        }
        /// <summary>
        /// 预定状态显示
        /// </summary>
        public string displaystatus
        {
            // Computed on every read from status and yqmin. The read also sets StatusColor, so the
            // colour changes only when something reads displaystatus. Status 0, 1 and 2 each map
            // to a caption and a colour. Any other status returns an empty string and leaves
            // StatusColor as it was.
            get
            {
                string date = "";
                // The minute suffix is added only for status 0 with a positive yqmin. For example,
                // yqmin 15 gives "预约中约15分钟到店". For statuses 1 and 2, date is therefore always
                // empty.
                if (yqmin > 0&&status==0)
                {
                    date = "约"+yqmin.ToString() + "分钟到店";
                }
                if (status == 0)
                {
                    StatusColor = "#F2F2F2";
                    return "预约中" + date;
                }
                else if (status == 1)
                {
                    StatusColor = "#FFF2CC";
                    return "已就位" + date;
                }
                else if (status == 2)
                {
                    StatusColor = "#BFE7EE";
                    return "已报到" + date;
                }
                else
                {
                    return "";
                }
            }
            // Ignores the assigned value and only raises PropertyChanged. Assigning anything makes
            // bound views read the getter again after status or yqmin changes, and that read also
            // refreshes StatusColor.
            set
            {
                RaisePropertyChanged("displaystatus");
            }
        }
        private string _StatusColor;
        public string StatusColor
        {
            get { return _StatusColor; }
            set {
                _StatusColor = value;
                RaisePropertyChanged("StatusColor");
            }
        }
        /// <summary>
        /// 预订编号
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 预订单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 预订台桌名称
        /// </summary>
        public string tablenames { get; set; }
        /// <summary>
        /// 订单状态(-11中间单，0.预约中，未到，1，已到位，未点餐，2.预订成功已点餐，3.预订失败，-1.删除(预约失败)
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 预订单打印标记(0.未打印，1.已打印)
        /// </summary>
        public int ResevrePrintFlag { get; set; }
        /// <summary>
        /// 第三方应用单号
        /// </summary>
        public string third_order_no { get; set; }
        /// <summary>
        /// 支付宝交易号
        /// </summary>
        public string trade_no { get; set; }
    }
}
