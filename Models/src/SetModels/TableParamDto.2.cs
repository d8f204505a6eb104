/*
 * Holds table-map options as string properties whose setters store the value and raise a
 * notification named after the property. No setter depends on another, and none validates its
 * input. The colour, background and font-size properties are marked JsonIgnore, so Json.NET
 * neither writes nor reads them, and a loaded instance keeps their initial values.
 */
namespace Models.SetModels
{
    public class TableParamDto : NotificationObject
    {
        #region 桌台图相关设置
        /// <summary>
        /// 双击桌台行为
        /// </summary>
        public virtual string DoubleClickTable
        {
            get { return _DoubleClickTable; }
            set
            {
                _DoubleClickTable = value;
                // The literal name must follow the property name; otherwise listeners matching on
                // it miss the change.
                RaisePropertyChanged("DoubleClickTable");
            }
        }
        private string _DoubleClickTable = "1";


        /// <summary>
        /// 桌台卡右下方显示
        /// </summary>
        public virtual string TableCardShowUser
        {
            get { return _TableCardShowUser; }
            set
            {
                _TableCardShowUser = value;
                RaisePropertyChanged("TableCardShowUser");
            }
        }
        private string _TableCardShowUser = "0";


        /// <summary>
        /// 桌台卡右下方显示
        /// </summary>
        public virtual string TableCardShowTime
        {
            get { return _TableCardShowTime; }
            set
            {
                _TableCardShowTime = value;
                RaisePropertyChanged("TableCardShowTime");
            }
        }
        private string _TableCardShowTime = "0";


        /// <summary>
        /// 台位禁止买单
        /// </summary>
        public virtual string TableStopPay
        {
            get { return _TableStopPay; }
            set
            {
                _TableStopPay = value;
                RaisePropertyChanged("TableStopPay");
            }
        }
        private string _TableStopPay = "0";


        /// <summary>
        /// 台位在等位时是否允许点菜
        /// </summary>
        public virtual string TableWaitClearStatus
        {
            get { return _TableWaitClearStatus; }
            set
            {
                _TableWaitClearStatus = value;
                RaisePropertyChanged("TableWaitClearStatus");
            }
        }
        /// <summary>
        /// Independent of TableWaitClearTime below; setting one never changes the other, and both
        /// default to 0.
        /// </summary>
        private string _TableWaitClearStatus = "0";

        /// <summary>
        /// 是否启用 台位预计清空时间
        /// </summary>
        public virtual string TableWaitClearTime
        {
            get { return _TableWaitClearTime; }
            set
            {
                _TableWaitClearTime = value;
                RaisePropertyChanged("TableWaitClearTime");
            }
        }
        private string _TableWaitClearTime = "0";




        /// <summary>
        /// 桌台卡背景色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string TableShowClo
        {
            get { return _TableShowClo; }
            set
            {
                _TableShowClo = value;
                RaisePropertyChanged("TableShowClo");
            }
        }
        /// <summary>
        /// Has no initializer, so it is null on every new instance, including one built from saved
        /// JSON, until code assigns it.
        /// </summary>
        private string _TableShowClo;

        /// <summary>
        /// 桌台卡显示背景色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string TableShowCell
        {
            get { return _TableShowCell; }
            set
            {
                _TableShowCell = value;
                RaisePropertyChanged("TableShowCell");
            }
        }
        /// <summary>
        /// Starts null for the same reason as TableShowClo.
        /// </summary>
        private string _TableShowCell;


        /// <summary>
        /// 桌台显示字体大小
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string TableShowFontSize
        {
            get { return _TableShowFontSize; }
            set
            {
                _TableShowFontSize = value;
                RaisePropertyChanged("TableShowFontSize");
            }
        }
        /// <summary>
        /// The font size is text, with a default of 15; nothing here ensures it parses as a number.
        /// </summary>
        private string _TableShowFontSize = "15";



        /// <summary>
        /// 台位闲置是否弹出餐标选择窗口
        /// </summary>
        public virtual string TableDepositFlag
        {
            get { return _TableDepositFlag; }
            set
            {
                _TableDepositFlag = value;
                RaisePropertyChanged("TableDepositFlag");
            }
        }
        /// <summary>
        /// Carries no JsonIgnore, so it is saved and loaded along with the other table options.
        /// </summary>
        private string _TableDepositFlag = "0";


        #endregion

    }
}
