/*
 * Holds the filter values for the product sales statistics report: a date mode, a text search term
 * and a product category, on top of the report settings inherited from the base class. Each setter
 * stores the value and then raises a change notification under the property's literal name, so
 * renaming a property also means changing that string.
 */
using System.Windows;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSaleStatisticsReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// Starts as "0" rather than null, so a query built without touching this filter still
        /// carries a mode value.
        /// </summary>
        private string __datetype = "0";
        /// <summary>
        /// 备注：2 按营业小票右侧条码拆分 如：20190506/00000001=》
        /// 20190506和00000001，然后按分割后的两个维度查询，
        /// 2.0.3 开始增加24小时类型（按照整点查询 和 按照格式化时段查询）
        /// 格式化时段格式"beginhour,endhour;beginhour,endhour;beginhour,endhour"【整点为24小时制，如：17点1分就是17】
        /// 格式化时段可能的示例：
        /// "08,08;09,09;10,11;12,14" 分别统计8点到9点 （不含9点）的销售情况，9点到10点 （不含10点）的销售情况
        /// 10点到12点的销售情况，12点到14点的（具体统计结果根据业务需求解决）
        /// "08,09;09,10;10,11;12,14" 分别统计8点到10点的销售情况，10点到12点的销售情况，
        /// 12点到14点的销售情况（具体统计结果根据业务需求解决）
        /// "08,08;09,09;10,11;12,14" 分别统计8点到9点 （含9点）的销售情况，9点到10点 （含10点）的销售情况
        /// 10点到12点的销售情况，12点到14点的（具体统计结果根据业务需求解决）【在不同查询业务下可能有细微差别，根据业务解析】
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

        /// <summary>
        /// Defaults to an empty string, so code reading it before any input gets text rather than
        /// null; typeid below starts the same way.
        /// </summary>
        private string __productname = "";
        /// <summary>
        /// 商品名称、品牌编号、条码查询条件
        /// </summary>
        public string productname
        {
            get { return __productname; }
            set
            {
                __productname = value;
                this.RaisePropertyChanged("productname");
            }
        }

        private string __typeid = "";
        /// <summary>
        /// 商品类别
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
    }
}
