using System;

namespace Models.ReportCenterModels
{
    public class ProductSaleDetailReportDto : BaseModel
    {

        public int PAGE_ROW_NUMBER { get; set; }


        /// <summary>
        /// Desc:货品货号

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string productcode { get; set; }

        /// <summary>
        /// Desc:货品标识

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string productid { get; set; }

        /// <summary>
        /// Desc:销售人

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string salesname { get; set; }

        /// <summary>
        /// Desc:折扣率

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal discount { get; set; }

        /// <summary>
        /// Desc:登记门店

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string storename { get; set; }

        /// <summary>
        /// Desc:备注

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string remark { get; set; }

        /// <summary>
        /// Desc:货品专柜标识

        /// Default:
        /// Nullable:True
        /// </summary>           
        public int spid { get; set; }

        /// <summary>
        /// Desc:商品规格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string spec { get; set; }

        /// <summary>
        /// Desc:商品规格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string specname { get; set; }

        /// <summary>
        /// Desc:货品门店标识

        /// Default:
        /// Nullable:False
        /// </summary>           
        public int sid { get; set; }

        /// <summary>
        /// Desc:货品单位

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string unit { get; set; }

        /// <summary>
        /// Desc:收银员工标识

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string cashid { get; set; }

        /// <summary>
        /// Desc:实收金额

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal rramt { get; set; }

        /// <summary>
        /// Desc:销售人标识

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string salesid { get; set; }

        /// <summary>
        /// Desc:销售数量

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal qty { get; set; }

        /// <summary>
        /// Desc:零售价格

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal sellprice { get; set; }

        /// <summary>
        /// Desc:货品名称

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string productname { get; set; }

        /// <summary>
        /// Desc:货品类型标识

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string typeid { get; set; }

        /// <summary>
        /// Desc:专柜标识

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string tablename { get; set; }

        /// <summary>
        /// Desc:货品编码

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string productno { get; set; }

        /// <summary>
        /// Desc:货品类型

        /// Default:
        /// Nullable:False
        /// </summary>           
        public string typename { get; set; }

        /// <summary>
        /// Desc:收银员名称

        /// Default:
        /// Nullable:True
        /// </summary>           
        public string cashname { get; set; }

        /// <summary>
        /// Desc:折扣额

        /// Default:
        /// Nullable:True
        /// </summary>           
        public decimal dscamt { get; set; }

        /// <summary>
        /// Desc:开票日期

        /// Default:getdate()
        /// Nullable:False
        /// </summary>           
        public DateTime billdate { get; set; }

        /// <summary>
        /// Desc:销售额

        /// Default:
        /// Nullable:False
        /// </summary>           
        public decimal sellamt { get; set; }

    }
}
