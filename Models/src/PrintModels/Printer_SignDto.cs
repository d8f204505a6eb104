/*
 * Holds the bindable state of a printer sign-in form: three free-text print lines and two
 * visibility flags, one for a printer list and one for its add-button row. Every setter stores the
 * new value first and then calls RaisePropertyChanged, so a bound view re-reads the updated field.
 * No setter compares the old and new values, so assigning the same value again still sends a
 * notification.
 */
using System;
using System.Windows;

namespace Models.PrintModels
{
    public class Printer_SignDto : t_printer_infoDto
    {
        #region Property  
        /// <summary>
        /// No trimming, length limit or null check is applied here or on the other two lines, so
        /// whatever is assigned is stored as given.
        /// </summary>
        private String _lineinfo1;
        /// <summary>
        /// 第一行打印内容
        /// </summary>
        public String lineinfo1
        {
            get { return _lineinfo1; }
            set
            {
                _lineinfo1 = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1447572827 + 1977549741 ^ 529979710));
            }
        }
        private String _lineinfo2;
        /// <summary>
        /// 第二行打印内容
        /// </summary>
        public String lineinfo2
        {
            get { return _lineinfo2; }
            set
            {
                _lineinfo2 = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-2005655446 ^ -2005649432));
            }
        }
        private String _lineinfo3;
        /// <summary>
        /// 第三行打印内容
        /// </summary>
        public String lineinfo3
        {
            get { return _lineinfo3; }
            set
            {
                _lineinfo3 = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1986725300 ^ -1986736886));
            }
        }
        /// <summary>
        /// Starts Collapsed, so the printer list takes no layout space until a caller sets it to
        /// Visible.
        /// </summary>
        private Visibility _PrinterListVisibility = Visibility.Collapsed;
        /// <summary>
        /// 打印机列表是否显示
        /// </summary>
        public Visibility PrinterListVisibility
        {
            get { return _PrinterListVisibility; }
            set
            {
                _PrinterListVisibility = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(2137048806 ^ 1713422332 ^ 423644742));
            }
        }

        /// <summary>
        /// Also starts Collapsed and is set independently of PrinterListVisibility; nothing here
        /// keeps the two in step.
        /// </summary>
        private Visibility _PrinterListAddVisibility = Visibility.Collapsed;
        /// <summary>
        /// 打印机添加按钮行
        /// </summary>
        public Visibility PrinterListAddVisibility
        {
            get { return _PrinterListAddVisibility; }
            set
            {
                _PrinterListAddVisibility = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(2137048806 ^ 1713422332 ^ 423644816));
            }
        }

        #endregion
    }
}
