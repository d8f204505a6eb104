/*
 * Filter for the shift record report, adding machine number and staff ID to the shared report
 * filter. Both setters store the value and then raise a change notice.
 */
using System.Windows;
using System.Windows.Controls;

namespace  Models.ReportCenterModels.ReportQueryModels
{
    /// <summary>
    /// 班组记录
    /// </summary>
    public class ShiftRecordReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// 机号
        /// </summary>
        private string _machno;
        /// <summary>
        /// Has no initializer, so it stays null until set.
        /// </summary>
        public string machno
        {
            get { return _machno; }
            set
            {
                _machno = value;
                RaisePropertyChanged("machno");
            }
        }

        /// <summary>
        /// 员工ID
        /// </summary>
        private string _operid;
        /// <summary>
        /// Also starts null, unlike operid in the other report filters, which starts empty.
        /// </summary>
        public string operid
        {
            get { return _operid; }
            set
            {
                _operid = value;
                RaisePropertyChanged("operid");
            }
        }
    }
}
