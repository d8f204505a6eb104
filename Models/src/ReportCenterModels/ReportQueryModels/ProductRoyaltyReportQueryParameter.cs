/*
 * Query parameters for the product commission report, adding salesperson, product-name and
 * category filters to the inherited paging and date range, each raising a change notification when
 * set.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductRoyaltyReportQueryParameter:BaseReportQueryParameter
    {
        /// <summary>
        /// salesid and productname start as null, while typeid starts as an empty string.
        /// </summary>
        string _salesid;
        /// <summary>
        /// 销售人员编码
        /// </summary>
        public string salesid
        {
            get { return _salesid; }
            set {
                _salesid = value;
                RaisePropertyChanged("salesid");
            }
        }

        string _productname;
        public string productname
        {
            get { return _productname; }
            set {
                _productname = value;
                RaisePropertyChanged("productname");
            }
        }

        string _typeid = "";
        /// <summary>
        /// 分类id
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set {
                _typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
    }
}
