/*
 * Holds the data for a sign-in/sign-out slip: three text lines and two WPF Visibility flags for
 * the printer list and its add-button row, on top of the inherited printer fields. Every setter
 * stores the value and then raises a property-changed notification, so bound views refresh. Both
 * visibility flags start Collapsed.
 */
namespace Models.PrintModels
{
    /// <summary>
    /// 签到/签退打印模型
    /// </summary>
    public class Printer_SignDto : t_printer_infoDto
    {
        /// <summary>
        /// The setter raises the notification even when the new value equals the stored one, so
        /// bindings refresh on every assignment.
        /// </summary>
        private string _lineinfo1;
        /// <summary>
        /// 行1
        /// </summary>
        public string lineinfo1 { get { return _lineinfo1; } set { _lineinfo1 = value; this.RaisePropertyChanged(() => this.lineinfo1); } }

        private string _lineinfo2;
        /// <summary>
        /// 行2
        /// </summary>
        public string lineinfo2 { get { return _lineinfo2; } set { _lineinfo2 = value; this.RaisePropertyChanged(() => this.lineinfo2); } }

        private string _lineinfo3;
        /// <summary>
        /// 行3
        /// </summary>
        public string lineinfo3 { get { return _lineinfo3; } set { _lineinfo3 = value; this.RaisePropertyChanged(() => this.lineinfo3); } }

        private System.Windows.Visibility _PrinterListVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 打印机列表是否显示
        /// </summary>
        public System.Windows.Visibility PrinterListVisibility { get { return _PrinterListVisibility; } set { _PrinterListVisibility = value; this.RaisePropertyChanged(() => this.PrinterListVisibility); } }

        private System.Windows.Visibility _PrinterListAddVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 打印机添加按钮行
        /// </summary>
        public System.Windows.Visibility PrinterListAddVisibility { get { return _PrinterListAddVisibility; } set { _PrinterListAddVisibility = value; this.RaisePropertyChanged(() => this.PrinterListAddVisibility); } }
    }
}
