using System;

namespace Models.ReportCenterModels
{
    public class ProductSaleStatisticsReportDto : BaseModel
    {

        public int PAGE_ROW_NUMBER { get; set; }

        /// <summary>
        /// Desc:收款金额(本位币)

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal reamt { get; set; }

        /// <summary>
        /// Desc:折扣额(本位币)

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal discountamt { get; set; }

        /// <summary>
        /// Desc:货品货号

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string productcode { get; set; }

        /// <summary>
        /// Desc:实收金额(本位币)

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal rramt { get; set; }

        /// <summary>
        /// Desc:销售数量

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal qty { get; set; }

        /// <summary>
        /// Desc:货品名称(本位币)

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string productname { get; set; }

        /// <summary>
        /// Desc:店铺

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string storename { get; set; }

        /// <summary>
        /// Desc:货品专柜标识

        /// Default:
        /// Nullable:True
        /// </summary>           
        public int spid { get; set; }

        /// <summary>
        /// Desc:货品类型(本位币)

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string typename { get; set; }

        /// <summary>
        /// Desc:货品门店标识

        /// Default:
        /// Nullable:False
        /// </summary>           
        public int sid { get; set; }

        /// <summary>
        /// Desc:计量单位

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string unit { get; set; }

        /// <summary>
        /// Desc:规格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string spec { get; set; }

        /// <summary>
        /// Desc:规格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string specname { get; set; }

        /// <summary>
        /// Desc:零售价格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal sellprice { get; set; }

    }
}
