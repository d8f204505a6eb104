/*
 * Holds the filters for the member commission report: operation type, member level and
 * salesperson, on top of the inherited report settings. Each setter raises a change notification
 * with its property name.
 */
using System.Windows;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class VipRoyaltyReportQueryParameter:BaseReportQueryParameter
    {
      
        private string __opertype = "";
        /// <summary>
        /// 操作类型
        /// </summary>
        public string opertype
        {
            get { return __opertype; }
            set
            {
                __opertype = value;
                this.RaisePropertyChanged("opertype");
            }
        }

        private string __typeid = "";
        /// <summary>
        /// 会员等级
        /// </summary>
        public string typeid
        {
            get { return __typeid; }
            set
            {
                __typeid = value;
                this.RaisePropertyChanged("typeid");
            }
        }

        /// <summary>
        /// salesid has no initializer and starts as null, while opertype and typeid start as empty
        /// strings, so code building a query should handle both cases.
        /// </summary>
        private string __salesid;
        /// <summary>
        /// 业务员
        /// </summary>
        public string salesid
        {
            get { return __salesid; }
            set
            {
                __salesid = value;
                this.RaisePropertyChanged("salesid");
            }
        }
    }
}
