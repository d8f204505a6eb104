/*
 * Holds the machine and operator filters for the shift record report, on top of the inherited
 * report settings, and raises a notification on every assignment.
 */
using System.Windows;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ShiftRecordReportQueryParameter: BaseReportQueryParameter
    {
        /// <summary>
        /// Unlike the other report filters, machno and operid have no initializer, so they stay
        /// null until set.
        /// </summary>
        private string __machno;
        /// <summary>
        /// 机器
        /// </summary>
        public string machno
        {
            get { return __machno; }
            set
            {
                __machno = value;
                this.RaisePropertyChanged("machno");
            }
        }

        private string __operid;
        /// <summary>
        /// 操作员
        /// </summary>
        public string operid
        {
            get { return __operid; }
            set
            {
                __operid = value;
                this.RaisePropertyChanged("operid");
            }
        }
    }
}
