/*
 * Query parameters for the product sale detail report. They add date-type, category, product,
 * salesperson and table-name filters to the inherited paging and date range. Every setter stores
 * the value and raises a change notification named after the property.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSaleDetailReportQuerParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// Starts at "3", unlike the receipt query, whose date type starts empty, so this report
        /// has a date type chosen even if the user never changes it.
        /// </summary>
        string _datetype = "3";
        /// <summary>
        /// 时间类型
        /// </summary>
        public string datetype
        {
            get { return _datetype; }
            set {
                _datetype = value;
                RaisePropertyChanged("datetype");
            }
        }

        /// <summary>
        /// 分类id
        /// </summary>
        string _typeid = "";
        /// <summary>
        /// The string filters here all start as empty strings and stay non-null until a caller
        /// assigns null.
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set {
                _typeid = value;
                RaisePropertyChanged("typeid");
            }
        }

        private string _productname = "";
        /// <summary>
        /// 商品名
        /// </summary>
        public string productname
        {
            get { return _productname; }
            set {
                _productname = value;
                RaisePropertyChanged("productname");
            }
        }


        private string _salesid = "";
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

        string _tablename = "";
        /// <summary>
        /// 表名
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            set {
                _tablename = value;
                RaisePropertyChanged("tablename");
            }
        }

    }
}
