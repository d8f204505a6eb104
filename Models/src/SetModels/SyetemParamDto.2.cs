/*
 * Holds general terminal settings as string properties with notifying setters, most of them plain
 * stores. TableAutoBillNo and MasterSelectTable are linked: each moves the other to 1 when both
 * would be 0. Setting ScreenlockTime to 0 or blank resets RemainingTime to 5. In both cases the
 * dependent property is assigned through its own setter, so its notification fires before the one
 * for the property being set. Field initializers bypass the setters, so a new instance starts with
 * both linked properties at 0 and RemainingTime empty, states the setters alone would not leave.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class SyetemParamDto : NotificationObject
    {
        #region 单号类

        /// <summary>
        /// 台号账单单号
        /// </summary>
        public virtual string TableAutoBillNo
        {
            get { return _TableAutoBillNo; }
            set
            {
                _TableAutoBillNo = value;

                // Trace: with MasterSelectTable at 0, setting this property to 0 assigns
                // MasterSelectTable 1. That setter sees 1, skips its own check, raises its
                // notification, and control returns here. Writing 1 rather than 0 is what stops
                // the two setters from calling each other endlessly.
                if (value == "0" && MasterSelectTable == "0")
                {
                    //如果台号账单单号设置为不连续 并且 主界面默认选择模式为台号 更新主界面默认选择为“单号”模式
                    MasterSelectTable = "1";
                }
                // Raised after the partner's change, so a listener reacting to this name already
                // sees the adjusted MasterSelectTable.
                RaisePropertyChanged("TableAutoBillNo");
            }
        }
        /// <summary>
        /// Json.NET sets properties in the order they appear in the JSON. Loading TableAutoBillNo 0
        /// first flips MasterSelectTable to 1, and a later MasterSelectTable 0 in the same JSON
        /// then flips this property to 1, so the loaded pair depends on that order.
        /// </summary>
        private string _TableAutoBillNo = "0";

        /// <summary>
        /// 销售单号大小写
        /// </summary>
        public string SaleBillNoCase
        {
            get { return _SaleBillNoCase; }
            set
            {
                _SaleBillNoCase = value;
                RaisePropertyChanged("SaleBillNoCase");
            }
        }
        private string _SaleBillNoCase = "1";

        /// <summary>
        /// 主界面默认查询模式
        /// </summary>
        public virtual string MasterSelectTable
        {
            get { return _MasterSelectTable; }
            set
            {
                _MasterSelectTable = value;

                // This mirrors the rule in TableAutoBillNo: choosing 0 here while TableAutoBillNo
                // is 0 moves TableAutoBillNo to 1. Its setter then leaves this property alone,
                // because it only acts on 0.
                if (value == "0" && TableAutoBillNo == "0")
                {
                    //如果主界面默认选择为“台号”模式 并且 台号账单单号设置为不连续 更新台号账单单号为连续
                    TableAutoBillNo = "1";
                } 
                
                RaisePropertyChanged("MasterSelectTable");
            }
        }
        private string _MasterSelectTable = "0";



        #endregion

        #region 系统设置参数

        /// <summary>
        /// 结账总金额栏目打印
        /// </summary>
        public virtual string SaleTotalTypePrint
        {
            get { return _SaleTotalTypePrint; }
            set
            {
                _SaleTotalTypePrint = value;
                RaisePropertyChanged("SaleTotalTypePrint");
            }
        }
        private string _SaleTotalTypePrint = "0";




        /// <summary>
        /// 新的提示声音类型
        /// </summary>
        public virtual string NewVoiceType
        {
            get { return _NewVoiceType; }
            set
            {
                _NewVoiceType = value;
                RaisePropertyChanged("NewVoiceType");
            }
        }
        private string _NewVoiceType = "1";



        /// <summary>
        /// 主界面快捷操作键
        /// </summary>
        public virtual string ShowQuickKey
        {
            get { return _ShowQuickKey; }
            set
            {
                _ShowQuickKey = value;
                RaisePropertyChanged("ShowQuickKey");
            }
        }
        /// <summary>
        /// Held as one string of 0 and 1 characters; the setter checks neither its length nor its
        /// characters.
        /// </summary>
        private string _ShowQuickKey = "0000001110";


        /// <summary>
        /// 加菜界面快捷键
        /// </summary>
        public virtual string KeyAllShow
        {
            get { return _KeyAllShow; }
            set
            {
                _KeyAllShow = value;
                RaisePropertyChanged("KeyAllShow");
            }
        }
        /// <summary>
        /// Also a string of 0 and 1 characters, stored without any check, like ShowQuickKey.
        /// </summary>
        private string _KeyAllShow = "1111111111111111101";



        /// <summary>
        /// 台号显示方式：全部还是筛选
        /// </summary>
        public virtual string FilterTableType
        {
            get { return _FilterTableType; }
            set
            {
                _FilterTableType = value;
                RaisePropertyChanged("FilterTableType");
            }
        }
        private string _FilterTableType = "0";

        /// <summary>
        /// 台号筛选起始号
        /// </summary>
        public virtual string FilterTableStart
        {
            get { return _FilterTableStart; }
            set
            {
                _FilterTableStart = value;
                RaisePropertyChanged("FilterTableStart");
            }
        }
        /// <summary>
        /// Start and end are independent strings. Nothing here checks that either is numeric or
        /// that the start does not exceed the end.
        /// </summary>
        private string _FilterTableStart = "0";

        /// <summary>
        /// 台号筛选结束号
        /// </summary>
        public virtual string FilterTableEnd
        {
            get { return _FilterTableEnd; }
            set
            {
                _FilterTableEnd = value;
                RaisePropertyChanged("FilterTableEnd");
            }
        }
        private string _FilterTableEnd = "0";

        /// <summary>
        /// 不弹出会员支付窗口
        /// </summary>
        public string NotPopUpMemberPay
        {
            get { return _NotPopUpMemberPay; }
            set
            {
                _NotPopUpMemberPay = value;
                RaisePropertyChanged("NotPopUpMemberPay");
            }
        }
        /// <summary>
        /// Not virtual, unlike most properties here, so a derived class cannot override it;
        /// SaleBillNoCase and PrintDriverName are the same.
        /// </summary>
        private string _NotPopUpMemberPay = "0";


        /// <summary>
        /// 开启部分餐厅配餐下单
        /// </summary>
        public virtual string StartOblaRelMealOrder
        {
            get { return _StartOblaRelMealOrder; }
            set
            {
                _StartOblaRelMealOrder = value;
                RaisePropertyChanged("StartOblaRelMealOrder");
            }
        }
        private string _StartOblaRelMealOrder = "0";


        /// <summary>
        /// 主界面使用背景图
        /// </summary>
        public virtual string ShowMainBGImg
        {
            get { return _ShowMainBGImg; }
            set
            {
                _ShowMainBGImg = value;
                RaisePropertyChanged("ShowMainBGImg");
            }
        }
        private string _ShowMainBGImg = "0";



        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrintDriverName
        {
            get { return _PrintDriverName; }
            set { _PrintDriverName = value; RaisePropertyChanged("PrintDriverName"); }
        }
        /// <summary>
        /// Has no initializer, so it is null until assigned; it is the only property in this class
        /// that starts as null.
        /// </summary>
        private string _PrintDriverName;

        /// <summary>
        /// 销售单退台位下单菜品
        /// </summary>
        public virtual string SaleOrderPrintReturnPro
        {
            get { return _SaleOrderPrintReturnPro; }
            set
            {
                _SaleOrderPrintReturnPro = value;
                RaisePropertyChanged("SaleOrderPrintReturnPro");
            }
        }
        private string _SaleOrderPrintReturnPro = "0";





        /// <summary>
        /// 自动开启屏幕锁定时间
        /// </summary>
        public virtual string ScreenlockTime
        {
            get { return _ScreenlockTime; }
            set
            {
                _ScreenlockTime = value;
                // IsNullOrWhiteSpace covers null, empty and blank text, so 0, null, an empty
                // string or spaces all reset RemainingTime to 5. Any other value, such as 3,
                // leaves RemainingTime as it was.
                if (value == "0" || string.IsNullOrWhiteSpace(value))
                {
                    RemainingTime = "5";
                }
                RaisePropertyChanged("ScreenlockTime");
            }
        }
        /// <summary>
        /// Starts empty, but the initializer skips the setter, so RemainingTime is not set to 5 on
        /// a new instance.
        /// </summary>
        private string _ScreenlockTime = "";

        /// <summary>
        /// 自动开启屏幕锁定时间类型
        /// </summary>
        public virtual string ScreenlockTimeType
        {
            get { return _ScreenlockTimeType; }
            set
            {
                _ScreenlockTimeType = value;
                RaisePropertyChanged("ScreenlockTimeType");
            }
        }
        private string _ScreenlockTimeType = "-1";


        /// <summary>
        /// 屏幕锁定剩余解锁时间
        /// </summary>
        public virtual string RemainingTime
        {
            get { return _RemainingTime; }
            set
            {
                _RemainingTime = value;
                RaisePropertyChanged("RemainingTime");
            }
        }
        private string _RemainingTime = "";

        /// <summary>
        /// 屏幕锁定剩余解锁时间类型
        /// </summary>
        public virtual string RemainingTimeType
        {
            get { return _RemainingTimeType; }
            set
            {
                _RemainingTimeType = value;
                RaisePropertyChanged("RemainingTimeType");
            }
        }
        private string _RemainingTimeType = "1";

        #endregion

    }
}
