/*
 * Filter for the sensitive product operations report, adding date type, operation types and
 * operator to the shared report filter. Each setter stores the value and then raises a change
 * notice under the property's own name, so bound controls refresh.
 */
using System.Windows;
using System.Windows.Controls;

namespace  Models.ReportCenterModels.ReportQueryModels
{
    /// <summary>
    /// 商品敏感操作
    /// </summary>
    public class ProductSensitiveOperationReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// 日期类型，开票日期和营业日期
        /// </summary>
        private string _datetype = "billdate";
        /// <summary>
        /// Starts as "billdate", so a new filter already has a date type. The setter raises a
        /// notice even when the value does not change.
        /// </summary>
        public string datetype
        {
            get { return _datetype; }
            set
            {
                _datetype = value;
                RaisePropertyChanged("datetype");
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        private string _opertypes = "";
        /// <summary>
        /// Starts empty rather than null. Callers can tell "no operation types chosen" from a real
        /// value with a plain string compare.
        /// </summary>
        public string opertypes
        {
            get { return _opertypes; }
            set
            {
                _opertypes = value;
                RaisePropertyChanged("opertypes");
            }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        private string _operid = "";
        /// <summary>
        /// Starts empty, like opertypes. The string is raised as "operid", which must match the
        /// bound name exactly.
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
