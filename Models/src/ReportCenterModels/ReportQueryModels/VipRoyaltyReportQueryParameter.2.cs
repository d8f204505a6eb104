/*
 * Filter for the member commission report, adding member type, commission type and sales clerk to
 * the shared report filter. All three start as empty strings, and each setter raises a change
 * notice under its own name.
 */
using System.Windows;
using System.Windows.Controls;

namespace  Models.ReportCenterModels.ReportQueryModels
{
    /// <summary>
    /// 会员提成查询条件
    /// </summary>
    public class VipRoyaltyReportQueryParameter : BaseReportQueryParameter
    {

        /// <summary>
        /// 会员类型
        /// </summary>
        private string _opertype = "";
        /// <summary>
        /// The setter raises "opertype" (singular). Bindings must use that exact name.
        /// </summary>
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                RaisePropertyChanged("opertype");
            }
        }

        /// <summary>
        /// 提成类型
        /// </summary>
        private string _typeid = "";
        /// <summary>
        /// An empty string means no commission type has been picked yet.
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
                RaisePropertyChanged("typeid");
            }
        }

        /// <summary>
        /// 营业员
        /// </summary>
        private string _saleid = "";
        /// <summary>
        /// Starts empty. The setter gives no check against a list of clerks.
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set
            {
                _saleid = value;
                RaisePropertyChanged("saleid");
            }
        }
    }
}
