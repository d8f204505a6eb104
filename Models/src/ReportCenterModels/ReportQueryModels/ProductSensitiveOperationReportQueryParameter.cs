/*
 * Holds the filters for the report of sensitive operations on products: a date mode, the operation
 * types and the operator, on top of the inherited report settings. Each setter stores its value
 * and raises a notification with the property's name as a string. There is no check for an
 * unchanged value, so assigning the same value again still notifies.
 */
using System.Windows;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSensitiveOperationReportQueryParameter : BaseReportQueryParameter
    {
        #region 增加类型，查询方式可选择具体时段，可按小时统计或者具体选择时段，可按日统计
        /// <summary>
        /// 备注：2 按营业小票右侧条码拆分 如：20190506/00000001=》
        /// 20190506和00000001，然后按分割后的两个维度查询，
        /// 2.0.3 开始增加24小时类型（按照整点查询 和 按照格式化时段查询），
        /// 格式化时段格式"beginhour,endhour;beginhour,endhour;beginhour,endhour"【整点为24小时制，如：17点1分就是17】
        /// 格式化时段可能的示例：
        /// "08,08;09,09;10,11;12,14" 分别统计8点到9点 （不含9点）的销售情况，9点到10点 （不含10点）的销售情况
        /// 10点到12点的销售情况，12点到14点的（具体统计结果根据业务需求解决）
        /// "08,09;09,10;10,11;12,14" 分别统计8点到10点的销售情况，10点到12点的销售情况，
        /// 12点到14点的销售情况（具体统计结果根据业务需求解决）
        /// "08,08;09,09;10,11;12,14" 分别统计8点到9点 （含9点）的销售情况，9点到10点 （含10点）的销售情况
        /// 10点到12点的销售情况，12点到14点的（具体统计结果根据业务需求解决）【在不同查询业务下可能有细微差别，根据业务解析】
        /// </summary>
        
        private string __datetype = "0";
        /// <summary>
        /// Defaults to "0", and the remarks above describe the same date-mode values as the sales
        /// statistics filter.
        /// </summary>
        public string datetype
        {
            get { return __datetype; }
            set
            {
                __datetype = value;
                this.RaisePropertyChanged("datetype");
            }
        }
        #endregion
        /// <summary>
        /// opertypes and operid both default to an empty string, so neither is null unless a caller
        /// assigns null.
        /// </summary>
        private string __opertypes = "";
        /// <summary>
        /// 操作类型
        /// </summary>
        public string opertypes
        {
            get { return __opertypes; }
            set
            {
                __opertypes = value;
                this.RaisePropertyChanged("opertypes");
            }
        }

        private string __operid = "";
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
